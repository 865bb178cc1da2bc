/*
 * Runs a three-round keyboard choice game on a UI panel: a title, then for each round a kaisuo
 * intro scene, a timed reveal of answer objects, and arrow-key selection confirmed with Enter.
 * NextGame is the hub: it advances gameLayer to start StartGame1, StartGame2 or StartGame3, or in
 * PK mode plays only the round that pkRound names. Each StartGame ends its reveal by calling
 * AfterGameInit, which highlights the first item and enables choosing. Update moves the highlight
 * with GetNextInputObject over the inputLayerChecks groups and passes Enter to OnChoiceGame1, 2 or
 * 3. Those call OnAnswerCorrect or OnAnswerError, which set ReAnswer, PKResult and gameProgress
 * and then call NextGame again through DelayDo. Most timed steps are deferred closures, so
 * gameProgress, toShowList and currentChoiceTarget are shared by many queued callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace ETHotfix
{
    /// <summary>
    /// Uses GetPause, isTips, timerCount, currectCount, errorCount and GameOverSendScore without
    /// declaring them, so they come from GameBasePanel.
    /// </summary>
    public class GamePrimaryT12L3 : GameBasePanel
    {
        /// <summary>
        /// ShowTitle shows this for a DelayDo delay of 4 and then swaps it for gameContent.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;
        /// <summary>
        /// Current round: 0 before the first NextGame and 1 to 3 while a round runs. In normal mode
        /// a value above 3 means GameOverSendScore has been called. PlayPrologue, PlayEpilogue,
        /// PlaySoundDetal, the tip methods and the Enter handling in Update all branch on this
        /// value.
        /// </summary>
        private int gameLayer = 0;

        /// <summary>
        /// 控制第几个结算界面
        /// </summary>
        private int gameProgress = 1;

        /// <summary>
        /// One cursor per slot of toShowList. HightLightTarget shows the cursor whose index matches
        /// the selected object, and cursor4 is used only when toShowList has four entries.
        /// </summary>
        public GameObject cursor1;
        public GameObject cursor2;
        public GameObject cursor3;
        public GameObject cursor4;

        /// <summary>
        /// Plays "O" after the last correct step of a round and "X" after every error, then
        /// deactivates itself when that animation completes.
        /// </summary>
        public GameObject ox_spine;

        public GameObject bg;
        public GameObject diannao;

        /// <summary>
        /// first, second and third are the scene roots of rounds 1, 2 and 3; PlayEpilogue
        /// deactivates the root of the round that just ended.
        /// </summary>
        public GameObject first;
        public GameObject sky1;
        public GameObject chuan1;
        public GameObject chuan2;
        public GameObject chuan3;
        private Stopwatch stopwatch = new Stopwatch();
        public GameObject hailang;
        public GameObject daan_daxiang;
        public GameObject daan_tuzi;
        public GameObject daan_laohu;
        /// <summary>
        /// The three tanchukuang objects are shuffled in step with the chuan objects in StartGame1,
        /// so index i of tanchukuangs always belongs to index i of chuans.
        /// </summary>
        public GameObject tanchukuang1;
        public GameObject daxiang;
        public GameObject tanchukuang2;
        public GameObject tuzi;
        public GameObject tanchukuang3;
        public GameObject laohu;
        public GameObject second;
        public GameObject bg2;
        public GameObject yunduo;
        public GameObject girl;
        public GameObject left_boy;
        public GameObject middle_boy;
        public GameObject gou;
        public GameObject daan_beimian;
        public GameObject daan_youche;
        public GameObject daan_zhengmian;
        public GameObject daan_zuoce;
        public GameObject third;
        public GameObject bg3;
        public GameObject n3_1;
        public GameObject n3_2;
        public GameObject n3_3;
        public GameObject n3_4;
        public GameObject shutou1;
        public GameObject shutou2;
        public GameObject shutou3;
        public GameObject shutou4;
        public GameObject daan1;
        public GameObject daan2;
        public GameObject daan3;
        public GameObject daan4;
        /// <summary>
        /// kaisuoRoot, diannaobg, the three kaisuo objects and yaoshi make up the scene that
        /// PlayPrologue and PlayEpilogue show between rounds.
        /// </summary>
        public GameObject kaisuoRoot;
        public GameObject diannaobg;
        public GameObject kaisuo;
        public GameObject kaisuo1;
        public GameObject kaisuo2;
        public GameObject yaoshi;
        /// <summary>
        /// Shown only in PlayEpilogue after round 3, where its "loading" animation must finish
        /// before the callback runs.
        /// </summary>
        public GameObject progressBar;
        public GameObject mvRoot;
        public GameObject mvbg;
        /// <summary>
        /// Cache filled on the first getCanvas call.
        /// </summary>
        private Canvas canvas;

        private Dictionary<GameObject, GameObject> remapCursor;
        /// <summary>
        /// Outcome that PK mode reports on its second NextGame: set true when the last step of the
        /// round is answered correctly and false on any error.
        /// </summary>
        private bool PKResult;
        /// <summary>
        /// When true, the next NextGame calls RestartGame and repeats or advances a step inside the
        /// current round instead of moving gameLayer. It is set after a normal-mode error and after
        /// every non-final correct step.
        /// </summary>
        private bool ReAnswer;
        /// <summary>
        /// tip turns the idle timer on. doTip records that the hint for the current step has
        /// already fired, so DoTipContent runs at most once per ReTip.
        /// </summary>
        private bool tip;
        private bool doTip;
        private float tipCurrentTime;
        /// <summary>
        /// Seconds of tipCurrentTime, summed from Time.deltaTime, before Update calls DoTipContent,
        /// provided the inherited isTips is true.
        /// </summary>
        private float tipMaxTime = 15f;
        /// <summary>
        /// PK mode: the first NextGame plays the round and sets this, and every later NextGame that
        /// is not a ReAnswer restart reports Win or Lose.
        /// </summary>
        private bool playedPK;
        /// <summary>
        /// Set by the first NextGame; until then Update does not advance timerCount or the
        /// re-introduction timer.
        /// </summary>
        private bool isGameStart;
        /// <summary>
        /// Clip name of the current round's introduction; Update replays it periodically and
        /// OnAnswerCorrect stops it.
        /// </summary>
        private string introduceString = string.Empty;
        /// <summary>
        /// Seconds since the last replay of introduceString. It only counts while isReIntroduce is
        /// true, which AfterGameInit sets and StartGame and OnAnswerCorrect clear.
        /// </summary>
        private float reIntroduceTime;
        private bool isReIntroduce;
        private GameObject correctPerson;
        /// <summary>
        /// Filled and shuffled in StartGame1; chuans[gameProgress - 1] is the target of the current
        /// step in round 1.
        /// </summary>
        private List<GameObject> chuans;
        private List<GameObject> tanchukuangs;
        /// <summary>
        /// Looping pulse tween from DoTipContent in round 1, kept with its target so it can be
        /// killed and the scale reset to 1.
        /// </summary>
        private DG.Tweening.Tweener game1Tip;
        private GameObject game1TipTarget;

        /// <summary>
        /// Walks up from this panel's parent until a transform with a Canvas is found, then caches
        /// that Canvas. An ancestor with a Canvas is required: the loop has no other exit and needs
        /// a non-null parent at every step.
        /// </summary>
        private Canvas getCanvas()
        {
            if (canvas == null)
            {
                Transform parent = gameObject.transform.parent;
                while (true)
                {
                    if (parent.GetComponent<Canvas>() != null)
                    {
                        break;
                    }

                    parent = parent.transform.parent;
                }

                canvas = parent.GetComponent<Canvas>();
                return canvas;
            }

            return canvas;
        }

        /// <summary>
        /// Sizes the object to the full screen in canvas units: the screen pixels divided by the
        /// canvas scale factor. For example, 1920x1080 with scaleFactor 2 gives a sizeDelta of
        /// 960x540.
        /// </summary>
        private void FullScreenTarget(GameObject g)
        {
            RectTransform rectTransform = g.GetComponent<RectTransform>();
            rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        public GameObject qiyi;

        protected override void Start()
        {
            // Switches each listed object's material to the built-in UI/Default shader.
            // SetDefaultShader and SetDefaultShaders switch Spine objects back to the
            // premultiplied-alpha Spine shader.
            progressBar.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            yaoshi.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            kaisuo2.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            kaisuo1.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            kaisuo.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            diannaobg.GetComponent<Image>().material.shader = Shader.Find("UI/Default");
            qiyi.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");

            mvbg.GetComponent<Image>().material.shader = Shader.Find("UI/Default");
            bg2.GetComponent<Image>().material.shader = Shader.Find("UI/Default");
            yunduo.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            girl.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            left_boy.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            middle_boy.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            gou.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            bg3.GetComponent<Image>().material.shader = Shader.Find("UI/Default");
            n3_1.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            n3_2.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            n3_3.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            n3_4.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            shutou1.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            shutou2.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            shutou3.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            shutou4.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("UI/Default");
            sky1.GetComponent<Image>().material.shader = Shader.Find("UI/Default");
            // Places the cursors for the three-item layout of rounds 1 and 2; StartGame3 moves all
            // four for its four-item layout.
            cursor1.transform.localPosition = new Vector3(862f, 240f, 0);
            cursor2.transform.localPosition = new Vector3(862f, -128f, 0);
            cursor3.transform.localPosition = new Vector3(862f, -451f, 0);
            
            // Every scene piece starts inactive, so the later rounds can turn on exactly the
            // objects they need.
            HideGameObjects(new List<GameObject>(
                new[]
                {
                    first, sky1, chuan1, chuan2, chuan3, hailang, daan_daxiang,
                    daan_tuzi, daan_laohu, tanchukuang1, daxiang, tanchukuang2, tuzi, tanchukuang3,
                    laohu, second, bg2, yunduo, girl, left_boy, middle_boy, gou, daan_beimian, daan_youche,
                    daan_zhengmian, daan_zuoce, third, bg3, n3_1, n3_2, n3_3, n3_4, shutou1, shutou2,
                    shutou3, shutou4, daan1, daan2, daan3, daan4, kaisuoRoot, diannaobg, kaisuo, kaisuo1, kaisuo2, yaoshi, ox_spine,cursor4,
                    progressBar,mvRoot
                }));
            base.Start();
            // inputLayerChecks must exist before any AddCheckTarget or SetDefaultInputObject call;
            // each StartGame recreates it empty.
            InitLayerChecks();
            // The mode is fixed once here, and IsPKMode also sets pkRound as a side effect.
            isPKModel = IsPKMode();
            ShowTitle();
        }

        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// 展示title
        /// </summary>
        public void ShowTitle()
        {
            // Starts the background music and the title clip together.
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT12L3");

            // After a DelayDo delay of 4, the title gives way to the game, the gameLayer 0 intro
            // scene and the first round.
            DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);

                //初始化游戏状态
                InitAllGameStates();

                // gameLayer is still 0 here, so the first-intro branch runs; the StartGame called
                // by NextGame will call PlayPrologue again for its own round.
                PlayPrologue();

                // In normal mode this raises gameLayer to 1; in PK mode it jumps to the round
                // named by pkRound.
                NextGame();
            }, 4);
        }

        /// <summary>
        /// Plays the introduction for the current gameLayer: the base clip for 0, the suffixed clip
        /// for 1 and 2, and the _3 clip for 3 or any higher value.
        /// </summary>
        public void PlaySoundDetal()
        {
            switch (gameLayer)
            {
                case 0:
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT12L3");
                    break;
                case 1:
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT12L3_1");
                    break;
                case 2:
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT12L3_2");
                    break;
                default:
                    SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT12L3_3");
                    break;
            }
        }

        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }

        /// <summary>
        /// Stops only the base introduction clip. The round clips are stopped in OnAnswerCorrect
        /// through introduceString.
        /// </summary>
        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT12L3");
        }

        private Material diannaobg_m;
        private Material kaisuo_m;

        /// <summary>
        /// 展示开场动画
        /// </summary>
        public void PlayPrologue()
        {
            // Caches both materials in fields, because PlayEpilogue tweens them without fetching
            // them again. ShowTitle calls PlayPrologue before any round starts.
            diannaobg_m= diannaobg.GetComponent<Image>().material;
            kaisuo_m= kaisuo.GetComponent<SkeletonGraphic>().material;
            // gameLayer 0 is the opening view: the three kaisuo objects appear and diannaobg and
            // kaisuo run their "_Range" shader value from 0 up to 0.8.
            if (gameLayer == 0)
            {
                kaisuoRoot.SetActive(true);
                diannaobg.SetActive(true);

                DoAndDelayShowGameObject(kaisuo, () =>
                {
                    SetDefaultSpineAnimation(kaisuo);
                    float value = 0;
                    // DOTween.To tweens the local value over 1 second, and OnUpdate writes each
                    // intermediate value to "_Range" on both cached materials.
                    DOTween.To(() => value, x => value = x, 0.8f, 1f).OnUpdate(() =>
                    {
                        diannaobg_m.SetFloat("_Range", value);
                        kaisuo_m.SetFloat("_Range", value);
                    });
                });

                DoAndDelayShowGameObject(kaisuo1, () =>
                {
                    SetDefaultSpineAnimation(kaisuo1);
      
                });

                DoAndDelayShowGameObject(kaisuo2, () =>
                {
                    SetDefaultSpineAnimation(kaisuo2);
                    
                });

                // Every branch hides yaoshi; only PlayEpilogue shows it.
                yaoshi.SetActive(false);
            }
            else if (gameLayer == 1)
            {
                // Rounds 1 and 2 start by tweening "_Range" down from 0.9 to 0.1 over 1 second.
                float value = 0.9f;
                DOTween.To(() => value, x => value = x, 0.1f, 1f).OnUpdate(() =>
                {
                    diannaobg_m.SetFloat("_Range", value);
                    kaisuo_m.SetFloat("_Range", value);
                });
                
                kaisuoRoot.SetActive(true);
                diannaobg.SetActive(true);
                // kaisuo plays "suodoudong" once, and when it completes kaisuo1 is reset to its
                // setup pose.
                kaisuo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "suodoudong", false)
                    .Complete += (v) =>
                {
                    SetDefaultSpineAnimation(kaisuo1);
                };
                kaisuo1.SetActive(true);
                kaisuo2.SetActive(true);
                yaoshi.SetActive(false);
            }
            else if (gameLayer == 2)
            {
                float value = 0.9f;
                DOTween.To(() => value, x => value = x, 0.1f, 1f).OnUpdate(() =>
                {
                    diannaobg_m.SetFloat("_Range", value);
                    kaisuo_m.SetFloat("_Range", value);
                });
                
                kaisuoRoot.SetActive(true);
                diannaobg.SetActive(true);
                kaisuo.SetActive(true);
                // In round 2 kaisuo1 plays "suodoudong", then kaisuo1 is reset to its setup pose.
                kaisuo1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "suodoudong", false)
                    .Complete += (v) =>
                {
                    SetDefaultSpineAnimation(kaisuo1);
                };
                kaisuo2.SetActive(true);
                yaoshi.SetActive(false);
            }
            else if (gameLayer == 3)
            {
                // Round 3 tweens "_Range" up from 0 to 0.8, and kaisuo2 plays "suodoudong" before
                // being reset.
                float value = 0f;
                DOTween.To(() => value, x => value = x, 0.8f, 1f).OnUpdate(() =>
                {
                    diannaobg_m.SetFloat("_Range", value);
                    kaisuo_m.SetFloat("_Range", value);
                });
   
                kaisuoRoot.SetActive(true);
                diannaobg.SetActive(true);
                kaisuo.SetActive(true);
                kaisuo1.SetActive(true);
                kaisuo2.SetActive(true);
                kaisuo2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "suodoudong", false)
                    .Complete += (v) =>
                {
                    SetDefaultSpineAnimation(kaisuo2);
                };
                yaoshi.SetActive(false);
            }
        }

        /// <summary>
        /// Local positions yaoshi moves to at the end of rounds 1, 2 and 3: the first, second and
        /// third kaisuo object in turn.
        /// </summary>
        private Vector3 yaoshiPosition1 = new Vector3(-272f, 30, 0f);
        private Vector3 yaoshiPosition2 = new Vector3(-10, 30, 0f);
        private Vector3 yaoshiPosition3 = new Vector3(240, 30, 0f);

        /// <summary>
        /// 开启下一个游戏节点
        /// </summary>
        /// <param name="callback"></param>
        public void PlayEpilogue(Action callback)
        {
            //展示钥匙
            //旋转钥匙
            //展示锁头拆解

            float value = 0f;
            // "_Range" on both cached materials rises from 0 to 0.5 over 2 seconds with an InExpo
            // ease, in every case.
            DOTween.To(() => value, x => value = x, 0.5f, 2).OnUpdate(() =>
            {
                diannaobg_m.SetFloat("_Range", value);
                kaisuo_m.SetFloat("_Range", value);
            }).SetEase(Ease.InExpo);

            if (gameLayer == 1)
            {
                kaisuoRoot.SetActive(true);
                diannaobg.SetActive(true);
                first.SetActive(false);
                kaisuo.SetActive(true);
                kaisuo1.SetActive(true);
                kaisuo2.SetActive(true);
                yaoshi.SetActive(true);
                // yaoshi slides to its target over 1 second with an OutQuint ease, plays
                // "yaoshidoudong" once, then kaisuo plays "kaisuo"; the callback runs when that
                // last animation completes.
                yaoshi.transform.DOLocalMove(yaoshiPosition1, 1).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    yaoshi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "yaoshidoudong", false)
                        .Complete += (v) =>
                    {
                        kaisuo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kaisuo", false)
                            .Complete += (v1) => { callback.Invoke(); };
                        // yaoshi is hidden as soon as the "kaisuo" animation starts, not when it
                        // ends.
                        yaoshi.SetActive(false);
                    };
                });
            }
            else if (gameLayer == 2)
            {
                kaisuoRoot.SetActive(true);
                diannaobg.SetActive(true);
                second.SetActive(false);
                kaisuo.SetActive(true);
                kaisuo1.SetActive(true);
                kaisuo2.SetActive(true);
                yaoshi.SetActive(true);
                
                // Same chain as round 1, with yaoshiPosition2 and kaisuo1.
                yaoshi.transform.DOLocalMove(yaoshiPosition2, 1).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    yaoshi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "yaoshidoudong", false)
                        .Complete += (v) =>
                    {
                        kaisuo1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kaisuo", false)
                            .Complete += (v1) => { callback.Invoke(); };
                        yaoshi.SetActive(false);
                    };
                });
            }
            else if (gameLayer == 3)
            {
                kaisuoRoot.SetActive(true);
                diannaobg.SetActive(true);
                third.SetActive(false);
                kaisuo.SetActive(true);
                kaisuo1.SetActive(true);
                kaisuo2.SetActive(true);
                yaoshi.SetActive(true);
                // Same chain with yaoshiPosition3 and kaisuo2, followed by an extra progressBar
                // step before the callback.
                yaoshi.transform.DOLocalMove(yaoshiPosition3, 1).SetEase(Ease.OutQuint).OnComplete(() =>
                {
                    yaoshi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "yaoshidoudong", false)
                        .Complete += (v) =>
                    {
                        kaisuo2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "kaisuo", false)
                            .Complete += (v1) =>
                        {
                            // progressBar is shown without being moved, and only the completion of
                            // its one-shot "loading" animation invokes the callback.
                            DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(progressBar, () =>
                            {
                                progressBar.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "loading",
                                    false).Complete += (v2) =>
                                {
                                    callback.Invoke();
                                };
                            });
                        };
                        yaoshi.SetActive(false);
                    };
                });
            }
        }

        /// <summary>
        /// Called from ShowTitle before the first round; it has no body.
        /// </summary>
        public void InitAllGameStates()
        {
        }

        /// <summary>
        /// 每一轮进行游戏的公共部分
        /// </summary>
        public void NextGame()
        {
            // Starts the timers in Update; they stay on for the rest of the panel's life.
            isGameStart = true;

            remapCursor = new Dictionary<GameObject, GameObject>();

            // A running idle timer restarts from zero, so a hint never carries over into the next
            // step.
            if (tip == true)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            // ReAnswer takes priority: it repeats or advances a step inside the current round and
            // leaves gameLayer unchanged.
            if (ReAnswer == true)
            {
                RestartGame();
            }
            else
            {
                if (isPKModel == false)
                {
                    // Normal mode plays rounds 1, 2 and 3 in order. The fourth increment ends the
                    // game through GameOverSendScore.
                    gameLayer++;
                    if (gameLayer == 1)
                    {
                        PauseTip();
                        StartGame1();
                    }
                    else if (gameLayer == 2)
                    {
                        PauseTip();
                        StartGame2();
                    }
                    else if (gameLayer == 3)
                    {
                        PauseTip();
                        StartGame3();
                    }
                    else
                    {
                        GameOverSendScore();
                    }
                }
                else
                {
                    // PK mode plays one round only. The first call starts it, and the next call
                    // that is not a ReAnswer restart reports PKResult to PkQuestionMgr.
                    if (playedPK == false)
                    {
                        playedPK = true;
                        // pkRound 1 or 2 picks that round. Any other value, including the default
                        // 0, plays round 3; for example pkRound 2 sets gameLayer to 2 and runs
                        // StartGame2.
                        if (pkRound == 1)
                        {
                            PauseTip();
                            ReTip();
                            gameLayer = 1;
                            StartGame1();
                        }
                        else if (pkRound == 2)
                        {
                            PauseTip();
                            ReTip();
                            gameLayer = 2;
                            StartGame2();
                        }
                        else
                        {
                            PauseTip();
                            ReTip();
                            gameLayer = 3;
                            StartGame3();
                        }
                    }
                    else
                    {
                        if (PKResult == true)
                        {
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        }
                        else
                        {
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 继续进行游戏
        /// </summary>
        public void RestartGame()
        {
            ReAnswer = false;
            SetCanChoice();

            PauseTip();
            ReTip();
            // Pairs with OnAnswerError, which lowers gameProgress before calling NextGame. After
            // an error at step 2, gameProgress goes 2 to 1 and back to 2, so the same step
            // repeats; after a non-final correct answer it goes from 2 to 3.
            gameProgress++;
            AfterGameInit(gameLayer, true);
        }

        /// <summary>
        /// 高亮目标
        /// </summary>
        /// <param name="defaultTarget"></param>
        public void HightLightTarget(GameObject defaultTarget)
        {
            if (tweener != null)
            {
                // Kill(true) completes the running scale tween first, so it cannot later overwrite
                // the reset to scale 1 below.
                tweener.Kill(true);
            }

            if (lastChoiceTarget != null)
            {
                lastChoiceTarget.transform.localScale = new Vector3(1f, 1f, 1f);
            }

            Debug.Log("high light !");
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();

            // The cursor is chosen by the object's index in toShowList. An object not in
            // toShowList changes no cursor and leaves currentCursor as it was.
            if (defaultTarget == toShowList[0])
            {
                cursor2.SetActive(false);
                cursor3.SetActive(false);
                cursor4.SetActive(false);
                cursor1.SetActive(true);
                // The cursor animator's "isPlay" flag is set each time a cursor is shown; Update
                // sets it again after a pause.
                cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor1;
            }
            else if (defaultTarget == toShowList[1])
            {
                cursor1.SetActive(false);
                cursor3.SetActive(false);
                cursor4.SetActive(false);
                cursor2.SetActive(true);
                cursor2.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor2;
            }
            else if (defaultTarget == toShowList[2])
            {
                cursor1.SetActive(false);
                cursor2.SetActive(false);
                cursor4.SetActive(false);
                cursor3.SetActive(true);
                cursor3.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor3;
            }
            else if (toShowList.Count == 4 && defaultTarget == toShowList[3])
            {
                cursor1.SetActive(false);
                cursor2.SetActive(false);
                cursor3.SetActive(false);
                cursor4.SetActive(true);
                cursor4.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor4;
            }

            // Callers assign currentChoiceTarget to the new object before calling this (Update
            // directly, AfterGameInit through SetDefaultInputObject), so the object grown here
            // over 0.3 seconds is the new selection.
            tweener = currentChoiceTarget.transform.DOScale(new Vector3(1.05f, 1.05f, 1.05f), 0.3f).SetEase(Ease.OutExpo);
            currentChoiceTarget = defaultTarget;
            lastChoiceTarget = defaultTarget;
            // Moving the object to the last sibling draws it above the other children of its
            // parent.
            defaultTarget.transform.SetAsLastSibling();
        }


        /// <summary>
        /// Prepares a step for input: restarts the introduction replay timer and the idle hint,
        /// marks the object for the current gameProgress with its selected animation and the others
        /// as idle, restores the selection, then allows choosing.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            isReIntroduce = true;
            reIntroduceTime = 0;
            ReTip();
            // The gameLayer parameter hides the field of the same name, so callers decide which
            // round's objects are updated.
            if (gameLayer == 1)
            {
                // The chuans entry at index gameProgress - 1 loops "boat_xuanzhong" and the other
                // two loop "boat_daiji"; any gameProgress other than 1 or 2 selects index 2.
                if (gameProgress == 1)
                {
                    chuans[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "boat_xuanzhong", true);
                    chuans[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "boat_daiji", true);
                    chuans[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "boat_daiji", true);
                }
                else if (gameProgress == 2)
                {
                    chuans[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "boat_daiji", true);
                    chuans[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "boat_xuanzhong", true);
                    chuans[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "boat_daiji", true);
                }
                else
                {
                    chuans[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "boat_daiji", true);
                    chuans[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "boat_daiji", true);
                    chuans[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "boat_xuanzhong", true);
                }

                // A fresh round starts on toShowList[0]; a continued round keeps the object chosen
                // before, so the cursor stays where it was.
                if (continueGame == false)
                {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }
            else if (gameLayer == 2)
            {
                // Round 2 steps go left_boy, middle_boy, girl, matching what OnChoiceGame2 checks
                // for gameProgress 1, 2 and 3.
                if (gameProgress == 1)
                {
                    left_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xuanzhong", true);
                    middle_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    girl.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                }
                else if (gameProgress == 2)
                {
                    left_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    middle_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xuanzhong", true);
                    girl.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                }
                else
                {
                    left_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    middle_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    girl.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xuanzhong", true);
                }

                if (continueGame == false)
                {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }
            else if (gameLayer == 3)
            {
                // Round 3 marks n3_1 to n3_4 for steps 1 to 4 with "3_xuanzhong"; the others are
                // reset to their setup pose.
                if (gameProgress == 1)
                {
                    n3_1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "3_xuanzhong", true);
                    SetDefaultSpineAnimation(n3_2);
                    SetDefaultSpineAnimation(n3_3);
                    SetDefaultSpineAnimation(n3_4);
                }
                else if (gameProgress == 2)
                {
                    n3_2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "3_xuanzhong", true);
                    SetDefaultSpineAnimation(n3_1);
                    SetDefaultSpineAnimation(n3_3);
                    SetDefaultSpineAnimation(n3_4);
                }
                else if (gameProgress == 3)
                {
                    n3_3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "3_xuanzhong", true);
                    SetDefaultSpineAnimation(n3_1);
                    SetDefaultSpineAnimation(n3_2);
                    SetDefaultSpineAnimation(n3_4);
                }
                else
                {
                    n3_4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "3_xuanzhong", true);
                    
                    SetDefaultSpineAnimation(n3_1);
                    SetDefaultSpineAnimation(n3_2);
                    SetDefaultSpineAnimation(n3_3);
                }

                if (continueGame == false)
                {
                    SetDefaultInputObject(toShowList[0]);
                    HightLightTarget(toShowList[0]);
                }
                else
                {
                    SetDefaultInputObject(currentChoiceTarget);
                    HightLightTarget(currentChoiceTarget);
                }
            }

            // Input is enabled only after the highlight is in place, so a key press cannot act on
            // a stale selection.
            SetCanChoice();
        }

        /// <summary>
        /// Shuffles gameObjects into toShowList and swaps their world positions, so toShowList[i]
        /// ends up at the position the i-th input object had. It empties the list it receives, so
        /// callers pass a copy.
        /// </summary>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            List<Vector3> positions = new List<Vector3>();
            foreach (GameObject gameObject in gameObjects)
            {
                positions.Add(gameObject.transform.position);
            }


            toShowList = new List<GameObject>();
            // j-- and j++ cancel, so j stays 0 and the loop runs until the list is empty, while i
            // counts down with the remaining count. With 3 items, indices are drawn from [0,3),
            // [0,2) and [0,1).
            for (int i = gameObjects.Count, j = 0; j < gameObjects.Count; i--, j--, j++)
            {
                int index = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[index]);
                gameObjects.RemoveAt(index);
            }

            // Positions were read in the original order, so the first drawn object takes the first
            // slot; example: a drawn order of C, A, B moves C to A's old spot.
            for (int i = 0; i < positions.Count; i++)
            {
                toShowList[i].transform.position = positions[i];
            }
        }

        /// <summary>
        /// currentChoiceTarget is the object that Enter judges; lastChoiceTarget is the one
        /// HightLightTarget returns to scale 1 next time.
        /// </summary>
        private GameObject currentChoiceTarget;
        private GameObject lastChoiceTarget;
        private GameObject currentCursor;

        /// <summary>
        /// Current highlight scale tween, completed and killed before each new highlight.
        /// </summary>
        private DG.Tweening.Tweener tweener;

        /// <summary>
        /// 第一轮游戏
        /// 选出正确的船
        /// </summary>
        public void StartGame1()
        {
            introduceString = "PrimaryIntroduceT12L3_1";
            // The introduction replay stays off during the reveal; AfterGameInit turns it back on.
            isReIntroduce = false;
            PauseTip();


            // Each chuan's resting y is saved before it is raised to y 100; the values are
            // restored at the end of the reveal.
            chuan1BaseY = chuan1.transform.localPosition.y;
            chuan1.transform.localPosition = new Vector3(chuan1.transform.localPosition.x, 100, chuan1.transform.localPosition.z);
            chuan2BaseY = chuan2.transform.localPosition.y;
            chuan2.transform.localPosition = new Vector3(chuan2.transform.localPosition.x, 100, chuan2.transform.localPosition.z);
            chuan3BaseY = chuan3.transform.localPosition.y;
            chuan3.transform.localPosition = new Vector3(chuan3.transform.localPosition.x, 100, chuan3.transform.localPosition.z);
            float delayTime = 2;

            // By the time this runs gameLayer is already 1, so PlayPrologue takes its round 1
            // branch.
            DelayDo(() => { PlayPrologue(); }, delayTime);

            gameProgress = 1;
            chuans = new List<GameObject>();
            chuans.Add(chuan1);
            chuans.Add(chuan2);
            chuans.Add(chuan3);
            List<Vector3> chuansPostions = new List<Vector3>();
            chuansPostions.Add(chuan1.transform.localPosition);
            chuansPostions.Add(chuan2.transform.localPosition);
            chuansPostions.Add(chuan3.transform.localPosition);

            tanchukuangs = new List<GameObject>();
            tanchukuangs.Add(tanchukuang1);
            tanchukuangs.Add(tanchukuang2);
            tanchukuangs.Add(tanchukuang3);
            List<Vector3> tanchukuangPostions = new List<Vector3>();
            tanchukuangPostions.Add(tanchukuang1.transform.localPosition);
            tanchukuangPostions.Add(tanchukuang2.transform.localPosition);
            tanchukuangPostions.Add(tanchukuang3.transform.localPosition);
            
            // Three random swaps, possibly of an index with itself, applied to both lists with the
            // same indices keep chuans[i] and tanchukuangs[i] paired.
            for (int i = 0; i < 3; i++)
            {
                int index1 = Random.Range(0, chuans.Count);
                int index2 = Random.Range(0, chuans.Count);
                GameObject chuan = chuans[index1];
                chuans[index1] = chuans[index2];
                chuans[index2] = chuan;
                
                GameObject tanchukuang = tanchukuangs[index1];
                tanchukuangs[index1] = tanchukuangs[index2];
                tanchukuangs[index2] = tanchukuang;
                
            }

            // Each chuan takes the x of the original slot at its new index while keeping its
            // current y, which is still 100; z is set to 0.
            chuans[0].transform.localPosition = new Vector3(chuansPostions[0].x,
                chuans[0].transform.localPosition.y, 0);
            chuans[1].transform.localPosition = new Vector3(chuansPostions[1].x,
                chuans[1].transform.localPosition.y, 0);
            chuans[2].transform.localPosition = new Vector3(chuansPostions[2].x,
                chuans[2].transform.localPosition.y, 0);

            tanchukuangs[0].transform.localPosition = tanchukuangPostions[0];
            tanchukuangs[1].transform.localPosition = tanchukuangPostions[1];
            tanchukuangs[2].transform.localPosition = tanchukuangPostions[2];
            

            // Only the three daan animal objects are selectable, all in input group 1.
            InitLayerChecks();
            AddCheckTargets(new List<GameObject>(new[] { daan_daxiang, daan_tuzi, daan_laohu }), 1);
            // This order is fixed, not shuffled, so cursor1 to cursor3 always point at
            // daan_daxiang, daan_tuzi and daan_laohu.
            toShowList = new List<GameObject>(new[] { daan_daxiang, daan_tuzi, daan_laohu });
            // Runs after delayTime + 1, that is 3, while PlayPrologue was queued at 2.
            DelayDo(() =>
            {
                PlaySoundDetal();
                kaisuoRoot.SetActive(false);
                first.SetActive(true);
                sky1.SetActive(true);
                hailang.SetActive(true);
                hailang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "boat_daiji", true);
                daan_daxiang.SetActive(true);
                daan_laohu.SetActive(true);
                daan_tuzi.SetActive(true);
                chuan1.SetActive(true);
                chuan2.SetActive(true);
                chuan3.SetActive(true);

                Material gou_beimian_m = sky1.GetComponent<Image>().material;
                Material boat1_m = chuan1.GetComponent<SkeletonGraphic>().material;
                Material boat2_m = chuan2.GetComponent<SkeletonGraphic>().material;
                Material boat3_m = chuan3.GetComponent<SkeletonGraphic>().material;
                Material hailang_m = hailang.GetComponent<SkeletonGraphic>().material;

                Material tanchu1_m = tanchukuang1.GetComponent<Image>().material;
                Material tanchu2_m = tanchukuang2.GetComponent<Image>().material;
                Material tanchu3_m = tanchukuang3.GetComponent<Image>().material;

                Material contant_daxiang_m = daxiang.GetComponent<SkeletonGraphic>().material;
                Material contant_tuzi_m = tuzi.GetComponent<SkeletonGraphic>().material;
                Material contant_laohu_m = laohu.GetComponent<SkeletonGraphic>().material;


                // After a further DelayDo delay of 6, the three answers flip in one after another,
                // staggered by 0, 0.5 and 1.
                DelayDo(() =>
                {
                    DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(daan_daxiang, () =>
                    {
                        playSoundChoiceObjectEnter();
                        daan_daxiang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fanzhuan1", false)
                            .Complete += (v) => { };
                    });
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(daan_tuzi, () =>
                        {
                            playSoundChoiceObjectEnter();
                            daan_tuzi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fanzhuan1",
                                false).Complete += (v) => { };
                        });
                    }, 0.5f);

                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(daan_laohu, () =>
                        {
                            playSoundChoiceObjectEnter();
                            daan_laohu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "fanzhuan1", false)
                                .Complete += (v) =>
                            {
                                // Once daan_laohu's flip completes, all three answers move
                                // together to (483, 1) over 1 second.
                                daan_daxiang.transform.DOLocalMove(new Vector3(483, 1, 0), 1);
                                daan_tuzi.transform.DOLocalMove(new Vector3(483, 1, 0), 1);
                                daan_laohu.transform.DOLocalMove(new Vector3(483, 1, 0), 1);
                                DelayDo(() =>
                                {
                                    // Each clone is parked at float.MaxValue while its "fanzhuan1"
                                    // animation is advanced 1 second by Update(1), so it reappears
                                    // already flipped; the clones start at delays of 1, 2 and 3.
                                    GameObject temp = Instantiate(daan_laohu, daan_laohu.transform.parent);
                                    Spine.AnimationState animationState = temp.GetComponent<SkeletonGraphic>().AnimationState;
                                    Vector3 position = temp.transform.localPosition;
                                    temp.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                                    animationState.SetAnimation(0, "fanzhuan1", false);
                                    animationState.Update(1);
                                    DelayDo(() =>
                                    {
                                        temp.transform.localPosition = position;
                                        // The clone flies to (210, 90) over 2 seconds and is
                                        // destroyed 1 second after arriving.
                                        temp.transform.DOLocalMove(new Vector3(210, 90, 0), 2).OnComplete(() =>
                                        {
                                            Destroy(temp, 1);
                                        });
                                    },0.5f);
                                }, 1);

                                DelayDo(() =>
                                {
                                    GameObject temp = Instantiate(daan_tuzi, daan_tuzi.transform.parent);
                                    Spine.AnimationState animationState = temp.GetComponent<SkeletonGraphic>().AnimationState;
                                    animationState.SetAnimation(0, "fanzhuan1", false);                                    
                                    Vector3 position = temp.transform.localPosition;
                                    temp.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                                    animationState.Update(1);
                                    DelayDo(() =>
                                    {                                                                          
                                        temp.transform.localPosition = position;
                                        temp.transform.DOLocalMove(new Vector3(-82, 90, 0), 2).OnComplete(() =>
                                        {
                                            Destroy(temp, 1);
                                        });
                                    }, 0.5f);
                                }, 2);
                                DelayDo(() =>
                                {
                                    GameObject temp = Instantiate(daan_daxiang, daan_daxiang.transform.parent);
                                    Spine.AnimationState animationState = temp.GetComponent<SkeletonGraphic>().AnimationState;
                                    Vector3 position = temp.transform.localPosition;
                                    temp.transform.localPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                                    animationState.SetAnimation(0, "fanzhuan1", false);
                                    animationState.Update(1);
                                    DelayDo(() =>
                                    {
                                        temp.transform.localPosition = position;
                                        // Only the daxiang clone's arrival continues the sequence;
                                        // the tuzi and laohu clones just disappear.
                                        temp.transform.DOLocalMove(new Vector3(-355, 90, 0), 2).OnComplete(() =>
                                        {                              
                                 
                                            // The three answers spread to y -224, 1 and 230 at x
                                            // 483 and play "fanzhuan2".
                                            daan_laohu.transform.DOLocalMove(new Vector3(483, -224, 0), 1).OnComplete(() =>
                                            {
                                                daan_laohu.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,
                                                    "fanzhuan2",
                                                    false);
                                            });
                                            daan_tuzi.transform.DOLocalMove(new Vector3(483, 1, 0), 1).OnComplete(() =>
                                            {
                                                daan_tuzi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,
                                                    "fanzhuan2",
                                                    false);
                                            });
                                            daan_daxiang.transform.DOLocalMove(new Vector3(482, 230, 0), 1).OnComplete(() =>
                                            {
                                                daan_daxiang.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,
                                                    "fanzhuan2",
                                                    false);
                                                // When daan_daxiang arrives, every chuan returns to
                                                // its saved resting y and idle loop, and round 1
                                                // becomes playable.
                                                chuan1.transform.localPosition = new Vector3(chuan1.transform.localPosition.x,chuan1BaseY, chuan1.transform.localPosition.z);
                                                chuan1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "boat_daiji", true);
                                                chuan2.transform.localPosition = new Vector3(chuan2.transform.localPosition.x,chuan2BaseY, chuan2.transform.localPosition.z);
                                                chuan2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "boat_daiji", true);
                                                chuan3.transform.localPosition = new Vector3(chuan3.transform.localPosition.x,chuan3BaseY, chuan3.transform.localPosition.z);
                                                chuan3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "boat_daiji", true);
                                                AfterGameInit(1);
                                            });
                                            Destroy(temp, 1);
                                        });
                                    },0.5f);
                      
                                }, 3);

                            };
                        });
                    }, 1);
                }, 6);
            }, delayTime +1);
        }

        /// <summary>
        /// Resting y of each chuan, recorded at every StartGame1 call.
        /// </summary>
        private float chuan1BaseY = 0;
        private float chuan2BaseY = 0;
        private float chuan3BaseY = 0;

        /// <summary>
        /// 第二轮游戏
        /// 选出朝向正确朝向的孩子
        /// </summary>
        public void StartGame2()
        {
            introduceString = "PrimaryIntroduceT12L3_2";
            isReIntroduce = false;
            PauseTip();
            float delayTime = 2;
            DelayDo(() => { PlayPrologue(); }, delayTime);
            gameProgress = 1;
            //gouzuoche
            List<GameObject> gou_zuoche_Left = new List<GameObject>();
            gou_zuoche_Left.Add(left_boy);
            gou_zuoche_Left.Add(middle_boy);
            gou_zuoche_Left.Add(girl);
            List<GameObject> gou_zuoche_Right = new List<GameObject>();
            gou_zuoche_Right.Add(daan_zhengmian);
            gou_zuoche_Right.Add(daan_youche);
            gou_zuoche_Right.Add(daan_beimian);
            Debug.Log(gou_zuoche_Right.Count + "  gou_zuoche_Right.Count");
            //gouyouche
            List<GameObject> gou_youche_Left = new List<GameObject>();
            gou_youche_Left.Add(left_boy);
            gou_youche_Left.Add(middle_boy);
            gou_youche_Left.Add(girl);
            List<GameObject> gou_youche_Right = new List<GameObject>();
            gou_youche_Right.Add(daan_beimian);
            gou_youche_Right.Add(daan_zuoce);
            gou_youche_Right.Add(daan_zhengmian);
            Debug.Log(gou_youche_Right.Count + "  gou_youche_right.Count");
            //gou_beimianLeft
            List<GameObject> gou_beimian_Left = new List<GameObject>();
            gou_beimian_Left.Add(left_boy);
            gou_beimian_Left.Add(middle_boy);
            gou_beimian_Left.Add(girl);
            List<GameObject> gou_beimian_Right = new List<GameObject>();
            gou_beimian_Right.Add(daan_zuoce);
            gou_beimian_Right.Add(daan_zhengmian);
            gou_beimian_Right.Add(daan_youche);
            Debug.Log(gou_beimian_Right.Count + "  gou_beimian_right.Count");
            //gou_chemian
            List<GameObject> gou_chemian_Left = new List<GameObject>();
            gou_chemian_Left.Add(left_boy);
            gou_chemian_Left.Add(middle_boy);
            gou_chemian_Left.Add(girl);
            List<GameObject> gou_chemian_Right = new List<GameObject>();
            gou_chemian_Right.Add(daan_youche);
            gou_chemian_Right.Add(daan_beimian);
            gou_chemian_Right.Add(daan_zuoce); 
            Debug.Log(gou_chemian_Right.Count + "  gou_chemian_right.count");
            //posi
            List<Vector3> positions = new List<Vector3>();
            // Fixed local slots, top to bottom, for the three answers.
            positions.Add(new Vector3(491, 212, 0));
            positions.Add(new Vector3(491, -9, 0));
            positions.Add(new Vector3(491, -212, 0));
            // Integer Random.Range excludes the upper bound, so randomIndex is 1, 2, 3 or 4.
            int randomIndex = Random.Range(1, 5);
            if (randomIndex == 1)
            {
                game2Left = gou_zuoche_Left;
                game2Right = gou_zuoche_Right;
            }
            else if (randomIndex == 2)
            {
                game2Left = gou_youche_Left;
                game2Right = gou_youche_Right;
            }
            else if (randomIndex == 3)
            {
                game2Left = gou_beimian_Left;
                game2Right = gou_beimian_Right;
            }
            else
            {
                game2Left = gou_chemian_Left;
                game2Right = gou_chemian_Right;
            }

            InitLayerChecks();
            // Answers are first placed in list order; InitRandomList then moves them between these
            // slots.
            for (int i = 0; i < game2Right.Count; i++)
            {
                game2Right[i].transform.localPosition = positions[i];
            }

            // The copy keeps game2Right intact for OnChoiceGame2 and DoTipContent, because
            // InitRandomList empties the list it receives.
            GameObject[] rightCopy = new GameObject[game2Right.Count];

            game2Right.CopyTo(rightCopy);
            InitRandomList(new List<GameObject>(rightCopy));
            // game2Right, in its unshuffled order, becomes input group 1.
            AddCheckTargets(game2Right, 1);
            DelayDo(() =>
            {
                PlaySoundDetal();
                kaisuoRoot.SetActive(false);
                second.SetActive(true);
                bg2.SetActive(true);
                gou.SetActive(true);

                Material bg2_m = bg2.GetComponent<Image>().material;
                Material girl_m = girl.GetComponent<SkeletonGraphic>().material;
                // gou plays the looping animation that matches the setup picked by randomIndex.
                if (randomIndex == 1)
                {
                    gou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "zuoche", true);
                }
                else if (randomIndex == 2)
                {
                    gou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "youche", true);
                }
                else if (randomIndex == 3)
                {
                    gou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "beimian", true);
                }
                else
                {
                    gou.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chemian", true);
                }


                DoAndDelayShowGameObject(yunduo, () =>
                {
                    yunduo.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "2_yunduo", true);
                });

                DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(girl, () =>
                {
                    girl.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });

                DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(left_boy, () =>
                {
                    left_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });

                DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(middle_boy, () =>
                {
                    middle_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                });
                // The answers appear in shuffled order, staggered by 0, 0.5 and 1, each popping in
                // from scale 0 over 0.3 seconds.
                DelayDo(() =>
                {
                    GameObject temp = toShowList[0];
                    DoAndDelayShowGameObject(temp, () =>
                    {
                        playSoundChoiceObjectEnter();
                        temp.transform.DOScale(new Vector3(0, 0, 0), 0.3f).From();
                        SetDefaultSpineAnimation(temp);
                    });
                    GameObject temp1 = toShowList[1];
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(temp1, () =>
                        {
                            playSoundChoiceObjectEnter();
                            temp1.transform.DOScale(new Vector3(0, 0, 0), 0.3f).From();
                            SetDefaultSpineAnimation(temp1);
                        });
                    }, 0.5f);
                    GameObject temp2 = toShowList[2];
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(temp2, () =>
                        {
                            playSoundChoiceObjectEnter();
                            // Round 2 becomes playable only when the third answer's pop-in tween
                            // completes.
                            temp2.transform.DOScale(new Vector3(0, 0, 0), 0.3f).From().OnComplete(() =>
                            {
                                AfterGameInit(2);
                            });
                            SetDefaultSpineAnimation(temp2);
                        });
                    }, 1);
                }, 2);
            }, delayTime + 1f);
        }

        /// <summary>
        /// 第三轮游戏
        /// 描绘出一段必须记住的顺序，如a,b,c,d,再让小朋友按顺序重复出来，出来的结果是单个字母
        /// </summary>
        public void StartGame3()
        {
            introduceString = "PrimaryIntroduceT12L3_3";
            isReIntroduce = false;
            PauseTip();
            
            cursor1.transform.localPosition = new Vector3(866f, 285f, 0);
            cursor2.transform.localPosition = new Vector3(866f, 51, 0);
            cursor3.transform.localPosition = new Vector3(866f, -192f, 0);
            cursor4.transform.localPosition = new Vector3(866f, -422, 0);
            float delayTime = 2;
            DelayDo(() => { PlayPrologue(); }, delayTime);
            gameProgress = 1;
            InitLayerChecks();

            List<GameObject> answer = new List<GameObject>(new[] { daan1, daan2, daan3, daan4 });
            // ToArray passes InitRandomList a copy, so answer still holds all four objects for
            // AddCheckTargets.
            InitRandomList(new List<GameObject>(answer.ToArray()));
            AddCheckTargets(answer, 1);
            DelayDo(() =>
            {
                PlaySoundDetal();
                bg3.SetActive(true);
                n3_1.SetActive(true);
                n3_2.SetActive(true);
                n3_3.SetActive(true);
                n3_4.SetActive(true);
                third.SetActive(true);
                kaisuoRoot.SetActive(false);

                Material bg3_m = bg3.GetComponent<Image>().material;
                Material n3_1_m = n3_1.GetComponent<SkeletonGraphic>().material;
                // The four answers appear in shuffled order, staggered by 0, 0.5, 1 and 1.5, and
                // the last pop-in calls AfterGameInit(3).
                DelayDo(() =>
                {
                    GameObject temp = toShowList[0];
                    DoAndDelayShowGameObject(temp, () =>
                    {
                        playSoundChoiceObjectEnter();
                        temp.transform.DOScale(new Vector3(0, 0, 0), 0.3f).From();
                        SetDefaultSpineAnimation(temp);
                    });
                    GameObject temp1 = toShowList[1];
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(temp1, () =>
                        {
                            playSoundChoiceObjectEnter();
                            temp1.transform.DOScale(new Vector3(0, 0, 0), 0.3f).From();
                            SetDefaultSpineAnimation(temp1);
                        });
                    }, 0.5f);
                    GameObject temp2 = toShowList[2];
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(temp2, () =>
                        {
                            playSoundChoiceObjectEnter();
                            temp2.transform.DOScale(new Vector3(0, 0, 0), 0.3f).From();
                            SetDefaultSpineAnimation(temp2);
                        });
                    }, 1f);
                    GameObject temp3 = toShowList[3];
                    DelayDo(() =>
                    {
                        DoAndDelayShowGameObject(temp3, () =>
                        {
                            playSoundChoiceObjectEnter();
                            temp3.transform.DOScale(new Vector3(0, 0, 0), 0.3f).From().OnComplete(() =>
                            {
                                AfterGameInit(3);
                            });
                            SetDefaultSpineAnimation(temp3);
                        });
                    }, 1.5f);
                }, 2);
            }, delayTime + 1f);
        }


        private List<GameObject> toShowList;


        /// <summary>
        /// Every frame: mirrors the pause state on the cursor, runs the timers, reads arrow keys
        /// and Enter while choosing is allowed, and counts down the idle hint.
        /// </summary>
        private void Update()
        {
            // While paused the current cursor is hidden and the rest of the frame is skipped, so
            // no timer advances and no input is read.
            if (GetPause() == true)
            {
                if (currentCursor != null)
                {
                    if (currentCursor.activeSelf == true)
                    {
                        currentCursor.SetActive(false);
                    }
                }
                return;
            }
            else
            {
                // On resume the cursor comes back and its animator's "isPlay" is set again.
                if (currentCursor != null)
                {
                    if (currentCursor.activeSelf == false)
                    {
                        currentCursor.SetActive(true);
                        currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    }
                }
            }


            if (isGameStart == true)
            {
                timerCount += Time.deltaTime;

                if (isReIntroduce == true)
                {
                    reIntroduceTime += Time.deltaTime;
                    if (reIntroduceTime > 10)
                    {
                        // Subtracting 13 once the time passes 10 leaves about -3, so the first
                        // replay comes about 10 seconds after AfterGameInit and later ones about
                        // every 13 seconds.
                        reIntroduceTime -= 13;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }

            if (canChoice == true)
            {
                // Keys pressed in the same frame add up; up and right together give a diagonal
                // that GetNextInputObject normalises.
                Vector3 inputDirection = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    inputDirection += Vector3.up;
                }

                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    inputDirection += Vector3.down;
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    inputDirection += Vector3.right;
                }

                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    inputDirection += Vector3.left;
                }

                // GetNextInputObject returns lastCheck when nothing lies in that direction, so the
                // same object is highlighted again.
                if (inputDirection != Vector3.zero)
                {
                    GameObject target = GetNextInputObject(inputDirection);
                    currentChoiceTarget = target;
                    HightLightTarget(target);
                }


                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter) == true)
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    // Input stays off until RestartGame or AfterGameInit calls SetCanChoice, so
                    // one Enter produces one judgement.
                    SetCannotChoice();
                    PauseTip();
                    if (gameLayer == 1)
                    {
                        OnChoiceGame1(currentChoiceTarget);
                    }
                    else if (gameLayer == 2)
                    {
                        OnChoiceGame2(currentChoiceTarget);
                    }
                    else if (gameLayer == 3)
                    {
                        OnChoiceGame3(currentChoiceTarget);
                    }
                }
            }

            // Counts only while tip is on and no hint has fired; the hint also needs the inherited
            // isTips flag.
            if (tip == true && doTip == false)
            {
                tipCurrentTime += Time.deltaTime;
                if (isTips == true)
                {
                    if (tipCurrentTime >= tipMaxTime)
                    {
                        doTip = true;
                        DoTipContent();
                    }
                }
            }
        }

        /// <summary>
        /// Turns the idle timer off, clears its count and removes any hint effect now showing.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0f;
            StopTipContent();
        }

        /// <summary>
        /// Restarts the idle timer from zero without touching any hint effect.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }


        /// <summary>
        /// Judges round 1: the chosen animal is right only if it is paired with the chuan at index
        /// gameProgress - 1.
        /// </summary>
        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            GameObject answer = chuans[gameProgress - 1];
            // Fixed pairs: daan_daxiang with chuan1, daan_tuzi with chuan2 and daan_laohu with
            // chuan3. At most one flag can be true, and it picks the tanchukuang and content
            // object to show.
            bool isDaxiang = currentChoiceTarget == daan_daxiang && answer == chuan1;
            bool isTuzi = currentChoiceTarget == daan_tuzi && answer == chuan2;
            bool isLaohu = currentChoiceTarget == daan_laohu && answer == chuan3;
            GameObject g = null;
            GameObject correctAnimalContent = null;
            if (isDaxiang)
            {
                g = tanchukuang1;
                correctAnimalContent = daxiang;
            }

            if (isTuzi)
            {
                g = tanchukuang2;
                correctAnimalContent = tuzi;
            }

            if (isLaohu)
            {
                g = tanchukuang3;
                correctAnimalContent = laohu;
            }

            if (g != null)
            {
                g.SetActive(true);
                DoAndDelayShowGameObject(correctAnimalContent, () =>
                {
                    correctAnimalContent.GetComponent<SkeletonGraphic>().AnimationState
                        .SetAnimation(0, "dongwudong", true);
                });
                OnAnswerCorrect();
            }
            else
            {
                // On a wrong answer the target chuan plays "huidacuowu" once. OnAnswerError runs
                // only when that animation completes, then the chuan loops "boat_xuanzhong" again.
                answer.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false)
                    .Complete += (v) =>
                {
                    answer.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "boat_xuanzhong", true);

                    OnAnswerError();
                };
            }
        }

        /// <summary>
        /// Index-aligned lists for round 2 from the setup chosen in StartGame2.
        /// </summary>
        private List<GameObject> game2Left;
        private List<GameObject> game2Right;

        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            // The chosen answer is mapped to its partner in game2Left; choices come from input
            // group 1, which holds exactly game2Right, so the index is found. Example with setup
            // 1: daan_youche is index 1, giving middle_boy.
            GameObject answer = game2Left[game2Right.IndexOf(currentChoiceTarget)];
            bool canTransform = false;
            // Step 1 expects left_boy, step 2 middle_boy and step 3 girl. That character plays
            // "happy" or "sad" once, then loops "daiji".
            if (gameProgress == 1)
            {
                if (answer == left_boy)
                {
                    left_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "happy", false).Complete +=
                        (v) => { left_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true); };
                    canTransform = true;
                }
                else
                {
                    left_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "sad", false).Complete +=
                        (v) => { left_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true); };
                }
            }
            else if (gameProgress == 2)
            {
                if (answer == middle_boy)
                {
                    middle_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "happy", false).Complete +=
                        (v) => { middle_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true); };
                    canTransform = true;
                }
                else
                {
                    middle_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "sad", false).Complete +=
                        (v) => { middle_boy.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true); };
                }
            }
            else if (gameProgress == 3)
            {
                if (answer == girl)
                {
                    girl.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "happy", false).Complete += (v) =>
                    { girl.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true); };
                    canTransform = true;
                }
                else
                {
                    girl.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "sad", false).Complete += (v) =>
                    { girl.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true); };
                }
            }

            Debug.Log(canTransform);
            if (canTransform == true)
            {
                OnAnswerCorrect();
            }
            else
            {
                // A wrong answer plays "2_huidacuowu" on the chosen object, and OnAnswerError runs
                // at once.
                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "2_huidacuowu",
                    false);
                OnAnswerError();
            }
        }

        /// <summary>
        /// Judges round 3: step k is right only for daank, which reveals shutouk and calls
        /// OnAnswerCorrect after a DelayDo delay of 1.
        /// </summary>
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            GameObject g = null;
            if (gameProgress == 1)
            {
                if (currentChoiceTarget == daan1)
                {
                    g = shutou1;
                }
            }
            else if (gameProgress == 2)
            {
                if (currentChoiceTarget == daan2)
                {
                    g = shutou2;
                }
            }
            else if (gameProgress == 3)
            {
                if (currentChoiceTarget == daan3)
                {
                    g = shutou3;
                }
            }
            else if (gameProgress == 4)
            {
                if (currentChoiceTarget == daan4)
                {
                    g = shutou4;
                }
            }

            if (g != null)
            {
                g.SetActive(true);
                DelayDo(() => { OnAnswerCorrect(); }, 1);
            }
            else
            {
                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu",
                    false);
                OnAnswerError();
            }
        }

        /// <summary>
        /// Clearing currentCursor also stops Update from showing the cursor again after a pause.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            cursor2.SetActive(false);
            cursor3.SetActive(false);
            cursor4.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// 对话正确的场合
        /// </summary>
        public void OnAnswerCorrect()
        {
            currectCount++;
            StopSoundDetal();
            HideAllCursor();
            isReIntroduce = false;
            reIntroduceTime = 0;
            if (!string.IsNullOrEmpty(introduceString))
            {
                SingletonMono<SoundMgr>.Instance.StopClip(introduceString);
            }
            
            float delayOXTime = 1;
            float delayNextTime = 1.5f;
            bool isOver = false;
            // && binds tighter than ||, so this is true on step 3 of rounds 1 and 2 and on step 4
            // of round 3.
            if (gameLayer == 1 && gameProgress == 3 || gameLayer == 2 && gameProgress == 3 ||
                gameLayer == 3 && gameProgress == 4)
            {
                //播放结束动画
                isOver = true;
                // Finishing the round counts as a PK win; in normal mode ReAnswer is cleared so
                // NextGame moves to the next round.
                if (isPKModel)
                {
                    PKResult = true;
                }
                else
                {
                    ReAnswer = false;
                }

                DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    DoAndDelayShowGameObject(ox_spine, () =>
                    {
                        ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false).Complete +=
                            (_) => { ox_spine.SetActive(false); };
                    });
                }, delayOXTime);
            }
            else
            {
                // A non-final step only plays the correct sound and sets ReAnswer, so NextGame
                // calls RestartGame and gameProgress moves on.
                ReAnswer = true;
                delayOXTime = 0;
                delayNextTime = 0;
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
            }

            // On a final step the delay is 1 + 1.5 = 2.5, then PlayEpilogue in normal mode or a
            // further delay of 1 in PK mode; on other steps only that delay of 1 applies.
            DelayDo(()=>
            {
                if (isOver == true && isPKModel == false)
                {
                    PlayEpilogue(() => { NextGame(); });
                }
                else
                {
                    float delayTime = 1;
                    DelayDo(() => { NextGame(); }, delayTime);
                }
            }, delayOXTime + delayNextTime);
        }

        /// <summary>
        /// 对话错误的场合
        /// </summary>
        public void OnAnswerError()
        {
            StopSoundDetal();
            if (isPKModel == true)
            {
                PKResult = false;
            }
            else
            {
                errorCount++;
                ReAnswer = true;
            }

            SingletonMono<SoundMgr>.Instance.PlayError();
            // ox_spine plays "X" once and hides itself when it completes.
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false).Complete +=
                    (_) => { ox_spine.SetActive(false); };
            });
            // PK mode waits 2 before continuing and normal mode waits 1; both lower gameProgress
            // so RestartGame's increment returns to the same step.
            if (isPKModel == true)
            {
                float delayTime = 2;
                DelayDo(() =>
                {
                    gameProgress--;
                    NextGame();
                }, delayTime);
            }
            else
            {
                float delayTime = 1;
                DelayDo(() =>
                {
                    gameProgress--;
                    NextGame();
                }, delayTime);
            }
        }


        /// <summary>
        /// Shows the hint for the current step and plays the hint sound: a scale pulse on the right
        /// animal in round 1, "daantishi" on the right orientation answer in round 2, and
        /// "daantixing" on the right daan object in round 3.
        /// </summary>
        private void DoTipContent()
        {
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            if (gameLayer == 1)
            {
                if (game1Tip != null)
                {
                    // Any earlier pulse is killed and its target reset to scale 1 before a new one
                    // starts.
                    game1Tip.Kill(false);
                    game1TipTarget.transform.localScale = new Vector3(1, 1, 1);
                }

                // The target chuan picks the animal to pulse, scaling between 1 and 1.1 every 0.5
                // seconds in an endless yoyo loop.
                GameObject current_Chuan = chuans[gameProgress - 1];
                if (current_Chuan == chuan1)
                {
                    game1Tip = daan_daxiang.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.5f)
                        .SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                    game1TipTarget = daan_daxiang;
                }
                else if (current_Chuan == chuan2)
                {
                    game1Tip = daan_tuzi.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.5f)
                        .SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                    game1TipTarget = daan_tuzi;
                }
                else if (current_Chuan == chuan3)
                {
                    game1Tip = daan_laohu.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.5f)
                        .SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
                    game1TipTarget = daan_laohu;
                }
            }
            else if (gameLayer == 2)
            {
                if (gameProgress == 1)
                {
                    // The hinted object is the game2Right entry aligned with the character
                    // expected at this step.
                    GameObject temp = game2Right[game2Left.IndexOf(left_boy)];
                    temp.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantishi", true);
                }
                else if (gameProgress == 2)
                {
                    GameObject temp = game2Right[game2Left.IndexOf(middle_boy)];
                    temp.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantishi", true);
                }
                else if (gameProgress == 3)
                {
                    GameObject temp = game2Right[game2Left.IndexOf(girl)];
                    temp.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantishi", true);
                }
            }
            else if (gameLayer == 3)
            {
                if (gameProgress == 1)
                {
                    daan1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                }
                else if (gameProgress == 2)
                {
                    daan2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                }
                else if (gameProgress == 3)
                {
                    daan3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                }
                else if (gameProgress == 4)
                {
                    daan4.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                }
            }

            Debug.Log("do tip content");
        }

        /// <summary>
        /// Removes hints for the current gameLayer: kills the round 1 pulse, or resets every
        /// candidate answer of rounds 2 and 3 to its setup pose.
        /// </summary>
        private void StopTipContent()
        {
            if (gameLayer == 1)
            {
                if (game1Tip != null)
                {
                    game1Tip.Kill(false);
                    game1TipTarget.transform.localScale = new Vector3(1, 1, 1);
                }
            }
            else if (gameLayer == 2)
            {
                // All four orientation answers are reset, including the one not used in this
                // setup.
                SetDefaultSpineAnimation(daan_beimian);
                SetDefaultSpineAnimation(daan_youche);
                SetDefaultSpineAnimation(daan_zuoce);
                SetDefaultSpineAnimation(daan_zhengmian);
            }
            else if (gameLayer == 3)
            {
                SetDefaultSpineAnimation(daan1);
                SetDefaultSpineAnimation(daan2);
                SetDefaultSpineAnimation(daan3);
                SetDefaultSpineAnimation(daan4);
            }

            Debug.Log("stop tip content");
        }

        public void SetCanChoice()
        {
            canChoice = true;
        }

        public void SetCannotChoice()
        {
            canChoice = false;
        }

        /// <summary>
        /// Returns a Spine object to its setup pose and clears every animation track. It does
        /// nothing while the skeleton is not yet built.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            SkeletonGraphic skeletonGraphic = g.GetComponent<SkeletonGraphic>();
            if(skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }
        }

        /// <summary>
        /// canChoice gates arrow and Enter handling in Update. pkRound is the PK round index that
        /// IsPKMode reads.
        /// </summary>
        private bool canChoice = false;
        private int pkRound = 0;
        private bool isPKModel = false;
        /// <summary>
        /// Review, DayTask and DayTaskRestart return false. Pk reads pkRound from PkQuestionMgr and
        /// returns true, and any other mode falls through to false.
        /// </summary>
        private bool IsPKMode()
        {
            bool ret = false;
            if (ret == false)
            {
                switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                {
                    case GamePlayModeEnum.Review:
                    case GamePlayModeEnum.DayTask:
                    case GamePlayModeEnum.DayTaskRestart:
                        return false;
                    case GamePlayModeEnum.Pk:
                        pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                        return true;
                }
            }
            else
            {
                pkRound = 3;
                return true;
            }

            return false;
        }

        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// 先执行一次skeleton animation，再执行另一次，立刻执行两次会导致状态错误，因此需要插入一个帧
        /// </summary>
        /// <param name="g"></param>
        /// <param name="action"></param>
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            // The dictionary is created on first use.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }

            // Only the first local position seen for an object is kept, so later calls pass that
            // same position for the rest of the panel's life.
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }

            // Each call adds a new DelayPlayer component to g and gives it the object, its
            // recorded position and the action.
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// 执行spine动画前需要保证该物体出于激活状态，因此先移动到可视区域的外侧
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            // Unlike DoAndDelayShowGameObject, no position is recorded; g and the action go
            // straight to a new DelayPlayer on g.
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// Each call adds another DelayPlayer to this panel's own GameObject and returns it; every
        /// timed step in this class goes through here.
        /// </summary>
        private Solraro.DelayPlayer DelayDo(Action action, float v)
        {
            DelayPlayer delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }

        protected override void OnDestroy()
        {
            // DOTween.KillAll stops every active DOTween tween, including tweens that this panel
            // did not start.
            base.OnDestroy();
            DOTween.KillAll();
        }

        /// <summary>
        /// Input group number to selectable objects; every StartGame registers its answers as group
        /// 1.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;

        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// Adds each object to the group; AddCheckTarget skips duplicates, so repeated calls are
        /// harmless.
        /// </summary>
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (GameObject gameObject in gameObjects)
            {
                AddCheckTarget(gameObject, layer);
            }
        }

        /// <summary>
        /// Creates the group on first use and adds the object only if it is not already there.
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var values = inputLayerChecks[layer];
            if (!values.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Removes the object from the first group that holds it and stops there, relying on the
        /// dictionary not changing during the loop.
        /// </summary>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            foreach (int key in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[key].Contains(gameObject))
                {
                    inputLayerChecks[key].Remove(gameObject);
                    break;
                }
            }
        }


        /// <summary>
        /// Returns the object in the current group nearest to lastCheck by squared world distance,
        /// or null when the group has no other object. currentLayer must name an existing group,
        /// which SetDefaultInputObject ensures.
        /// </summary>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            List<GameObject> checkGroup = inputLayerChecks[currentLayer];

            float minDistance = float.MaxValue;
            GameObject result = null;

            foreach (GameObject value in checkGroup)
            {
                if (value != lastCheck)
                {
                    Vector3 subValue = value.transform.position - lastCheck.transform.position;
                    float distance = subValue.sqrMagnitude;
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        result = value;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Finds the group that holds g and makes it the navigation start. If no group holds g,
        /// currentLayer and lastCheck keep their old values, but currentChoiceTarget is still set
        /// to g.
        /// </summary>
        private void SetDefaultInputObject(GameObject g)
        {
            foreach (int key in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[key].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = key;
                    break;
                }
            }

            currentChoiceTarget = g;
        }

        /// <summary>
        /// Same nearest-object search as GetNearestCheckTarget, with the result also stored as
        /// currentChoiceTarget, even when it is null.
        /// </summary>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(
            GameObject gameObject)
        {
            List<GameObject> checkGroup = inputLayerChecks[currentLayer];

            float minDistance = float.MaxValue;
            GameObject result = null;

            foreach (GameObject value in checkGroup)
            {
                if (value != lastCheck)
                {
                    Vector3 subValue = value.transform.position - lastCheck.transform.position;
                    float distance = subValue.sqrMagnitude;
                    if (distance < minDistance)
                    {
                        minDistance = distance;
                        result = value;
                    }
                }
            }

            currentChoiceTarget = result;

            return result;
        }

        /// <summary>
        /// Object the directional search measures from; set by SetDefaultInputObject and by each
        /// successful GetNextInputObject.
        /// </summary>
        private GameObject lastCheck;

        /// <summary>
        /// Picks the nearest object in the current group whose direction from lastCheck lies within
        /// angleOfCheck of the input direction. Example with round 2 slots at y 212, -9 and -212:
        /// from -9, Up finds 212, while Right finds nothing and lastCheck is returned.
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> checkGroup = inputLayerChecks[currentLayer];

            // With the default 60 degrees the limit is cos 60 = 0.5; a candidate straight in line
            // gives 1, and one at a right angle gives 0 and is rejected.
            float minCosAngle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            float minDistance = float.MaxValue;
            GameObject result = null;

            foreach (GameObject value in checkGroup)
            {
                if (value != lastCheck)
                {
                    Vector3 subValue = value.transform.position - lastCheck.transform.position;
                    Vector3 subNormalValue = Vector3.Normalize(subValue);

                    float cosAngle = Vector3.Dot(subNormalValue, inputDirection);

                    // The comparison is strict, so a candidate exactly 60 degrees off is excluded.
                    if (cosAngle > minCosAngle)
                    {
                        float distance = subValue.sqrMagnitude;
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            result = value;
                        }
                    }
                }
            }

            // Only a successful match moves lastCheck; otherwise the selection stays put.
            if (result != null)
            {
                lastCheck = result;
            }


            return lastCheck;
        }

        /// <summary>
        /// -1 names no group until SetDefaultInputObject finds one.
        /// </summary>
        private int currentLayer = -1;
        private float angleOfCheck = 60f;

        /// <summary>
        /// 隐藏多个游戏物体
        /// </summary>
        /// <param name="gameObjects"></param>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            // Deactivates each object in the list.
            foreach (GameObject gameObject in gameObjects)
            {
                gameObject.SetActive(false);
            }
        }

        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            // Switches each listed Spine object back to the premultiplied-alpha SkeletonGraphic
            // shader; each one needs a SkeletonGraphic component.
            foreach (GameObject gameObject in gameObjects)
            {
                gameObject.GetComponent<SkeletonGraphic>().material.shader =
                    Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        /// <summary>
        /// Captures the screen and passes the texture to onComplete. The callback is kept in a
        /// field, so a second call before the first finishes replaces it.
        /// </summary>
        public void CaputureScreen(Action<Texture2D> onComplete)
        {
            this.onComplete = onComplete;
            StartCoroutine(caputureScreen());
        }

        private Action<Texture2D> onComplete;

        private IEnumerator caputureScreen()
        {
            // ReadPixels reads the frame being rendered, so the coroutine waits until the frame
            // has finished drawing.
            yield return new WaitForEndOfFrame();
            // Full-screen RGB24 texture without mipmaps; ReadPixels fills it from the bottom-left
            // corner and Apply uploads the pixels.
            Texture2D texture =
                new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            texture.Apply();
            onComplete(texture);
        }
    }
}
