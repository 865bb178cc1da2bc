/*
 * Runs a pick-one-of-three UI game in three rounds, controlled by the arrow keys and Enter. In
 * normal mode rounds 1 to 3 play in order and the score is sent after the third; in PK mode only
 * the round chosen by PkQuestionMgr plays, then a Win or Lose result is reported. Start prepares
 * the backgrounds and shaders and shows the title; 4 seconds later it registers the choices per
 * input layer and calls NextGame, which dispatches on gameLayer to a StartGameGass method. Each
 * round shuffles three slots, stages the entrance and opens input; Update moves the highlight and
 * judges Enter against the layer's fixed correct object. Nearly every method shares gameLayer,
 * toShowList, currentChoiceTarget and the tip flags, and most timing runs through DelayDo
 * callbacks.
 */
using System;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Solraro;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using Spine;
using System.Collections.Generic;
using System.Diagnostics;

namespace ETHotfix
{
    public class GamePrimaryT7L5 : GameBasePanel
    {
        #region UIProperty

        /// <summary>
        /// 标题图片
        /// </summary>
        public GameObject title;
        /// <summary>
        /// cursor1 to cursor3 follow toShowList order: cursor1 marks toShowList[0] (the highest
        /// choice after sorting), cursor2 the middle one and cursor3 the lowest. HightLightTarget
        /// leaves at most one of them active.
        /// </summary>
        public GameObject cursor1;
        public GameObject cursor2;
        public GameObject cursor3;
        /// <summary>
        /// Round roots for layers 1, 2 and 3, each activated by the matching StartGameGass method.
        /// </summary>
        public GameObject pinpangQiu_stage;
        public GameObject lanqiu_stage;
        public GameObject yumaoqiu_stage;

        // stage 1 
        public GameObject choice1_stage1;
        /// <summary>
        /// The correct answer of layer 1: OnChoiceGameStage1 accepts only this object, and
        /// ShowTipGame1 loops the hint animation on it.
        /// </summary>
        public GameObject choice2_stage1;
        public GameObject choice3_stage1;

        // stage 2

        public GameObject choice1_stage2;
        /// <summary>
        /// The correct answer of layer 2, used the same way by OnChoiceGameStage2 and ShowTipGame2.
        /// </summary>
        public GameObject choice2_stage2;
        public GameObject choice3_stage2;

        // stage 3

        public GameObject choice1_stage3;
        public GameObject choice2_stage3;
        /// <summary>
        /// The correct answer of layer 3; for this layer the third choice, not the second, is
        /// accepted and hinted.
        /// </summary>
        public GameObject choice3_stage3;

        /// <summary>
        /// Each content panel slides to the local origin when its round starts and to x -1200 after
        /// a correct answer in rounds 1 and 2 of normal mode. Each holds an "Image/tumeimei_spine"
        /// child that animates after a correct answer.
        /// </summary>
        public GameObject content_stage1;
        public GameObject content_stage2;
        public GameObject content_stage3;

        /// <summary>
        /// Shared mark object. It plays "O" after a correct pick and is hidden 1.5 s later; it
        /// plays "X" after a wrong pick and hides itself when that animation completes.
        /// </summary>
        public GameObject ox_spine;


        /// <summary>
        /// Background pool. Start takes one at random and removes it, and so does the start of
        /// rounds 2 and 3, so no background repeats within a run. A full normal-mode run therefore
        /// needs at least three entries.
        /// </summary>
        public List<GameObject> bgs;
        /// <summary>
        /// Background currently on screen; the exit transition after a correct answer runs on this
        /// object.
        /// </summary>
        private GameObject lastBG;

        /// <summary>
        /// Shader looked up by name in Start and put on the outgoing background's material during
        /// the exit transition.
        /// </summary>
        private Shader s;

        /// <summary>
        /// PK mode only: false until the single round has been started. NextGame's next pass sees
        /// it true and reports the result instead of starting another round.
        /// </summary>
        private bool playedPK;

        #endregion

        #region Data


        /// <summary>
        /// 每小层结束后提示时间
        /// </summary>
        /// 
        private int gameLayer = 1;
        /// <summary>
        /// Seconds of inactivity before DoTipContent fires. Update counts toward it only while tip
        /// is true and doTip is false.
        /// </summary>
        private float tipMaxTime = 15;

        private Dictionary<GameObject, GameObject> remapCursor;

        /// <summary>
        /// Scratch list of the three slot positions (y 217, 0 and -217). Each StartGameGass method
        /// rebuilds it and consumes it.
        /// </summary>
        private List<Vector3> positions;
        /// <summary>
        /// The current round's three choices, ordered from highest to lowest world y. Indices 0 to
        /// 2 map to cursor1 to cursor3, and the same list drives the entrance, default highlight
        /// and exit animations.
        /// </summary>
        private List<GameObject> toShowList;

        /// <summary>
        /// tip arms the idle timer (ReTip sets it, PauseTip clears it). doTip latches once the hint
        /// has fired, so the hint fires once per arming. tipCurrentTime is the idle time counted so
        /// far.
        /// </summary>
        private bool tip = false;
        private bool doTip = false;
        private float tipCurrentTime = 0;
        /// <summary>
        /// Set by the first NextGame call. From then on, Update adds frame time to the inherited
        /// timerCount on every unpaused frame, including during animations.
        /// </summary>
        private bool isGameStart = false;
        /// <summary>
        /// Input layer (1 to 3) of the choices the arrows move between. SetDefaultInputObject sets
        /// it, and it stays -1 until the first round opens input.
        /// </summary>
        private int currentLayer = -1;

        /// <summary>
        ///乒乓球、篮球、羽毛球
        /// </summary>
        public GameObject pingpangqiu;
        /// <summary>
        /// Together with pingpangqiu and yumaoqiu, the object OnChoiceCorrect moves out of the
        /// chosen slot in layer 1, 2 or 3 respectively.
        /// </summary>
        public GameObject lanqiu;
        public GameObject yumaoqiu;

        /// <summary>
        /// 连对结果
        /// </summary>
        private bool PKResult = false;

