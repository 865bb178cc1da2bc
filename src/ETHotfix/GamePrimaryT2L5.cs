/*
 * Runs a three-round picking game on a Unity UI panel. Each round shows four animated Spine items
 * on buttons, plays a spoken prompt, and the player must press the buttons whose child names match
 * a fixed three-item sequence, in order. A FixedUpdate step counter drives the timeline, while
 * float countdowns in seconds pace the fly-out after each correct pick and the pause before the
 * next round. A correct press flies three copies of the matched item from the pressed button to
 * the next three of nine preset positions and queues the next prompt; a wrong press plays an error
 * animation and, in PK mode, reports a loss. The name tables are all indexed by gameType - 1, so a
 * row must stay consistent across them.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using Random = UnityEngine.Random;
using Spine.Unity;

namespace ETHotfix
{
    /// <summary>
    /// The panel reads and updates members it does not declare (currectCount, errorCount,
    /// timerCount, isTips, GetPause, GameOverSendScore), which come from GameBasePanel.
    /// </summary>
    public class GamePrimaryT2L5 : GameBasePanel
    {
        /// <summary>
        /// The four answer buttons, fetched from the ReferenceCollector in Start; their listeners
        /// and interactable flags are managed in this class.
        /// </summary>
        public Button button1;
        public Button button2;
        public Button button3;
        public Button button4;

        /// <summary>
        /// Assigned only when SetButtonWorking disables the buttons; it then holds the button
        /// passed in.
        /// </summary>
        public Button curFoucsButton;


        public Image image1;
        public Image image2;
        public Image image3;
        public Image image4;


        public Image Image_move;
        public Image Imageguangquan;
        public Image image_quan;
        public Image image_que;


        public GameObject youxi_kaichangdonghua;


        /// <summary>
        /// Name-to-object lookup for this panel; every scene object here is reached by a string
        /// key, so the keys must match the collector's entries.
        /// </summary>
        private ReferenceCollector rc;


        /// <summary>
        /// Counts unpaused FixedUpdate steps and schedules the timeline: 170 hides the opening
        /// animation and 200 starts the round, which jumps the counter to 1000. After that, 1050
        /// plays the first prompt, 1200 enables arrow sounds and the fly-out countdown, and 1300
        /// reopens input.
        /// </summary>
        public int timerun;

        /// <summary>
        /// Number of correct picks in the current round; it is the imageName2 column of the next
        /// expected item and chooses which OnOpen and post-fly step runs.
        /// </summary>
        public int runcount;
        public int timeout;
        public int timesha;
        public int buttemout;
        /// <summary>
        /// Steps left before the button items return to idle and input reopens; set to 180 by every
        /// press that passes the input gate.
        /// </summary>
        public int timeover;
        /// <summary>
        /// Input gate holding 0 or 1: listeners ignore presses while it is 0 and set it to 0
        /// themselves, so one press is handled until a countdown or timeline cue sets it back to 1.
        /// </summary>
        public int isCanEnter;
        /// <summary>
        /// Seconds until the round closes and the next begins; set only after the third correct
        /// pick.
        /// </summary>
        public float nextTime;

        /// <summary>
        /// Seconds left of the one-second fly-out after a correct pick, matching the 1.0 s
        /// DOLocalMove; its expiry picks the next step by runcount.
        /// </summary>
        public float moveTime;
        /// <summary>
        /// Local position of the button last pressed correctly; the flying copies start here.
        /// </summary>
        public Vector3 pos1;
        /// <summary>
        /// Target positions for the flying copies; initPos fills the first nine, and getPos hands
        /// them out three per correct pick.
        /// </summary>
        public Vector3[] endPos;
        /// <summary>
        /// Next endPos slot to hand out; reset to 0 by initPos.
        /// </summary>
        public int posIndex;

        /// <summary>
        /// Name of the prompt clip that PlayTipSound repeats; updated each time a new prompt plays.
        /// </summary>
        private string soundIndex;
        /// <summary>
        /// Clip names that StopAllClip stops before a new prompt, so two prompts do not overlap.
        /// </summary>
        private string[] tipsSounds = {                
                            "PrimaryIntroduceT2L5",
                            "PrimaryIntroduceT2L5_1",
                            "PrimaryIntroduceT2L5_2",
                            "PrimaryIntroduceT2L5_3",
                            "PrimaryIntroduceT2L5_4",
                            "PrimaryIntroduceT2L5_5",

            };

        /// <summary>
        /// One-based round number and row selector. Every table lookup uses gameType - 1, so only 1
        /// to 3 index a real row.
        /// </summary>
        public int gameType = 1;
        /// <summary>
        /// Read only by OnDoDuiCuo, and always from row 0.
        /// </summary>
        public string[,] imageName = new string[,] {{ "", "tumeimei", "yali", "" },
                                                    {"hutao","xiongguo","shushu","" },
                                                    {"tumeimei","xiongguo","hutao","yali" }, };

        /// <summary>
        /// Per round, the expected items in order: column k is the child name that must be pressed
        /// when runcount is k. The fourth column is empty in every row, and imageName3 has no empty
        /// entries, so no button matches once runcount reaches 3.
        /// </summary>
        public string[,] imageName2 = new string[,] {{ "huolongguo", "xigua", "pingguo", "" },
                                                   {"xiangjiao","yangtao","boluo","" },
                                                   {"nihoutao","huolongguo","yangtao","" }, };

        /// <summary>
        /// Per round, the child names under Button_1 to Button_4. In round 1 the sequence
        /// huolongguo, xigua, pingguo matches Button_1, then Button_3, then Button_4. In all three
        /// rows the third match sits under Button_4.
        /// </summary>
        public string[,] imageName3 = new string[,] {{ "huolongguo", "yangtao", "xigua", "pingguo" },
                                                   {"xiangjiao","nihoutao","yangtao","boluo" },
                                                   {"nihoutao","huolongguo","boluo","yangtao" }, };

        public string[,] imageName4 = new string[,] {{ "zhengfangxing", "sanjiaoxing", "banyuan", "" },
                                                   {"yuan","wujiaoxin","sanjiaoxing","" },
                                                   {"banyuan","zhengfnagxing","wujiaoxin","" }, };

        /// <summary>
        /// Per round, the suffixes appended to "PrimaryIntroduceT2L5_" for prompts: column 0 at the
        /// 1050 cue, and column k after the k-th correct pick. Round 1 plays _4, then _2, then _3.
        /// </summary>
        public string[,] imageName5 = new string[,] {{ "4", "2", "3", "" },
                                                   {"1","5","2","" },
                                                   {"3","4","5","" }, };
        public string curimageName = "";


        /// <summary>
        /// Records whether the finger was showing when the game paused; written by HideFinger.
        /// </summary>
        private bool figerViewState = true;



        /// <summary>
        /// Sets up the panel once: resets state, caches the buttons, hides the animated objects,
        /// loads target positions and wires the four answer listeners. The first round is started
        /// later by FixedUpdate at step 200, using the gameType chosen at the end of this method.
        /// </summary>
        protected override void Start()
        {

            if (!Application.isMobilePlatform)
                Debug.unityLogger.logEnabled = false;

            base.Start();

            SingletonMono<SoundMgr>.Instance.PlayGameBGM();

            // HideFinger receives the pause state, so the guide finger hides while the game is
            // paused.
            RegisterGetPauseEvent(HideFinger);

            timerun = 0;
            runcount = 0;
            timeout = 0;
            timesha = 0;
            buttemout = 0;
            timeover = 0;
            gameType = 1;
            isCanEnter = 0;
            nextTime = 0f;


            moveTime = 0f;

            // Twelve slots are allocated, but initPos fills only the first nine.
            endPos = new Vector3[12];
            posIndex = 0;

            // Must be assigned before any rc.Get call below, including the one inside initPos.
            rc = this.transform.GetComponent<ReferenceCollector>();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT2L5");

            button1 = rc.Get<GameObject>("Button_1").GetComponent<Button>();
            button2 = rc.Get<GameObject>("Button_2").GetComponent<Button>();
            button3 = rc.Get<GameObject>("Button_3").GetComponent<Button>();
            button4 = rc.Get<GameObject>("Button_4").GetComponent<Button>();

            rc.Get<GameObject>("Finger").SetActive(false);
            rc.Get<GameObject>("Image1").SetActive(false);
            rc.Get<GameObject>("Image2").SetActive(false);
            rc.Get<GameObject>("Image3").SetActive(false);
            rc.Get<GameObject>("Image_3").SetActive(false);
            rc.Get<GameObject>("Image_2").SetActive(false);
            rc.Get<GameObject>("Image_1").SetActive(false);
            rc.Get<GameObject>("Image").SetActive(false);

            // Needs both rc and endPos, which are set just above.
            initPos();

            // Button 1 listener. The other three differ only in the column they read, plus button
            // 4's extra disable step.
            button1.GetComponent<Button>().onClick.AddListener(() =>{                
                // Drops the press unless input is open, then closes input at once so repeated
                // clicks during the animation are ignored.
                if (isCanEnter == 0)
                    return;

                isCanEnter = 0;

                // The press is correct when this button's item equals the round's next expected
                // item. In round 1 with runcount 0, imageName3[0,0] and imageName2[0,0] are both
                // huolongguo, so Button_1 is the first right answer.
                if (string.Compare(imageName3[gameType - 1, 0], imageName2[gameType - 1, runcount]) == 0)
                {                    
                    // Stored before OnOpen runs, so the copies fly out from this button.
                    pos1 = rc.Get<GameObject>("Button_1").transform.localPosition;

                    // Incremented before dispatch, so the first correct pick has runcount 1 and
                    // opens the first set of copies.
                    runcount++;

                    if (runcount == 1) {
                        OnOpen1();
                    }
                    else if (runcount == 2) {
                        OnOpen2();
                    }
                    else if (runcount == 3) {
                        OnOpen3();
                    }
                    else if (runcount == 4) {
                        OnOpen4();
                    }
                    // Two countdowns start here: moveTime reopens input after one second for the
                    // first two picks, and timeover resets the idle animations after 180 steps.
                    timeover = 180;
                    moveTime = 1f;
                    // The int overload of Random.Range excludes its upper bound, so this always
                    // yields 1.
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    currectCount++;
                }
                else
                {
					// Plays the error animation on this button's item; timeover later returns it
					// to idle.
					rc.Get<GameObject>("Button_1").transform.Find(imageName3[gameType - 1, 0]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);

					SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));

					timeover = 180;
                    // After a wrong pick, input reopens immediately, unlike after a correct one.
                    isCanEnter = 1;
                    errorCount++;
                    // In PK mode, the game is reported lost 1.5 seconds later.
                    StartCoroutine(DelayQuiteGamePK());


                }
            });
            // Button 2 listener; same flow as button 1, using column 1.
            button2.GetComponent<Button>().onClick.AddListener(() =>{ 
                if (isCanEnter == 0)
                    return;

                isCanEnter = 0;

                if (string.Compare(imageName3[gameType - 1, 1], imageName2[gameType - 1, runcount]) == 0)
                {                    
                    pos1 = rc.Get<GameObject>("Button_2").transform.localPosition;

                    runcount++;

                    if (runcount == 1) {
                        OnOpen1();
                    }
                    else if (runcount == 2) {
                        OnOpen2();
                    }
                    else if (runcount == 3) {
                        OnOpen3();
                    }
                    else if (runcount == 4) {
                        OnOpen4();
                    }
                    timeover = 180;
                    moveTime = 1f;
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    currectCount++;
                }
                else
                {

					rc.Get<GameObject>("Button_2").transform.Find(imageName3[gameType - 1, 1]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);

					SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                    timeover = 180;
                    isCanEnter = 1;
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());


                }
            });
            // Button 3 listener; same flow, using column 2.
            button3.GetComponent<Button>().onClick.AddListener(() =>{
                if (isCanEnter == 0)
                    return;

                isCanEnter = 0;

                if (string.Compare(imageName3[gameType - 1, 2], imageName2[gameType - 1, runcount]) == 0)
                {                    
                    pos1 = rc.Get<GameObject>("Button_3").transform.localPosition;

                    runcount++;

                    if (runcount == 1) {
                        OnOpen1();
                    }
                    else if (runcount == 2) {
                        OnOpen2();
                    }
                    else if (runcount == 3) {
                        OnOpen3();
                    }
                    else if (runcount == 4) {
                        OnOpen4();
                    }

                    timeover = 180;
                    moveTime = 1f;

                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    currectCount++;

                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
					rc.Get<GameObject>("Button_3").transform.Find(imageName3[gameType - 1, 2]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);

					timeover = 180;
                    isCanEnter = 1;
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());

                }
            });
            // Button 4 listener; same flow, using column 3.
            button4.GetComponent<Button>().onClick.AddListener(() =>{
                if (isCanEnter == 0)
                    return;

                isCanEnter = 0;

                if (string.Compare(imageName3[gameType - 1, 3], imageName2[gameType - 1, runcount]) == 0)
                {                    
                    pos1 = rc.Get<GameObject>("Button_4").transform.localPosition;

                    runcount++;

                    if (runcount == 1) {
                        OnOpen1();
                    }
                    else if (runcount == 2) {
                        OnOpen2();
                    }
                    else if (runcount == 3) {
                        // Only button 4 disables all buttons, on the round's third correct pick,
                        // which is under Button_4 in every row. OnStart2 and OnStart3 enable them
                        // again.
                        SetButtonWorking(false, button1);
                        OnOpen3();
                    }
                    else if (runcount == 4) {
                        OnOpen4();
                    }
                    timeover = 180;
                    moveTime = 1f;

                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    currectCount++;

                }
                else
                {
					rc.Get<GameObject>("Button_4").transform.Find(imageName3[gameType - 1, 3]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
					SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));

                    timeover = 180;
                    errorCount++;
                    isCanEnter = 1;
                    StartCoroutine(DelayQuiteGamePK());

                }
            });


            // In PK mode the round comes from the PK manager instead of starting at 1; FixedUpdate
            // only starts rounds 1 to 3.
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                gameType = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
            }
            else
            {
                gameType = 1;
            }
        }



        /// <summary>
        /// Advances the game each physics step. Inside FixedUpdate, Time.deltaTime returns the
        /// fixed step, so the float countdowns run in seconds while timerun counts steps.
        /// </summary>
        public void FixedUpdate()
        {
            // Elapsed time keeps accumulating while paused, because it is added before the pause
            // check.
            this.timerCount += Time.deltaTime;

            if (GetPause())
                return;

            // Only unpaused steps count toward the timeline cues.
            timerun++;

            if (timerun == 170) {
                
                rc.Get<GameObject>("youxi_kaichangdonghua").SetActive(false);
            }
            if (timerun == 200)
            {
                timesha = 20;
                rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
            }

            // The OnStart that runs sets timerun to 1000, so this block runs once. Later cues then
            // fire 50, 200 and 300 steps after the round begins.
            if (timerun == 200) {
                if (gameType == 1)
                {
                    runcount = 0;
                    OnStart1();
                }
                else if (gameType == 2)
                {
                    runcount = 0;
                    OnStart2();
                }
                else if (gameType == 3)
                {
                    runcount = 0;
                    OnStart3();
                }
                // Selecting Button_1 gives keyboard navigation, and the finger that follows it, a
                // starting focus.
                buttemout = 1200;
                rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
                rc.Get<GameObject>("Finger").SetActive(true);
                rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }


            // Once a round is running, the finger sits 50 units right of and 50 below whichever UI
            // object has focus.
            if (timerun > 1000 && null != UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject) {
                rc.Get<GameObject>("Finger").transform.localPosition = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.transform.localPosition + new Vector3(50, -50, 0);
            }

            // Fifty steps into a round: idle animations replace the entrance ones, the first
            // prompt plays and repeats every 10 seconds, and input opens.
            if (timerun == 1050)
            {
                // Cancelling first keeps only one repeating prompt alive.
                StopTipSoundIInvoke();

                Debuger.Log("选择水果声音开始！！！！！");

                OnDoing();
                StopAllClip();
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT2L5_" + imageName5[gameType - 1, 0]);
                soundIndex = "PrimaryIntroduceT2L5_" + imageName5[gameType - 1, 0];
                PlayTipSoundLoop();


                isCanEnter = 1;

            }
            // Reopens input 300 steps into the round.
            if (timerun == 1300) {
                OnDoing1();
            }

            // Arrow-key sounds and the fly-out countdown run only after step 1200. A correct pick
            // made between steps 1050 and 1200 therefore waits until then before its countdown
            // moves.
            if (timerun > 1200)
            {
                if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("effectselect");
                }

                if (moveTime > 0)
                {
                    moveTime = moveTime - Time.deltaTime;
                    // The fly-out has finished. With runcount 1 or 2, input reopens for the next
                    // pick; with 3, the round-end animations play and the next round is scheduled
                    // 5 seconds later.
                    if (moveTime <= 0)
                    {
                        if (runcount == 1)
                        {
                            OnDoing2();
                            isCanEnter = 1;
                        }
                        else if (runcount == 2)
                        {
                            OnDoing3();
                            isCanEnter = 1;
                        }
                        else if (runcount == 3)
                        {

                            rc.Get<GameObject>("Image_1").SetActive(true);
							rc.Get<GameObject>("Image_2").SetActive(true);

							SkeletonGraphic sg1 = rc.Get<GameObject>("Image_1").GetComponent<SkeletonGraphic>();
							SkeletonGraphic sg2 = rc.Get<GameObject>("Image_2").GetComponent<SkeletonGraphic>();



							sg1.AnimationState.SetAnimation(0, "Animator", false);
							sg2.AnimationState.SetAnimation(0, "Animator", false);
							// Read by the nextTime block below: Image_3 appears with 2 seconds
							// left, Image_2 hides at the same point, and the round changes at 0.
							nextTime = 5f;

							StopAllClip();
							SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT2L5_6");
							SingletonMono<SoundMgr>.Instance.PlayClip("T2L5ShaLaOut");
						}


                    }
                }
            }

            // After 180 steps, input reopens and the four button items go back to idle, which
            // undoes any error animation. The fourth item is set not to loop here, unlike in
            // OnDoing.
            if (timeover > 0)
            {
                timeover--;
                if (timeover == 0)
                {
                    isCanEnter = 1;
                    SkeletonGraphic sg1 = rc.Get<GameObject>("Button_1").transform.Find(imageName3[gameType - 1, 0]).GetComponent<SkeletonGraphic>();
                    SkeletonGraphic sg2 = rc.Get<GameObject>("Button_2").transform.Find(imageName3[gameType - 1, 1]).GetComponent<SkeletonGraphic>();
                    SkeletonGraphic sg3 = rc.Get<GameObject>("Button_3").transform.Find(imageName3[gameType - 1, 2]).GetComponent<SkeletonGraphic>();
                    SkeletonGraphic sg4 = rc.Get<GameObject>("Button_4").transform.Find(imageName3[gameType - 1, 3]).GetComponent<SkeletonGraphic>();

                    sg1.AnimationState.SetAnimation(0, "daiji", true);
                    sg2.AnimationState.SetAnimation(0, "daiji", true);
                    sg3.AnimationState.SetAnimation(0, "daiji", true);
                    sg4.AnimationState.SetAnimation(0, "daiji", false);
                }
            }




            //当报对了你的下一关时间
            if (nextTime > 0)
            {
                nextTime = nextTime - Time.deltaTime;

                // Shown only once: the active check stops the star animation from restarting every
                // step.
                if (runcount == 3 && nextTime < 2f && !rc.Get<GameObject>("Image_3").active) {
                    rc.Get<GameObject>("Image_3").SetActive(true);
                    SkeletonGraphic sg = rc.Get<GameObject>("Image_3").GetComponent<SkeletonGraphic>();
                    sg.AnimationState.SetAnimation(0, "xingxing", true);

                }

                if (nextTime <= 2f)
                {
                    rc.Get<GameObject>("Image_2").SetActive(false);
                }
                // nextTime stays at or below 0 after this, so the round-end code runs once.
                if (nextTime <= 0)
                {
                    isCanEnter = 1;
                    // Must run while gameType still names the old round, so it hides that round's
                    // objects before OnStart changes the row.
                    OnCloseAll();
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }
                    else
                    {
                        // Outside PK mode, rounds advance 1 to 2 to 3, and the end of round 3
                        // sends the score.
                        if(gameType == 1) {
                            OnStart2();
                        }else if(gameType == 2) {
                            OnStart3();
                        } else if(gameType == 3) {
                            if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
                            {
                                GameOverSendScore();
                            }
                        }
                    }
                }

            }
        }
        /// <summary>
        /// Reloads the nine target positions pos1..pos9 into endPos[0..8] and restarts handing them
        /// out. It runs at Start and at every round start, so each round reuses the same nine
        /// spots.
        /// </summary>
        public void initPos()
        {
            for (int i = 0; i < 9; i++)
            {
                endPos[i] = rc.Get<GameObject>("pos" + (i + 1)).gameObject.transform.localPosition;
            }
            posIndex = 0;
        }

        /// <summary>
        /// Returns the next target position and advances the index. OnOpen1, 2 and 3, called in
        /// order after initPos, use slots 0-2, 3-5 and 6-8. Calls after the ninth return slots
        /// still at the default zero vector, and a thirteenth call indexes past the array.
        /// </summary>
        public Vector3 getPos()
        {
            posIndex++;
            return endPos[posIndex - 1];
        }

        /// <summary>
        /// Starts a looping ping-pong iTween scale on the object, one second per leg after a 0.1 s
        /// delay, with a tip sound. It does nothing while paused or when the inherited isTips flag
        /// is off.
        /// </summary>
        public void OnItween(GameObject go)
        {
            if (GetPause())
                return;

            if (!isTips)
                return;

            SingletonMono<SoundMgr>.Instance.PlaySoundTips();

            Hashtable args = new Hashtable();
            args.Add("scale", new Vector3(1.5f, 1.5f, 1));
            args.Add("x", 1);
            args.Add("y", 1);
            args.Add("z", 1);
            args.Add("time", 1f);
            args.Add("delay", 0.1f);
            args.Add("easeType", iTween.EaseType.easeInOutExpo);
            args.Add("loopType", iTween.LoopType.pingPong);
            iTween.ScaleTo(go, args);
        }

        /// <summary>
        /// Tears down the round: in each of Image1..Image9 it hides all three sequence children,
        /// though OnOpen turned on only one per container, so the teardown works however many picks
        /// were made. It also clears and hides the round-end objects and hides the four button
        /// items.
        /// </summary>
        public void OnCloseAll()
        {
            rc.Get<GameObject>("Image1").transform.Find(imageName2[gameType - 1, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image1").transform.Find(imageName2[gameType - 1, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image1").transform.Find(imageName2[gameType - 1, 2]).gameObject.SetActive(false);

            rc.Get<GameObject>("Image2").transform.Find(imageName2[gameType - 1, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image2").transform.Find(imageName2[gameType - 1, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image2").transform.Find(imageName2[gameType - 1, 2]).gameObject.SetActive(false);

            rc.Get<GameObject>("Image3").transform.Find(imageName2[gameType - 1, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image3").transform.Find(imageName2[gameType - 1, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image3").transform.Find(imageName2[gameType - 1, 2]).gameObject.SetActive(false);

            rc.Get<GameObject>("Image4").transform.Find(imageName2[gameType - 1, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image4").transform.Find(imageName2[gameType - 1, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image4").transform.Find(imageName2[gameType - 1, 2]).gameObject.SetActive(false);

            rc.Get<GameObject>("Image5").transform.Find(imageName2[gameType - 1, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image5").transform.Find(imageName2[gameType - 1, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image5").transform.Find(imageName2[gameType - 1, 2]).gameObject.SetActive(false);

            rc.Get<GameObject>("Image6").transform.Find(imageName2[gameType - 1, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image6").transform.Find(imageName2[gameType - 1, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image6").transform.Find(imageName2[gameType - 1, 2]).gameObject.SetActive(false);

            rc.Get<GameObject>("Image7").transform.Find(imageName2[gameType - 1, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image7").transform.Find(imageName2[gameType - 1, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image7").transform.Find(imageName2[gameType - 1, 2]).gameObject.SetActive(false);

            rc.Get<GameObject>("Image8").transform.Find(imageName2[gameType - 1, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image8").transform.Find(imageName2[gameType - 1, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image8").transform.Find(imageName2[gameType - 1, 2]).gameObject.SetActive(false);

            rc.Get<GameObject>("Image9").transform.Find(imageName2[gameType - 1, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image9").transform.Find(imageName2[gameType - 1, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image9").transform.Find(imageName2[gameType - 1, 2]).gameObject.SetActive(false);

            SkeletonGraphic sg1 = rc.Get<GameObject>("Image_1").GetComponent<SkeletonGraphic>();
            SkeletonGraphic sg2 = rc.Get<GameObject>("Image_2").GetComponent<SkeletonGraphic>();

            // Clears track 0 before hiding, so the next SetAnimation call starts from an empty
            // track.
            sg1.AnimationState.ClearTrack(0);
            sg2.AnimationState.ClearTrack(0);

            rc.Get<GameObject>("Image_1").SetActive(false);
            rc.Get<GameObject>("Image_2").SetActive(false);
            rc.Get<GameObject>("Image_3").SetActive(false);

            rc.Get<GameObject>("Button_1").transform.Find(imageName3[gameType - 1, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_2").transform.Find(imageName3[gameType - 1, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_3").transform.Find(imageName3[gameType - 1, 2]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_4").transform.Find(imageName3[gameType - 1, 3]).gameObject.SetActive(false);


        }

        /// <summary>
        /// Switches the current round's four button items to the looping idle animation, replacing
        /// the entrance animation that OnStart played.
        /// </summary>
        public void OnDoing()
        {
            SkeletonGraphic sg1 = rc.Get<GameObject>("Button_1").transform.Find(imageName3[gameType - 1, 0]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic sg2 = rc.Get<GameObject>("Button_2").transform.Find(imageName3[gameType - 1, 1]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic sg3 = rc.Get<GameObject>("Button_3").transform.Find(imageName3[gameType - 1, 2]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic sg4 = rc.Get<GameObject>("Button_4").transform.Find(imageName3[gameType - 1, 3]).GetComponent<SkeletonGraphic>();

            sg1.AnimationState.SetAnimation(0, "daiji", true);
            sg2.AnimationState.SetAnimation(0, "daiji", true);
            sg3.AnimationState.SetAnimation(0, "daiji", true);
            sg4.AnimationState.SetAnimation(0, "daiji", true);
        }

        #region old



        /// <summary>
        /// Hides the frame and item children of Image_1 to Image_4, using columns 0 to 3 of the
        /// current row of imageName2.
        /// </summary>
        public void OnClose1()
        {
            rc.Get<GameObject>("Image_1").transform.Find("kuang").gameObject.SetActive(false);
            rc.Get<GameObject>("Image_2").transform.Find("kuang").gameObject.SetActive(false);
            rc.Get<GameObject>("Image_3").transform.Find("kuang").gameObject.SetActive(false);
            rc.Get<GameObject>("Image_4").transform.Find("kuang").gameObject.SetActive(false);
            rc.Get<GameObject>("Image_1").transform.Find(imageName2[gameType - 1, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image_2").transform.Find(imageName2[gameType - 1, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image_3").transform.Find(imageName2[gameType - 1, 2]).gameObject.SetActive(false);
            rc.Get<GameObject>("Image_4").transform.Find(imageName2[gameType - 1, 3]).gameObject.SetActive(false);
        }

        public void OnClose2()
        {

        }

        public void OnClose3()
        {
        }


        #endregion

        /// <summary>
        /// First correct pick: shows the first expected item in Image1..Image3, starts them at the
        /// pressed button and tweens them over one second to the next three endPos slots. It then
        /// switches the repeating prompt to imageName5 column 1.
        /// </summary>
        public void OnOpen1()
        {
            rc.Get<GameObject>("Image1").transform.Find(imageName2[gameType - 1, 0]).gameObject.SetActive(true);
            SkeletonGraphic sg1 = rc.Get<GameObject>("Image1").transform.Find(imageName2[gameType - 1, 0]).GetComponent<SkeletonGraphic>();
            sg1.AnimationState.SetAnimation(0, "daiji", true);

            rc.Get<GameObject>("Image2").transform.Find(imageName2[gameType - 1, 0]).gameObject.SetActive(true);
            SkeletonGraphic sg2 = rc.Get<GameObject>("Image2").transform.Find(imageName2[gameType - 1, 0]).GetComponent<SkeletonGraphic>();
            sg2.AnimationState.SetAnimation(0, "daiji", true);

            rc.Get<GameObject>("Image3").transform.Find(imageName2[gameType - 1, 0]).gameObject.SetActive(true);
            SkeletonGraphic sg3 = rc.Get<GameObject>("Image3").transform.Find(imageName2[gameType - 1, 0]).GetComponent<SkeletonGraphic>();
            sg3.AnimationState.SetAnimation(0, "daiji", true);



            // These locals named pos1 to pos3 shadow the field, which is why the button position
            // below is read as this.pos1.
            Vector3 pos1 = getPos();
            Vector3 pos2 = getPos();
            Vector3 pos3 = getPos();

            // The copies are placed at the button first, so each tween starts from there.
            rc.Get<GameObject>("Image1").transform.localPosition = this.pos1;
            rc.Get<GameObject>("Image2").transform.localPosition = this.pos1;
            rc.Get<GameObject>("Image3").transform.localPosition = this.pos1;

            rc.Get<GameObject>("Image1").transform.DOLocalMove(pos1, 1.0f);
            rc.Get<GameObject>("Image2").transform.DOLocalMove(pos2, 1.0f);
            rc.Get<GameObject>("Image3").transform.DOLocalMove(pos3, 1.0f);

            // Stops the current prompt and its repeat before starting the next one, so only one
            // prompt loops.
            StopAllClip();
            StopTipSoundIInvoke();
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT2L5_" + imageName5[gameType - 1, 1]);
            soundIndex = "PrimaryIntroduceT2L5_" + imageName5[gameType - 1, 1];
            PlayTipSoundLoop();


        }

        /// <summary>
        /// Second correct pick: same steps as OnOpen1 for Image4..Image6, using sequence column 1
        /// and prompt column 2.
        /// </summary>
        public void OnOpen2()
        {
            rc.Get<GameObject>("Image4").transform.Find(imageName2[gameType - 1, 1]).gameObject.SetActive(true);
            SkeletonGraphic sg1 = rc.Get<GameObject>("Image4").transform.Find(imageName2[gameType - 1, 1]).GetComponent<SkeletonGraphic>();
            sg1.AnimationState.SetAnimation(0, "daiji", true);

            rc.Get<GameObject>("Image5").transform.Find(imageName2[gameType - 1, 1]).gameObject.SetActive(true);
            SkeletonGraphic sg2 = rc.Get<GameObject>("Image5").transform.Find(imageName2[gameType - 1, 1]).GetComponent<SkeletonGraphic>();
            sg2.AnimationState.SetAnimation(0, "daiji", true);

            rc.Get<GameObject>("Image6").transform.Find(imageName2[gameType - 1, 1]).gameObject.SetActive(true);
            SkeletonGraphic sg3 = rc.Get<GameObject>("Image6").transform.Find(imageName2[gameType - 1, 1]).GetComponent<SkeletonGraphic>();
            sg3.AnimationState.SetAnimation(0, "daiji", true);


            Vector3 pos1 = getPos();
            Vector3 pos2 = getPos();
            Vector3 pos3 = getPos();


            rc.Get<GameObject>("Image4").transform.localPosition = this.pos1;
            rc.Get<GameObject>("Image5").transform.localPosition = this.pos1;
            rc.Get<GameObject>("Image6").transform.localPosition = this.pos1;


            rc.Get<GameObject>("Image4").transform.DOLocalMove(pos1, 1.0f);
            rc.Get<GameObject>("Image5").transform.DOLocalMove(pos2, 1.0f);
            rc.Get<GameObject>("Image6").transform.DOLocalMove(pos3, 1.0f);

            StopAllClip();
            StopTipSoundIInvoke();
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT2L5_" + imageName5[gameType - 1, 2]);
            soundIndex = "PrimaryIntroduceT2L5_" + imageName5[gameType - 1, 2];
            PlayTipSoundLoop();


        }

        /// <summary>
        /// Third correct pick: same steps for Image7..Image9, using sequence column 2 and prompt
        /// column 3.
        /// </summary>
        public void OnOpen3()
        {
            rc.Get<GameObject>("Image7").transform.Find(imageName2[gameType - 1, 2]).gameObject.SetActive(true);
            SkeletonGraphic sg1 = rc.Get<GameObject>("Image7").transform.Find(imageName2[gameType - 1, 2]).GetComponent<SkeletonGraphic>();
            sg1.AnimationState.SetAnimation(0, "daiji", true);

            rc.Get<GameObject>("Image8").transform.Find(imageName2[gameType - 1, 2]).gameObject.SetActive(true);
            SkeletonGraphic sg2 = rc.Get<GameObject>("Image8").transform.Find(imageName2[gameType - 1, 2]).GetComponent<SkeletonGraphic>();
            sg2.AnimationState.SetAnimation(0, "daiji", true);

            rc.Get<GameObject>("Image9").transform.Find(imageName2[gameType - 1, 2]).gameObject.SetActive(true);
            SkeletonGraphic sg3 = rc.Get<GameObject>("Image9").transform.Find(imageName2[gameType - 1, 2]).GetComponent<SkeletonGraphic>();
            sg3.AnimationState.SetAnimation(0, "daiji", true);



            Vector3 pos1 = getPos();
            Vector3 pos2 = getPos();
            Vector3 pos3 = getPos();


            rc.Get<GameObject>("Image7").transform.localPosition = this.pos1;
            rc.Get<GameObject>("Image8").transform.localPosition = this.pos1;
            rc.Get<GameObject>("Image9").transform.localPosition = this.pos1;


            rc.Get<GameObject>("Image7").transform.DOLocalMove(pos1, 1.0f);
            rc.Get<GameObject>("Image8").transform.DOLocalMove(pos2, 1.0f);
            rc.Get<GameObject>("Image9").transform.DOLocalMove(pos3, 1.0f);

            StopAllClip();
            StopTipSoundIInvoke();
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT2L5_" + imageName5[gameType - 1, 3]);
            soundIndex = "PrimaryIntroduceT2L5_" + imageName5[gameType - 1, 3];
            PlayTipSoundLoop();
        }

        /// <summary>
        /// Shows the fourth-column item in Image_4 and hides its wenhao child.
        /// </summary>
        public void OnOpen4()
        {
            rc.Get<GameObject>("Image_4").transform.Find(imageName2[gameType - 1, 3]).gameObject.SetActive(true);
            rc.Get<GameObject>("Image_4").transform.Find("wenhao").gameObject.SetActive(false);
        }

        /// <summary>
        /// Called at step 1300 to reopen input.
        /// </summary>
        public void OnDoing1()
        {
            isCanEnter = 1;
        }
        public void OnDoing2()
        {
        }
        public void OnDoing3()
        {
        }
        public void OnDoing4()
        {
        }


        /// <summary>
        /// Reveals the item for pick runcount in Image_ plus runcount and hides its wenhao, always
        /// reading row 0 of imageName. With runcount 2 it shows tumeimei under Image_2; runcount
        /// must be at least 1, or the column index is -1.
        /// </summary>
        public void OnDoDuiCuo()
        {
            rc.Get<GameObject>("Image_" + runcount).transform.Find(imageName[0, runcount - 1]).gameObject.SetActive(true);
            rc.Get<GameObject>("Image_" + runcount).transform.Find("wenhao").gameObject.SetActive(false);
        }

        /// <summary>
        /// Starts round 1: resets counters, reloads positions and keeps input closed until the 1050
        /// cue. It then shows the four row-0 button items with their entrance animation, plays the
        /// "Image" tween with id "1" and shows Image1..Image3.
        /// </summary>
        public void OnStart1()
        {
            gameType = 1;
            runcount = 0;

            timeout = 0;
            timesha = 0;
            buttemout = 0;
            // 1000 is past the 200 start cue, so the round start does not repeat, and it is 50
            // steps before the prompt cue.
            timerun = 1000;

            initPos();
            isCanEnter = 0;

            rc.Get<GameObject>("Button_1").transform.Find(imageName3[0, 0]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_2").transform.Find(imageName3[0, 1]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_3").transform.Find(imageName3[0, 2]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_4").transform.Find(imageName3[0, 3]).gameObject.SetActive(true);

            SkeletonGraphic sg1 = rc.Get<GameObject>("Button_1").transform.Find(imageName3[0, 0]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic sg2 = rc.Get<GameObject>("Button_2").transform.Find(imageName3[0, 1]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic sg3 = rc.Get<GameObject>("Button_3").transform.Find(imageName3[0, 2]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic sg4 = rc.Get<GameObject>("Button_4").transform.Find(imageName3[0, 3]).GetComponent<SkeletonGraphic>();

            sg1.AnimationState.SetAnimation(0, "chuchang", false);
            sg2.AnimationState.SetAnimation(0, "chuchang", false);
            sg3.AnimationState.SetAnimation(0, "chuchang", false);
            sg4.AnimationState.SetAnimation(0, "chuchang", false);

            rc.Get<GameObject>("Image").SetActive(true);
            DOTweenAnimation dotween = rc.Get<GameObject>("Image").GetComponent<DOTweenAnimation>();
            dotween.DOPlayById("1");

            rc.Get<GameObject>("Image1").SetActive(true);
            rc.Get<GameObject>("Image2").SetActive(true);
            rc.Get<GameObject>("Image3").SetActive(true);

            SingletonMono<SoundMgr>.Instance.PlayClip("T2L5FruitOut");

        }


        /// <summary>
        /// Starts round 2 like OnStart1 but with row 1. It also re-enables the buttons that the
        /// third pick of round 1 disabled and focuses Button_1.
        /// </summary>
        public void OnStart2()
        {
            gameType = 2;
            runcount = 0;

            timeout = 0;
            timesha = 0;
            buttemout = 0;
            timerun = 1000;

            initPos();
            isCanEnter = 0;


            
            rc.Get<GameObject>("Button_1").transform.Find(imageName3[1, 0]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_2").transform.Find(imageName3[1, 1]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_3").transform.Find(imageName3[1, 2]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_4").transform.Find(imageName3[1, 3]).gameObject.SetActive(true);

            SkeletonGraphic sg1 = rc.Get<GameObject>("Button_1").transform.Find(imageName3[1, 0]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic sg2 = rc.Get<GameObject>("Button_2").transform.Find(imageName3[1, 1]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic sg3 = rc.Get<GameObject>("Button_3").transform.Find(imageName3[1, 2]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic sg4 = rc.Get<GameObject>("Button_4").transform.Find(imageName3[1, 3]).GetComponent<SkeletonGraphic>();

            sg1.AnimationState.SetAnimation(0, "chuchang", false);
            sg2.AnimationState.SetAnimation(0, "chuchang", false);
            sg3.AnimationState.SetAnimation(0, "chuchang", false);
            sg4.AnimationState.SetAnimation(0, "chuchang", false);

            rc.Get<GameObject>("Image").SetActive(true);
            DOTweenAnimation dotween = rc.Get<GameObject>("Image").GetComponent<DOTweenAnimation>();
            dotween.DOPlayById("1");

            rc.Get<GameObject>("Image1").SetActive(true);
            rc.Get<GameObject>("Image2").SetActive(true);
            rc.Get<GameObject>("Image3").SetActive(true);

            SingletonMono<SoundMgr>.Instance.PlayClip("T2L5FruitOut");

            SetButtonWorking(true, button1);

        }

        /// <summary>
        /// Starts round 3 with row 2, re-enabling the buttons and focusing Button_1 as OnStart2
        /// does.
        /// </summary>
        public void OnStart3()
        {
            gameType = 3;
            runcount = 0;

            timeout = 0;
            timesha = 0;
            buttemout = 0;
            timerun = 1000;

            initPos();
            isCanEnter = 0;

            rc.Get<GameObject>("Button_1").transform.Find(imageName3[2, 0]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_2").transform.Find(imageName3[2, 1]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_3").transform.Find(imageName3[2, 2]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_4").transform.Find(imageName3[2, 3]).gameObject.SetActive(true);


            SkeletonGraphic sg1 = rc.Get<GameObject>("Button_1").transform.Find(imageName3[2, 0]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic sg2 = rc.Get<GameObject>("Button_2").transform.Find(imageName3[2, 1]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic sg3 = rc.Get<GameObject>("Button_3").transform.Find(imageName3[2, 2]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic sg4 = rc.Get<GameObject>("Button_4").transform.Find(imageName3[2, 3]).GetComponent<SkeletonGraphic>();

            sg1.AnimationState.SetAnimation(0, "chuchang", false);
            sg2.AnimationState.SetAnimation(0, "chuchang", false);
            sg3.AnimationState.SetAnimation(0, "chuchang", false);
            sg4.AnimationState.SetAnimation(0, "chuchang", false);

            rc.Get<GameObject>("Image").SetActive(true);
            DOTweenAnimation dotween = rc.Get<GameObject>("Image").GetComponent<DOTweenAnimation>();
            dotween.DOPlayById("1");

            rc.Get<GameObject>("Image1").SetActive(true);
            rc.Get<GameObject>("Image2").SetActive(true);
            rc.Get<GameObject>("Image3").SetActive(true);

            SingletonMono<SoundMgr>.Instance.PlayClip("T2L5FruitOut");

            SetButtonWorking(true, button1);

        }


        /// <summary>
        /// Waits 1.5 seconds of scaled time after a wrong pick, then reports the game lost if in PK
        /// mode; otherwise it does nothing.
        /// </summary>
        IEnumerator DelayQuiteGamePK()
        {
            yield return new WaitForSeconds(1.5f);
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }


        }

        #region 按钮是否可以选择




        /// <summary>
        /// Turns all four buttons on or off together. Enabling focuses _curButton when one is
        /// given, so keyboard navigation has a target; disabling stores it in curFoucsButton
        /// instead.
        /// </summary>
        private void SetButtonWorking(bool _canWorking, Button _curButton)
        {


            if (_canWorking)
            {
                Debuger.Log("按钮起作用！！！！！！！");

                button1.interactable = true;
                button2.interactable = true;
                button3.interactable = true;
                button4.interactable = true;

                if (null != _curButton)
                {

                    _curButton.Select();
                }
            }
            else
            {
                Debuger.Log("按钮不起作用！！！！！！！");

                curFoucsButton = _curButton;

                button1.interactable = false;
                button2.interactable = false;
                button3.interactable = false;
                button4.interactable = false;
            }
        }

        /// <summary>
        /// Pause callback. On pause (true), it hides the finger's Image if the finger is active and
        /// records whether it was. On resume, both branches turn the Image back on, so the recorded
        /// state does not change the result.
        /// </summary>
        private void HideFinger(bool isp)
        {

            if (isp)
            {
                Debug.Log("隐藏手指");

                if (rc.Get<GameObject>("Finger").activeSelf)
                {
                    figerViewState = true;
                    rc.Get<GameObject>("Finger").GetComponentInChildren<Image>().enabled = false;
                }
                else
                {
                    figerViewState = false;

                }

            }
            else
            {
                if (figerViewState)
                {

                    rc.Get<GameObject>("Finger").GetComponentInChildren<Image>().enabled = true;
                }
                else
                {
                    rc.Get<GameObject>("Finger").GetComponentInChildren<Image>().enabled = true;
                }
            }
        }

        /// <summary>
        /// Stops each of the six prompt clips by name.
        /// </summary>
        private void StopAllClip()
        {
            for (int i = 0; i < tipsSounds.Length; i++)
            {
                SingletonMono<SoundMgr>.Instance.StopClip(tipsSounds[i]);
            }
        }

        #endregion

        #region 声音提示
        /// <summary>
        /// Replays soundIndex every 10 seconds, starting after 10. Calling this twice without
        /// StopTipSoundIInvoke stacks two repeats, which is why every caller cancels first.
        /// </summary>
        private void PlayTipSoundLoop()
        {
            InvokeRepeating("PlayTipSound", 10, 10);
        }
        /// <summary>
        /// Invoked by its name string, so the name must match the one in PlayTipSoundLoop and
        /// StopTipSoundIInvoke. It plays whatever soundIndex holds at the moment it fires.
        /// </summary>
        private void PlayTipSound()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(soundIndex);
        }
        /// <summary>
        /// Cancels every pending PlayTipSound invocation on this component.
        /// </summary>
        private void StopTipSoundIInvoke()
        {
            CancelInvoke("PlayTipSound");
        }
        #endregion

    }



}
