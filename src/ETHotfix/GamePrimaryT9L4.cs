/*
 * Runs a three-round keyboard quiz panel: a plane flies in playing a Spine animation chosen by a
 * random answer number, three options appear in a shuffled layout, and the player moves a cursor
 * with the arrow keys and confirms with Enter. Start decides between PK and normal mode and shows
 * the title, and after 4 s NextGame takes over. In normal mode NextGame steps gameLayer through 1,
 * 2 and 3 and then sends the score; in PK mode it plays only the round given by pkRound and then
 * reports Win or Lose. Each StartGame method shuffles the options, sets answerTargetChoice,
 * staggers the entrances with DelayDo and ends in AfterGameInit, which selects the first slot and
 * enables input. Update moves the cursor through the direction search in the guidance region,
 * sends Enter to the round's OnChoiceGame method and runs the hint timer. OnAnswerCorrect and
 * OnAnswerError play feedback and call NextGame again after a delay; a wrong answer in normal mode
 * replays the same round through RestartGame.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Solraro;

namespace ETHotfix
{
    /// <summary>
    /// Update and the callbacks scheduled with DelayDo share this state, so the order in which
    /// canChoice, ReAnswer, PKResult and gameLayer change decides what the next NextGame call does.
    /// </summary>
    public class GamePrimaryT9L4 : GameBasePanel
    {
        #region 界面组件
        /// <summary>
        /// Shown for 4 s by ShowTitle, after which gameContent replaces it.
        /// </summary>
        public GameObject title;
        public GameObject gameContent;

        /// <summary>
        /// The three cursors belong to the slots toShowList[0], [1] and [2], not to fixed options.
        /// HightLightTarget keeps at most one of them active.
        /// </summary>
        public GameObject cursor1;
        public GameObject cursor2;
        public GameObject cursor3;
        /// <summary>
        /// Plays "O" for a right answer or "X" for a wrong one and deactivates itself when that
        /// animation completes.
        /// </summary>
        public GameObject ox_spine;

        /// <summary>
        /// Answer board. It enters with "ruchang" at the start of every round. In normal mode it
        /// leaves with "xiaoshi" and a drop to y -500 after a correct answer in rounds 1 and 2.
        /// </summary>
        public GameObject datiban;

        /// <summary>
        /// Its animation "feiji1_" + answerID marks which option is right. The correct option is
        /// reparented under it once chosen.
        /// </summary>
        public GameObject FirstPlane;
        public GameObject FirstPlaneOption1;
        public GameObject FirstPlaneOption2;
        public GameObject FirstPlaneOption3;
        /// <summary>
        /// Activated when round 1 starts; nothing in this class deactivates it again.
        /// </summary>
        public GameObject feiji1Root;

        public GameObject SecondPlane;
        public GameObject SecondPlaneOption1;
        public GameObject SecondPlaneOption2;
        public GameObject SecondPlaneOption3;
        public GameObject feiji2Root;

        public GameObject ThirdPlane;
        public GameObject ThirdPlaneOption1;
        public GameObject ThirdPlaneOption2;
        public GameObject ThirdPlaneOption3;
        public GameObject feiji3Root;

        /// <summary>
        /// Effect that is moved onto the correct option, centred, looped and hidden again after 1
        /// s.
        /// </summary>
        public GameObject daduilizi;

        #endregion

        #region 界面变量
        /// <summary>
        /// Current round number. In normal mode it starts at 0 and rises by one on each NextGame
        /// call that is not a retry, so a value of 4 ends the game. In PK mode it is assigned
        /// directly from pkRound.
        /// </summary>
        private int gameLayer;
        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// Set only in PK mode and read by the second NextGame call of the round to choose between
        /// Win and Lose.
        /// </summary>
        private bool PKResult;//是否回答正确
        /// <summary>
        /// Set by a wrong answer in normal mode. It makes the next NextGame replay the same round
        /// through RestartGame instead of advancing.
        /// </summary>
        private bool ReAnswer;//是否重新回答
        /// <summary>
        /// The hint timer in Update counts only while this is true. ReTip sets it and PauseTip
        /// clears it.
        /// </summary>
        private bool tip;//是否技能提示
        /// <summary>
        /// Becomes true once the hint fires, so DoTipContent runs at most once per timer run.
        /// </summary>
        private bool doTip;//是否提示
        private float tipCurrentTime;//计时提示
        /// <summary>
        /// Seconds without an answer before the hint plays, counted only while isTips is also true.
        /// </summary>
        private float tipMaxTime = 15;//最大计时提示

        /// <summary>
        /// PK mode only. While false, the round still has to be played; once true, the next
        /// NextGame reports the result instead.
        /// </summary>
        private bool playedPK;//是否播放过pk界面

        /// <summary>
        /// The current round's three options in shuffled order. Entry i is placed where the i-th
        /// option of the original list stood.
        /// </summary>
        private List<GameObject> toShowList;//打乱后显示的列表
        private GameObject currentChoiceTarget;//当前选择选项
        private GameObject currentCursor;//当前光标；
        /// <summary>
        /// Value from 1 to 3, because the int overload of Random.Range excludes its upper bound of
        /// 4. It chooses both the correct option field and the plane's animation suffix.
        /// </summary>
        private int answerID;//正确答案ID
        private GameObject answerTargetChoice;//答案选项
        private bool isGameStart;//游戏是否开始
        /// <summary>
        /// True only from AfterGameInit or RestartGame until the next Enter press.
        /// </summary>
        private bool canChoice;//是否能选择， 当游戏没有展示完成时不能选择
        /// <summary>
        /// Read from PkQuestionMgr. A value of 1 or 2 selects that round; any other value selects
        /// round 3.
        /// </summary>
        private int pkRound;//pk level

        //界面是否是pk模式
        private bool isPKModel;

        /// <summary>
        /// Local position of each object the first time it is passed to DoAndDelayShowGameObject.
        /// That first value is handed on every later call for the same object.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;
        #endregion

        #region 引导选择物体
        /// <summary>
        /// Guidance targets grouped by layer key. Each StartGame clears the map and registers its
        /// three options under key 1.
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;//用于引导选择层级物体不同层之间可能会有交互
        /// <summary>
        /// Stays -1 until SetDefaultInputObject finds the layer of the default object. Arrow
        /// navigation looks this key up, which is why AfterGameInit sets it before enabling
        /// canChoice.
        /// </summary>
        private int currentLayer = -1;//当前检查的层级
        /// <summary>
        /// Reference point for the direction search. It is also the object returned when no
        /// candidate qualifies.
        /// </summary>
        private GameObject lastCheck;//当前选择的物体
        /// <summary>
        /// Half-angle of the search cone in degrees; 60 gives a dot-product threshold of cos 60° =
        /// 0.5.
        /// </summary>
        private float angleOfCheck = 60;//偏移角度检测， 目标物体方向向量夹角；
        #endregion


        #region spine声音处理
        /// <summary>
        /// Plays the round's instruction clip once, at each round start and on each retry.
        /// StopSoundDetal cuts it off when an answer is confirmed.
        /// </summary>
        public void PlaySoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT9L4", false);
        }

        /// <summary>
        /// Logs and plays the option-entrance clip once.
        /// </summary>
        public void playSoundChoiceObjectEnter()
        {
            Debug.Log("播放可选物体入场的声音");
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem", false);

        }

        public void StopSoundDetal()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("PrimaryIntroduceT9L4");
        }
        #endregion

        System.Diagnostics.Stopwatch stopwatch = new System.Diagnostics.Stopwatch();//计时器

        /// <summary>
        /// Deactivates each object in the list; a null entry would throw.
        /// </summary>
        private void HideGameObjects(List<GameObject> gameObjects)
        {
            foreach (var g in gameObjects)
            {
                g.SetActive(false);
            }
        }

        /// <summary>
        /// Hides every round object before Start, so each round reveals only its own plane, options
        /// and board. The cursors stay hidden until HightLightTarget shows one.
        /// </summary>
        private void Awake()
        {
            HideGameObjects(new List<GameObject>() {
                datiban,
                FirstPlane,
                FirstPlaneOption1,
                FirstPlaneOption2,
                FirstPlaneOption3,
                feiji1Root,
                SecondPlane,
                SecondPlaneOption1,
                SecondPlaneOption2,
                SecondPlaneOption3,
                feiji2Root,
                ThirdPlane,
                ThirdPlaneOption1,
                ThirdPlaneOption2,
                ThirdPlaneOption3,
                feiji3Root,
                daduilizi,
                cursor1,cursor2,cursor3});
        }

        /// <summary>
        /// Shaders are assigned before base.Start. PK mode is then resolved, filling pkRound as a
        /// side effect, before ShowTitle, because the delayed NextGame that ShowTitle schedules
        /// branches on isPKModel.
        /// </summary>
        protected override void Start()
        {
            SetDefaultShaders(new List<GameObject>() {
                datiban,
                FirstPlane,
                FirstPlaneOption1,
                FirstPlaneOption2,
                FirstPlaneOption3,
                SecondPlane,
                SecondPlaneOption1,
                SecondPlaneOption2,
                SecondPlaneOption3,
                ThirdPlane,
                ThirdPlaneOption1,
                ThirdPlaneOption2,
                ThirdPlaneOption3,

                daduilizi,
            });

            base.Start();

            //初始化是否为pk界面
            isPKModel = IsPKMode();

            //初始化游戏界面状态

            ShowTitle();
        }


        /// <summary>
        /// 设置默认shader
        /// </summary>
        /// <param name="gameObjects"></param>
        private void SetDefaultShaders(List<GameObject> gameObjects)
        {
            // Every listed object must carry a SkeletonGraphic, otherwise GetComponent returns
            // null and the assignment throws. Shader.Find returns null if the shader is not in the
            // build. The plane roots, cursors and ox_spine are not in the list and keep their
            // materials.
            foreach (var g in gameObjects)
            {
                g.GetComponent<SkeletonGraphic>().material.shader
                    = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }
        }

        /// <summary>
        /// Single-object form of SetDefaultShaders, with the same requirement that a
        /// SkeletonGraphic is present.
        /// </summary>
        private void SetDefaultShader(GameObject g)
        {
            g.GetComponent<SkeletonGraphic>().material.shader
                = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
        }

        /// <summary>
        /// Plays the BGM and the game-name clip. After 4 s it swaps the title for the game content
        /// and starts the first round through NextGame.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT9L4", false);
            DelayDo(() =>
            {
                title.SetActive(false);
                gameContent.SetActive(true);
                InitAllGameStates();
                NextGame();
            }, 4f);
        }

        /// <summary>
        /// 初始化所有游戏状态
        /// </summary>
        public void InitAllGameStates()
        {
        }


        /// <summary>
        /// 初始化当前游戏状态
        /// </summary>
        public void NextGame()
        {
            //初始化游戏界面,开启输入模块；
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();

            // Restarts the hint count only if the timer was running. RestartGame and AfterGameInit
            // re-arm it in any case.
            if (tip)
            {
                tipCurrentTime = 0;
                doTip = false;
            }

            // A retry returns before gameLayer changes, so the same round replays with the same
            // answer, layout and option positions.
            if (ReAnswer)
            {
                RestartGame();
                return;
            }

            if (isPKModel)
            {
                // First call in PK mode: plays one round. For example, pkRound 2 sets gameLayer to
                // 2 and runs StartGame2.
                if (!playedPK)//播放pk界面
                {
                    playedPK = true;
                    if (pkRound == 1)
                    {
                        gameLayer = 1;
                        StartGame1();
                    }
                    else if (pkRound == 2)
                    {
                        gameLayer = 2;
                        StartGame2();
                    }
                    else
                    {
                        gameLayer = 3;
                        StartGame3();
                    }
                    // Returning here keeps the result from being reported before the player has
                    // answered.
                    return;
                }

                //是否回答正确？
                if (PKResult)
                {
                    // Second call in PK mode, after OnAnswerCorrect or OnAnswerError. It hands
                    // control to PkQuestionMgr; this panel starts no further round itself.
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                }
                else
                {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                }
            }
            else
            {
                // Goes from 0 to 1 on the first call. After round 3 is answered correctly it
                // becomes 4 and the score is sent. A retry never reaches this branch.
                gameLayer++;
                if (gameLayer == 1)
                {
                    StartGame1();
                }
                else if (gameLayer == 2)
                {
                    StartGame2();
                }
                else if (gameLayer == 3)
                {
                    StartGame3();
                }
                else
                {
                    GameOverSendScore();
                }
            }

        }


        /// <summary>
        /// Replays the instruction clip and clears ReAnswer so the following NextGame advances.
        /// Choice is re-enabled on the option chosen last, because currentChoiceTarget and its
        /// cursor are left as they were. PauseTip then ReTip restarts the hint timer and resets the
        /// answer option's Spine pose.
        /// </summary>
        public void RestartGame()
        {
            PlaySoundDetal();
            ReAnswer = false;

            SetCanChoice();
            PauseTip();
            ReTip();
        }

        /// <summary>
        /// Resets all three options of the current round to scale 1 and then enlarges only the
        /// target to 1.2. The selection sound plays on every call, including when the cursor did
        /// not move.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget)
        {
            SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            if (gameLayer == 1)
            {
                FirstPlaneOption1.transform.localScale = new Vector3(1, 1, 1);
                FirstPlaneOption2.transform.localScale = new Vector3(1, 1, 1);
                FirstPlaneOption3.transform.localScale = new Vector3(1, 1, 1);
            }

            if (gameLayer == 2)
            {
                SecondPlaneOption1.transform.localScale = new Vector3(1, 1, 1);
                SecondPlaneOption2.transform.localScale = new Vector3(1, 1, 1);
                SecondPlaneOption3.transform.localScale = new Vector3(1, 1, 1);
            }

            if (gameLayer == 3)
            {
                ThirdPlaneOption1.transform.localScale = new Vector3(1, 1, 1);
                ThirdPlaneOption2.transform.localScale = new Vector3(1, 1, 1);
                ThirdPlaneOption3.transform.localScale = new Vector3(1, 1, 1);
            }
            defaultTarget.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

            // The cursor is picked by the target's slot in toShowList. A target outside the list
            // leaves the previous cursor unchanged.
            if (defaultTarget == toShowList[0])
            {
                cursor2.SetActive(false);
                cursor3.SetActive(false);
                cursor1.SetActive(true);
                // Sets the Animator bool each time a cursor is switched on, so its animation
                // plays.
                cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor1;
            }
            else if (defaultTarget == toShowList[1])
            {
                cursor1.SetActive(false);
                cursor3.SetActive(false);
                cursor2.SetActive(true);
                cursor2.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor2;
            }
            else if (defaultTarget == toShowList[2])
            {
                cursor1.SetActive(false);
                cursor2.SetActive(false);
                cursor3.SetActive(true);
                cursor3.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                currentCursor = cursor3;
            }
            currentChoiceTarget = defaultTarget;
            // In a UI hierarchy, moving the target to the last sibling draws it above the other
            // options.
            defaultTarget.transform.SetAsLastSibling();
        }

        /// <summary>
        /// The gameLayer parameter, not the field, picks the branch; a value outside 1 to 3 skips
        /// selection but still enables choice. The default is the first slot, or
        /// currentChoiceTarget when continueGame is true. SetDefaultInputObject runs before
        /// HightLightTarget so lastCheck matches the highlighted option.
        /// </summary>
        public void AfterGameInit(int gameLayer, bool continueGame = false)
        {
            //初始化提示时间
            PauseTip();
            ReTip();
            //计算答案
            if (gameLayer == 1)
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
            //设置可选择

            SetCanChoice();
        }

        /// <summary>
        /// 初始化随机顺序
        /// </summary>
        /// <param name="gameObjects"></param>
        public void InitRandomList(List<GameObject> gameObjects)
        {
            // Option positions are recorded before shuffling so they can be given back to the
            // shuffled objects.
            List<Vector3> posList = new List<Vector3>();
            foreach (var g in gameObjects)
            {
                posList.Add(g.transform.position);
            }
            toShowList = new List<GameObject>();
            // i is decremented and incremented in each pass, so it stays 0 while count falls. The
            // loop therefore runs once per option: with three options it draws from [0,3), then
            // [0,2), then [0,1). It removes items from the caller's list, emptying it.
            for (int count = gameObjects.Count, i = 0; i < count; count--, i--, i++)
            {
                int randomIndex = UnityEngine.Random.Range(0, count);
                toShowList.Add(gameObjects[randomIndex]);
                gameObjects.RemoveAt(randomIndex);
            }
            // For example, options A, B, C at pA, pB, pC shuffled to C, A, B: C moves to pA, A to
            // pB and B to pC. The slots stay fixed while their contents change.
            for (int i = 0; i < posList.Count; i++)
            {
                toShowList[i].transform.position = posList[i];
            }
        }

        /// <summary>
        /// Guidance targets and toShowList must be ready before the DelayDo at 2 s, because
        /// AfterGameInit selects toShowList[0].
        /// </summary>
        public void StartGame1()
        {
            PlaySoundDetal();
            feiji1Root.SetActive(true);

            InitLayerChecks();
            AddCheckTargets(new List<GameObject>() { FirstPlaneOption1, FirstPlaneOption2, FirstPlaneOption3 }, 1);

            InitRandomList(new List<GameObject>() { FirstPlaneOption1, FirstPlaneOption2, FirstPlaneOption3 });

            // The answer is drawn independently of the shuffle, so it can sit in any slot.
            answerID = UnityEngine.Random.Range(1, 4);

            if (answerID == 1)
            {
                answerTargetChoice = FirstPlaneOption1;
            }
            else if (answerID == 2)
            {
                answerTargetChoice = FirstPlaneOption2;
            }
            else
            {
                answerTargetChoice = FirstPlaneOption3;
            }
            //游戏开始
            SingletonMono<SoundMgr>.Instance.PlayClip("T9L4FlyIn", false);
            // The plane starts at local x 1000 and tweens to (118, -27) in 1 s with OutExpo. On
            // arrival it starts the looping fly sound and an endlessly repeating yoyo shake.
            FirstPlane.transform.localPosition = new Vector3(1000, 0, 0);
            FirstPlane.SetActive(true);
            var answerFeiJiPrefix = "feiji1";
            FirstPlane.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, answerFeiJiPrefix + "_" + answerID, false);
            FirstPlane.transform.DOLocalMove(new Vector3(118, -27, 0), 1).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T9L4Fly", true);
                FirstPlane.transform.DOShakePosition(3, new Vector3(20, 20, 0), 0, 360, false, true).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            });


            //出线的动作
            var chuxian = "ruchang";
            // The board enters immediately. Options follow at 0.5, 1 and 1.5 s in slot order.
            DoAndDelayShowGameObject(datiban, () =>
            {
                datiban.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
            });

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[0], () =>
                {
                    toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                });
            }, 0.5f);


            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[1], () =>
                {
                    toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                });
            }, 1f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[2], () =>
                {
                    toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                });
            }, 1.5f);
            // Input opens at 2 s, after the last option's entrance has begun.
            DelayDo(() =>
            {
                AfterGameInit(1);
            }, 2f);
        }

        /// <summary>
        /// Same timeline as StartGame1, with the "feiji2" animation prefix and the target position
        /// (118, 96.5).
        /// </summary>
        public void StartGame2()
        {
            PlaySoundDetal();
            feiji2Root.SetActive(true);

            InitLayerChecks();
            AddCheckTargets(new List<GameObject>() { SecondPlaneOption1, SecondPlaneOption2, SecondPlaneOption3 }, 1);

            InitRandomList(new List<GameObject>() { SecondPlaneOption1, SecondPlaneOption2, SecondPlaneOption3 });

            answerID = UnityEngine.Random.Range(1, 4);

            if (answerID == 1)
            {
                answerTargetChoice = SecondPlaneOption1;
            }
            else if (answerID == 2)
            {
                answerTargetChoice = SecondPlaneOption2;
            }
            else
            {
                answerTargetChoice = SecondPlaneOption3;
            }
            //游戏开始
            SingletonMono<SoundMgr>.Instance.PlayClip("T9L4FlyIn", false);
            SecondPlane.transform.localPosition = new Vector3(1000, 0, 0);
            SecondPlane.SetActive(true);

            var answerFeiJiPrefix = "feiji2";
            SecondPlane.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, answerFeiJiPrefix + "_" + answerID, false);
            SecondPlane.transform.DOLocalMove(new Vector3(118, 96.5f, 0), 1).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T9L4Fly", true);
                SecondPlane.transform.DOShakePosition(3, new Vector3(20, 20, 0), 0, 360, false, true).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            });

            //出线的动作
            var chuxian = "ruchang";
            DoAndDelayShowGameObject(datiban, () =>
            {
                datiban.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
            });

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[0], () =>
               {
                   toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
               });
            }, 0.5f);


            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[1], () =>
               {
                   toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
               });
            }, 1f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[2], () =>
               {
                   toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
               });
            }, 1.5f);
            DelayDo(() =>
            {
                AfterGameInit(2);
            }, 2f);
        }

        /// <summary>
        /// Same timeline as StartGame1, with the "feiji3" animation prefix and the target position
        /// (58, 104).
        /// </summary>
        public void StartGame3()
        {
            PlaySoundDetal();

            feiji3Root.SetActive(true);

            InitLayerChecks();
            AddCheckTargets(new List<GameObject>() { ThirdPlaneOption1, ThirdPlaneOption2, ThirdPlaneOption3 }, 1);
            InitRandomList(new List<GameObject>() { ThirdPlaneOption1, ThirdPlaneOption2, ThirdPlaneOption3 });

            answerID = UnityEngine.Random.Range(1, 4);

            if (answerID == 1)
            {
                answerTargetChoice = ThirdPlaneOption1;
            }
            else if (answerID == 2)
            {
                answerTargetChoice = ThirdPlaneOption2;
            }
            else
            {
                answerTargetChoice = ThirdPlaneOption3;
            }
            //游戏开始
            SingletonMono<SoundMgr>.Instance.PlayClip("T9L4FlyIn", false);
            ThirdPlane.transform.localPosition = new Vector3(1000, 0, 0);
            ThirdPlane.SetActive(true);
            var answerFeiJiPrefix = "feiji3";
            ThirdPlane.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, answerFeiJiPrefix + "_" + answerID, false);
            ThirdPlane.transform.DOLocalMove(new Vector3(58, 104, 0), 1).SetEase(Ease.OutExpo).OnComplete(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T9L4Fly", true);
                ThirdPlane.transform.DOShakePosition(3, new Vector3(20, 20, 0), 0, 360, false, true).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
            });


            //出线的动作
            var chuxian = "ruchang";
            DoAndDelayShowGameObject(datiban, () =>
            {
                datiban.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
            });

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[0], () =>
                {
                    toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                });
            }, 0.5f);


            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[1], () =>
               {
                   toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
               });
            }, 1f);

            DelayDo(() =>
            {
                DoAndDelayShowGameObject(toShowList[2], () =>
                {
                    toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, chuxian, false);
                });
            }, 1.5f);
            DelayDo(() =>
            {
                AfterGameInit(3);
            }, 2f);
        }


        /// <summary>
        /// While paused, the cursor is hidden and the method returns before any input, play-time
        /// counting or hint timing.
        /// </summary>
        private void Update()
        {
            if (GetPause())
            {
                if (currentCursor != null && currentCursor.activeSelf)
                {
                    currentCursor.SetActive(false);
                }

                return;
            }
            // After a pause the cursor is switched back on and its Animator bool set again so the
            // animation resumes.
            if (currentCursor != null && !currentCursor.activeSelf)
            {
                currentCursor.SetActive(true);
                currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }

            if (isGameStart)
            {
                // Play time accumulates from the first NextGame call onward.
                timerCount += Time.deltaTime;
            }

            if (canChoice)
            {

                // GetKeyDown fires once per press. Opposite keys pressed in the same frame cancel
                // to zero and nothing moves; two perpendicular keys form a diagonal that
                // GetNextInputObject normalizes.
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

                if (inputDirection != Vector3.zero)
                {
                    // Moves lastCheck and returns the new target, or the unchanged lastCheck if no
                    // option lies in that direction.
                    var target = GetNextInputObject(inputDirection);
                    currentChoiceTarget = target;
                    HightLightTarget(target);
                }

                // Choice is disabled first, so further presses are ignored until NextGame or
                // RestartGame re-enables it. PauseTip also stops any hint animation that is
                // running.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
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

            //根据提示开关计算提示时间
            if (tip)
            {
                // The count stops once the hint has fired and resumes only after PauseTip or ReTip
                // resets doTip.
                if (!doTip)
                {
                    tipCurrentTime += Time.deltaTime;
                    // Without isTips the timer still runs, but the hint never fires.
                    if (isTips)
                    {
                        //数字提示时间限制
                        if (tipCurrentTime >= tipMaxTime)
                        {
                            // doTip is set before DoTipContent, so the hint starts once and then
                            // loops its animation.
                            doTip = true;
                            DoTipContent();
                        }
                    }

                }
            }

        }

        /// <summary>
        /// 暂停所有提示内容
        /// </summary>
        public void PauseTip()
        {
            // Besides stopping the timer, it resets the answer option's Spine state through
            // StopTipContent. answerTargetChoice must therefore already be set, which each
            // StartGame does before AfterGameInit calls this.
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Restarts the count from zero with the timer enabled.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        public void OnChoiceGame1(GameObject currentChoiceTarget)
        {
            // A match is judged by object identity against the option chosen for answerID.
            if (currentChoiceTarget == answerTargetChoice)
            {
                // Removes the 1.2 highlight scale before the option moves onto the plane.
                currentChoiceTarget.transform.localScale = new Vector3(1, 1, 1);
                // Setting parent keeps the world position, so the tween starts where the option
                // stands. Afterwards the option follows the plane's shake and exit.
                currentChoiceTarget.transform.parent = FirstPlane.transform;
                if (currentChoiceTarget == FirstPlaneOption1)
                {
                    // Each option has its own local target on the plane, reached in 1 s with
                    // OutQuint. The effect is attached only once it arrives.
                    currentChoiceTarget.transform.DOLocalMove(new Vector3(-90, 85.76f, 0), 1).SetEase(Ease.OutQuint).OnComplete(() =>
                    {
                        // The effect becomes a child of the latest correct option. Zero local
                        // position centres it.
                        daduilizi.transform.parent = currentChoiceTarget.transform;
                        daduilizi.transform.localPosition = Vector3.zero;
                        DoAndDelayShowGameObject(daduilizi, () =>
                        {
                            daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                        });
                        // The effect is switched off 1 s after its loop starts.
                        DelayDo(() =>
                        {
                            daduilizi.SetActive(false);
                        }, 1);
                    });

                }

                else if (currentChoiceTarget == FirstPlaneOption2)
                {
                    currentChoiceTarget.transform.DOLocalMove(new Vector3(-248.6f, 33, 0), 1).SetEase(Ease.OutQuint).OnComplete(() =>
                    {
                        daduilizi.transform.parent = currentChoiceTarget.transform;
                        daduilizi.transform.localPosition = Vector3.zero;
                        DoAndDelayShowGameObject(daduilizi, () =>
                        {
                            daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                        });
                        DelayDo(() =>
                        {
                            daduilizi.SetActive(false);
                        }, 1);
                    });
                }
                else
                {
                    currentChoiceTarget.transform.DOLocalMove(new Vector3(-89.7f, 35.1f, 0), 1).SetEase(Ease.OutQuint).OnComplete(() =>
                    {
                        daduilizi.transform.parent = currentChoiceTarget.transform;
                        daduilizi.transform.localPosition = Vector3.zero;
                        DoAndDelayShowGameObject(daduilizi, () =>
                        {
                            daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                        });
                        DelayDo(() =>
                        {
                            daduilizi.SetActive(false);
                        }, 1);
                    });
                }
                // Runs immediately, not after the tween. Its own delays of 1 s and 2.5 s follow
                // the 1 s move.
                OnAnswerCorrect();
            }
            else
            {
                // Only the chosen option plays "huidacuowu". It stays in place for the retry.
                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                OnAnswerError();
            }


        }

        /// <summary>
        /// Same flow as OnChoiceGame1, with the option targets placed on the second plane.
        /// </summary>
        public void OnChoiceGame2(GameObject currentChoiceTarget)
        {
            if (currentChoiceTarget == answerTargetChoice)
            {
                currentChoiceTarget.transform.localScale = new Vector3(1, 1, 1);
                currentChoiceTarget.transform.parent = SecondPlane.transform;

                if (currentChoiceTarget == SecondPlaneOption1)
                {
                    currentChoiceTarget.transform.DOLocalMove(new Vector3(18.1f, 50, 0), 1).SetEase(Ease.OutQuint).OnComplete(() =>
                    {
                        daduilizi.transform.parent = currentChoiceTarget.transform;
                        daduilizi.transform.localPosition = Vector3.zero;
                        DoAndDelayShowGameObject(daduilizi, () =>
                        {
                            daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                        });
                        DelayDo(() =>
                        {
                            daduilizi.SetActive(false);
                        }, 1);
                    });
                }
                else if (currentChoiceTarget == SecondPlaneOption2)
                {
                    currentChoiceTarget.transform.DOLocalMove(new Vector3(178.6f, -2.51f, 0), 1).SetEase(Ease.OutQuint).OnComplete(() =>
                    {
                        daduilizi.transform.parent = currentChoiceTarget.transform;
                        daduilizi.transform.localPosition = Vector3.zero;
                        DoAndDelayShowGameObject(daduilizi, () =>
                        {
                            daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                        });
                        DelayDo(() =>
                        {
                            daduilizi.SetActive(false);
                        }, 1);
                    });
                }
                else
                {
                    currentChoiceTarget.transform.DOLocalMove(new Vector3(71, -55.85f, 0), 1).SetEase(Ease.OutQuint).OnComplete(() =>
                    {
                        //播放回答正确的动画
                        daduilizi.transform.parent = currentChoiceTarget.transform;
                        daduilizi.transform.localPosition = Vector3.zero;
                        DoAndDelayShowGameObject(daduilizi, () =>
                        {
                            daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                        });
                        DelayDo(() =>
                        {
                            daduilizi.SetActive(false);
                        }, 1);
                    });
                }
                OnAnswerCorrect();
            }
            else
            {
                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                OnAnswerError();
            }


        }

        /// <summary>
        /// Same flow as OnChoiceGame1, with the option targets placed on the third plane.
        /// </summary>
        public void OnChoiceGame3(GameObject currentChoiceTarget)
        {
            if (currentChoiceTarget == answerTargetChoice)
            {
                currentChoiceTarget.transform.localScale = new Vector3(1, 1, 1);
                currentChoiceTarget.transform.parent = ThirdPlane.transform;
                if (currentChoiceTarget == ThirdPlaneOption1)
                {
                    currentChoiceTarget.transform.DOLocalMove(new Vector3(28.7f, -80.3f, 0), 1).SetEase(Ease.OutQuint).OnComplete(() =>
                    {
                        daduilizi.transform.parent = currentChoiceTarget.transform;
                        daduilizi.transform.localPosition = Vector3.zero;
                        DoAndDelayShowGameObject(daduilizi, () =>
                        {
                            daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                        });
                        DelayDo(() =>
                        {
                            daduilizi.SetActive(false);
                        }, 1);
                    });

                }
                else if (currentChoiceTarget == ThirdPlaneOption2)
                {
                    currentChoiceTarget.transform.DOLocalMove(new Vector3(134, -28.49f, 0), 1).SetEase(Ease.OutQuint).OnComplete(() =>
                    {
                        daduilizi.transform.parent = currentChoiceTarget.transform;
                        daduilizi.transform.localPosition = Vector3.zero;
                        DoAndDelayShowGameObject(daduilizi, () =>
                        {
                            daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                        });
                        DelayDo(() =>
                        {
                            daduilizi.SetActive(false);
                        }, 1);
                    });
                }
                else
                {
                    currentChoiceTarget.transform.DOLocalMove(new Vector3(188.69f, -132.9f, 0), 1).SetEase(Ease.OutQuint).OnComplete(() =>
                    {
                        daduilizi.transform.parent = currentChoiceTarget.transform;
                        daduilizi.transform.localPosition = Vector3.zero;
                        DoAndDelayShowGameObject(daduilizi, () =>
                        {
                            daduilizi.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);
                        });
                        DelayDo(() =>
                        {
                            daduilizi.SetActive(false);
                        }, 1);
                    });
                }
                OnAnswerCorrect();
            }
            else
            {
                currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                OnAnswerError();
            }
        }

        /// <summary>
        /// Clearing currentCursor stops Update from switching a cursor back on after a pause.
        /// </summary>
        public void HideAllCursor()
        {
            cursor1.SetActive(false);
            cursor2.SetActive(false);
            cursor3.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Feedback and the next step are scheduled with delays, so the player sees the move onto
        /// the plane before the round ends.
        /// </summary>
        public void OnAnswerCorrect()
        {
            // currectCount is incremented on every correct answer, in PK and normal mode.
            currectCount++;
            StopSoundDetal();
            HideAllCursor();
            if (isPKModel)
            {
                PKResult = true;
            }
            else
            {
                ReAnswer = false;
            }

            // At 1 s the correct sound plays and ox_spine shows "O".
            DelayDo(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                DoAndDelayShowGameObject(ox_spine, () =>
                {
                    // The Complete handler hides ox_spine once "O" finishes.
                    ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false).Complete += (v) =>
                    {
                        ox_spine.SetActive(false);
                    };
                });
            }, 1f);
            // At 2.5 s the exit sequence starts and NextGame is scheduled.
            DelayDo(() =>
            {
                float extraTime = 0;

                // Only rounds 1 and 2 in normal mode get the 2 s exit. Round 2 correct: NextGame
                // at 2.5 + 2 = 4.5 s. Round 3 correct: NextGame at 2.5 s, which moves gameLayer to
                // 4 and ends the game. In PK mode the delay is 2.5 + 1 = 3.5 s.
                if (gameLayer + 1 <= 3 && !isPKModel)
                {   
                    extraTime = 2;
                    SingletonMono<SoundMgr>.Instance.StopClip("T9L4Fly");
                    SingletonMono<SoundMgr>.Instance.PlayClip("T9L4FlyOut", false);
                    datiban.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                    // The board's position is captured so it can be restored once hidden, ready
                    // for the next round's entrance.
                    var localPos = datiban.transform.localPosition;
                    datiban.transform.DOLocalMove(new Vector3(localPos.x, -500, localPos.z), 1).SetEase(Ease.InQuint).OnComplete(() =>
                    {
                        datiban.SetActive(false);
                        datiban.transform.localPosition = localPos;
                    });

                    // The options that were not the answer play "xiaoshi" and deactivate when it
                    // completes. The correct option leaves with its plane.
                    if (gameLayer == 1)
                    {
                        if (answerTargetChoice != FirstPlaneOption1)
                        {
                            FirstPlaneOption1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete
                                += (e) =>
                                {
                                    FirstPlaneOption1.SetActive(false);
                                };
                        }
                        if (answerTargetChoice != FirstPlaneOption2)
                        {
                            FirstPlaneOption2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete
                                += (e) =>
                                {
                                    FirstPlaneOption2.SetActive(false);
                                };
                        }
                        if (answerTargetChoice != FirstPlaneOption3)
                        {
                            FirstPlaneOption3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete
                                += (e) =>
                                {
                                    FirstPlaneOption3.SetActive(false);
                                };
                        }
                        DOTween.Kill(FirstPlane, false);
                        // Flies the first plane to local x -1000 over 2 s with InBack and
                        // deactivates it on arrival.
                        FirstPlane.transform.DOLocalMove(new Vector3(-1000, 0, 0), 2).SetEase(Ease.InBack, 1f, 0.3f).OnComplete(() =>
                        {
                            FirstPlane.SetActive(false);
                        });
                    }
                    else if (gameLayer == 2)
                    {
                        if (answerTargetChoice != SecondPlaneOption1)
                        {
                            SecondPlaneOption1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete
                                += (e) =>
                                {
                                    SecondPlaneOption1.SetActive(false);
                                };
                        }
                        if (answerTargetChoice != SecondPlaneOption2)
                        {
                            SecondPlaneOption2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete
                                += (e) =>
                                {
                                    SecondPlaneOption2.SetActive(false);
                                };
                        }
                        if (answerTargetChoice != SecondPlaneOption3)
                        {
                            SecondPlaneOption3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false).Complete
                                += (e) =>
                                {
                                    SecondPlaneOption3.SetActive(false);
                                };
                        }
                        DOTween.Kill(SecondPlane, false);
                        // The second plane leaves the same way as the first but takes 1 s.
                        SecondPlane.transform.DOLocalMove(new Vector3(-1000, 0, 0), 1).SetEase(Ease.InBack, 1f, 0.3f).OnComplete(() =>
                        {
                            SecondPlane.SetActive(false);
                        });
                    }
                }

                // In PK mode NextGame comes 1 s after the 2.5 s point and reports the result.
                if (isPKModel)
                {
                    extraTime++;
                }
                // extraTime is 2 for rounds 1 and 2 in normal mode, 1 in PK mode, and 0 otherwise.
                DelayDo(() =>
                {
                    NextGame();
                }, extraTime);
            }, 1f + 1.5f);
        }

        /// <summary>
        /// Cursors are not hidden here, so a retry continues from the option chosen last.
        /// </summary>
        public void OnAnswerError()
        {
            StopSoundDetal();

            if (isPKModel)
            {
                PKResult = false;
            }
            else
            {
                // errorCount counts only normal-mode mistakes. ReAnswer makes the next NextGame
                // call RestartGame.
                errorCount++;
                ReAnswer = true;
            }
            SingletonMono<SoundMgr>.Instance.PlayError();

            // ox_spine shows "X" and hides itself when the animation completes.
            DoAndDelayShowGameObject(ox_spine, () =>
            {
                ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false).Complete
            += (v) =>
            {
                ox_spine.SetActive(false);
            };
            });

            // NextGame follows after 1 s in normal mode, which triggers a retry, or after 2 s in
            // PK mode, which reports Lose.
            var pkTime = 1f;

            if (isPKModel)
            {
                pkTime = 2;
            }

            DelayDo(() =>
            {
                NextGame();
            }, pkTime);
        }

        /// <summary>
        /// 执行提示
        /// </summary>
        private void DoTipContent()
        {
            // The correct option loops "daantixing" until StopTipContent resets its pose.
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            answerTargetChoice.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
            Debug.Log("do tip content");
        }

        /// <summary>
        /// 停止提示
        /// </summary>
        private void StopTipContent()
        {
            // Reset is done by resetting the Spine skeleton rather than by setting another
            // animation.
            SetDefaultSpineAnimation(answerTargetChoice);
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
        /// Skeleton can be null when the SkeletonGraphic has not been initialised, so the reset is
        /// skipped then. Setup pose plus cleared tracks ends looping animations such as the hint.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            var spineAni = g.GetComponent<SkeletonGraphic>();
            if (spineAni.Skeleton != null)
            {
                spineAni.Skeleton.SetToSetupPose();//回复到原始状态
                spineAni.AnimationState.ClearTracks();//清除动画状态
            }
        }

        /// <summary>
        /// 游戏是否PK模式
        /// </summary>
        /// <returns></returns>
        private bool IsPKMode()
        {
            var testPK = false;

            if (!testPK)
            {
                // Review, DayTask and DayTaskRestart return false, and so does any unlisted mode.
                // Pk reads pkRound from PkQuestionMgr as a side effect before returning true.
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
                return false;
            }
            else
            {
                pkRound = 3;
                return true;
            }

        }

        /// <summary>
        /// 延迟出现物体,调用之前先把物体设置为不可活跃状态；
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g, Action action)
        {
            // The map is created on first use.
            if (doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            // Only the first local position is stored. For example, datiban stores its starting
            // position and every later round passes that same value, even though the board drops
            // to y -500 between rounds.
            if (!doAndDelayShowGameObjectDictionary.ContainsKey(g))
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            // Each call adds a new DelayPlayer component to the object itself and passes it the
            // stored position and the action.
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// Like DoAndDelayShowGameObject, but with no position lookup or storage.
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g, Action action)
        {
            DelayPlayer delayPlayer = g.AddComponent<DelayPlayer>();
            delayPlayer.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// 每个游戏界面必须等待
        /// </summary>
        /// <param name="action"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        private DelayPlayer DelayDo(Action action, float v)
        {
            // Each call adds a new DelayPlayer to the panel's own GameObject and returns the
            // result of its DelayDo.
            DelayPlayer delayPlayer = gameObject.AddComponent<DelayPlayer>();
            return delayPlayer.DelayDo(action, v);
        }

        /// <summary>
        /// 每个游戏界面必须注销所有未结束动画
        /// </summary>
        protected override void OnDestroy()
        {
            // KillAll(false) kills every active DOTween tween without completing it. That includes
            // the endless plane shakes, and no OnComplete callbacks run.
            base.OnDestroy();
            DOTween.KillAll(false);
        }

        #region 引导相关方法

        /// <summary>
        /// Replaces the map, so only the current round's targets take part in navigation.
        /// </summary>
        private void InitLayerChecks()
        {
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
        }

        void AddCheckTargets(List<GameObject> gameObjects, int layer)
        {
            foreach (var go in gameObjects)
            {
                AddCheckTarget(go, layer);
            }
        }

        /// <summary>
        /// 添加引导
        /// </summary>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // A layer's list is created the first time a target is added to that layer.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }

            var checks = inputLayerChecks[layer];

            // Duplicate additions are ignored.
            if (!checks.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// 移除引导
        /// </summary>
        /// <param name="gameObject"></param>
        private void RemoveCheckTarget(GameObject gameObject)
        {
            // Removes the object from the first layer that holds it, then stops. Only a list is
            // changed, so iterating the dictionary's keys stays valid.
            foreach (int layerKey in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layerKey].Contains(gameObject))
                {
                    inputLayerChecks[layerKey].Remove(gameObject);
                    break;
                }
            }
        }

        /// <summary>
        /// 取得当前层级的最近目标
        /// </summary>
        /// <returns></returns>
        private GameObject GetNearestCheckTarget(GameObject gameObject)
        {
            // Distance is measured from lastCheck; the parameter is not read. It returns null when
            // the layer holds nothing but lastCheck. The currentLayer key must already exist.
            List<GameObject> currentLayerTargets = inputLayerChecks[currentLayer];

            float minDis = float.MaxValue;
            GameObject minDisObject = null;

            foreach (var target in currentLayerTargets)
            {
                if (target != lastCheck)
                {
                    var pointDir = target.transform.position - lastCheck.transform.position;
                    float disSqr = Vector3.SqrMagnitude(pointDir);
                    if (disSqr < minDis)
                    {
                        minDis = disSqr;
                        minDisObject = target;
                    }
                }
            }
            return minDisObject;
        }

        /// <summary>
        /// 设置默认目标
        /// </summary>
        /// <param name="g"></param>
        private void SetDefaultInputObject(GameObject g)
        {
            // If no layer contains g, lastCheck and currentLayer keep their previous values.
            foreach (var layerKey in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[layerKey].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = layerKey;
                    break;
                }
            }
        }

        /// <summary>
        /// 取得下一个输入物体
        /// 计算返回本质是取得最近物体；
        /// </summary>
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            // A diagonal such as up plus right becomes roughly (0.707, 0.707), so its dot products
            // stay comparable with the threshold.
            inputDirection = Vector3.Normalize(inputDirection);

            List<GameObject> currentLayerTargets = inputLayerChecks[currentLayer];

            // 60° gives a minimum cosine of 0.5.
            float minCos = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);

            float minDis = float.MaxValue;
            GameObject minDisObject = null;

            foreach (var target in currentLayerTargets)
            {
                if (target != lastCheck)
                {
                    // The direction runs from the current selection to the candidate. Its squared
                    // length ranks the candidates that pass the angle test.
                    var pointDir = target.transform.position - lastCheck.transform.position;
                    var pointDirNormal = Vector3.Normalize(pointDir);
                    var dotResult = Vector3.Dot(pointDirNormal, inputDirection);
                    // The test is strict, so a candidate exactly 60° off is rejected. Example: a
                    // candidate 100 right and 50 up has dot ≈ 0.894 with the right arrow and is
                    // accepted, but ≈ 0.447 with the up arrow and is rejected.
                    if (dotResult > minCos)
                    {
                        float disSqr = Vector3.SqrMagnitude(pointDir);
                        if (disSqr < minDis)
                        {
                            minDis = disSqr;
                            minDisObject = target;
                        }

                    }
                }
            }
            // When nothing lies inside the cone, lastCheck is kept, so HightLightTarget
            // re-highlights the same option and plays the selection sound again.
            if (minDisObject != null)
            {
                lastCheck = minDisObject;
            }
            return lastCheck;
        }
        #endregion
    }
}