        /// <summary>
        /// Set by a wrong answer in normal mode and cleared by RestartGame. If NextGame runs while
        /// it is still true, it restarts the same round instead of advancing.
        /// </summary>
        private bool ReAnswer = false;//这一轮需要再答一遍


        /// <summary>
        /// 当前选中的对象
        /// </summary>
        private GameObject currentChoiceTarget;
        /// <summary>
        /// Cursor for the current highlight. Update hides it while paused and, on resume, shows it
        /// again and sets its animator's "isPlay". HideAllCursor clears it.
        /// </summary>
        private GameObject currentCursor;
        /// <summary>
        /// Gates arrow and Enter handling in Update. Enter clears it immediately, so a second press
        /// cannot submit again before RestartGame or the next round's entrance reopens input.
        /// </summary>
        private bool canChoice = false;//能否选择游戏中的内容
        /// <summary>
        /// PK round index from PkQuestionMgr: 1 and 2 select the first two rounds, and any other
        /// value selects the third.
        /// </summary>
        private int pkRound = -1;
        private bool isPKModel = false;
        #endregion

        #region InitGame

        /// <summary>
        /// Prepares the visuals before calling base.Start, then shows the title. Round play starts
        /// only from ShowTitle's delayed callback.
        /// </summary>
        protected override void Start()
        {
            s = Shader.Find("UI/duijiaoxian");

            // Every background gets the "UI/Default" shader and is hidden, so none starts with the
            // transition shader from an earlier use. One random background is then shown, stored
            // in lastBG and removed from the pool.
            int selectIndex = UnityEngine.Random.Range(0, bgs.Count);
            for (int i = 0; i < bgs.Count; i++)
            {
                Material m = bgs[i].GetComponent<Image>().material;
                m.shader = Shader.Find("UI/Default");
                bgs[i].SetActive(false);
            }
            lastBG = bgs[selectIndex];
            bgs[selectIndex].SetActive(true);
            bgs.RemoveAt(selectIndex);

            base.Start();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();

            // The three "tumeimei_spine" characters and all nine choices get the Spine
            // premultiplied-alpha SkeletonGraphic shader, looked up by name.
            content_stage1.transform.Find("Image/tumeimei_spine").GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");

            choice1_stage1.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            choice2_stage1.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            choice3_stage1.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");

            choice1_stage2.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            choice2_stage2.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            choice3_stage2.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");

            choice1_stage3.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            choice2_stage3.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            choice3_stage3.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");


            content_stage2.transform.Find("Image/tumeimei_spine").GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            content_stage3.transform.Find("Image/tumeimei_spine").GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");


            // Must run before InitAllGameStates, because AddCheckTarget writes into the dictionary
            // created here.
            InitLayerChecks();



            // Evaluated once per panel. In PK mode this call also fixes pkRound.
            isPKModel = IsPKMode();
            playedPK = false;
            ShowTitle();
        }

        /// <summary>
        /// Shows the title with its clip for 4 seconds. It then sets gameLayer to 0 so that
        /// NextGame's increment starts normal mode at layer 1, registers the choices and starts
        /// play.
        /// </summary>
        public void ShowTitle()
        {
            title.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT7L5", false);

            DelayDo(delegate
            {
                title.SetActive(false);


                gameLayer = 0;
                InitAllGameStates();
                NextGame();
            }, 4);
        }


        /// <summary>
        /// Registers each round's three choices under input layer 1, 2 or 3, the same numbers
        /// gameLayer uses, so SetDefaultInputObject can find the layer of any choice. Calling it
        /// again adds nothing, because AddCheckTarget skips duplicates.
        /// </summary>
        public void InitAllGameStates()
        {
            AddCheckTarget(choice1_stage1, 1);
            AddCheckTarget(choice2_stage1, 1);
            AddCheckTarget(choice3_stage1, 1);

            AddCheckTarget(choice1_stage2, 2);
            AddCheckTarget(choice2_stage2, 2);
            AddCheckTarget(choice3_stage2, 2);

            AddCheckTarget(choice1_stage3, 3);
            AddCheckTarget(choice2_stage3, 3);
            AddCheckTarget(choice3_stage3, 3);

        }

