/*
 * Runs a three-round matching game on one panel. After a 4 s title, each round slides a board in
 * and shuffles five slot objects into an answer order. The child then drags, or picks with the
 * arrow keys and Enter, one of five option objects onto the slot being highlighted, and a match is
 * decided by GameObject name. NextGame is the hub: correct and wrong answers schedule it through
 * SDelayPlayer, and it either resumes the same round through RestartGame when ReAnswer is set,
 * starts the next round by gameLayer, or ends the game. In PK mode only one round, chosen by
 * pkRound, is played, and its result goes to PkQuestionMgr. Input, checking and flow share the
 * fields canChoice, progress, ReAnswer, currentChoiceTarget and lastCheck, and every timed step
 * waits on SDelayPlayer, which Update advances only while the game is not paused.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Spine;
using Spine.Unity;
using UnityEngine.EventSystems;
using Solraro;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

namespace ETHotfix
{
    /// <summary>
    /// 小学游戏框架
    /// </summary>
    public class GamePrimaryT26L4 : GameBasePanel
    {
        //重播问题
        private string gamePrimaryNameString = "GamePrimaryNameT26L4";
        /// <summary>
        /// Question clip; PlaySoundDetal starts it and StopSoundDetal stops it at the start of both
        /// answer handlers, so it does not overlap feedback sounds.
        /// </summary>
        private string gameIntroduceString = "PrimaryIntroduceT26L4";

        //选择对象入场
        private string choiceObjectString = "T7L4ChoiceItem";

        //秒表
        private Stopwatch stopwatch = new Stopwatch();

        //指引最大时间
        private float tipMaxTime = 10;

        //开场动画
        private bool playPrologue = true;

        //整体流程
        //提示指针
        private string introduceString = string.Empty;

        //总标题
        public GameObject title;

        //游戏内容
        public GameObject gameContent;

        //指针
        public GameObject cursor1;

        //动画始末
        public GameObject ox_spine;

        //轨迹区域
        public GameObject particleArea;

        //总延迟器
        public STimeStateTracker SDelayPlayer;

        //背景
        public GameObject bg;

        //题板
        public GameObject tiban;

        //题板-板
        public GameObject tiban_ban;

        //题板-题1
        public GameObject tiban_ti1;

        //题板-题2
        public GameObject tiban_ti2;

        //题板-题3
        public GameObject tiban_ti3;

        //飞船
        public GameObject feichuan;

        //飞船-题1
        public GameObject feichuan_ti1;

        //飞船-题2
        public GameObject feichuan_ti2;

        //飞船-题3
        public GameObject feichuan_ti3;

        //回答结果星星
        public GameObject huidazhengque_texiao;

        //题1飞船动画
        public GameObject ti1_feichuan_spine;

        //题1飞船
        public GameObject ti1_feichuan;

        //题2飞船动画
        public GameObject ti2_feichuan_spine;

        //题2飞船
        public GameObject ti2_feichuan;

        //题3飞船动画
        public GameObject ti3_feichuan_spine;

        //题3飞船
        public GameObject ti3_feichuan;

        //canvas
        Canvas canvas;

        //暂停事件
        Action<bool> onpauseEvent;

        //游戏层级
        private int gameLayer;

        //可选对象
        private Dictionary<GameObject, GameObject> remapCursor;

        //输入层级
        private Dictionary<int, List<GameObject>> inputLayerChecks;

        //上一个层级
        private GameObject lastCheck;

        //当前输入层级
        private int currentLayer = -1;

        //设置结果
        private bool PKResult;

        //重新开始游戏
        private bool ReAnswer;

        //指引开启
        private bool tip;

        //执行指引
        private bool doTip;

        //指引时间
        private float tipCurrentTime;

        //可以按照指引
        private bool playedPK;

        //排序对象
        private List<GameObject> toShowList;

        //当前指向对象
        private GameObject currentChoiceTarget;

        //当前指针
        private GameObject currentCursor;

        //当前进度变化器
        private Tweener fadeTween;

        //变化器目标
        private Image fadeTarget;

        //前戏结束
        private bool isPrologue = false;

        //所有进度按钮
        private Dictionary<int, GameObject> progressObj;

        //当前进度
        private int progress;

        //T1Left1
        public GameObject ti1Left1;

        //T1Left2
        public GameObject ti1Left2;

        //T1Left3
        public GameObject ti1Left3;

        //T1Left4
        public GameObject ti1Left4;

        //T1Left5
        public GameObject ti1Left5;

        //T2Left1
        public GameObject ti2Left1;

        //T2Left2
        public GameObject ti2Left2;

        //T2Left3
        public GameObject ti2Left3;

        //T2Left4
        public GameObject ti2Left4;

        //T2Left5
        public GameObject ti2Left5;

        //T3Left1
        public GameObject ti3Left1;

        //T3Left2
        public GameObject ti3Left2;

        //T3Left3
        public GameObject ti3Left3;

        //T3Left4
        public GameObject ti3Left4;

        //T3Left5
        public GameObject ti3Left5;

        //Ti1Right1
        public GameObject ti1Right1;

        //Ti1Right2
        public GameObject ti1Right2;

        //Ti1Right3
        public GameObject ti1Right3;

        //Ti1Right4
        public GameObject ti1Right4;

        //Ti1Right5
        public GameObject ti1Right5;

        //Ti2Right1
        public GameObject ti2Right1;

        //Ti2Right2
        public GameObject ti2Right2;

        //Ti2Right3
        public GameObject ti2Right3;

        //Ti2Right4
        public GameObject ti2Right4;

        //Ti2Right5
        public GameObject ti2Right5;

        //Ti3Right1
        public GameObject ti3Right1;

        //Ti3Right2
        public GameObject ti3Right2;

        //Ti3Right3
        public GameObject ti3Right3;

        //Ti3Right4
        public GameObject ti3Right4;

        //Ti3Right5
        public GameObject ti3Right5;

        //拖拽的内容
        private Dictionary<GameObject, DragContent> dragContents;

        //需要重新介绍游戏
        private bool isReIntroduce = false;

        //重新介绍游戏计时
        private float reIntroduceTime = 0f;

        //是否游戏开始,开场动画
        private bool isGameStart = false;

        /// <summary>
        /// Set after each correct answer that leaves slots open, so the next RestartGame skips the
        /// question audio once; RestartGame clears it again, and an error leaves it false so the
        /// audio is replayed.
        /// </summary>
        private bool dontPlayDetal = false;

        //是否能点击
        private bool canChoice = false;

        //pk轮询次数标记
        private int pkRound;

        //PK模式
        private bool isPKModel = false;

        //图片上升状态
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        //播放题干
        public void PlaySoundDetal()
        {
            //播放题干
            SingletonMono<SoundMgr>.Instance.PlayClip(gameIntroduceString, false, 1);
        }

        //播放可选对象入场
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip(choiceObjectString, false, 1);
        }

        //结束题干播放
        public void StopSoundDetal()
        {
            // Called first by OnAnswerCorrect and OnAnswerError, so the prompt is cut off as soon
            // as an answer is judged.
            SingletonMono<SoundMgr>.Instance.StopClip(gameIntroduceString);
        }

        //获得画布
        Canvas getCanvas()
        {
            // The Canvas is looked up once and cached; the walk has no null check, so the panel
            // must sit below some object that carries a Canvas.
            if (canvas == null)
            {
                Transform t = base.gameObject.transform.parent;

                // The loop stops at the first ancestor with a Canvas; the search starts at the
                // parent, so the panel's own object is never checked.
                while (true)
                {
                    if (t.GetComponent<Canvas>() != null)
                    {
                        break;
                    }
                    else
                    {
                        t = t.transform.parent;
                    }
                }

                canvas = t.GetComponent<Canvas>();
                return canvas;
            }
            else
            {
                return canvas;
            }
        }

        //全屏对象
        void FullScreenTarget(GameObject g)
        {
            RectTransform r = g.GetComponent<RectTransform>();
            // Converts screen pixels into canvas units. At 1920x1080 with scaleFactor 2 the rect
            // becomes 960x540, which covers the screen exactly.
            r.sizeDelta = new Vector2(Screen.width, Screen.height) / getCanvas().scaleFactor;
        }

        /// <summary>
        /// Setup order matters here: the delay tracker must exist before ShowTitle schedules on it,
        /// and the layer table and the PK flag must be set before the title's 4 s callback calls
        /// NextGame.
        /// </summary>
        protected override void Start()
        {
            //设置液体
            SetSpineShader(ti1_feichuan_spine);
            SetSpineShader(ti2_feichuan_spine);
            SetSpineShader(ti3_feichuan_spine);

            //关闭结果星星
            huidazhengque_texiao.SetActive(false);

            //题板修正
            tiban.transform.localPosition = new Vector3(880, 0, 0);

            //延迟器
            SDelayPlayer = new STimeStateTracker();

            //检测颜色
            if (particleArea.GetComponent<MaskArea2>() == null)
            {
                // A missing MaskArea2 is only logged; setup continues.
                Debug.LogError("particleArea.GetComponent<MaskArea2> () == null");
            }

            //染色
            ox_spine.transform.Find("dui").GetComponent<Image>().material.shader = Shader.Find("UI/drawDui");
            // The 'dui' and 'cuo' images get custom UI shaders; the same names are later played as
            // ox_spine Animator states by OnAnswerCorrect and OnAnswerError.
            ox_spine.transform.Find("cuo").GetComponent<Image>().material.shader = Shader.Find("UI/drawCuo");

            //暂停事件
            onpauseEvent = (ispause) =>
            {
                // Pausing sets Time.timeScale to 0, which halts DOTween tweens on scaled time and
                // every Time.deltaTime timer; Update also stops advancing SDelayPlayer while
                // GetPause() is true.
                if (ispause)
                {
                    Time.timeScale = 0;
                }
                else
                {
                    Time.timeScale = 1;
                }
            };
            // Registered before base.Start and unregistered in OnDestroy.
            RegisterGetPauseEvent(onpauseEvent);
            base.Start();
            isPrologue = false;
            // Gives the input-layer table a dictionary before any round adds targets; isPrologue
            // false, set just above, lets Update and the drag handlers run.
            InitLayerChecks();

            //PK轮询是否开启
            isPKModel = IsPKMode();

            //主题开始
            ShowTitle();
        }

        //设置默认的shader
        void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        //显示开启
        public void ShowTitle()
        {
            // The title phase lasts 4 s on SDelayPlayer, so a pause during the title also delays
            // the first round.
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            SingletonMono<SoundMgr>.Instance.PlayClip(gamePrimaryNameString, false, 1);
            SDelayPlayer.DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                // InitAllGameStates is empty, so the work here is NextGame, which outside PK mode
                // moves gameLayer from 0 to 1 and starts round 1.
                InitAllGameStates();
                NextGame();
            }, 4f);
        }

        //初始化所有与游戏相关的参数
        public void InitAllGameStates()
        {
        }

        //迭代游戏
        public void NextGame()
        {
            // isGameStart lets Update run the re-introduction timer; remapCursor is recreated
            // empty on every call.
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            // The hint clock restarts only if hints are on at the moment; PauseTip elsewhere turns
            // them off.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }
            // ReAnswer takes precedence over everything else. It is set after a correct answer
            // with slots still open, or after an error outside PK mode, and RestartGame clears it
            // and resumes the same round at the current progress slot.
            if (ReAnswer)
            {
                RestartGame();
                return;
            }
            // In PK mode the first call plays exactly one round, chosen by pkRound: 1 gives round
            // 1, 2 gives round 2, any other value gives round 3. After that, playedPK makes each
            // call that is not a retry report the result instead.
            if (isPKModel)
            {
                if (!playedPK)
                {
                    playedPK = true;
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
                    // PKResult becomes true only when the fifth slot is answered correctly. A PK
                    // error sets it false without setting ReAnswer, so the next call lands here
                    // and reports a loss.
                    if (PKResult)
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    else
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                }
            }
            else
            {
                // Outside PK mode each call moves on one round: 1, 2 and 3 start rounds, and a
                // fourth call sends the score.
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
        }

        //开始下一轮游戏
        public void RestartGame()
        {
            // dontPlayDetal is used up here: after a correct answer the question audio is skipped
            // once; after an error it plays again.
            if (dontPlayDetal)
            {
                dontPlayDetal = false;
            }
            else if (!dontPlayDetal)
            {
                PlaySoundDetal();
            }
            ReAnswer = false;
            SetCanChoice();
            PauseTip();
            ReTip();
            // continueGame true keeps the highlight on currentChoiceTarget, which after a correct
            // answer OnChoiceGame1 has already moved to the nearest remaining option.
            AfterGameInit(gameLayer, true);
        }

        //高亮对应的目标+按钮和题干对应音乐
        public void HightLightTarget(GameObject defaultTarget, bool playEffectChoice = false)
        {
            // Only the optional confirm sound depends on the flag; the per-layer branches below
            // are empty, so every round uses cursor1.
            if (!playEffectChoice)
            {
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
            }

            if (gameLayer == 1)
            {
            }

            if (gameLayer == 2)
            {
            }

            if (gameLayer == 3)
            {
            }
            currentCursor = cursor1;
            // The cursor is first snapped to the target's world position, then shifted 100 right
            // and 100 down in its parent's local units.
            currentCursor.transform.position = defaultTarget.transform.position;
            currentCursor.transform.localPosition += new Vector3(100, -100, 0);
            currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            currentChoiceTarget = defaultTarget;

            // Moving the target to the end of its sibling list makes the UI draw it above its
            // siblings.
            defaultTarget.transform.SetAsLastSibling();
        }

        //停止对应颜色变化
        void StopFadeColor()
        {
            // Kills the pulsing tween and resets the image to opaque white, so the previous slot's
            // image is not left half-faded.
            if (fadeTween != null)
            {
                fadeTween.Kill();
                fadeTarget.color = Color.white;
                fadeTween = null;
            }
        }

        //进度动画
        public void DoGameProgress()
        {
            StopFadeColor();
            // Pulses the 'xuxian' image of the slot at index progress between its current alpha
            // and 0.3 every 0.5 s, looping until StopFadeColor. progressObj must already contain
            // that index.
            fadeTarget = progressObj[progress].transform.Find("xuxian").GetComponent<Image>();
            fadeTween = fadeTarget.DOFade(0.3f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        }

        //游戏开始时候如果是第一次则可拖拽和开始动画、如果是第二次拖拽不开启
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            // StartGameN calls this with continueGame false after its 1 s intro; RestartGame calls
            // it with true for every later step of the same round.
            DoGameProgress();
            ReTip();
            if (gameLayer == 1)
            {
                // A fresh round highlights toShowList[0]. The three layer branches are identical,
                // and a layer outside 1 to 3 skips selection but still enables input.
                if (!continueGame)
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
                if (!continueGame)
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
                if (!continueGame)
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

            //可以进行拖拽
            SetCanChoice();
        }

        #region 初始化随机排序

        /// <summary>
        /// 初始化选择列表
        /// </summary>
        /// <param name="gameObjects"></param>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // Original positions are recorded first, so after reordering the objects trade places
            // on screen: the i-th picked object takes the i-th original position.
            List<Vector3> infos = new List<Vector3>();
            foreach (GameObject g in gameObjects)
            {
                infos.Add(g.transform.position);
            }

            toShowList = new List<GameObject>();
            // i counts down from Count to 1, since forValue-- and forValue++ cancel out. Each pass
            // takes a random remaining index in [0, i), and RemoveAt empties the caller's list.
            for (int i = gameObjects.Count, forValue = 0; forValue < i; i--, forValue--, forValue++)
            {
                int value = UnityEngine.Random.Range(0, i);
                toShowList.Add(gameObjects[value]);
                gameObjects.RemoveAt(value);
            }

            for (int i = 0; i < infos.Count; i++)
            {
                // Example: with A, B, C at p0, p1, p2 and picks giving C, A, B, C moves to p0, A
                // to p1 and B to p2.
                toShowList[i].transform.position = infos[i];
            }
        }

        private void prologue()
        {
        }
        #endregion

        //对象拖拽内容
        public void AddDragContent(GameObject g, bool needDelay)
        {
            // dragContents is created on first use and keyed by option object; Dictionary.Add
            // throws if the same object is registered again before it has been removed.
            if (dragContents == null)
            {
                dragContents = new Dictionary<GameObject, DragContent>();
            }
            float delay = 0;
            // needDelay only changes when registration runs (after 1.2 s instead of 0); the two
            // callbacks scheduled here have empty bodies.
            if (needDelay)
            {
                delay = 1.2f;
                SDelayPlayer.DelayDo(() =>
                {
                }, delay + 0.3f);
            }
            else
            {
                SDelayPlayer.DelayDo(() =>
                {
                }, delay + 0.1f);
            }
            SDelayPlayer.DelayDo(() =>
             {
                 Transform parent = g.transform.parent;
                 Vector3 basePosition = g.transform.position;
                 DragContent dragContent = null;
                 // Dragging starts disabled and auto-returns in 0.5 s until SetCanChoice enables
                 // it. basePosition is captured when the handler is registered and is where a
                 // wrong drop later returns to.
                 dragContent = g.AddDragEvent().SetAutoBack(true, 0.5f).SetCanDrag(false).BeginDrag(() =>
                 {
                     // Both drag handlers do nothing while paused, while choices are locked, or
                     // during the prologue.
                     bool isBreak = false;
                     if (isPause)
                     {
                         isBreak = true;
                     }

                     if (!canChoice)
                     {
                         isBreak = true;
                     }

                     if (isBreak)
                     {
                         return;
                     }

                     if (isPrologue)
                     {
                         return;
                     }
                     // Grabbing an option also makes it the keyboard anchor (lastCheck) and moves
                     // the cursor onto it.
                     lastCheck = g;
                     currentChoiceTarget = g;
                     HightLightTarget(g);
                 }).EndDrag(() =>
                 {
                     bool isBreak = false;
                     if (isPause)
                     {
                         isBreak = true;
                     }

                     if (!canChoice)
                     {
                         isBreak = true;
                     }

                     if (isBreak)
                     {
                         return;
                     }

                     if (isPrologue)
                     {
                         return;
                     }
                     GameObject currentProgress = progressObj[progress];
                     // A drop counts only within 1 world unit of the slot at index progress;
                     // dropping near any other slot just springs back in 0.2 s.
                     if (Vector3.Distance(g.transform.position, currentProgress.transform.position) < 1)
                     {
                         // Auto-return is switched off so OnChoiceGame1 controls the movement; on
                         // a wrong drop its callback tweens the field currentChoiceTarget back to
                         // basePosition over 1 s.
                         dragContent.SetAutoBack(false, 0.5f);
                         OnChoiceGame1(g, true, () =>
                         {
                             currentChoiceTarget.transform.DOMove(basePosition, 1).SetEase(Ease.OutQuad);
                         });
                     }
                     else
                     {
                         dragContent.SetAutoBack(true, 0.2f);
                     }
                 });

                 // The entry is removed again by OnChoiceGame1 on a correct answer, so
                 // SetCanChoice stops enabling that option.
                 dragContents.Add(g, dragContent);
             }, delay);
        }

        /// <summary>
        /// Only round 1 also clears OtherEx and resets the three ship spines to the default shader;
        /// StartGame2 and StartGame3 repeat the rest with their own objects.
        /// </summary>
        public void StartGame1()
        {
            OtherEx.Clear();

            SetDefaultShaders(new List<GameObject>{
                ti1_feichuan_spine,
                ti2_feichuan_spine,
                ti3_feichuan_spine,
            });

            SingletonMono<SoundMgr>.Instance.PlayClip("T26L4TimukuangJinchang");

            //题板处理   
            tiban.transform.DOLocalMove(new Vector3(340, 0, 0), 1).SetEase(Ease.OutQuad);

            // Only the current round's board and ship children stay active.
            tiban_ti1.SetActive(true);
            tiban_ti2.SetActive(false);
            tiban_ti3.SetActive(false);
            feichuan_ti1.SetActive(true);
            feichuan_ti2.SetActive(false);
            feichuan_ti3.SetActive(false);

            //生成乱序的飞船按钮
            progressObj = new Dictionary<int, GameObject>();
            //生成个数
            int progress = 0;

            //题干实例
            List<GameObject> normal = new List<GameObject>
            {
                ti1Left1,
                ti1Left2,
                ti1Left3,
                ti1Left4,
                ti1Left5,
            };

            //乱序
            for (int i = 0; i < 5; i++)
            {
                // Each position is swapped with a random one of all five, and the resulting order
                // decides which slot must be filled first, second and so on.
                int value = UnityEngine.Random.Range(0, 5);

                GameObject g = normal[i];
                normal[i] = normal[value];
                normal[value] = g;
            }

            //加入字典
            for (int i = 0; i < 5; i++)
            {
                // progressObj maps answer order to slot, with index 0 answered first; an option
                // counts as correct when its name equals that slot's name.
                progressObj.Add(i, normal[i]);
            }

            //重置校验
            InitLayerChecks();

            // The options keep their scene order here, so toShowList[0] (ti1Right1) receives the
            // first highlight.
            toShowList = new List<GameObject>{
                ti1Right1,
                ti1Right2,
                ti1Right3,
                ti1Right4,
                ti1Right5,
            };
            List<GameObject> gameObjectInputs = new List<GameObject>();
            gameObjectInputs.AddRange(toShowList.ToArray());
            // All five options go on input layer 1, the layer every round uses.
            AddCheckTargets(gameObjectInputs, 1);
            // Sets lastCheck and currentLayer before any arrow key can be read.
            SetDefaultInputObject(toShowList[0]);

            // Stops periodic re-introduction until something sets the flag again.
            isReIntroduce = false;

            PauseTip();

            PlaySoundDetal();

            //开场动画
            float startAnimation = 1f;
            // Drag setup and the first highlight wait 1 s, the length of the board slide.
            SDelayPlayer.DelayDo(() =>
            {
                foreach (GameObject g in toShowList)
                {
                    AddDragContent(g, false);
                }
                // this.progress is needed because a local named progress hides the field in this
                // method; the slot index is reset only once the 1 s intro has run.
                this.progress = 0;
                AfterGameInit(1);
            }, startAnimation);
        }

        /// <summary>
        /// Same setup as StartGame1 with the round-2 objects, without the OtherEx clear and shader
        /// reset, ending in AfterGameInit(2).
        /// </summary>
        public void StartGame2()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T26L4TimukuangJinchang");

            //题板处理   
            tiban.transform.DOLocalMove(new Vector3(340, 0, 0), 1).SetEase(Ease.OutQuad);

            tiban_ti1.SetActive(false);
            tiban_ti2.SetActive(true);
            tiban_ti3.SetActive(false);
            feichuan_ti1.SetActive(false);
            feichuan_ti2.SetActive(true);
            feichuan_ti3.SetActive(false);

            //生成乱序的飞船按钮
            progressObj = new Dictionary<int, GameObject>();
            //生成个数
            int progress = 0;

            //题干实例
            List<GameObject> normal = new List<GameObject>
            {
                ti2Left1,
                ti2Left2,
                ti2Left3,
                ti2Left4,
                ti2Left5,
            };

            //乱序
            for (int i = 0; i < 5; i++)
            {
                // Same five-position shuffle as round 1, giving round 2 its own answer order.
                int value = UnityEngine.Random.Range(0, 5);

                GameObject g = normal[i];
                normal[i] = normal[value];
                normal[value] = g;
            }

            //加入字典
            for (int i = 0; i < 5; i++)
            {
                progressObj.Add(i, normal[i]);
            }

            //重置校验
            InitLayerChecks();

            toShowList = new List<GameObject>{
                ti2Right1,
                ti2Right2,
                ti2Right3,
                ti2Right4,
                ti2Right5,
            };
            List<GameObject> gameObjectInputs = new List<GameObject>();
            gameObjectInputs.AddRange(toShowList.ToArray());
            // Layer 1 again; InitLayerChecks above has already dropped the previous round's
            // targets.
            AddCheckTargets(gameObjectInputs, 1);
            SetDefaultInputObject(toShowList[0]);

            isReIntroduce = false;

            PauseTip();

            PlaySoundDetal();

            //开场动画
            float startAnimation = 1f;
            SDelayPlayer.DelayDo(() =>
            {
                foreach (GameObject g in toShowList)
                {
                    AddDragContent(g, false);
                }
                this.progress = 0;
                AfterGameInit(2);
            }, startAnimation);
        }

        /// <summary>
        /// Round 3 mirrors StartGame2 with the ti3 objects and ends in AfterGameInit(3).
        /// </summary>
        public void StartGame3()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T26L4TimukuangJinchang");

            //题板处理   
            tiban.transform.DOLocalMove(new Vector3(340, 0, 0), 1).SetEase(Ease.OutQuad);

            tiban_ti1.SetActive(false);
            tiban_ti2.SetActive(false);
            tiban_ti3.SetActive(true);
            feichuan_ti1.SetActive(false);
            feichuan_ti2.SetActive(false);
            feichuan_ti3.SetActive(true);

            //生成乱序的飞船按钮
            progressObj = new Dictionary<int, GameObject>();
            //生成个数
            int progress = 0;

            //题干实例
            List<GameObject> normal = new List<GameObject>
            {
                ti3Left1,
                ti3Left2,
                ti3Left3,
                ti3Left4,
                ti3Left5,
            };

            //乱序
            for (int i = 0; i < 5; i++)
            {
                int value = UnityEngine.Random.Range(0, 5);

                GameObject g = normal[i];
                normal[i] = normal[value];
                normal[value] = g;
            }

            //加入字典
            for (int i = 0; i < 5; i++)
            {
                progressObj.Add(i, normal[i]);
            }

            //重置校验
            InitLayerChecks();

            toShowList = new List<GameObject>{
                ti3Right1,
                ti3Right2,
                ti3Right3,
                ti3Right4,
                ti3Right5,
            };
            List<GameObject> gameObjectInputs = new List<GameObject>();
            gameObjectInputs.AddRange(toShowList.ToArray());
            // Replaces the round-2 targets on layer 1 with the round-3 options.
            AddCheckTargets(gameObjectInputs, 1);
            SetDefaultInputObject(toShowList[0]);

            isReIntroduce = false;

            PauseTip();

            PlaySoundDetal();

            //开场动画
            float startAnimation = 1f;
            SDelayPlayer.DelayDo(() =>
            {
                foreach (GameObject g in toShowList)
                {
                    AddDragContent(g, false);
                }
                this.progress = 0;
                AfterGameInit(3);
            }, startAnimation);
        }

        /// <summary>
        /// Per-frame driver, in this order: pause handling, delayed actions, re-introduction audio,
        /// keyboard input, then hints.
        /// </summary>
        private void Update()
        {
            // While paused the cursor is hidden and the method returns before SDelayPlayer.Update,
            // so every scheduled step waits too.
            if (GetPause())
            {
                if (currentCursor != null)
                {
                    if (currentCursor.activeSelf)
                    {
                        currentCursor.SetActive(false);
                    }
                }
                return;
            }
            else
            {
                if (currentCursor != null)
                {
                    if (!currentCursor.activeSelf)
                    {
                        // Re-enabling an object resets its Animator, so isPlay is set again to
                        // restart the cursor animation.
                        currentCursor.SetActive(true);
                        currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    }
                }
            }
            // Delayed actions advance with scaled deltaTime, which is 0 while the pause handler
            // has timeScale at 0.
            SDelayPlayer.Update(Time.deltaTime);
            if (isPrologue)
            {
                return;
            }
            //题干重播计时统计
            if (isGameStart)
            {
                // timerCount accumulates play time from the first NextGame call on.
                timerCount += Time.deltaTime;
                if (isReIntroduce)
                {
                    reIntroduceTime += Time.deltaTime;
                    // Replays introduceString every 10 s. Subtracting 10 instead of zeroing keeps
                    // the overshoot, so 10.03 becomes 0.03.
                    if (reIntroduceTime > 10)
                    {
                        reIntroduceTime -= 10;
                        SingletonMono<SoundMgr>.Instance.PlayClip(introduceString);
                    }
                }
            }
            //判断是否能点击
            if (canChoice)
            {
                // Arrow keys pressed in the same frame add up; Up plus Right gives a diagonal that
                // GetNextInputObject normalises.
                Vector3 dir = Vector3.zero;
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    dir += Vector3.up;
                }
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    dir += Vector3.down;
                }
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    dir += Vector3.right;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    dir += Vector3.left;
                }
                if (dir != Vector3.zero)
                {
                    // With a single option left, GetNextInputObject returns the current one, so
                    // the highlight stays where it is but the select sound still plays.
                    GameObject g = GetNextInputObject(dir);
                    currentChoiceTarget = g;
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                    HightLightTarget(g);
                }

                // Enter is read through InputMgr while the arrows use Input directly. It locks
                // input and hints before the highlighted option is checked, so a second press
                // cannot start another check.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                    SetCannotChoice();
                    PauseTip();
                    // Keyboard answers take the non-drag path: a 1 s move to the slot, and a
                    // delayed move back if wrong.
                    OnChoiceGame1(currentChoiceTarget);
                }

            }

            //进行指引
            if (tip && !doTip)
            {
                // The hint timer runs only while tip is on and no hint is showing. After
                // tipMaxTime (10 s), with the base isTips on, DoTipContent runs once until ReTip
                // or PauseTip clears doTip.
                tipCurrentTime += Time.deltaTime;
                if (isTips && tipCurrentTime >= tipMaxTime)
                {
                    doTip = true;
                    DoTipContent();
                }
            }
        }

        //暂停指引
        public void PauseTip()
        {
            // Turns hints off completely and clears the timer; only ReTip turns them back on.
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        //重新开始指引
        public void ReTip()
        {
            // Restarts the 10 s hint countdown from zero and re-arms it.
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        //回答选项错误点击选项执行行为
        public void OnChoiceGame1(GameObject currentChoiceTarget, bool isFinger = false, Action callBack = null)
        {
            // The parameter hides the field currentChoiceTarget, so inside this method that name
            // always means the chosen option, while the nearest-target call below changes the
            // field.
            SetCannotChoice();
            Vector3 basePosition = currentChoiceTarget.transform.position;

            bool isCorrect = false;

            // Correctness compares GameObject names with the slot at index progress, so any object
            // with an equal name counts as a match.
            if (currentChoiceTarget.name == progressObj[progress].name)
            {
                isCorrect = true;
            }
            else
            {
                isCorrect = false;
            }

            if (isCorrect)
            {
                // On success, keyboard focus jumps to the nearest other option by Chebyshev
                // distance from lastCheck. The answered option leaves the input layer and
                // dragContents, so it can no longer be selected or have dragging enabled.
                GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(currentChoiceTarget);
                dragContents.Remove(currentChoiceTarget);
            }

            float timeMoveBack = 1f;
            if (isFinger)
            {
                // Drag drops already sit at the slot, so the snap takes 0.2 s instead of 1 s.
                timeMoveBack = 0.2f;
            }

            GameObject currentProgress = progressObj[progress];
            // Both outcomes first move the option onto the slot; the result is shown only when
            // that tween completes.
            currentChoiceTarget.transform.DOMove(currentProgress.transform.position, timeMoveBack).SetEase(Ease.OutQuad).OnComplete(() =>
            {
                if (isCorrect)
                {
                    currentChoiceTarget.SetActive(false);
                    // The slot's 'shen' child appears at half alpha and fades toward 1 and back.
                    // With 5 yoyo loops it goes 0.5→1→0.5→1→0.5→1 and ends opaque.
                    Transform t = progressObj[progress].transform.Find("shen");
                    Image shen = t.GetComponent<Image>();
                    shen.color = new Color(1, 1, 1, 0.5f);
                    shen.DOFade(1f, 0.3f).SetLoops(5, LoopType.Yoyo);
                    t.gameObject.SetActive(true);
                    // Hiding 'xuxian' stops the finished slot's pulsing image from showing; the
                    // next DoGameProgress kills its tween.
                    progressObj[progress].transform.Find("xuxian").gameObject.SetActive(false);
                    OnAnswerCorrect();
                }
                else
                {
                    //显示X
                    currentChoiceTarget.GetComponentInChildren<Image>().GetComponent<BoneFollowerGraphic>().enabled = true;
                    //执行动画
                    currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);

                    // Keyboard answers are tweened back here after 0.8 s. Drag answers run the
                    // caller's callback instead, so callBack must be non-null whenever isFinger is
                    // true.
                    if (!isFinger)
                    {
                        SDelayPlayer.DelayDo(() =>
                        {
                            currentChoiceTarget.transform.DOMove(basePosition, 1).SetEase(Ease.OutQuad);
                        }, 0.8f);
                        OnAnswerError();
                    }
                    else
                    {
                        SDelayPlayer.DelayDo(() =>
                        {
                            callBack();
                        }, 0.8f);
                        OnAnswerError();
                    }
                }
            });
        }

        //游戏2
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            // Update and the drag handler send every round to OnChoiceGame1; this method only
            // locks input.
            SetCannotChoice();
        }

        //游戏3
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            SetCannotChoice();
        }

        //隐藏指示投标
        public void HideAllCursor()
        {
            // Clearing currentCursor also stops Update from re-showing the cursor on unpause,
            // until HightLightTarget sets it again.
            cursor1.SetActive(false);
            currentCursor = null;
        }

        //回答正确执行行为,游戏配置默认为三轮
        public void OnAnswerCorrect()
        {
            // Stops periodic replay and the question clip, and hides the cursor until the next
            // highlight.
            isReIntroduce = false;
            reIntroduceTime = 0;

            StopSoundDetal();

            HideAllCursor();
            if (isPKModel)
            {
                // progress is the index just answered: 0 to 3 leaves slots open and continues the
                // same round through ReAnswer, while 4 means the fifth and last slot is filled.
                if (progress < 4)
                {
                    dontPlayDetal = true;
                    ReAnswer = true;
                }
                else
                {
                    // In PK mode ReAnswer stays false here, so the later NextGame reports a win.
                    PKResult = true;
                }
            }
            else
            {
                // currectCount counts each correctly filled slot in normal mode.
                currectCount++;
                if (progress < 4)
                {
                    dontPlayDetal = true;
                    ReAnswer = true;
                }
                else
                {
                    ReAnswer = false;
                }
            }
            // Timing example: a mid-round answer waits 0 + 0 s and then 1 s before NextGame.
            // Finishing a round shows the 'dui' state after 1 s, starts the fade-out at 2.5 s and
            // calls NextGame 4 s later, at 6.5 s.
            float doCorrectAnimationWait = 1;
            if (ReAnswer)
            {
                doCorrectAnimationWait = 0;
                //播放继续回答的音效
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
            }
            else
            {
                //播放通关音效
                SingletonMono<SoundMgr>.Instance.PlayClip("T26L4ZhengqueLizi");
                // The effect object stays visible for 2 s, with its particle system played
                // together with its children.
                huidazhengque_texiao.SetActive(true);
                huidazhengque_texiao.GetComponentInChildren<ParticleSystem>().Play(true);
                SDelayPlayer.DelayDo(() =>
                {
                    huidazhengque_texiao.SetActive(false);
                }, 2);
                //播放答对音效
                SDelayPlayer.DelayDo(() =>
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    DoAndDelayShowGameObject(ox_spine, () =>
                    {
                        ox_spine.GetComponent<Animator>().Play("dui");
                    });
                }, doCorrectAnimationWait);
            }

            //答对动画执行时间
            float correctWait = 1.5f;
            if (ReAnswer)
            {
                correctWait = 0;
            }
            SDelayPlayer.DelayDo(() =>
            {
                float gameOverWait = 1f;
                if (!ReAnswer)
                {
                    gameOverWait = 4f;
                    DoGameFadeOut();
                }
                SDelayPlayer.DelayDo(() =>
                {
                    // progress advances only here, after all waits, so OnChoiceGame1 keeps
                    // checking the old slot until then; the next StartGameN resets it to 0.
                    progress++;
                    NextGame();
                }, gameOverWait);
            }, doCorrectAnimationWait + correctWait);
        }

        //游戏开始、离开时候添加动画
        public void DoGameFadeOut()
        {
            // Removes drag handling from all five options of the round, answered or not, before
            // the board slides back to x = 880, its Start position.
            foreach (GameObject g in toShowList)
            {
                g.RemoveDragEvent();
            }

            SingletonMono<SoundMgr>.Instance.PlayClip("T26L4TimukuangTuichang");
            tiban.transform.DOLocalMoveX(880, 1);
            SingletonMono<SoundMgr>.Instance.PlayClip("T26L4HuojianShengkong");
            //播放飞船

            if (gameLayer == 1)
            {
                // The static ship is swapped for its spine, which plays 'qifei' once and rises to
                // local y 900 over 3 s with an accelerating ease.
                ti1_feichuan.SetActive(false);
                ti1_feichuan_spine.SetActive(true);
                ti1_feichuan_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "qifei", false);
                ti1_feichuan_spine.transform.DOLocalMoveY(900, 3).SetEase(Ease.InQuad);
            }
            else if (gameLayer == 2)
            {
                ti2_feichuan.SetActive(false);
                ti2_feichuan_spine.SetActive(true);
                ti2_feichuan_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "qifei", false);
                ti2_feichuan_spine.transform.DOLocalMoveY(900, 3).SetEase(Ease.InQuad);
            }
            else if (gameLayer == 3)
            {
                ti3_feichuan.SetActive(false);
                ti3_feichuan_spine.SetActive(true);
                ti3_feichuan_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "qifei", false);
                ti3_feichuan_spine.transform.DOLocalMoveY(900, 3).SetEase(Ease.InQuad);
            }
        }

        //设置液体
        public void SetSpineShader(GameObject g)
        {
            // Sets the same shader as SetDefaultShader; Start applies it to the three ship spines.
            g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        //回答错误后执行的行为
        public void OnAnswerError()
        {
            // progress is not advanced on an error, so a retry asks for the same slot again.
            StopSoundDetal();

            if (isPKModel)
            {
                // PK errors leave ReAnswer false, so the NextGame call below ends the PK round as
                // a loss after 2 s.
                PKResult = false;
            }
            else
            {
                errorCount++;
                // Normal mode counts the error and retries; RestartGame will replay the question
                // audio because dontPlayDetal is not set on this path.
                ReAnswer = true;
            }

            //播放答错音效
            SingletonMono<SoundMgr>.Instance.PlayError();
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<Animator>().Play("cuo");
            });

            // The delay before NextGame lets the 'cuo' state and the error sound play: 1.8 s
            // normally, 2 s in PK mode.
            float errorWait = 1.8f;
            if (isPKModel)
            {
                errorWait = 2f;
            }
            SDelayPlayer.DelayDo(() =>
            {
                NextGame();
            }, errorWait);
        }

        //指引
        //指引执行动画
        private void DoTipContent()
        {
            // The layer branches are empty, so a hint currently only writes a log line.
            if (gameLayer == 1)
            {
            }

            if (gameLayer == 2)
            {
            }
            if (gameLayer == 3)
            {
            }
            Debug.Log("do tip content");
        }

        //停止指引动画
        private void StopTipContent()
        {
            Debug.Log("stop tip content");
        }

        //设置可以进行点击
        public void SetCanChoice()
        {
            // Enables keyboard input and dragging for every option still in dragContents, skipping
            // null entries; answered options were removed and stay disabled.
            canChoice = true;
            if (dragContents != null)
            {
                foreach (var dragContent in dragContents.Values)
                {
                    if (dragContent != null)
                    {
                        dragContent.SetCanDrag(true);
                    }
                }
            }
        }

        //设置不能点击
        public void SetCannotChoice()
        {
            // Locks keyboard input and dragging for every registered option; called before any
            // answer is judged, so new input cannot overlap it.
            canChoice = false;

            if (dragContents != null)
            {
                foreach (var dragContent in dragContents.Values)
                {
                    if (dragContent != null)
                    {
                        dragContent.SetCanDrag(false);
                    }
                }
            }
        }

        //设置帧动画组件为默认状态
        private void SetDefaultSpineAnimation(GameObject g)
        {
            // Puts the bones back in setup pose and clears all animation tracks, and only when the
            // skeleton has been built.
            SkeletonGraphic skeletonGraphic = g.GetComponent<SkeletonGraphic>();
            if (skeletonGraphic.Skeleton != null)
            {
                skeletonGraphic.Skeleton.SetToSetupPose();
                skeletonGraphic.AnimationState.ClearTracks();
            }
        }

        //轮询是否开启PK模式
        private bool IsPKMode()
        {
            // isTest is a local set to false, so the branch forcing round 3 is skipped; only
            // GamePlayModeEnum.Pk turns PK on and reads pkRound from PkQuestionMgr.
            bool isTest = false;
            //测试区
            if (isTest)
            {
                pkRound = 3;
                return true;
            }
            //正式区
            else
            {
                switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                {
                    case GamePlayModeEnum.Review:
                        return false;
                    case GamePlayModeEnum.DayTask:
                        return false;
                    case GamePlayModeEnum.DayTaskRestart:
                        return false;
                    case GamePlayModeEnum.Pk:
                        pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                        return true;
                    default: return false;
                }
            }
        }

        //图片消失和出现
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            // Each object's local position is stored the first time it is passed, so later calls
            // give DelayPlayer that first position even if the object has moved since.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }

            // A new DelayPlayer component is added on every call; nothing here removes it.
            var d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            // Like DoAndDelayShowGameObject but with no stored position, also adding a new
            // DelayPlayer per call.
            var d = g.AddComponent<DelayPlayer>();
            d.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// DOTween.KillAll stops every active tween in the application, not only this panel's, and
        /// StopAllState discards pending delayed actions so none fire after destruction.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            DG.Tweening.DOTween.KillAll();
            OtherEx.Clear();
            UnRegisterGetPauseEvent();
            SDelayPlayer.StopAllState();
        }

        /// <summary>
        /// 初始化层级
        /// </summary>
        private void InitLayerChecks()
        {
            // Replaces the whole table; each StartGameN calls this before adding its five options.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        /// <summary>
        /// 添加可以收入的目标
        /// </summary>
        /// <param name="gameObjects"></param>
        /// <param name="layer"></param>
        private void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var g in gameObjects)
            {
                AddCheckTarget(g, layer);
            }
        }

        /// <summary>
        /// 添加可输入的目标
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="layer"></param>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // The layer list is created on first use and duplicates are ignored, so an object
            // appears at most once per layer.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            List<GameObject> gameObjects = inputLayerChecks[layer];
            if (!gameObjects.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// 移除可输入的目标
        /// </summary>
        /// <param name="gameObject"></param>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            // Removes the object only from the first layer that contains it.
            foreach (int layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(gameObject))
                {
                    inputLayerChecks[layer].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// 曼哈顿距离:物体在东南西北四个方向上移动，每次只能移动一个单位，移动方向不限
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        private float ManhatunDistance(Vector3 dir)
        {
            // Example: (3, -4, 0) gives 7.
            return Mathf.Abs(dir.x) + Mathf.Abs(dir.y) + Mathf.Abs(dir.z);
        }

        /// <summary>
        /// 棋盘距离
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        private float ChebyshevDistance(Vector3 dir)
        {
            // Example: (3, -4, 0) gives 4; GetNearestCheckTarget uses this measure.
            return Mathf.Max(Mathf.Max(Mathf.Abs(dir.x), Mathf.Abs(dir.y)), Mathf.Abs(dir.z));
        }

        /// <summary>
        /// 获取最远的物体
        /// </summary>
        /// <param name="dir"></param>
        /// <returns></returns>
        private GameObject GetFarestObject(Vector3 dir, int layerID = 1)
        {
            // The layer must exist and hold at least one object. Right and left compare x, up and
            // down compare y, and any other direction returns null.
            List<GameObject> gameObjects = inputLayerChecks[layerID];

            if (dir == Vector3.right)
            {
                float max = gameObjects[0].transform.position.x;
                GameObject candidate = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float curX = gameObjects[i].transform.position.x;
                    if (curX > max)
                    {
                        max = curX;
                        candidate = gameObjects[i];
                    }
                }
                return candidate;
            }

            if (dir == Vector3.left)
            {
                float min = gameObjects[0].transform.position.x;
                GameObject candidate = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float curX = gameObjects[i].transform.position.x;
                    if (curX < min)
                    {
                        min = curX;
                        candidate = gameObjects[i];
                    }
                }
                return candidate;
            }

            if (dir == Vector3.up)
            {
                float min = gameObjects[0].transform.position.y;
                GameObject candidate = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float curX = gameObjects[i].transform.position.y;
                    if (curX < min)
                    {
                        min = curX;
                        candidate = gameObjects[i];
                    }
                }
                return candidate;
            }

            if (dir == Vector3.down)
            {
                float max = gameObjects[0].transform.position.y;
                GameObject candidate = gameObjects[0];
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    float curX = gameObjects[i].transform.position.y;
                    if (curX > max)
                    {
                        max = curX;
                        candidate = gameObjects[i];
                    }
                }
                return candidate;
            }

            return null;
        }

        /// <summary>
        /// 获取最近的物体但不包括上一次的目标
        /// </summary>
        /// <param name="gameObject">上一次选中的物体</param>
        /// <returns></returns>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // The parameter is not used: distances are measured from lastCheck, which is itself
            // skipped. With one object left the result is null, and the caller then keeps that
            // object in the layer.
            List<GameObject> gameObjects = inputLayerChecks[currentLayer];
            float distance = float.MaxValue;
            GameObject canditate = null;
            if (gameObjects.Count == 1)
            {
                canditate = null;
            }
            else
            {
                foreach (GameObject g in gameObjects)
                {
                    if (g != lastCheck)
                    {
                        var dir = g.transform.position - lastCheck.transform.position;
                        var dis = ChebyshevDistance(dir);
                        if (dis < distance)
                        {
                            distance = dis;
                            canditate = g;
                        }
                    }
                }
            }
            return canditate;
        }

        /// <summary>
        /// 设置默认的输入目标
        /// </summary>
        /// <param name="g"></param>
        private void SetDefaultInputObject(GameObject g)
        {
            // If g is in no layer, lastCheck and currentLayer keep their old values, but
            // currentChoiceTarget is still set.
            foreach (var layer in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layer].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = layer;
                    break;
                }
            }
            currentChoiceTarget = g;
        }

        /// <summary>
        /// 获取最近的物体并且设置当前目标为这个物体并于之所在层级移除目标
        /// </summary>
        /// <param name="gameObject"></param>
        /// <returns></returns>
        private GameObject GetNearestCheckTargetAndSetCurrentChoiceTargetItAndRemoveBeforeTarget(GameObject gameObject)
        {
            // The nearest target is found before removal, so the answered object, still lastCheck,
            // is excluded; on null nothing is removed and the field becomes null.
            currentChoiceTarget = GetNearestCheckTarget(gameObject);
            if (currentChoiceTarget != null)
            {
                lastCheck = currentChoiceTarget;
                RemoveCheckTarget(gameObject);
            }
            return currentChoiceTarget;
        }

        /// <summary>
        /// 获取最近的物体
        /// </summary>
        /// <param name="center"></param>
        /// <returns></returns>
        private GameObject GetNearestInputObject(GameObject center)
        {
            // Uses squared distance over layer 1 only; the center counts as its own nearest at
            // distance 0 if it is in that layer.
            Vector3 selfCenter = center.transform.position;
            float distance = float.MaxValue;
            GameObject canditate = null;
            List<GameObject> gameObjects = inputLayerChecks[1];
            foreach (GameObject g in gameObjects)
            {
                float dis = Vector3.SqrMagnitude(selfCenter - g.transform.position);
                if (dis < distance)
                {
                    distance = dis;
                    canditate = g;
                }
            }
            return canditate;
        }

        /// <summary>
        /// 获取输入方向下一个输出目标
        /// </summary>
        /// <param name="inputDirection"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        private GameObject GetNextInputObject(Vector3 inputDirection, float angle = 15)
        {
            inputDirection = Vector3.Normalize(inputDirection);
            List<GameObject> gameObjects = inputLayerChecks[currentLayer];
            // Cone test, dot > cos(angle): at 15° the threshold is about 0.966, so only options
            // within 15° of the arrow direction qualify, and the closest of those by squared
            // distance wins.
            float mAngle = Mathf.Cos(angle * Mathf.PI / 180.0f);
            float distance = float.MaxValue;
            GameObject canditate = null;
            foreach (GameObject g in gameObjects)
            {
                if (g != lastCheck)
                {
                    Vector3 lastTarget = g.transform.position - lastCheck.transform.position;
                    Vector3 normalTarget = Vector3.Normalize(lastTarget);
                    float dot = Vector3.Dot(normalTarget, inputDirection);
                    if (dot > mAngle)
                    {
                        float dis = Vector3.SqrMagnitude(lastTarget);
                        if (dis < distance)
                        {
                            distance = dis;
                            canditate = g;
                        }
                    }
                }
            }
            if (canditate != null)
            {
                // The chosen object becomes the anchor for the next arrow press.
                lastCheck = canditate;
                return lastCheck;
            }
            else
            {
                if (gameObjects.Count == 1)
                {
                    // With only the current object in the layer, the selection stays put.
                    return lastCheck;
                }
                else
                {
                    // With nothing in the cone, the search retries with the cone 15° wider: 30°
                    // gives a threshold of about 0.866, and 90° accepts anything in the forward
                    // half-plane.
                    return GetNextInputObject(inputDirection, angle + 15);
                }
            }
        }

        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        //设置默认的shader
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            // StartGame1 uses this to put all three ship spines back on the premultiplied-alpha
            // Spine shader.
            foreach (var g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        public void ClearEvents()
        {
        }
    }
}
