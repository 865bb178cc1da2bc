/*
 * Runs a three-round fruit-picking quiz on four buttons. A frame counter in FixedUpdate waits
 * through an opening animation, then OnStart1, OnStart2 or OnStart3 loads a row of fruit names and
 * spine animations onto the buttons and sets anser, the number of presses each button still needs.
 * Each button's click listener spends one of those presses, and when every count reaches zero the
 * round is marked correct and the buttons are locked. The timeout and nextTime countdowns in
 * FixedUpdate then carry play to the next round or, after round three, to score submission. A
 * press on a button with no count left is an error unless that button was already used correctly
 * this round. In PK mode the round number comes from PkQuestionMgr, and a win or loss is reported
 * back to it instead of play advancing locally.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.EventSystems;

namespace ETHotfix
{
    /// <summary>
    /// Relies on inherited members that are not declared here: currectCount, errorCount,
    /// timerCount, GetPause, RegisterGetPauseEvent and GameOverSendScore.
    /// </summary>
    public class GamePrimaryT2L2 : GameBasePanel
    {
        public Button button1;
        public Button button2;
        public Button button3;
        public Button button4;
        /// <summary>
        /// Button that SetButtonWorking reselects when the buttons are re-enabled; each click
        /// listener sets it to the clicked button, so the next round starts with focus on the last
        /// pressed button.
        /// </summary>
        public Button curFoucsButton;
        public Image image1;
        public Image image2;
        public Image image3;
        public Image image4;
        public Image image_quan;
        public Image image_que;
        public GameObject youxi_kaichangdonghua;
        private ReferenceCollector rc;
        /// <summary>
        /// Counts unpaused FixedUpdate steps; step 200 opens the first round, and OnStart1/2/3 jump
        /// it to 601 so it stays above the 350 threshold.
        /// </summary>
        public int timerun;
        public int runcount;
        /// <summary>
        /// Steps left until the dui/cuo feedback is hidden; set to 120 on every round-ending
        /// correct press and on every error.
        /// </summary>
        public int timeover;
        /// <summary>
        /// Steps left after a solved round before nextTime is armed; set to 180 only when a press
        /// completes the round.
        /// </summary>
        public int timeout;
        /// <summary>
        /// Seconds left before advancing to the next round or reporting a PK win; set to 0.5 when
        /// timeout reaches zero.
        /// </summary>
        public float nextTime;
        public Vector3 pos1;
        public Vector3 pos2;
        public Vector3 pos3;
        public Vector3 pos4;
        /// <summary>
        /// Clip name of the current round's instruction, replayed by PlayTipSound and stopped
        /// whenever a round ends or an error occurs.
        /// </summary>
        private string soundIndex;
        /// <summary>
        /// Set once this button's required press has been made this round, so further presses on it
        /// are ignored rather than counted as errors; OnStart2 and OnStart3 reset all four flags.
        /// </summary>
        private bool haschoseOne;
        private bool haschoseTwo;
        private bool haschoseThree;
        private bool haschoseFour;

        /// <summary>
        /// Round number 1 to 3; it chooses the OnStart method and, minus one, gives the row index
        /// into name1 and name2.
        /// </summary>
        public int gameType = 1;
        /// <summary>
        /// Remaining presses each button needs in the current round, with index 0 to 3 for button1
        /// to button4; a press on a button whose count is zero is a wrong choice.
        /// </summary>
        public int[] anser = new int[4];
        /// <summary>
        /// Card texts for each round: the row is gameType minus one and the column is the button
        /// index.
        /// </summary>
        public string[,] name1 =
            {{"菠萝","苹果","香蕉","梨子"},
            {"香蕉","西瓜","葡萄","柠檬"},
            {"猕猴桃","火龙果","菠萝","杨桃 "}};

        /// <summary>
        /// Names of child objects under each Button_N that hold that fruit's spine animation, laid
        /// out like name1.
        /// </summary>
        public string[,] name2 =
            {{"boluo","pingguo","xiangjiao","lizi"},
            {"xiangjiao","xigua","putao","ningmeng"},
            {"nihoutao","huolongguo","boluo","yangtao"}};
        /// <summary>
        /// Whether the Finger object was active at the moment the game was paused.
        /// </summary>
        private bool figerViewState = true;

        //暂停
        private void HideFinger(bool isp)
        {
            // Registered in Start as the pause callback. When isp is true it records whether
            // Finger is active and, if so, disables only its child Image, leaving the object and
            // its animator running; when isp is false it enables the Image again.
            if (isp)
            {	
				Debug.Log("隐藏手指");
                if (rc.Get<GameObject>("Finger").activeSelf )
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
        /// Wires up the panel once: it gathers references, hides the feedback and the finger, locks
        /// the buttons, adds the click handlers and picks the starting round. The round itself
        /// starts later from FixedUpdate when timerun reaches 200.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
			
			RegisterGetPauseEvent(HideFinger);

            timerun = 0;
            runcount = 0;
            timeover = 0;
            timeout = 0;
            gameType = 1;
            nextTime = 0;
            anser = new int[4];
            // rc has to be fetched before any rc.Get call below, because every UI lookup in this
            // class goes through it by key.
            rc = transform.GetComponent<ReferenceCollector>();
            //主入口音效（方便后面改语序）
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT2L2", false);
            // The buttons are fetched here because SetButtonWorking below touches all four of
            // them.
            button1 = rc.Get<GameObject>("Button_1").GetComponent<Button>();
            button2 = rc.Get<GameObject>("Button_2").GetComponent<Button>();
            button3 = rc.Get<GameObject>("Button_3").GetComponent<Button>();
            button4 = rc.Get<GameObject>("Button_4").GetComponent<Button>();
            image1 = rc.Get<GameObject>("Image_1").GetComponent<Image>();
            image2 = rc.Get<GameObject>("Image_2").GetComponent<Image>();
            image3 = rc.Get<GameObject>("Image_3").GetComponent<Image>();
            image4 = rc.Get<GameObject>("Image_4").GetComponent<Image>();
            //关闭文本
            FruitNameCardViewControld(false);

            rc.Get<GameObject>("dui").SetActive(false);
            rc.Get<GameObject>("cuo").SetActive(false);
            rc.Get<GameObject>("Finger").SetActive(false);
            // Locks all four buttons and makes button1 the focus button, so no clicks count during
            // the intro; OnStart1 unlocks them.
            SetButtonWorking(false, button1);
            pos1 = rc.Get<GameObject>("Button_1").transform.localPosition;
            pos2 = rc.Get<GameObject>("Button_2").transform.localPosition;
            pos3 = rc.Get<GameObject>("Button_3").transform.localPosition;
            pos4 = rc.Get<GameObject>("Button_4").transform.localPosition;
            // Click handler for button1; the other three handlers repeat it with their own anser
            // index, haschose flag and Button_N marker. Example in round 1, where anser is
            // {0,1,0,0}: a press on button1 finds anser[0] at 0 with haschoseOne false, so it
            // plays the error sounds, shows the X animation and adds one to errorCount.
            button1.GetComponent<Button>().onClick.AddListener(() =>
            {
                curFoucsButton = button1;
                // This button still needs a press, so one is spent and the whole round is checked.
                if (anser[0] > 0)
                {
                    anser[0]--;
                    // Only the press that empties the last count ends the round. It stops the
                    // instruction clip and its repeat, shows the O animation, locks the buttons
                    // and starts the 180-step timeout that leads to the next round.
                    if (cheak() == true)
                    {
                        timeover = 120;
                        SingletonMono<SoundMgr>.Instance.StopClip(soundIndex);
                        // Integer Random.Range excludes its upper bound, so this picks one of
                        // SoundCurrect1 to SoundCurrect11.
                        SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(01, 12), false);
                        timeout = 180;
                        rc.Get<GameObject>("cuo").SetActive(false);
                        rc.Get<GameObject>("dui").SetActive(true);
                        SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                        SetButtonWorking(false, button1);
                        rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                        currectCount++;
                        StopTipSoundIInvoke();
                    }
                    // Plays on every counted press, whether or not that press finished the round;
                    // the button's own dui child then marks it as chosen.
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2), false);
                    haschoseOne = true;
                    rc.Get<GameObject>("Button_1").transform.Find("dui").gameObject.SetActive(true);
                }
                else
                {
                    // A button already pressed correctly this round is silently ignored, so a
                    // double press does not count as an error.
                    if (haschoseOne)
                    {
                        return;
                    }
                    // Integer Random.Range excludes its upper bound, so these pick one of
                    // SoundError1 to SoundError5 and EffectError1.
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                    rc.Get<GameObject>("dui").SetActive(false);
                    SingletonMono<SoundMgr>.Instance.StopClip(soundIndex);
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 120;
                    errorCount++;
                    // An error does not reset the round. In PK mode the coroutine reports a loss
                    // after 1.5 seconds; otherwise play continues in the same round.
                    StartCoroutine(DelayQuiteGamePK());
                }
            });


            // Same logic as button1, using anser[1] and haschoseTwo; in round 1 this is the only
            // button with a count, so one press on it solves the round.
            button2.GetComponent<Button>().onClick.AddListener(() =>
            {
                curFoucsButton = button2;
                if (anser[1] > 0)
                {
                    anser[1]--;
                    if (cheak() == true)
                    {
                        timeover = 120;
                        SingletonMono<SoundMgr>.Instance.StopClip(soundIndex);
                        SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12), false);
                        timeout = 180;
                        SetButtonWorking(false, button2);
                        rc.Get<GameObject>("cuo").SetActive(false);
                        rc.Get<GameObject>("dui").SetActive(true);
                        SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                        rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                        currectCount++;
                        StopTipSoundIInvoke();
                    }
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2), false);
                    haschoseTwo = true;
                    rc.Get<GameObject>("Button_2").transform.Find("dui").gameObject.SetActive(true);
                }
                else
                {
                    if (haschoseTwo)
                    {
                        return;
                    }
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                    rc.Get<GameObject>("dui").SetActive(false);
                    SingletonMono<SoundMgr>.Instance.StopClip(soundIndex);
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 120;
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                }
            });


            // Same logic, using anser[2] and haschoseThree; this button's count is zero in every
            // round, so any press on it is an error.
            button3.GetComponent<Button>().onClick.AddListener(() =>
            {
                curFoucsButton = button3;
                if (anser[2] > 0)
                {
                    anser[2]--;
                    if (cheak() == true)
                    {
                        timeover = 120;
                        SingletonMono<SoundMgr>.Instance.StopClip(soundIndex);
                        SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12), false);
                        timeout = 180;
                        rc.Get<GameObject>("cuo").SetActive(false);
                        SetButtonWorking(false, button3);
                        rc.Get<GameObject>("dui").SetActive(true);
                        SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                        rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                        currectCount++;
                        StopTipSoundIInvoke();
                    }
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2), false);
                    haschoseThree = true;
                    rc.Get<GameObject>("Button_3").transform.Find("dui").gameObject.SetActive(true);
                }
                else
                {
                    if (haschoseThree)
                    {
                        return;
                    }
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                    rc.Get<GameObject>("dui").SetActive(false);
                    SingletonMono<SoundMgr>.Instance.StopClip(soundIndex);
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 120;
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                }
            });


            // Same logic, using anser[3] and haschoseFour; in rounds 2 and 3, a press on this
            // button together with one on button1 is needed before cheak passes.
            button4.GetComponent<Button>().onClick.AddListener(() =>
            {
                curFoucsButton = button4;
                if (anser[3] > 0)
                {
                    anser[3]--;
                    if (cheak() == true)
                    {
                        timeover = 120;
                        SingletonMono<SoundMgr>.Instance.StopClip(soundIndex);
                        SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12), false);
                        timeout = 180;
                        rc.Get<GameObject>("dui").SetActive(false);
                        rc.Get<GameObject>("cuo").SetActive(false);
                        SetButtonWorking(false, button4);
                        rc.Get<GameObject>("dui").SetActive(true);
                        SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                        rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                        currectCount++;
                        StopTipSoundIInvoke();
                    }
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2), false);
                    haschoseFour = true;
                    rc.Get<GameObject>("Button_4").transform.Find("dui").gameObject.SetActive(true);
                }
                else
                {
                    if (haschoseFour)
                    {
                        return;
                    }
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                    SingletonMono<SoundMgr>.Instance.StopClip(soundIndex);
                    rc.Get<GameObject>("dui").SetActive(false);
                    rc.Get<GameObject>("cuo").SetActive(false);
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 120;
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                }
            });
            // In PK mode the round to play comes from PkQuestionMgr; this value decides which
            // OnStart method FixedUpdate calls at step 200.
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
        /// Drives all timing in fixed steps. Each counter below changes once per unpaused step, so
        /// pausing freezes the round's sequence, while timerCount keeps growing because it is
        /// updated before the pause check.
        /// </summary>
        public void FixedUpdate()
        {
            timerCount += UnityEngine.Time.deltaTime;
            if (GetPause()) return;
            timerun++;
            // At step 200 the opening animation is replaced by the name cards, the finger and the
            // first round's content.
            if (timerun == 200)
            {
                rc.Get<GameObject>("youxi_kaichangdonghua").SetActive(false);
            }
            if (timerun == 200)
            {
                rc.Get<GameObject>("Image_1").SetActive(true);
                rc.Get<GameObject>("Image_2").SetActive(true);
                rc.Get<GameObject>("Image_3").SetActive(true);
                rc.Get<GameObject>("Image_4").SetActive(true);
                rc.Get<GameObject>("Finger").SetActive(true);
                SingletonMono<SoundMgr>.Instance.PlayClip("T2L2FruitOut", false);
                // Select gives button1 UI focus, and the finger then follows that focus.
                button1.GetComponent<Button>().Select();
                rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);
                // A gameType outside 1 to 3 starts no round here.
                if (gameType == 1)
                {
                    OnStart1();
                }
                else if (gameType == 2)
                {
                    OnStart2();
                }
                else if (gameType == 3)
                {
                    OnStart3();
                }
            }

            // Once OnStart has set timerun to 601, this block runs every step. The finger tracks
            // the selected UI object at an offset of 50 right and 50 down in local units, and the
            // arrow keys play a select sound.
            if (timerun > 350)
            {
                if (null != EventSystem.current.currentSelectedGameObject)
                {
                    rc.Get<GameObject>("Finger").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition + new Vector3(50, -50, 0);
                }

                if (timerun == 360)
                {
                    // Switches the current round's four fruit spines, found through row gameType
                    // minus one of name2, to the looping daiji animation.
                    SkeletonGraphic ka = rc.Get<GameObject> ("Button_1").transform.Find (name2[gameType - 1, 0]).GetComponent<SkeletonGraphic> ();
                    SkeletonGraphic kb = rc.Get<GameObject> ("Button_2").transform.Find (name2[gameType - 1, 1]).GetComponent<SkeletonGraphic> ();
                    SkeletonGraphic kc = rc.Get<GameObject> ("Button_3").transform.Find (name2[gameType - 1, 2]).GetComponent<SkeletonGraphic> ();
                    SkeletonGraphic kd = rc.Get<GameObject> ("Button_4").transform.Find (name2[gameType - 1, 3]).GetComponent<SkeletonGraphic> ();

                    ka.AnimationState.SetAnimation (0, "daiji", true);
                    kb.AnimationState.SetAnimation (0, "daiji", true);
                    kc.AnimationState.SetAnimation (0, "daiji", true);
                    kd.AnimationState.SetAnimation (0, "daiji", true);
                }
                if (
                    UnityEngine.Input.GetKeyDown(KeyCode.UpArrow) ||
                    UnityEngine.Input.GetKeyDown(KeyCode.DownArrow) ||
                    UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow) ||
                    UnityEngine.Input.GetKeyDown(KeyCode.RightArrow)
                    )
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("effectselect", false);
                }
            }



            // Example at a 0.02 s fixed step: a timeover of 120 hides the O or X after 2.4 s, and
            // a timeout of 180 arms nextTime after 3.6 s, so a solved round moves on about 4.1 s
            // after the last press.
            if (timeover > 0)
            {
                timeover--;
                if (timeover == 0)
                {
                    rc.Get<GameObject>("dui").SetActive(false);
                    rc.Get<GameObject>("cuo").SetActive(false);
                }
            }

            if (timeout > 0)
            {
                timeout--;
                if (timeout == 0)
                {
                    nextTime = 0.5f;
                }
            }

            // Time.deltaTime read inside FixedUpdate gives the fixed step length, so 0.5 here
            // means half a second of game time.
            if (nextTime > 0)
            {
                nextTime -= UnityEngine.Time.deltaTime;
                if (nextTime <= 0)
                {

                    // PK mode hands control back to PkQuestionMgr with a win instead of loading
                    // the next round here.
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }
                    else if (gameType == 1)
                    {
                        OnStart2();
                    }
                    else if (gameType == 2)
                    {
                        OnStart3();
                    }
                    else if (gameType == 3)
                    {
                        if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
                        {
                            GameOverSendScore();
                        }
                    }
                }
            }

        }


        public void OnSelect(GameObject go)
        {
        }

        public void OnSubmit(GameObject go)
        {
        }


        /// <summary>
        /// Starts round 1. It unlocks the buttons and focuses button1, restarts the instruction
        /// clip with its ten-second repeat, shows row 0 of the fruits with their entrance animation
        /// and card texts, and sets anser so that only button2 needs one press.
        /// </summary>
        public void OnStart1()
        {
            SetButtonWorking(true, button1);
            button1.GetComponent<Button>().Select();
            StopTipSoundIInvoke();
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT2L2_1", false);
            soundIndex = "PrimaryIntroduceT2L2_1";
            // StopTipSoundIInvoke runs before this call, so a new round does not add a second
            // repeat on top of the old one.
            PlayTipSoundLoop();
            gameType = 1;

            rc.Get<GameObject>("Button_1").transform.Find(name2[0, 0]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_2").transform.Find(name2[0, 1]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_3").transform.Find(name2[0, 2]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_4").transform.Find(name2[0, 3]).gameObject.SetActive(true);

            SkeletonGraphic ka = rc.Get<GameObject>("Button_1").transform.Find(name2[0, 0]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic kb = rc.Get<GameObject>("Button_2").transform.Find(name2[0, 1]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic kc = rc.Get<GameObject>("Button_3").transform.Find(name2[0, 2]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic kd = rc.Get<GameObject>("Button_4").transform.Find(name2[0, 3]).GetComponent<SkeletonGraphic>();
            ka.AnimationState.SetAnimation(0, "chuchang", false);
            kb.AnimationState.SetAnimation(0, "chuchang", false);
            kc.AnimationState.SetAnimation(0, "chuchang", false);
            kd.AnimationState.SetAnimation(0, "chuchang", false);

            rc.Get<GameObject>("Image_1").GetComponent<Image>().transform.Find("Text").GetComponent<Text>().text = name1[0, 0];
            rc.Get<GameObject>("Image_2").GetComponent<Image>().transform.Find("Text").GetComponent<Text>().text = name1[0, 1];
            rc.Get<GameObject>("Image_3").GetComponent<Image>().transform.Find("Text").GetComponent<Text>().text = name1[0, 2];
            rc.Get<GameObject>("Image_4").GetComponent<Image>().transform.Find("Text").GetComponent<Text>().text = name1[0, 3];
            anser = new int[] { 0, 1, 0, 0 };
            // Jumps past 200 so the opening block cannot fire again, and stays above 350 so finger
            // tracking is active.
            timerun = 601;
            runcount = 2;
        }

        /// <summary>
        /// Starts round 2 after round 1 is solved. It hides the row 0 fruits and each button's dui
        /// marker, shows row 1 with its entrance animation and texts, and requires one press each
        /// on button1 and button4. Example: pressing button1 turns anser into {0,0,0,1}, so cheak
        /// stays false; pressing button4 then empties it and ends the round.
        /// </summary>
        public void OnStart2()
        {
            StopTipSoundIInvoke();
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT2L2_2", false);
            soundIndex = "PrimaryIntroduceT2L2_2";
            PlayTipSoundLoop();
            gameType = 2;

            rc.Get<GameObject>("Button_1").transform.Find(name2[0, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_2").transform.Find(name2[0, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_3").transform.Find(name2[0, 2]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_4").transform.Find(name2[0, 3]).gameObject.SetActive(false);

            rc.Get<GameObject>("Button_1").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_2").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_3").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_4").transform.Find("dui").gameObject.SetActive(false);

            rc.Get<GameObject>("Button_1").transform.Find(name2[1, 0]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_2").transform.Find(name2[1, 1]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_3").transform.Find(name2[1, 2]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_4").transform.Find(name2[1, 3]).gameObject.SetActive(true);

            SkeletonGraphic ka = rc.Get<GameObject>("Button_1").transform.Find(name2[1, 0]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic kb = rc.Get<GameObject>("Button_2").transform.Find(name2[1, 1]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic kc = rc.Get<GameObject>("Button_3").transform.Find(name2[1, 2]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic kd = rc.Get<GameObject>("Button_4").transform.Find(name2[1, 3]).GetComponent<SkeletonGraphic>();
            ka.AnimationState.SetAnimation(0, "chuchang", false);
            kb.AnimationState.SetAnimation(0, "chuchang", false);
            kc.AnimationState.SetAnimation(0, "chuchang", false);
            kd.AnimationState.SetAnimation(0, "chuchang", false);

            rc.Get<GameObject>("Image_1").GetComponent<Image>().transform.Find("Text").GetComponent<Text>().text = name1[1, 0];
            rc.Get<GameObject>("Image_2").GetComponent<Image>().transform.Find("Text").GetComponent<Text>().text = name1[1, 1];
            rc.Get<GameObject>("Image_3").GetComponent<Image>().transform.Find("Text").GetComponent<Text>().text = name1[1, 2];
            rc.Get<GameObject>("Image_4").GetComponent<Image>().transform.Find("Text").GetComponent<Text>().text = name1[1, 3];
            anser = new int[] { 1, 0, 0, 1 };
            timerun = 601;
            runcount = 4;
            // Re-enables all buttons and refocuses the last pressed button; the chosen flags are
            // then cleared so each button can count again.
            SetButtonWorking(true, curFoucsButton);
            haschoseOne = false;
            haschoseTwo = false;
            haschoseThree = false;
            haschoseFour = false;
            SingletonMono<SoundMgr>.Instance.PlayClip("T2L2FruitOut", false);
        }

        /// <summary>
        /// Runs the same sequence for round 3, hiding row 1 and showing row 2; anser again requires
        /// button1 and button4. After this round is solved, FixedUpdate submits the score outside
        /// PK mode.
        /// </summary>
        public void OnStart3()
        {
            StopTipSoundIInvoke();
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT2L2_3", false);
            soundIndex = "PrimaryIntroduceT2L2_3";
            PlayTipSoundLoop();
            gameType = 3;
            rc.Get<GameObject>("Button_1").transform.Find(name2[1, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_2").transform.Find(name2[1, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_3").transform.Find(name2[1, 2]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_4").transform.Find(name2[1, 3]).gameObject.SetActive(false);

            rc.Get<GameObject>("Button_1").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_2").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_3").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_4").transform.Find("dui").gameObject.SetActive(false);

            rc.Get<GameObject>("Button_1").transform.Find(name2[2, 0]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_2").transform.Find(name2[2, 1]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_3").transform.Find(name2[2, 2]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_4").transform.Find(name2[2, 3]).gameObject.SetActive(true);

            SkeletonGraphic ka = rc.Get<GameObject>("Button_1").transform.Find(name2[2, 0]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic kb = rc.Get<GameObject>("Button_2").transform.Find(name2[2, 1]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic kc = rc.Get<GameObject>("Button_3").transform.Find(name2[2, 2]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic kd = rc.Get<GameObject>("Button_4").transform.Find(name2[2, 3]).GetComponent<SkeletonGraphic>();
            ka.AnimationState.SetAnimation(0, "chuchang", false);
            kb.AnimationState.SetAnimation(0, "chuchang", false);
            kc.AnimationState.SetAnimation(0, "chuchang", false);
            kd.AnimationState.SetAnimation(0, "chuchang", false);

            rc.Get<GameObject>("Image_1").GetComponent<Image>().transform.Find("Text").GetComponent<Text>().text = name1[2, 0];
            rc.Get<GameObject>("Image_2").GetComponent<Image>().transform.Find("Text").GetComponent<Text>().text = name1[2, 1];
            rc.Get<GameObject>("Image_3").GetComponent<Image>().transform.Find("Text").GetComponent<Text>().text = name1[2, 2];
            rc.Get<GameObject>("Image_4").GetComponent<Image>().transform.Find("Text").GetComponent<Text>().text = name1[2, 3];
            anser = new int[] { 1, 0, 0, 1 };
            timerun = 601;
            runcount = 1;
            SetButtonWorking(true, curFoucsButton);
            haschoseOne = false;
            haschoseTwo = false;
            haschoseThree = false;
            haschoseFour = false;
            SingletonMono<SoundMgr>.Instance.PlayClip("T2L2FruitOut", false);
        }


        /// <summary>
        /// Returns true only when all four remaining counts are zero, meaning every required press
        /// of the round has been made; presses on zero-count buttons never reach this check.
        /// </summary>
        public bool cheak()
        {
            if (anser[0] == 0 && anser[1] == 0 && anser[2] == 0 && anser[3] == 0)
            {
                Debuger.Log("判断正确结束");
                return true;
            }
            Debuger.Log("判断错误结束");
            return false;
        }

        /// <summary>
        /// True enables all four buttons and reselects curFoucsButton, ignoring _curButton. False
        /// records _curButton as the focus to restore later and disables all four, which is how a
        /// solved round blocks input until the next OnStart.
        /// </summary>
        private void SetButtonWorking(bool _canWorking, Button _curButton)
        {
            if (_canWorking == true)
            {
                Debuger.Log("按钮起作用！！！！！！！");
                button1.interactable = true;
                button2.interactable = true;
                button3.interactable = true;
                button4.interactable = true;
                if (null != curFoucsButton)
                {
                    curFoucsButton.Select();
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
        /// Started after every wrong press. WaitForSeconds uses scaled time, so the 1.5 s wait
        /// grows if the time scale is lowered; outside PK mode the coroutine ends without effect.
        /// </summary>
        private System.Collections.IEnumerator DelayQuiteGamePK()
        {
            yield return new WaitForSeconds(1.5f);
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }

        //“水果”的文本
        private void FruitNameCardViewControld(bool _canWorking)
        {
            // Shows or hides all four name cards together; within this class only Start calls it.
            if (_canWorking == true)
            {
                rc.Get<GameObject>("Image_1").SetActive(true);
                rc.Get<GameObject>("Image_2").SetActive(true);
                rc.Get<GameObject>("Image_3").SetActive(true);
                rc.Get<GameObject>("Image_4").SetActive(true);
            }
            else
            {
                rc.Get<GameObject>("Image_1").SetActive(false);
                rc.Get<GameObject>("Image_2").SetActive(false);
                rc.Get<GameObject>("Image_3").SetActive(false);
                rc.Get<GameObject>("Image_4").SetActive(false);
            }
        }

        /// <summary>
        /// Replays soundIndex 10 s after this call and then every 10 s. The method is looked up by
        /// its string name, so renaming PlayTipSound breaks the repeat without a compile error.
        /// </summary>
        private void PlayTipSoundLoop()
        {
            InvokeRepeating("PlayTipSound", 10f, 10f);
        }

        /// <summary>
        /// Reads soundIndex on each call, so after a round change the repeat plays the new round's
        /// clip.
        /// </summary>
        private void PlayTipSound()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip(soundIndex, false);
        }
        /// <summary>
        /// Cancels, by name, every pending PlayTipSound repeat on this component.
        /// </summary>
        private void StopTipSoundIInvoke()
        {
            CancelInvoke("PlayTipSound");
        }

    }
}