        /// <summary>
        /// 进入下一个游戏
        /// </summary>
        public void NextGame()
        {
            // Stops the idle timer and clears the hint. HideAllTip here still sees the previous
            // gameLayer, so it resets the hint object of the round that just ended.
            isGameStart = true;
            remapCursor = new Dictionary<GameObject, GameObject>();
            PauseTip();
            HideAllTip();
            // A pending wrong answer reopens the current round instead of moving on.
            if (ReAnswer)
            {
                RestartGame();
                return;
            }

            //当前轮游戏是否正确
            DelayDo(delegate
            {
                // In PK mode this path runs twice. The first pass sets gameLayer from pkRound and
                // starts that one round. The second pass, reached after the answer, reports Win or
                // Lose to PkQuestionMgr.
                if (isPKModel)
                {
                    if (playedPK == false)
                    {//播放PK开始答题
                        playedPK = true;
                        if (pkRound == 1)
                        {
                            gameLayer = 1;
                            StartGameGassPinpangqiu();
                        }
                        else if (pkRound == 2)
                        {
                            gameLayer = 2;
                            StartGameGassLanqiu();
                        }
                        else
                        {
                            gameLayer = 3;
                            StartGameGassYumaoqiu();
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
                else
                {
                    // Normal mode: gameLayer goes from 0 to 1 after the title, then from 1 to 2
                    // and from 2 to 3 after each correct answer. The call after round 3 reaches 4
                    // and sends the score.
                    gameLayer += 1;
                    if (gameLayer == 1)
                    {
                        HideAllChoice();
                        StartGameGassPinpangqiu();
                    }
                    else if (gameLayer == 2)
                    {
                        HideAllChoice();
                        StartGameGassLanqiu();
                    }
                    else if (gameLayer == 3)
                    {
                        HideAllChoice();
                        StartGameGassYumaoqiu();
                    }
                    else   //进入下一个游戏流程
                    {
                        GameOverSendScore();
                    }
                }


            }, 0.1f);
        }

        /// <summary>
        /// Round 1 keeps the background chosen in Start. Timeline: the content slides in over 1 s,
        /// the choices enter top to bottom at 1.5, 2 and 2.5 s, and input opens at 3 s. ReTip arms
        /// the idle timer right away, so the 15-second hint counts from the round start.
        /// </summary>
        private void StartGameGassPinpangqiu()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT7L5", false);
            pinpangQiu_stage.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter", false);
            content_stage1.transform.DOLocalMove(new Vector3(0, 0, 0), 1).SetEase(Ease.OutQuint) ;


            // Deals the three slots without repeats: choice1 takes one of three, choice2 one of
            // the remaining two, and choice3 whatever is left. For example, index1 = 2 puts
            // choice1 at y -217 and leaves [217, 0]; index2 = 0 then puts choice2 at 217, and
            // choice3 gets 0.
            positions = new List<Vector3>();
            positions.Add(new Vector3(0, 217, 0));
            positions.Add(new Vector3(0, 0, 0));
            positions.Add(new Vector3(0, -217, 0));

            int index1 = UnityEngine.Random.Range(0, positions.Count);
            choice1_stage1.transform.localPosition = positions[index1];
            positions.RemoveAt(index1);

            int index2 = UnityEngine.Random.Range(0, positions.Count);
            choice2_stage1.transform.localPosition = positions[index2];
            positions.RemoveAt(index2);

            choice3_stage1.transform.localPosition = positions[0];

            toShowList = new List<GameObject>();
            toShowList.Add(choice1_stage1);
            toShowList.Add(choice2_stage1);
            toShowList.Add(choice3_stage1);

            // Pairwise swaps order the list by world y, highest first. With the example above,
            // toShowList becomes [choice2, choice3, choice1], so choice2 enters first and is
            // highlighted by default.
            for (int i = 0; i < toShowList.Count - 1; i++)
            {
                for (int j = i + 1; j < toShowList.Count; j++)
                {
                    if (toShowList[i].transform.position.y < toShowList[j].transform.position.y)
                    {
                        GameObject temp = toShowList[i];
                        toShowList[i] = toShowList[j];
                        toShowList[j] = temp;
                    }
                }
            }


            DelayDo(delegate
            {
                playSoundPinpangqiuStart();
            }, 1);

            // These callbacks read toShowList when they run. The list is rebuilt only at the next
            // round start, so they still act on this round's choices.
            DelayDo(delegate
            {
                DoAndDelayShowGameObject(toShowList[0], delegate
                {
                    playSoundChoiceObjectEnter();
                    toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
            }, 1.5f);

            DelayDo(delegate
            {
                DoAndDelayShowGameObject(toShowList[1], delegate
                {
                    playSoundChoiceObjectEnter();
                    toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
            }, 2f);

            DelayDo(delegate
            {
                DoAndDelayShowGameObject(toShowList[2], delegate
                {
                    playSoundChoiceObjectEnter();
                    toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
            }, 2.5f);

            // Opens input on the highest choice. SetDefaultInputObject sets the navigation origin
            // and currentLayer; HightLightTarget sets the scale, the cursor and
            // currentChoiceTarget.
            DelayDo(delegate
            {
                SetCanChoice();
                SetDefaultInputObject(toShowList[0]);
                HightLightTarget(toShowList[0]);
            }, 3);

            ReTip();
        }

        /// <summary>
        /// Hides every cursor and drops currentCursor, so Update stops re-showing any cursor after
        /// a pause.
        /// </summary>
        private void HideAllCursor()
        {
            cursor1.SetActive(false);
            cursor2.SetActive(false);
            cursor3.SetActive(false);
            currentCursor = null;
        }

        /// <summary>
        /// Called before each normal-mode round, so all nine choices start inactive and appear only
        /// through their staggered entrance.
        /// </summary>
        private void HideAllChoice()
        {
            choice1_stage1.SetActive(false);
            choice2_stage1.SetActive(false);
            choice3_stage1.SetActive(false);

            choice1_stage2.SetActive(false);
            choice2_stage2.SetActive(false);
            choice3_stage2.SetActive(false);

            choice1_stage3.SetActive(false);
            choice2_stage3.SetActive(false);
            choice3_stage3.SetActive(false);

        }

        /// <summary>
        /// Resets only the current layer's hint object (its correct choice) to setup pose and
        /// clears its tracks, which stops a looping hint. It does nothing when gameLayer is 0 or
        /// above 3. The reset goes through DoAndDelayShowGameObject2, whose helper is meant for
        /// objects that may be inactive.
        /// </summary>
        private void HideAllTip()
        {
            if (gameLayer == 1)
            {
                DoAndDelayShowGameObject2(choice2_stage1, delegate
                {
                    choice2_stage1.GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
                    choice2_stage1.GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();
                });
            }

            if (gameLayer == 2)
            {
                DoAndDelayShowGameObject2(choice2_stage2, delegate
                {
                    choice2_stage2.GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
                    choice2_stage2.GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();
                });
            }

            if (gameLayer == 3)
            {
                DoAndDelayShowGameObject2(choice3_stage3, delegate
                 {
                     choice3_stage3.GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
                     choice3_stage3.GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();
                 });
            }
        }

        /// <summary>
        /// Clears any running hint first, then 0.3 s later plays the entrance sound and loops
        /// "daantixing" on the correct choice. ShowTipGame2 and ShowTipGame3 do the same for layers
        /// 2 and 3.
        /// </summary>
        private void ShowTipGame1()
        {
            HideAllTip();
            DelayDo(delegate
            {
                DoAndDelayShowGameObject2(choice2_stage1, delegate
                {
                    playSoundChoiceObjectEnter();
                    choice2_stage1.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                });
            }, 0.3f);
        }

        private void ShowTipGame2()
        {
            HideAllTip();
            DelayDo(delegate
            {
                DoAndDelayShowGameObject2(choice2_stage2, delegate
                {
                    playSoundChoiceObjectEnter();
                    choice2_stage2.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                });
            }, 0.3f);
        }

        private void ShowTipGame3()
        {
            HideAllTip();
            DelayDo(delegate
            {
                DoAndDelayShowGameObject2(choice3_stage3, delegate
                {
                    playSoundChoiceObjectEnter();
                    choice3_stage3.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                });
            }, 0.3f);
        }

        /// <summary>
        /// Same sequence as round 1, except that it first takes a new random background from the
        /// pool, shows it and makes it lastBG.
        /// </summary>
        private void StartGameGassLanqiu()
        {
            int selectIndex = UnityEngine.Random.Range(0, bgs.Count);
            bgs[selectIndex].SetActive(true);
            lastBG = bgs[selectIndex];
            bgs.RemoveAt(selectIndex);
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT7L5", false);
            lanqiu_stage.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter", false);
            content_stage2.transform.DOLocalMove(new Vector3(0, 0, 0), 1).SetEase(Ease.OutQuint);

            DelayDo(delegate
            {
                playSoundLanqiuStart();
            }, 1);

            positions = new List<Vector3>();
            positions.Add(new Vector3(0, 217, 0));
            positions.Add(new Vector3(0, 0, 0));
            positions.Add(new Vector3(0, -217, 0));

            int index1 = UnityEngine.Random.Range(0, positions.Count);
            choice1_stage2.transform.localPosition = positions[index1];
            positions.RemoveAt(index1);

            int index2 = UnityEngine.Random.Range(0, positions.Count);
            choice2_stage2.transform.localPosition = positions[index2];
            positions.RemoveAt(index2);

            choice3_stage2.transform.localPosition = positions[0];


            toShowList = new List<GameObject>();
            toShowList.Add(choice1_stage2);
            toShowList.Add(choice2_stage2);
            toShowList.Add(choice3_stage2);

            for (int i = 0; i < toShowList.Count - 1; i++)
            {
                for (int j = i + 1; j < toShowList.Count; j++)
                {
                    if (toShowList[i].transform.position.y < toShowList[j].transform.position.y)
                    {
                        GameObject temp = toShowList[i];
                        toShowList[i] = toShowList[j];
                        toShowList[j] = temp;
                    }
                }
            }
            DelayDo(delegate
            {
                playSoundLanqiuStart();
            }, 1);

            DelayDo(delegate
            {
                DoAndDelayShowGameObject(toShowList[0], delegate
                {
                    playSoundChoiceObjectEnter();
                    toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
            }, 1.5f);

            DelayDo(delegate
            {
                DoAndDelayShowGameObject(toShowList[1], delegate
                {
                    playSoundChoiceObjectEnter();
                    toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
            }, 2f);

            DelayDo(delegate
            {
                DoAndDelayShowGameObject(toShowList[2], delegate
                {
                    playSoundChoiceObjectEnter();
                    toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
            }, 2.5f);

            DelayDo(delegate
            {
                SetCanChoice();
                SetDefaultInputObject(toShowList[0]);
                HightLightTarget(toShowList[0]);

            }, 3);
            ReTip();
        }

        /// <summary>
        /// Same sequence as round 2 for layer 3. The correct answer here is choice3_stage3.
        /// </summary>
        private void StartGameGassYumaoqiu()
        {
            int selectIndex = UnityEngine.Random.Range(0, bgs.Count);
            bgs[selectIndex].SetActive(true);
            lastBG = bgs[selectIndex];
            bgs.RemoveAt(selectIndex);
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT7L5", false);
            yumaoqiu_stage.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicEnter", false);
            content_stage3.transform.DOLocalMove(new Vector3(0, 0, 0), 1).SetEase(Ease.OutQuint);


            DelayDo(delegate
            {
                playSoundYumaoqiuStart();
            }, 1);

            positions = new List<Vector3>();
            positions.Add(new Vector3(0, 217, 0));
            positions.Add(new Vector3(0, 0, 0));
            positions.Add(new Vector3(0, -217, 0));

            int index1 = UnityEngine.Random.Range(0, positions.Count);
            choice1_stage3.transform.localPosition = positions[index1];
            positions.RemoveAt(index1);

            int index2 = UnityEngine.Random.Range(0, positions.Count);
            choice2_stage3.transform.localPosition = positions[index2];
            positions.RemoveAt(index2);

            choice3_stage3.transform.localPosition = positions[0];

            toShowList = new List<GameObject>();
            toShowList.Add(choice1_stage3);
            toShowList.Add(choice2_stage3);
            toShowList.Add(choice3_stage3);

            for (int i = 0; i < toShowList.Count - 1; i++)
            {
                for (int j = i + 1; j < toShowList.Count; j++)
                {
                    if (toShowList[i].transform.position.y < toShowList[j].transform.position.y)
                    {
                        GameObject temp = toShowList[i];
                        toShowList[i] = toShowList[j];
                        toShowList[j] = temp;
                    }
                }
            }


            DelayDo(delegate
            {
                DoAndDelayShowGameObject(toShowList[0], delegate
                {
                    playSoundChoiceObjectEnter();
                    toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
            }, 1.5f);

            DelayDo(delegate
            {
                DoAndDelayShowGameObject(toShowList[1], delegate
                {
                    playSoundChoiceObjectEnter();
                    toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
            }, 2f);

            DelayDo(delegate
            {
                DoAndDelayShowGameObject(toShowList[2], delegate
                {
                    playSoundChoiceObjectEnter();
                    toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                });
            }, 2.5f);

            DelayDo(delegate
            {
                SetCanChoice();
                SetDefaultInputObject(toShowList[0]);
                HightLightTarget(toShowList[0]);
            }, 3);

            ReTip();
        }

        /// <summary>
        /// Disarms the idle timer, resets its count and removes any visible hint.
        /// </summary>
        public void PauseTip()
        {
            tip = false;
            doTip = false;
            tipCurrentTime = 0;
            StopTipContent();
        }

        /// <summary>
        /// Re-arms the idle timer from zero and clears the fired latch. A hint already on screen is
        /// left as it is.
        /// </summary>
        public void ReTip()
        {
            tipCurrentTime = 0;
            doTip = false;
            tip = true;
        }

        /// <summary>
        /// Update fires this once per arming. It plays the tip sound and shows the hint for the
        /// current layer; any other gameLayer value shows no hint.
        /// </summary>
        private void DoTipContent()
        {
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();

            if (gameLayer == 1)
            {
                ShowTipGame1();
            }
            else if (gameLayer == 2)
            {
                ShowTipGame2();
            }
            else if (gameLayer == 3)
            {
                ShowTipGame3();
            }
        }

        private void StopTipContent()
        {
            HideAllTip();
        }

        /// <summary>
        /// Reopens the current round after a wrong answer. The idle timer restarts, ReAnswer clears
        /// and input returns. The previous highlight, cursor and lastCheck stay as they were, since
        /// nothing here resets them.
        /// </summary>
        public void RestartGame()
        {
            PauseTip();
            ReTip();
            ReAnswer = false;
            SetCanChoice();
        }

        #endregion

        #region Update

        /// <summary>
        /// Pause handling comes first and returns early, so while paused no timer, input or hint
        /// advances.
        /// </summary>
        private void Update()
        {
            if (GetPause())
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
                if (currentCursor != null)
                {
                    if (currentCursor.activeSelf == false)
                    {
                        currentCursor.SetActive(true);
                        currentCursor.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    }
                }
            }

            if (isGameStart)
            {
                timerCount += Time.deltaTime;
            }


            if (canChoice)
            {
                // Each arrow pressed this frame adds its unit vector. Up and Right together give
                // (1, 1, 0), which GetNextInputObject normalizes to a diagonal; opposite arrows
                // cancel to zero and are ignored.
                Vector3 directInput = new Vector3(0, 0, 0);
                if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    directInput += Vector3.up;
                }
                // 下
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    directInput += Vector3.down;
                }
                // 右
                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    directInput += Vector3.right;
                }
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    directInput += Vector3.left;
                }

                if (directInput != Vector3.zero)
                {
                    // The select sound plays on any arrow press, even when the highlight cannot
                    // move.
                    SingletonMono<SoundMgr>.Instance.PlayEffectSelect();

                    // When nothing lies in that direction, this returns the current object, and
                    // HightLightTarget simply re-applies the same highlight.
                    GameObject nextCancidate = GetNextInputObject(directInput);
                    HightLightTarget(nextCancidate);
                }


                //输入回车键 进行选中操作
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    // Input is closed and the idle timer stopped before judging, so no later Enter
                    // or hint can interfere with the result sequence.
                    SetCannotChoice();
                    PauseTip();
                    HideAllTip();
                    if (gameLayer == 1)
                    {
                        OnChoiceGameStage1();
                    }
                    else if (gameLayer == 2)
                    {
                        OnChoiceGameStage2();
                    }
                    else if (gameLayer == 3)
                    {
                        OnChoiceGameStage3();
                    }
                }
            }

            //多久未出现操作会出现提示
            if (tip && !doTip)
            {
                // The hint fires only if the inherited isTips is also true; otherwise the count
                // keeps growing and nothing happens.
                tipCurrentTime += Time.deltaTime;
                if (isTips && tipCurrentTime >= tipMaxTime)
                {
                    doTip = true;
                    DoTipContent();
                }
            }
        }

        /// <summary>
        /// Judges by object identity against the layer's fixed correct choice. The slot it ended up
        /// in does not matter, because slots are shuffled every round.
        /// </summary>
        private void OnChoiceGameStage1()
        {
            if (currentChoiceTarget == choice2_stage1)
            {
                OnChoiceCorrect();
            }
            else
            {
                OnChoiceIncorrect();
            }
        }

        private void OnChoiceGameStage2()
        {
            if (currentChoiceTarget == choice2_stage2)
            {
                OnChoiceCorrect();
            }
            else
            {
                OnChoiceIncorrect();
            }
        }

        private void OnChoiceGameStage3()
        {
            if (currentChoiceTarget == choice3_stage3)
            {
                OnChoiceCorrect();
            }
            else
            {
                OnChoiceIncorrect();
            }
        }

        /// <summary>
        /// 回答正确
        /// </summary>
        private void OnChoiceCorrect()
        {
            // Counts the hit, records a PK win or clears ReAnswer, and removes the cursor and
            // hint. With cursorAps 1.5 and stayTime 1.5: the object tween runs from 0 to 1.5 s,
            // and the round's clip and character animation start at 1.5 s. The O mark shows at 3 s
            // and hides at 4.5 s. The exit transition starts at 4.5 s (rounds 1 and 2, normal mode
            // only), and NextGame runs at 5.5 s.
            currectCount += 1;
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4AllQuit");
            if (isPKModel == true)
            {
                PKResult = true;
            }
            else
            {
                ReAnswer = false;
            }

            HideAllCursor();
            PauseTip();
            HideAllTip();


            // cursorAps is both the tween duration and the delay before the rest of the sequence.
            float cursorAps = 1.5f;
            if (gameLayer == 1)
            {

                GameObject timeCursor = pingpangqiu;
                // Parenting under the choice's parent and copying its localPosition puts the
                // object on the chosen slot. Reparenting to the panel keeps that world position,
                // so the tween starts at the slot and ends at a fixed point in the panel's local
                // space.
                timeCursor.transform.parent = currentChoiceTarget.transform.parent;

                timeCursor.transform.localPosition = currentChoiceTarget.transform.localPosition;


                timeCursor.transform.parent = gameObject.transform;

                // Made the last sibling so it draws above the choices while it moves.
                timeCursor.transform.SetAsLastSibling();

                timeCursor.SetActive(true);

                // Hidden 0.5 s after it arrives at (-30, -90). The layer 2 object waits 0.3 s
                // instead, and the layer 3 object 0.5 s.
                timeCursor.transform.DOLocalMove(new Vector3(-30, -90, 0), cursorAps).OnComplete(() =>
                {
                    DelayDo(delegate
                    {
                        timeCursor.gameObject.SetActive(false);
                    }, 0.5f);
                }).SetEase(Ease.OutQuint);
            }
            else if (gameLayer == 2)
            {
                GameObject timeCursor = lanqiu;
                timeCursor.transform.parent = currentChoiceTarget.transform.parent;

                timeCursor.transform.localPosition = currentChoiceTarget.transform.localPosition;

                timeCursor.transform.parent = gameObject.transform;

                timeCursor.transform.SetAsLastSibling();



                timeCursor.SetActive(true);

                timeCursor.transform.DOLocalMove(new Vector3(-55, -112, 0), cursorAps).OnComplete(() =>
                {
                    DelayDo(delegate
                    {
                        timeCursor.gameObject.SetActive(false);
                    }, 0.3f);
                }).SetEase(Ease.OutQuint);
            }
            else if (gameLayer == 3)
            {
                GameObject timeCursor = yumaoqiu;
                timeCursor.transform.parent = currentChoiceTarget.transform.parent;

                timeCursor.transform.localPosition = currentChoiceTarget.transform.localPosition;

                timeCursor.transform.parent = gameObject.transform;

                timeCursor.transform.SetAsLastSibling();




                timeCursor.SetActive(true);

                timeCursor.transform.DOLocalMove(new Vector3(-325, -90, 0), cursorAps).OnComplete(() =>
                {
                    DelayDo(delegate
                    {
                        timeCursor.gameObject.SetActive(false);
                    }, 0.5f);
                }).SetEase(Ease.OutQuint);
            }

            DelayDo(delegate
            {


                // The 3-second default applies only if gameLayer is outside 1 to 3, because every
                // round sets 1.5.
                float stayTime = 3f ;
              
                if (gameLayer == 1)
                {
                    
                    SingletonMono<SoundMgr>.Instance.PlayClip("T7L5Pingpang",false);

                    DelayDo(delegate
                    {
                        content_stage1.transform.Find("Image/tumeimei_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daqiu", false);
                    }, 0.5f);
                    
                    stayTime = 1.5f;
                }
                else if (gameLayer == 2)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T7L5Lanqiu",false);

                    DelayDo(delegate
                    {
                        Stopwatch sw = Stopwatch.StartNew();
                        content_stage2.transform.Find("Image/tumeimei_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "toulan", false);
                        DelayDo(delegate
                        {
                            // The layer 2 character returns to the looping "daiji" animation 1.5 s
                            // after "toulan" starts.
                            content_stage2.transform.Find("Image/tumeimei_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        }, 1.5f);
                    }, 0.3f);
                    
                    stayTime = 1.5f;
                }
                
                if (gameLayer == 3)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T7L5Yumao",false);

                    DelayDo(delegate
                    {
                        content_stage3.transform.Find("Image/tumeimei_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daqiu", false);
                    }, 0.5f);
                    
                    stayTime = 1.5f;
                }

                // The O mark appears stayTime after the clip starts and is hidden 1.5 s later.
                DelayDo(delegate
                {
                    SingletonMono<SoundMgr>.Instance.PlayCorrect();
                    DoAndDelayShowGameObject(ox_spine, delegate
                    {
                        ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                    });

                    DelayDo(delegate
                    {
                        ox_spine.SetActive(false);
                    }, 1.5f);
                }, stayTime);

                // Only rounds 1 and 2 in normal mode get the exit transition. After round 3, or in
                // PK mode, the content stays on screen.
                if (gameLayer + 1 <= 3 && isPKModel == false)
                {
                    DelayDo(delegate
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T7L4BigPicQuit");
                        if (gameLayer == 1)
                        {
                            // The outgoing background is moved in front of its siblings. One
                            // second later its material takes shader s with "open" set to 1 and
                            // "startTime" set to the current time, and 2 s after that it is
                            // hidden. b holds the object because lastBG is replaced once the next
                            // round starts.
                            lastBG.transform.SetAsLastSibling();
                            GameObject b = lastBG;

                            DelayDo(delegate
                            {
                                Material m = b.GetComponent<Image>().material;
                                m.shader = s;
                                m.SetFloat("open", 1f);
                                m.SetFloat("startTime", Time.time);
                                DelayDo(delegate
                                {
                                    b.SetActive(false);
                                }, 2);
                            }, 1);

                            // Slides the content to x -1200 over 1 s and deactivates it when the
                            // tween completes.
                            content_stage1.transform.DOLocalMove(new Vector3(-1200, 0, 0), 1).SetEase(Ease.OutQuint).OnComplete(delegate {
                                 content_stage1.SetActive(false);
                             });
                        }
                        else if (gameLayer == 2)
                        {
                            lastBG.transform.SetAsLastSibling();
                            GameObject b = lastBG;

                            DelayDo(delegate
                            {
                                Material m = b.GetComponent<Image>().material;
                                m.shader = s;
                                m.SetFloat("open", 1f);
                                m.SetFloat("startTime", Time.time);
                                DelayDo(delegate
                                {
                                    b.SetActive(false);
                                }, 2);
                            }, 1);
                            content_stage2.transform.DOLocalMove(new Vector3(-1200, 0, 0), 1).SetEase(Ease.OutQuint).OnComplete(delegate
                            {
                                content_stage2.SetActive(false);
                            });
                        }
                        else if (gameLayer == 3)
                        {
                            lastBG.transform.SetAsLastSibling();
                            GameObject b = lastBG;

                            DelayDo(delegate
                            {
                                Material m = b.GetComponent<Image>().material;
                                m.shader = s;
                                m.SetFloat("open", 1f);
                                m.SetFloat("startTime", Time.time);
                                DelayDo(delegate
                                {
                                    b.SetActive(false);
                                }, 2);
                            }, 1);
                            content_stage3.transform.DOLocalMove(new Vector3(-1200, 0, 0), 1).SetEase(Ease.OutQuint).OnComplete(delegate
                            {
                                content_stage3.SetActive(false);
                            });
                        }

                        // The three choices play "xiaoshi" and are deactivated 1 s later.
                        // toShowList still holds this round's choices, because the next round
                        // rebuilds it only after NextGame.
                        toShowList[0].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                        toShowList[1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                        toShowList[2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                        DelayDo(delegate
                        {
                            toShowList[0].SetActive(false);
                            toShowList[1].SetActive(false);
                            toShowList[2].SetActive(false);
                        }, 1);
                    }, stayTime + 1.5f);
                }

                // NextGame runs 1 s after the exit starts. In PK mode playedPK is already true, so
                // this call reports Win.
                DelayDo(delegate
                {
                    NextGame();
                }, stayTime + 2.5f);

            }, cursorAps);
        }

        /// <summary>
        /// 选择错误
        /// </summary>
        private void OnChoiceIncorrect()
        {
            // In PK mode a wrong pick records a loss, and NextGame reports it 2 s later. In normal
            // mode the error is counted, ReAnswer is set and RestartGame reopens the same round
            // after 0.5 s, with the cursor and highlight left where they were.
            PauseTip();

            if (isPKModel)
            {
                PKResult = false;
                ReAnswer = false;
            }
            else
            {
                errorCount += 1;
                ReAnswer = true; //本题继续重做
            }

            SingletonMono<SoundMgr>.Instance.PlayError();
            // The chosen object plays "huidacuowu" while the X mark shows; the mark deactivates
            // itself when its "X" animation completes.
            currentChoiceTarget.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);


            DoAndDelayShowGameObject(ox_spine, delegate
            {
                ox_spine.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false).Complete += delegate {
                    ox_spine.SetActive(false);
                };
                
            });
            float t = 0.5f;
            //在PK中则切换到下一天关卡
            if (isPKModel)
            {
                t = 2f;
                DelayDo(delegate
                {
                    NextGame();
                }, t);
            }
            else
            {
                DelayDo(delegate
                {
                    RestartGame();
                }, t);
            }
        }

        /// <summary>
        /// Resets the current layer's three choices to scale 1 and enlarges the target to 1.2. The
        /// cursor is chosen by the target's index in toShowList; if the target is not in the list,
        /// no cursor changes, but currentChoiceTarget still updates.
        /// </summary>
        public void HightLightTarget(GameObject defaultTarget)
        {
            if (gameLayer == 1)
            {
                choice1_stage1.transform.localScale = new Vector3(1, 1, 1);
                choice2_stage1.transform.localScale = new Vector3(1, 1, 1);
                choice3_stage1.transform.localScale =new Vector3(1, 1, 1);
            }
            if (gameLayer == 2)
            {
                choice1_stage2.transform.localScale = new Vector3(1, 1, 1);
                choice2_stage2.transform.localScale = new Vector3(1, 1, 1);
                choice3_stage2.transform.localScale = new Vector3(1, 1, 1);
            }
            if (gameLayer == 3)
            {
                choice1_stage3.transform.localScale = new Vector3(1, 1, 1);
                choice2_stage3.transform.localScale = new Vector3(1, 1, 1);
                choice3_stage3.transform.localScale = new Vector3(1, 1, 1);
            }
            defaultTarget.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
            if (defaultTarget == toShowList[0])
            {
                cursor2.SetActive(false);
                cursor3.SetActive(false);
                cursor1.SetActive(true);
                currentCursor = cursor1;
                cursor1.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
            else if (defaultTarget == toShowList[1])
            {
                cursor1.SetActive(false);
                cursor3.SetActive(false);
                cursor2.SetActive(true);
                currentCursor = cursor2;
                cursor2.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
            else if (defaultTarget == toShowList[2])
            {
                cursor1.SetActive(false);
                cursor2.SetActive(false);
                cursor3.SetActive(true);
                currentCursor = cursor3;
                cursor3.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
            currentChoiceTarget = defaultTarget;

            // Making the target the last sibling draws the enlarged choice above its neighbours.
            defaultTarget.transform.SetAsLastSibling();
        }
        #endregion


        #region 声音播放部分
        /// <summary>
        /// Writes a log line only. The other two round-start methods do the same for their rounds.
        /// </summary>
        public void playSoundPinpangqiuStart()
        {
            Debug.Log("播放乒乓球开局");
        }

        public void playSoundLanqiuStart()
        {
            Debug.Log("播放篮球开局");
        }
        public void playSoundYumaoqiuStart()
        {
            Debug.Log("播放羽毛球开局");
        }
        /// <summary>
        /// Clip shared by the choice entrances and the hint animations.
        /// </summary>
        public void playSoundChoiceObjectEnter()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L4ChoiceItem");
        }
        #endregion

        public void SetCanChoice()
        {
            canChoice = true;
        }
        public void SetCannotChoice()
        {
            canChoice = false;
        }

        /// <summary>
        /// Returns the skeleton to its setup pose and clears all tracks, skipping both when the
        /// Skeleton is not yet built.
        /// </summary>
        private void SetDefaultSpineAnimation(GameObject g)
        {
            var spineGraphic = g.GetComponent<SkeletonGraphic>();
            if (spineGraphic.Skeleton != null)
            {
                spineGraphic.Skeleton.SetToSetupPose();
                spineGraphic.AnimationState.ClearTracks();
            }
        }

        #region PK相关

        /// <summary>
        /// Only GamePlayModeEnum.Pk returns true, and it also stores PkQuestionMgr's game index in
        /// pkRound. Review, DayTask, DayTaskRestart and any unlisted mode return false.
        /// </summary>
        private bool IsPKMode()
        {
            bool re = false;

            if (re == false)
            {
                switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
                {
                    case GamePlayModeEnum.Review:
                    case GamePlayModeEnum.DayTask:
                    case GamePlayModeEnum.DayTaskRestart:
                        re = false;
                        break;
                    case GamePlayModeEnum.Pk:
                        pkRound = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                        re = true;
                        break;
                }
                return re;
            }
            //测试用
            pkRound = 2;
            re = true;
            return re;
        }

#endregion

#region 通用函数
        /// <summary>
        /// Each object's local position, recorded the first time it passes through
        /// DoAndDelayShowGameObject. Later calls for the same object pass this stored value, not
        /// its current position.
        /// </summary>
        private Dictionary<GameObject, Vector3> doAndDelayShowGameObjectDictionary;

        /// <summary>
        /// 延时启动残影
        /// </summary>
        private void DoAndDelayShowGameObject(GameObject g,Action action)
        {
            // The dictionary is created on first use. Each call adds a new DelayPlayer to g itself
            // and hands it the stored position and the callback.
            if(doAndDelayShowGameObjectDictionary == null)
            {
                doAndDelayShowGameObjectDictionary = new Dictionary<GameObject, Vector3>();
            }
            if(doAndDelayShowGameObjectDictionary.ContainsKey(g) == false)
            {
                doAndDelayShowGameObjectDictionary.Add(g, g.transform.localPosition);
            }
            DelayPlayer dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObject(g, doAndDelayShowGameObjectDictionary[g], action);
        }

        /// <summary>
        /// 因为在unactive的状态下 调用transform方法 会报错，所以用来延迟激活
        /// </summary>
        private void DoAndDelayShowGameObject2(GameObject g, Action action)
        {
            // Unlike the other helpers, this adds the DelayPlayer to the panel rather than to g,
            // then hands it g and the callback.
            DelayPlayer dp = gameObject.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// 因为在unactive的状态下 调用transform方法 会报错，所以用来延迟激活
        /// </summary>
        private void DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(GameObject g , Action action)
        {
            // Same hand-off as DoAndDelayShowGameObject2, but the DelayPlayer is added to g
            // itself.
            DelayPlayer dp = g.AddComponent<DelayPlayer>();
            dp.DoAndDelayShowGameObjectToAvoidUnactiveStateWithOutMoveObject(g, action);
        }

        /// <summary>
        /// 延时启动
        /// </summary>
        /// <param name="action"></param>
        /// <param name="v"></param>
        /// <returns></returns>
        private DelayPlayer DelayDo(Action action, float v)
        {
            // Each call adds a new DelayPlayer to the panel and returns what its DelayDo returns,
            // so every scheduled callback lives on the panel's GameObject.
            DelayPlayer dp = gameObject.AddComponent<DelayPlayer>();
            return dp.DelayDo(action, v);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // DOTween.KillAll stops every active tween, including tweens this panel did not start.
            DOTween.KillAll();
        }
        #endregion

        #region 输入游戏控制

        //输入优化， 对象之间有指向关系，所做的游戏

        /// <summary>
        /// 输入角度限制
        /// </summary>
        private float angleOfCheck = 60.0f;

        /// <summary>
        /// 输入检查
        /// </summary>
        private Dictionary<int, List<GameObject>> inputLayerChecks;

        /// <summary>
        /// 初始化层级check
        /// </summary>
        private void InitLayerChecks()
        {
            // Starts empty; AddCheckTarget fills it layer by layer.
            inputLayerChecks = new Dictionary<int, List<GameObject>>();
            
        }

        /// <summary>
        /// 添加可选择的对象
        /// </summary>
        /// <param name="gameObject"></param>
        /// <param name="layer"></param>
        private void AddCheckTarget(GameObject gameObject, int layer)
        {
            // Creates the layer's list on first use and skips an object already listed, so
            // repeated registration keeps a single entry.
            if (!inputLayerChecks.ContainsKey(layer))
            {
                inputLayerChecks.Add(layer, new List<GameObject>());
            }
            List<GameObject> check = inputLayerChecks[layer];
            if (!check.Contains(gameObject))
            {
                inputLayerChecks[layer].Add(gameObject);
            }
        }

        /// <summary>
        /// Navigation origin. SetDefaultInputObject sets it and GetNextInputObject moves it.
        /// GetNextInputObject measures directions from it, so it must be set before the first arrow
        /// press.
        /// </summary>
        GameObject lastCheck = null;

        private void SetDefaultInputObject(GameObject g)
        {
            // Takes the first layer whose list contains g. If no layer does, lastCheck and
            // currentLayer keep their old values.
            foreach (var a in inputLayerChecks.Keys)
            {
                if (inputLayerChecks[a].Contains(g))
                {
                    lastCheck = g;
                    currentLayer = a;
                    return;
                }
            }
        }

        /// <summary>
        /// 获取下一个选择对象
        /// </summary>
        /// <returns></returns>
        /// 
        private GameObject GetNextInputObject(Vector3 inputDirection)
        {
            //还原输入坐标
            inputDirection = Vector3.Normalize(inputDirection);
            //当前层级被选择的对象
            List<GameObject> objectList = inputLayerChecks[currentLayer];
            //输入检查
            float angle = Mathf.Cos(angleOfCheck * Mathf.Deg2Rad);
            // Among the current layer's other objects, picks the nearest one whose direction from
            // lastCheck lies within angleOfCheck (60 degrees) of the input. The angle variable
            // holds cos 60 = 0.5. Example: from the middle slot, Up gives a dot of 1 for the top
            // slot and -1 for the bottom one, so the top wins. Left or Right gives about 0 for
            // both vertical neighbours, so nothing qualifies.
            float dist = float.MaxValue;
            //选择对象
            GameObject selectObject = null;
            
            foreach (var item in objectList)
            {
                if (item != lastCheck)
                {
                    //方向比较
                    Vector3 v = item.transform.position - lastCheck.transform.position;
                    Vector3 v1 = Vector3.Normalize(v);
                    
                    float dot = Vector3.Dot(v1, inputDirection);
                    // The test is strictly greater, so an object exactly 60 degrees off is
                    // rejected. Squared distance is enough to find the nearest.
                    if (dot > angle)
                    {
                        //记录最小距离者
                        float distance = Vector3.SqrMagnitude(v);
                        if (distance < dist)
                        {
                            dist = distance;
                            selectObject = item;
                        }
                    }
                }
            }

            // With no match, lastCheck stays and is returned, so the highlight does not move.
            if (selectObject != null)
            {
                lastCheck = selectObject;
            }

            return lastCheck;
        }

        public void DestroyILBehavior(MonoBehaviour targetObj)
        {
            // Creates an empty GameObject that is destroyed after 1 s, then destroys targetObj.
            GameObject bh = new GameObject();
            Destroy(bh, 1);
            Destroy(targetObj);
        }
        #endregion
    }

    
}
