/*
 * Runs a three-round card-matching mini-game in which four buttons must be pressed in a fixed
 * order per round, and each correct press flies that button's sprite onto a target picture marked
 * by a halo. FixedUpdate drives a whole-second clock (timerun) whose exact values 3, 7, 9, 10, 11
 * and 12 trigger the intro, round setup, finger cursor, halo and button unlocking. Separate
 * countdowns (buttemout, timeout, nextTime, moveTime) time the hint pulse, the end of a round, the
 * switch to the next round and the landing of each flying card. The four click listeners share two
 * fields: runcount, the button that is correct next, and gameType, the current round. Outside Pk
 * mode, round 1 leads through OnStart2 and OnStart3 to round 3, whose win calls GameOverSendScore;
 * in Pk mode the PkQuestionMgr picks the round and receives every win or loss.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.EventSystems;
namespace ETHotfix
{
    /// <summary>
    /// The game is paced by the base panel's pause state (GetPause) and the counters currectCount,
    /// errorCount and timerCount, which this class updates on every correct press, wrong press and
    /// unpaused tick.
    /// </summary>
    public class GamePrimaryT1L1: GameBasePanel
    {
        /// <summary>
        /// Current round, 1 to 3. It selects the row of imageName, the entry of imageSprits and the
        /// button order that the click listeners apply; they read it when the click happens, not
        /// when they were registered.
        /// </summary>
        public int gameType = 1;

        /// <summary>
        /// Set by the last correct press of a round so that the landing of its card leaves all
        /// buttons locked; step 11 of the timeline clears it for the next round.
        /// </summary>
        public bool curGamerOver = false;

        /// <summary>
        /// Recorded whenever input is locked, so that when the flying card lands, SetButtonWorking
        /// can give focus back to the button that was pressed.
        /// </summary>
        public Button curFoucsButton;   //当前光圈获得焦点的按钮

        public Button button1;
        public Button button2;
        public Button button3;
        public Button button4;
        public Image image1;
        public Image image2;
        public Image image3;
        public Image image4;
        public Image Image_move;
        public Image Imageguangquan;
        public Image image_quan;
        public Image image_que;
        public GameObject youxi_kaichangdonghua;

        private ReferenceCollector rc;
        /// <summary>
        /// Timeline clock in whole seconds, built up from delateTime. Each step fires when the
        /// value equals an exact integer and then adds 0.1, so the same step does not fire again on
        /// the later ticks of that second.
        /// </summary>
        public float timerun = 0;
        /// <summary>
        /// Number (1 to 4) of the button that is correct next, and also the 1-based column of
        /// imageName where the halo sits. It is 0 after a round reset until step 10 assigns the
        /// round's first button.
        /// </summary>
        public int runcount = 0;
        /// <summary>
        /// Remembers across a pause whether the finger was active, so HideFinger can restore it on
        /// resume.
        /// </summary>
        private bool figerViewState = true;
        /// <summary>
        /// Countdown in FixedUpdate ticks, not seconds. A round's last correct press sets it to
        /// 180; while it is positive the halo stays hidden, and reaching 0 ends the round.
        /// </summary>
        public int timeout = 0;
        public int timesha = 0;
        /// <summary>
        /// Seconds left before the button named by runcount starts its hint pulse. Step 10 sets it
        /// to 12, and each correct press resets it to 10.
        /// </summary>
        public float buttemout = 0;


        /// <summary>
        /// Seconds left, outside Pk mode, before the next round starts after a win.
        /// </summary>
        public float nextTime;
        /// <summary>
        /// Seconds until the flying card lands. It is set to 1 to match the 1-second DOMove; when
        /// it runs out, the card and its target picture are hidden.
        /// </summary>
        public float moveTime;

        public int stateType = 0;
        /// <summary>
        /// Accumulates tick time until a full second has passed, then advances timerun by one.
        /// </summary>
        public float delateTime = 0;

        /// <summary>
        /// Target picture for each round (row = gameType - 1) and each runcount (column = runcount
        /// - 1); the halo is placed on imageName[gameType - 1, runcount - 1]. For example, round 2
        /// starts with runcount 4, so the halo sits on "Image_2_2", the picture that button 4 flies
        /// to.
        /// </summary>
        public string[,] imageName =
            {
                {"Image_1","Image_2","Image_3","Image_3"},
                {"Image_2_1","Image_2_4","Image_2_1","Image_2_2"},
                {"Image_3_1","Image_3_2","Image_3_3","Image_3_3"}
            };
        public string[,] imageName2 =
            {
                {"nainiu/nainiu_01","nainiu/nainiu_02","nainiu/nainiu_03","nainiu/nainiu_04"},
                {"laohu/laohu_01","laohu/laohu_02","laohu/laohu_03","laohu/laohu_04"},
                {"banma/banma_01","banma/banma_02","banma/banma_03","banma/banma_04"}
            };
        public string curimageName = string.Empty;

        /// <summary>
        /// Sprite sets for rounds 1 to 3, one entry per button in button order. Start gathers them
        /// into imageSprits, so imageSprits[gameType - 1][button - 1] is both that button's face
        /// and the card that flies out of it.
        /// </summary>
        public Sprite[] imageName2_0;
        public Sprite[] imageName2_1;
        public Sprite[] imageName2_2;
        private List<Sprite[]> imageSprits;

        /// <summary>
        /// Sprites shown on the "Image" object when round 2 or round 3 is set up.
        /// </summary>
        public Sprite Game2Sprite, Game3Sprite, SpareSprite;

        /// <summary>
        /// One background per round, indexed by gameType - 1; the setup code activates one and
        /// deactivates the other two.
        /// </summary>
        public GameObject[] bgs;

        /// <summary>
        /// Spine animation that PlaySpecialeffect plays over a picture just matched.
        /// </summary>
        public SkeletonGraphic effectSkeletonGraphic;

        /// <summary>
        /// Becomes true at step 10, when the finger cursor is first shown; HideFinger reads it on
        /// resume.
        /// </summary>
        private bool isGuangbiao;

        /// <summary>
        /// Pause callback registered in Start: true means the panel is pausing, false means it is
        /// resuming. Only the finger's Image is toggled, never the Finger object, so resuming
        /// before step 10 enables an Image whose object is still inactive and nothing appears.
        /// </summary>
        void HideFinger(bool isp)
        {
            if (isp)
            {
                Debug.Log("隐藏手指");
                // The Image is hidden only if the Finger object is actually active, and that fact
                // is remembered for the resume.
                if (rc.Get<GameObject>("Finger").activeSelf)
                {
                    this.figerViewState = true;
                    this.rc.Get<GameObject>("Finger").GetComponentInChildren<Image>().enabled = false;
                }
                else
                {
                    this.figerViewState = false;
                }

            }
            else
            {
                // If the finger was visible before the pause, it comes back. Otherwise it comes
                // back only when the cursor phase has not begun.
                if (this.figerViewState)
                {
                    this.rc.Get<GameObject>("Finger").GetComponentInChildren<Image>().enabled = true;
                }
                else
                {
                    if (!this.isGuangbiao)
                    {
                        this.rc.Get<GameObject>("Finger").GetComponentInChildren<Image>().enabled = true;
                    }
                    else
                    {
                        this.rc.Get<GameObject>("Finger").GetComponentInChildren<Image>().enabled = false;
                    }
                }
            }
        }


        /// <summary>
        /// Caches the ReferenceCollector before Start runs; Start looks it up again.
        /// </summary>
        void Awake()
        {
            this.rc = this.transform.GetComponent<ReferenceCollector>();

        }
        /// <summary>
        /// The order of steps matters. imageSprits must exist before the listeners and the Pk
        /// sprite swap index it, and the four buttons must be looked up before SetButtonWorking
        /// touches all of them.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            SingletonMono<SoundMgr>.Instance.PlayGameBGM();

            // Built here from the three serialized arrays, so index 0, 1 and 2 match rounds 1, 2
            // and 3.
            this.imageSprits = new List<Sprite[]>()
            { this.imageName2_0, this.imageName2_1, this.imageName2_2 };

            this.RegisterGetPauseEvent(this.HideFinger);

            // Resets the timeline and countdowns so that every FixedUpdate step starts from zero.
            this.timerun = 0f;
            this.runcount = 0;
            this.timeout = 0;
            this.timesha = 0;
            this.buttemout = 0f;
            this.gameType = 1;
            this.nextTime = 0;
            this.moveTime = 0;
            this.stateType = 0;
            rc = this.transform.GetComponent<ReferenceCollector>();




            // In Pk mode the round comes from PkQuestionMgr. This first pass only swaps the BG
            // objects; button faces, bgs and the "Image" sprite are set at the end of Start.
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                gameType = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                
                switch (gameType)
                {
                    case 1:
                        break;
                    case 2:
                        rc.Get<GameObject>("BG").SetActive(false);
                        rc.Get<GameObject>("BG2").SetActive(true);
                        break;
                    case 3:
                        Debuger.Log("##################");
                        rc.Get<GameObject>("BG").SetActive(false);
                        rc.Get<GameObject>("BG3").SetActive(true);
                        break;
                }
            }

            SingletonMono<SoundMgr>.Instance.PlayClip("gameprimarynamet1l1");

            button1 = rc.Get<GameObject>("Button_1").GetComponent<Button>();
            button2 = rc.Get<GameObject>("Button_2").GetComponent<Button>();
            button3 = rc.Get<GameObject>("Button_3").GetComponent<Button>();
            button4 = rc.Get<GameObject>("Button_4").GetComponent<Button>();

            // Locks all four buttons until step 11 and records button1 as the button to focus when
            // they unlock.
            SetButtonWorking(false, button1);

            // The finger stays hidden until step 10, and the halo until step 11 (round 1) or step
            // 12 (rounds 2 and 3).
            rc.Get<GameObject>("Finger").SetActive(false);
            rc.Get<GameObject>("Imageguangquan").SetActive(false);

            DOTweenAnimation d1 = rc.Get<GameObject>("Button_1").GetComponent<DOTweenAnimation>();
            // Button 1 is correct when runcount is 1: it is the last press of rounds 1 and 2 and
            // the first press of round 3. A correct press moves the card, stops the hint, advances
            // runcount, locks input, starts the effect and counts the hit. Any other press plays
            // the splash, counts an error and starts DelayQuiteGamePK.
            button1.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Debuger.Log(gameType + "::" + runcount);
                    if (gameType == 1)
                    {
                        if (runcount == 1)
                        {

                            // Image_move starts on the pressed button and DOMove carries it to the
                            // target picture's world position in 1 second; moveTime = 1 hides both
                            // when it lands.
                            rc.Get<GameObject>("Image_move").transform.localPosition = rc.Get<GameObject>("Button_" + runcount)
                            .transform.localPosition;
                            // Stops any hint pulse OnItween started on this button and snaps its
                            // scale back to 1, so a pulse caught mid-swing does not leave the
                            // button enlarged.
                            iTween.Stop(rc.Get<GameObject>("Button_" + runcount));
                            iTween.ScaleTo(rc.Get<GameObject>("Button_" + runcount), new Vector3(1, 1, 1), 0);
                            // Round 1 runs 3, 2, 1, so this is its final press. runcount goes to 4
                            // and timeout = 180 starts the round-end countdown.
                            runcount = 4;
                            timeout = 180;
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                            buttemout = 10;
                            rc.Get<GameObject>("Image_move").SetActive(true);
                            // Row gameType - 1, column 0: the round-1 sprite of button 1 becomes
                            // the flying card.
                            rc.Get<GameObject>("Image_move").GetComponent<Image>().sprite = imageSprits[gameType - 1][0];
                            rc.Get<GameObject>("Image_move").transform.DOMove(rc.Get<GameObject>("Image_1").transform.position, 1);
                            curimageName = "Image_1";
                            moveTime = 1;
                            SetButtonWorking(false, button1);

                            // The halo's position is evaluated now, before the coroutine's first
                            // wait. The halo still marks the picture just matched, so the effect
                            // plays over it.
                            StartCoroutine(PlaySpecialeffect(1,
                                rc.Get<GameObject>("Imageguangquan").transform.position,
                                rc.Get<GameObject>("1-1texiao")));
                            Debuger.Log("选择正确");
                            currectCount++;
							SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardFly");
                            this.curGamerOver = true;
                        }
                        else
                        {
                            // Reached whenever runcount names a different button. In Pk mode the
                            // coroutine reports a loss 1.5 s later; outside Pk mode only the
                            // splash, the sound and errorCount result.
                            PlaySplashAnimation(button1.GetComponent<Animator>());
                            Debuger.Log("选择错误");
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                            errorCount++;

                            StartCoroutine(DelayQuiteGamePK());
                        }
                    }
                    else if (gameType == 2)
                    {
                        // Round 2 runs 4, 2, 1, so button 1 is also its last press and likewise
                        // starts the 180-tick round end.
                        if (runcount == 1)
                        {

                            rc.Get<GameObject>("Image_move").transform.localPosition = rc.Get<GameObject>("Button_" + runcount)
                            .transform.localPosition;
                            iTween.Stop(rc.Get<GameObject>("Button_" + runcount));
                            iTween.ScaleTo(rc.Get<GameObject>("Button_" + runcount), new Vector3(1, 1, 1), 0);
                            runcount = 4;
                            timeout = 180;
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                            buttemout = 10;
                            rc.Get<GameObject>("Image_move").SetActive(true);
                            rc.Get<GameObject>("Image_move").GetComponent<Image>().sprite = imageSprits[gameType - 1][0];
                            rc.Get<GameObject>("Image_move").transform.DOMove(rc.Get<GameObject>("Image_2_1").transform.position, 1);
                            curimageName = "Image_2_1";
                            moveTime = 1;
                            SetButtonWorking(false, button1);

                            StartCoroutine(PlaySpecialeffect(1,
                                rc.Get<GameObject>("Imageguangquan").transform.position,
                                rc.Get<GameObject>("1-1texiao")));

                            this.curGamerOver = true;
                            currectCount++;
							SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardFly");
                        }
                        else
                        {
                            PlaySplashAnimation(button1.GetComponent<Animator>());
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                            errorCount++;

                            StartCoroutine(DelayQuiteGamePK());
                        }
                    }
                    else if (gameType == 3)
                    {
                        // Round 3 runs 1, 2, 3, so button 1 opens it. runcount moves to 2 and no
                        // round-end countdown starts.
                        if (runcount == 1)
                        {

                            rc.Get<GameObject>("Image_move").transform.localPosition = rc.Get<GameObject>("Button_" + runcount)
                            .transform.localPosition;
                            iTween.Stop(rc.Get<GameObject>("Button_" + runcount));
                            iTween.ScaleTo(rc.Get<GameObject>("Button_" + runcount), new Vector3(1, 1, 1), 0);
                            runcount = 2;
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                            buttemout = 10;
                            rc.Get<GameObject>("Image_move").SetActive(true);
                            rc.Get<GameObject>("Image_move").GetComponent<Image>().sprite = imageSprits[gameType - 1][0];
                            rc.Get<GameObject>("Image_move").transform.DOMove(rc.Get<GameObject>("Image_3_1").transform.position, 1);
                            curimageName = "Image_3_1";
                            SetButtonWorking(false, button1);

                            StartCoroutine(PlaySpecialeffect(1,
                                rc.Get<GameObject>("Imageguangquan").transform.position,
                                rc.Get<GameObject>("1-1texiao")));
                            moveTime = 1;
                            currectCount++;
							SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardFly");
                        }
                        else
                        {
                            PlaySplashAnimation(button1.GetComponent<Animator>());
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                            errorCount++;

                            StartCoroutine(DelayQuiteGamePK());
                        }
                    }

                });
            // Button 2 is the middle press in every round. It moves runcount to 1 in rounds 1 and
            // 2 and to 3 in round 3, and flies the column-1 sprite of the round.
            button2.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Debuger.Log(gameType + ":::" + runcount);
                    if (gameType == 1)
                    {
                        if (runcount == 2)
                        {

                            rc.Get<GameObject>("Image_move").transform.localPosition = rc.Get<GameObject>("Button_" + runcount)
                            .transform.localPosition;
                            iTween.Stop(rc.Get<GameObject>("Button_" + runcount));
                            iTween.ScaleTo(rc.Get<GameObject>("Button_" + runcount), new Vector3(1, 1, 1), 0);
                            runcount = 1;
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                            buttemout = 10;
                            rc.Get<GameObject>("Image_move").SetActive(true);
                            rc.Get<GameObject>("Image_move").GetComponent<Image>().sprite = imageSprits[gameType - 1][1];
                            rc.Get<GameObject>("Image_move").transform.DOMove(rc.Get<GameObject>("Image_2").transform.position, 1);
                            curimageName = "Image_2";
                            SetButtonWorking(false, button2);

                            StartCoroutine(PlaySpecialeffect(1,
                                rc.Get<GameObject>("Imageguangquan").transform.position,
                                rc.Get<GameObject>("1-1texiao")));

                            moveTime = 1;
                            currectCount++;
							SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardFly");
                        }
                        else
                        {
                            PlaySplashAnimation(button2.GetComponent<Animator>());
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                            errorCount++;

                            StartCoroutine(DelayQuiteGamePK());
                        }
                    }
                    else if (gameType == 2)
                    {
                        // In round 2, button 2 follows button 4 and flies to "Image_2_4", the
                        // picture in column 2 of the round-2 row.
                        if (runcount == 2)
                        {

                            rc.Get<GameObject>("Image_move").transform.localPosition = rc.Get<GameObject>("Button_" + runcount)
                            .transform.localPosition;
                            iTween.Stop(rc.Get<GameObject>("Button_" + runcount));
                            iTween.ScaleTo(rc.Get<GameObject>("Button_" + runcount), new Vector3(1, 1, 1), 0);
                            runcount = 1;
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                            buttemout = 10;
                            rc.Get<GameObject>("Image_move").SetActive(true);
                            rc.Get<GameObject>("Image_move").GetComponent<Image>().sprite = imageSprits[gameType - 1][1];
                            rc.Get<GameObject>("Image_move").transform.DOMove(rc.Get<GameObject>("Image_2_4").transform.position, 1);
                            curimageName = "Image_2_4";
                            SetButtonWorking(false, button2);

                            StartCoroutine(PlaySpecialeffect(1,
                                rc.Get<GameObject>("Imageguangquan").transform.position,
                                rc.Get<GameObject>("1-1texiao")));

                            moveTime = 1;
                            currectCount++;
							SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardFly");
                        }
                        else
                        {
                            PlaySplashAnimation(button2.GetComponent<Animator>());
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                            errorCount++;

                            StartCoroutine(DelayQuiteGamePK());
                        }
                    }
                    else if (gameType == 3)
                    {
                        // In round 3, button 2 moves runcount on to 3, so button 3 becomes the
                        // next correct press.
                        if (runcount == 2)
                        {

                            rc.Get<GameObject>("Image_move").transform.localPosition = rc.Get<GameObject>("Button_" + runcount)
                            .transform.localPosition;
                            iTween.Stop(rc.Get<GameObject>("Button_" + runcount));
                            iTween.ScaleTo(rc.Get<GameObject>("Button_" + runcount), new Vector3(1, 1, 1), 0);
                            runcount = 3;
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                            buttemout = 10;
                            rc.Get<GameObject>("Image_move").SetActive(true);
                            rc.Get<GameObject>("Image_move").GetComponent<Image>().sprite = imageSprits[gameType - 1][1];
                            rc.Get<GameObject>("Image_move").transform.DOMove(rc.Get<GameObject>("Image_3_2").transform.position, 1);
                            curimageName = "Image_3_2";
                            SetButtonWorking(false, button2);

                            StartCoroutine(PlaySpecialeffect(1,
                                rc.Get<GameObject>("Imageguangquan").transform.position,
                                rc.Get<GameObject>("1-1texiao")));

                            moveTime = 1;
                            currectCount++;
							SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardFly");
                        }
                        else
                        {
                            PlaySplashAnimation(button2.GetComponent<Animator>());
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                            errorCount++;

                            StartCoroutine(DelayQuiteGamePK());
                        }
                    }

                });
            // Button 3 opens round 1 (runcount 3 to 2), is never correct in round 2, and closes
            // round 3 (runcount 3 to 4, with the 180-tick round end).
            button3.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Debuger.Log(gameType + ":::" + runcount);
                    if (gameType == 1)
                    {
                        if (runcount == 3)
                        {

                            rc.Get<GameObject>("Image_move").transform.localPosition = rc.Get<GameObject>("Button_" + runcount)
                            .transform.localPosition;
                            iTween.Stop(rc.Get<GameObject>("Button_" + runcount));
                            iTween.ScaleTo(rc.Get<GameObject>("Button_" + runcount), new Vector3(1, 1, 1), 0);
                            runcount = 2;
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                            buttemout = 10;
                            rc.Get<GameObject>("Image_move").SetActive(true);
                            rc.Get<GameObject>("Image_move").GetComponent<Image>().sprite = imageSprits[gameType - 1][2];
                            rc.Get<GameObject>("Image_move").transform.DOMove(rc.Get<GameObject>("Image_3").transform.position, 1);
                            curimageName = "Image_3";
                            SetButtonWorking(false, button3);

                            StartCoroutine(PlaySpecialeffect(1,
                                rc.Get<GameObject>("Imageguangquan").transform.position,
                                rc.Get<GameObject>("1-1texiao")));

                            moveTime = 1;
                            currectCount++;
							SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardFly");
                        }
                        else
                        {
                            PlaySplashAnimation(button3.GetComponent<Animator>());
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                            errorCount++;

                            StartCoroutine(DelayQuiteGamePK());
                        }
                    }
                    else if (gameType == 2)
                    {
                        // In round 2 every press of button 3 is an error. Only
                        // PlaySplashAnimation's error effect plays here, not a "SoundError" clip.
                        PlaySplashAnimation(button3.GetComponent<Animator>());
                        errorCount++;
                        StartCoroutine(DelayQuiteGamePK());
                    }
                    else if (gameType == 3)
                    {
                        // Last press of round 3. It sets timeout and curGamerOver, so the landing
                        // card keeps input locked until the round ends.
                        if (runcount == 3)
                        {

                            rc.Get<GameObject>("Image_move").transform.localPosition = rc.Get<GameObject>("Button_" + runcount)
                            .transform.localPosition;
                            iTween.Stop(rc.Get<GameObject>("Button_" + runcount));
                            iTween.ScaleTo(rc.Get<GameObject>("Button_" + runcount), new Vector3(1, 1, 1), 0);
                            runcount = 4;
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                            buttemout = 10;
                            timeout = 180;
                            rc.Get<GameObject>("Image_move").SetActive(true);
                            rc.Get<GameObject>("Image_move").GetComponent<Image>().sprite = imageSprits[gameType - 1][2];
                            rc.Get<GameObject>("Image_move").transform.DOMove(rc.Get<GameObject>("Image_3_3").transform.position, 1);
                            curimageName = "Image_3_3";
                            SetButtonWorking(false, button3);

                            StartCoroutine(PlaySpecialeffect(1,
                                rc.Get<GameObject>("Imageguangquan").transform.position,
                                rc.Get<GameObject>("1-1texiao")));

                            moveTime = 1;
                            this.curGamerOver = true;
                            currectCount++;
							SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardFly");
                        }
                        else
                        {
                            PlaySplashAnimation(button3.GetComponent<Animator>());
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                            errorCount++;

                            StartCoroutine(DelayQuiteGamePK());
                        }

                    }

                });
            // Button 4 is correct only as the first press of round 2 (runcount 4 to 2). In rounds
            // 1 and 3 every press counts as an error.
            button4.GetComponent<Button>().onClick.AddListener(() =>
                {
                    Debuger.Log(gameType + ":::" + runcount);
                    if (gameType == 1)
                    {
                        PlaySplashAnimation(button4.GetComponent<Animator>());
                        errorCount++;
                        StartCoroutine(DelayQuiteGamePK());
                    }
                    else if (gameType == 2)
                    {
                        if (runcount == 4)
                        {

                            rc.Get<GameObject>("Image_move").transform.localPosition = rc.Get<GameObject>("Button_" + runcount)
                            .transform.localPosition;
                            iTween.Stop(rc.Get<GameObject>("Button_" + runcount));
                            iTween.ScaleTo(rc.Get<GameObject>("Button_" + runcount), new Vector3(1, 1, 1), 0);
                            runcount = 2;
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                            buttemout = 10;
                            rc.Get<GameObject>("Image_move").SetActive(true);
                            rc.Get<GameObject>("Image_move").GetComponent<Image>().sprite = imageSprits[gameType - 1][3];
                            rc.Get<GameObject>("Image_move").transform.DOMove(rc.Get<GameObject>("Image_2_2").transform.position, 1);
                            curimageName = "Image_2_2";
                            SetButtonWorking(false, button4);

                            StartCoroutine(PlaySpecialeffect(1,
                                rc.Get<GameObject>("Imageguangquan").transform.position,
                                rc.Get<GameObject>("1-1texiao")));

                            moveTime = 1;
                            currectCount++;
							SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardFly");
                        }
                        else
                        {
                            PlaySplashAnimation(button4.GetComponent<Animator>());
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                            errorCount++;

                            StartCoroutine(DelayQuiteGamePK());
                        }
                    }
                    // A separate if rather than else-if. The round-2 branch above never changes
                    // gameType, so at most one of the two runs per click.
                    if (gameType == 3)
                    {
                        PlaySplashAnimation(button4.GetComponent<Animator>());
                        errorCount++;
                        StartCoroutine(DelayQuiteGamePK());
                    }
                });


            // Second Pk pass: for rounds 2 and 3 it swaps the button faces, the active background
            // and the "Image" sprite; round 1 keeps the scene defaults. Outside Pk mode the game
            // always starts at round 1 with bgs[0].
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                this.gameType = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
                
                if (this.gameType == 3)
                {
                    this.rc.Get<GameObject>("Button_1").GetComponent<Image>().sprite = this.imageSprits[2][0];
                    this.rc.Get<GameObject>("Button_2").GetComponent<Image>().sprite = this.imageSprits[2][1];
                    this.rc.Get<GameObject>("Button_3").GetComponent<Image>().sprite = this.imageSprits[2][2];
                    this.rc.Get<GameObject>("Button_4").GetComponent<Image>().sprite = this.imageSprits[2][3];


                    this.bgs[0].SetActive(false);
                    this.bgs[1].SetActive(false);
                    this.bgs[2].SetActive(true);

                    this.rc.Get<GameObject>("Image").GetComponent<Image>().sprite = Game3Sprite;
                }
                if (this.gameType == 2)
                {

                    this.rc.Get<GameObject>("Button_1").GetComponent<Image>().sprite = this.imageSprits[1][0];
                    this.rc.Get<GameObject>("Button_2").GetComponent<Image>().sprite = this.imageSprits[1][1];
                    this.rc.Get<GameObject>("Button_3").GetComponent<Image>().sprite = this.imageSprits[1][2];
                    this.rc.Get<GameObject>("Button_4").GetComponent<Image>().sprite = this.imageSprits[1][3];

                    this.rc.Get<GameObject>("Image").GetComponent<Image>().sprite = this.Game2Sprite;
                    this.bgs[0].SetActive(false);
                    this.bgs[1].SetActive(true);
                    this.bgs[2].SetActive(false);
                }
            }
            else
            {
                this.gameType = 1;
                this.bgs[0].SetActive(true);
                this.bgs[1].SetActive(false);
                this.bgs[2].SetActive(false);

            }
        }

        /// <summary>
        /// Each frame, passes an empty object array to InputMgr.KeyCodeEnterClick.
        /// </summary>
        public void Update()
        {
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick(new GameObject[0]);
        }

        /// <summary>
        /// Runs the whole timeline once per physics tick, where Time.deltaTime is the fixed step.
        /// Nothing advances while paused: no clock, no countdowns and no card landing.
        /// </summary>
        public void FixedUpdate()
        {

            if (GetPause())
            {
                return;

            }

            // Play time excluding pauses; it is logged before GameOverSendScore.
            this.timerCount += Time.deltaTime;



            this.delateTime += Time.deltaTime;
            // Once a second has gathered, timerun gains 1 and is truncated, which drops a step's
            // 0.1 marker: 7.1 becomes 8.1 and then 8. delateTime is reset to 0 rather than reduced
            // by 1, so any overshoot past the second is discarded.
            if (delateTime >= 1)
            {
                this.timerun += 1;
                float ff = (int) this.timerun;
                this.timerun = ff;
                this.delateTime = 0;

            }


            // Step 3 hides the opening animation.
            if (timerun == 3)
            {
                rc.Get<GameObject>("youxi_kaichangdonghua").SetActive(false);
                timerun = timerun + 0.1f;
            }
            // Step 7 plays the introduction and deals the current round's covered card. Outside Pk
            // mode only round 1 passes through here: later rounds restart at 9.1, and their
            // covered card is dealt when the previous round ends.
            if (timerun == 7)
            {
                timerun = timerun + 0.1f;
               SingletonMono<SoundMgr>.Instance. PlayClip("primaryintroducet1l1");
                if (gameType == 1)
                {
                    rc.Get<GameObject>("Imageque").SetActive(true);
                    DOTweenAnimation d1 = rc.Get<GameObject>("Imageque").GetComponent<DOTweenAnimation>();
                    d1.DOPlayById("1");
					SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardFly");
					SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardTurn");
                }
                else if (gameType == 2)
                {
                    rc.Get<GameObject>("Image_2_3").SetActive(true);
                    DOTweenAnimation d1 = rc.Get<GameObject>("Image_2_3").GetComponent<DOTweenAnimation>();
                    d1.DOPlayById("1");
                    Debug.Log("第二开始！！！！！！！");
                }
                else if (gameType == 3)
                {
                    rc.Get<GameObject>("Image_3_4").SetActive(true);
                    DOTweenAnimation d1 = rc.Get<GameObject>("Image_3_4").GetComponent<DOTweenAnimation>();
                    d1.DOPlayById("1");
                    Debug.Log("第三开始！！！！！！！");
                }
            }
            else if (timerun == 9)
            {
                // Step 9 sets up the round. OnStart2 and OnStart3 leave timerun at 9.1, but
                // OnStart1 pins it to exactly 9, so for round 1 this branch repeats on every tick
                // until the next whole second makes timerun 10.
                timerun = timerun + 0.1f;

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
            else if (timerun == 10)
            {
                // Step 10 shows the finger on button 1 and sets runcount to the round's first
                // correct button: 3 for round 1, 4 for round 2, 1 for round 3. If nothing is
                // pressed, the hint pulse starts 12 s later.
                timerun = timerun + 0.1f;
                isGuangbiao = true;
                rc.Get<GameObject>("Finger").SetActive(true);
                timesha = 20;
                button1.GetComponent<Button>().Select();
                rc.Get<GameObject>("Finger").transform.localPosition = rc.Get<GameObject>("Button_1")
                .transform.localPosition + new Vector3(50, -50, 0);
                rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);
                if (gameType == 1)
                {
                    this.runcount = 3;
                }
                else if (gameType == 2)
                {
                    this.runcount = 4;
                }
                else if (gameType == 3)
                {
                    this.runcount = 1;
                }
                buttemout = 12;
            }

            // After step 10 the finger follows whichever UI object is selected, offset by (50,
            // -50). buttemout counts down only while something is selected. Example: in round 1,
            // after 12 idle seconds Button_3 starts pulsing.
            if (timerun > 10)
            {
                GameObject go = EventSystem.current.currentSelectedGameObject;
                Transform tans = rc.Get<GameObject>("Finger").transform;
                if (null != go &&
                    null != tans)
                {
                    tans.localPosition = go.transform.localPosition + new Vector3(50, -50, 0);
                    if (buttemout > 0)
                    {
                        buttemout -= Time.deltaTime;
                        if (buttemout <= 0)
                        {
                            OnItween(rc.Get<GameObject>("Button_" + runcount));
                        }
                    }
                }
            }

            // Step 11 unlocks the buttons with focus on button1 and clears curGamerOver. Only
            // round 1 shows its halo here.
            if (timerun == 11)
            {
                timerun = timerun + 0.1f;
                Debug.Log("光圈显示！！！！！！！！！");
                if (gameType.Equals(1))
                {
                    rc.Get<GameObject>("Imageguangquan").SetActive(true);
                    rc.Get<GameObject>("Imageguangquan").transform.position = rc
                    .Get<GameObject>(imageName[gameType - 1, runcount - 1]).transform.position;
                }

                this.SetButtonWorking(true, button1);
                this.curGamerOver = false;
            }
            else if (timerun == 12)
            {
                // Step 12 adds no 0.1, so for rounds 2 and 3 the halo is placed again on every
                // tick throughout that second.
                if (gameType.Equals(2) || gameType.Equals(3))
                {
                    rc.Get<GameObject>("Imageguangquan").SetActive(true);
                    rc.Get<GameObject>("Imageguangquan").transform.position = rc
                    .Get<GameObject>(imageName[gameType - 1, runcount - 1]).transform.position;
                }
            }

            // From step 14 on, arrow keys play a selection sound and the halo follows runcount
            // each tick.
            if (this.timerun > 13)
            {

                if (Input.GetKeyDown(KeyCode.RightArrow) ||
                    Input.GetKeyDown(KeyCode.LeftArrow) ||
                    Input.GetKeyDown(KeyCode.UpArrow) ||
                    Input.GetKeyDown(KeyCode.DownArrow))
                {

					SingletonMono<SoundMgr>.Instance.PlayClip("effectselect");
                }

                // The runcount > 0 guard keeps imageName from being indexed at column -1 right
                // after a round reset. While timeout runs, the halo is left in place but hidden.
                if (this.timeout <= 0 && this.runcount > 0)
                {
                    rc.Get<GameObject>("Imageguangquan").transform.position = rc.Get<GameObject>(imageName[gameType - 1, runcount - 1]).transform.position;
                }


                if (this.runcount >= 5)
                {
                    rc.Get<GameObject>("Imageguangquan").SetActive(false);
                }

            }

            // Hides the halo on every tick of the round-end countdown. With a 0.02 s fixed step,
            // 180 ticks last 3.6 s.
            if (timeout > 0)
            {
                rc.Get<GameObject>("Imageguangquan").SetActive(false);
                timeout--;
                if (timeout == 0)
                {
                    // End of round 1: plays the Imageque tween, deals Image_2_3 with tween "1" and
                    // runs tween "3" on all four buttons. In Pk mode the win is reported at once;
                    // otherwise nextTime starts OnStart2 0.5 s later.
                    if (gameType == 1)
                    {
                        DOTweenAnimation d1 = rc.Get<GameObject>("Imageque").GetComponent<DOTweenAnimation>();
                        d1.DOPlay();
                        rc.Get<GameObject>("Image_2_3").SetActive(true);
                        DOTweenAnimation d2 = rc.Get<GameObject>("Image_2_3").GetComponent<DOTweenAnimation>();
                        d2.DOPlayById("1");
                        DOTweenAnimation d3 = rc.Get<GameObject>("Button_1").GetComponent<DOTweenAnimation>();
                        d3.DOPlayById("3");
                        DOTweenAnimation d4 = rc.Get<GameObject>("Button_2").GetComponent<DOTweenAnimation>();
                        d4.DOPlayById("3");
                        DOTweenAnimation d5 = rc.Get<GameObject>("Button_3").GetComponent<DOTweenAnimation>();
                        d5.DOPlayById("3");
                        DOTweenAnimation d6 = rc.Get<GameObject>("Button_4").GetComponent<DOTweenAnimation>();
                        d6.DOPlayById("3");
                        if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                        {
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        }
                        else
                        {
                            nextTime = 0.5f;
                        }


                    }
                    else
                    {
                        if (gameType == 2)
                        {
                            // End of round 2: the same pattern, with Image_2_3 tween "2",
                            // Image_3_4 dealt and tween "4" on the buttons; outside Pk mode it
                            // leads to OnStart3.
                            DOTweenAnimation d1 = rc.Get<GameObject>("Image_2_3").GetComponent<DOTweenAnimation>();
                            d1.DOPlayById("2");
                            rc.Get<GameObject>("Image_3_4").SetActive(true);
                            DOTweenAnimation d2 = rc.Get<GameObject>("Image_3_4").GetComponent<DOTweenAnimation>();
                            d2.DOPlayById("1");
                            DOTweenAnimation d3 = rc.Get<GameObject>("Button_1").GetComponent<DOTweenAnimation>();
                            d3.DOPlayById("4");
                            DOTweenAnimation d4 = rc.Get<GameObject>("Button_2").GetComponent<DOTweenAnimation>();
                            d4.DOPlayById("4");
                            DOTweenAnimation d5 = rc.Get<GameObject>("Button_3").GetComponent<DOTweenAnimation>();
                            d5.DOPlayById("4");
                            DOTweenAnimation d6 = rc.Get<GameObject>("Button_4").GetComponent<DOTweenAnimation>();
                            d6.DOPlayById("4");
                            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                            {
                                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                            }
                            else
                            {
                                nextTime = 0.5f;
                            }

                        }
                        else if (gameType == 3)
                        {
                            // End of round 3, which finishes the game: a Pk win report or
                            // GameOverSendScore.
                            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                            {
                                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                            }
                            else
                            {
                                GameOverSendScore();
                            }
                        }
                    }
                }
            }

            // Half a second after a round-1 or round-2 win outside Pk mode, the next round is set
            // up.
            if (this.nextTime > 0)
            {
                this.nextTime -= Time.deltaTime;
                if (this.nextTime <= 0)
                {
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        Debuger.Log("pk胜利");
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }
                    else
                    if (gameType == 1)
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

                            Debuger.Log("currectCount:" + currectCount);

                            Debuger.Log("timerCount:" + timerCount);

                            GameOverSendScore();
                        }
                    }
                }
            }
            // When the card lands, both the flying copy and the matched picture disappear. Unless
            // the round is over, the buttons unlock and focus returns to the button that was
            // pressed.
            if (moveTime > 0)
            {
                moveTime -= Time.deltaTime;
                if (this.moveTime <= 0)
                {
                    rc.Get<GameObject>("Image_move").SetActive(false);
                    rc.Get<GameObject>(curimageName).SetActive(false);
                    if (!this.curGamerOver)
                    {
                        SetButtonWorking(true, curFoucsButton);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a looping linear ping-pong scale toward 1.1 with a 0.8 s leg on the given button;
        /// it keeps going until a correct press calls iTween.Stop on it. Nothing happens while
        /// paused or when isTips is false.
        /// </summary>
        public void OnItween(GameObject go)
        {
            if (GetPause())
            {
                return;

            }

            if (!isTips)
            {
                return;
            }

			SingletonMono<SoundMgr>.Instance.PlaySoundTips ();
            Hashtable ht = new Hashtable();
            ht.Add("scale", new Vector3(1.1f, 1.1f, 1f));
            ht.Add("x", 1);
            ht.Add("y", 1);
            ht.Add("z", 1);
            ht.Add("time", 0.8f);
            ht.Add("easeType", iTween.EaseType.linear);
            ht.Add("loopType", iTween.LoopType.pingPong);
            iTween.ScaleTo(go, ht);

        }

        /// <summary>
        /// Round 1 uses the scene as laid out, so this only sets the round and pins timerun to 9.
        /// </summary>
        public void OnStart1()
        {

            gameType = 1;
            timerun = 9f;
        }

        /// <summary>
        /// Resets runcount and the countdowns and sets timerun to 9.1, so the next whole second
        /// lands on 10 and steps 10 to 12 replay for round 2 without entering step 9 again. It
        /// shows the round-2 target pictures and BG2, and faces the buttons with imageSprits[1].
        /// </summary>
        public void OnStart2()
        {
            Debuger.Log("游戏2开始");
            gameType = 2;
            runcount = 0;
            timeout = 0;
            timesha = 0;
            buttemout = 0;
            timerun = 9;
            timerun = timerun + 0.1f;
            rc.Get<GameObject>("Imageguangquan").SetActive(false);
            rc.Get<GameObject>("Image_2_1").SetActive(true);
            rc.Get<GameObject>("Image_2_2").SetActive(true);
            rc.Get<GameObject>("Image_2_4").SetActive(true);
            rc.Get<GameObject>("Image_2_1").GetComponent<DOTweenAnimation>().DOPlay();
            rc.Get<GameObject>("Image_2_2").GetComponent<DOTweenAnimation>().DOPlay();
            rc.Get<GameObject>("Image_2_4").GetComponent<DOTweenAnimation>().DOPlay();
            rc.Get<GameObject>("BG2").SetActive(true);
            rc.Get<GameObject>("BG2").GetComponent<DOTweenAnimation>().DOPlay();
            rc.Get<GameObject>("Button_1").GetComponent<Button>().GetComponent<Image>().sprite = this.imageSprits[1][0];
            rc.Get<GameObject>("Button_2").GetComponent<Button>().GetComponent<Image>().sprite = this.imageSprits[1][1];
            rc.Get<GameObject>("Button_3").GetComponent<Button>().GetComponent<Image>().sprite = this.imageSprits[1][2];
            rc.Get<GameObject>("Button_4").GetComponent<Button>().GetComponent<Image>().sprite = this.imageSprits[1][3];

            rc.Get<GameObject>("Image").GetComponent<Image>().sprite = this.Game2Sprite;

			SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardFly");
			SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardTurn");
        }

        /// <summary>
        /// Same setup for round 3: it resets the counters, sets timerun to 9.1, shows Image_3_1 to
        /// Image_3_3 and BG3, and faces the buttons with imageSprits[2].
        /// </summary>
        public void OnStart3()
        {
            gameType = 3;
            runcount = 0;
            timeout = 0;
            timesha = 0;
            buttemout = 0;
            timerun = 9;
            timerun = timerun + 0.1f;
            rc.Get<GameObject>("Imageguangquan").SetActive(false);
            rc.Get<GameObject>("Image_3_1").SetActive(true);
            rc.Get<GameObject>("Image_3_2").SetActive(true);
            rc.Get<GameObject>("Image_3_3").SetActive(true);
            rc.Get<GameObject>("BG3").SetActive(true);
            rc.Get<GameObject>("BG3").GetComponent<DOTweenAnimation>().DOPlay();
            rc.Get<GameObject>("Image_3_1").GetComponent<DOTweenAnimation>().DOPlay();
            rc.Get<GameObject>("Image_3_2").GetComponent<DOTweenAnimation>().DOPlay();
            rc.Get<GameObject>("Image_3_3").GetComponent<DOTweenAnimation>().DOPlay();
            rc.Get<GameObject>("Button_1").GetComponent<Button>().GetComponent<Image>().sprite = this.imageSprits[2][0];
            rc.Get<GameObject>("Button_2").GetComponent<Button>().GetComponent<Image>().sprite = this.imageSprits[2][1];
            rc.Get<GameObject>("Button_3").GetComponent<Button>().GetComponent<Image>().sprite = this.imageSprits[2][2];
            rc.Get<GameObject>("Button_4").GetComponent<Button>().GetComponent<Image>().sprite = this.imageSprits[2][3];

            rc.Get<GameObject>("Image").GetComponent<Image>().sprite = Game3Sprite;

			SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardFly");
			SingletonMono<SoundMgr>.Instance.PlayClip("T1L1CardTurn");
        }

        /// <summary>
        /// Activates the effect's parent at once, then waits 1 second so the Spine animation starts
        /// just as the 1-second card flight ends. It moves the skeleton to the given position,
        /// resets the animation state and plays "animation" once on track 0.
        /// </summary>
        private IEnumerator PlaySpecialeffect(float _time, Vector3 _specialeffectPo, GameObject _particle)
        {
            Debuger.Log("effectSkeletonGraphic.transform.parent.gameObject.SetActive(true)");

            effectSkeletonGraphic.transform.parent.gameObject.SetActive(true);

            Debuger.Log("执行特效！！！！！！！！！！！！！！！");
            yield return new WaitForSeconds(1);
            effectSkeletonGraphic.gameObject.transform.position = _specialeffectPo;
            effectSkeletonGraphic.AnimationState.Update(0);
            effectSkeletonGraphic.AnimationState.SetAnimation(0, "animation", false);

            SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();

        }

        /// <summary>
        /// Plays the shared error effect and fires the "Splash" trigger on the Animator of the
        /// pressed button.
        /// </summary>
        private void PlaySplashAnimation(Animator _animator)
        {
            SingletonMono<SoundMgr>.Instance.PlayEffectError();
            _animator.SetTrigger("Splash");
        }

        /// <summary>
        /// true unlocks all four buttons and focuses _curButton when it is not null; false locks
        /// all four and stores _curButton as curFoucsButton. Only locking stores a button, so the
        /// focus restored when a card lands is the button locked last.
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

                this.curFoucsButton = _curButton;

                button1.interactable = false;
                button2.interactable = false;
                button3.interactable = false;
                button4.interactable = false;
            }
        }

        /// <summary>
        /// Waits 1.5 s so the splash and error sound play out, then reports a loss only in Pk mode.
        /// Each wrong press starts its own copy.
        /// </summary>
        private IEnumerator DelayQuiteGamePK()
        {
            yield return new WaitForSeconds(1.5f);

            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }

    }
}
