/*
 * Runs a three-round pick-the-target mini-game panel, driven by a fixed-step counter rather than
 * coroutines. Start plays an opening curtain animation, resets state and picks the first round;
 * FixedUpdate then reveals the board, launches the round and ticks the countdowns that gate input
 * and advance play. Each round method marks one or two random options as targets in the shared
 * anser array and attaches click listeners that decrement a target's count on a correct tap or
 * record an error. The listeners and FixedUpdate work together through canEnter, canTurn,
 * timeover, timeout and nextTime: any tap locks input for 180 steps, and solving a round starts a
 * 180-step wait followed by a two-second wait. After that comes the next round, the PK result, or
 * the score submission; in PK mode a wrong tap also reports a loss after 1.5 s.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using ETModel;
using Spine.Unity;
using UnityEngine.EventSystems;

namespace ETHotfix
{
    /// <summary>
    /// Expects a ReferenceCollector on the same GameObject that holds every named child looked up
    /// below. GetPause, RegisterGetPauseEvent, GameOverSendScore, timerCount, currectCount and
    /// errorCount are not declared here, so they come from GameBasePanel.
    /// </summary>
    public class GamePrimaryT4L5 : GameBasePanel
    {
        /// <summary>
        /// button1 to button6 are the six options of rounds two and three, and button41 to button44
        /// are the four options of round one. Start fetches all of them again from the
        /// ReferenceCollector, so whatever the inspector assigned is overwritten.
        /// </summary>
        public Button button1;
        public Button button2;
        public Button button3;
        public Button button4;
        public Button button5;
        public Button button6;
        public Button button41;
        public Button button42;
        public Button button43;
        public Button button44;

        public Image image1;
        public Image image2;
        public Image image3;
        public Image image4;
        public Image image_quan;
        public Image image_que;

        /// <summary>
        /// Fetched in Start; every rc.Get call elsewhere depends on Start having run first.
        /// </summary>
        private ReferenceCollector rc;
        /// <summary>
        /// Counts unpaused FixedUpdate steps. At 250 the board appears and at 252 a round starts.
        /// Each round method then jumps the counter to 421, so the selection tracking for values
        /// above 420 runs on every step from then on.
        /// </summary>
        public int timerun;
        public int runcount;
        /// <summary>
        /// Steps left before input reopens after a tap; every tap, right or wrong, sets it to 180.
        /// </summary>
        public int timeover;
        /// <summary>
        /// Steps left, after a round is solved, before the two-second nextTime wait begins; set to
        /// 180 when cheak returns true.
        /// </summary>
        public int timeout;
        /// <summary>
        /// Seconds left before play moves on. It is set to 2.0 when timeout reaches zero and, once
        /// it expires, advances the round or reports the PK result.
        /// </summary>
        public float nextTime;
        /// <summary>
        /// Current round, 1 to 3. It chooses which round method FixedUpdate starts, which follows
        /// when nextTime expires, and how many entries cheak reads.
        /// </summary>
        public int gameType = 1;
        /// <summary>
        /// Per-option count of targets still to find, indexed by option number minus one. A 1 marks
        /// an unfound target and 0 anything else. Round one allocates four entries and rounds two
        /// and three allocate six; each round method replaces the array.
        /// </summary>
        public int[] anser = new int[4];
        /// <summary>
        /// Cleared by any tap and restored when timeover reaches zero, so taps made while feedback
        /// is showing are ignored.
        /// </summary>
        private bool canEnter = true;
        /// <summary>
        /// Cleared when a round is solved and restored when nextTime expires, so the solved board
        /// takes no further taps while the transition runs.
        /// </summary>
        private bool canTurn = true;

        public Vector3 LayoutPositionOne;
        public Vector3 LayoutPositionTwo;
        public Vector3 LayoutPositionThree;
        public Vector3 LayoutPositionFour;

        /// <summary>
        /// Opening curtain. Its own Image fades in FadeMengBanAnim, and its children named "0" to
        /// "3" slide and vanish in MengKaiChangAnim.
        /// </summary>
        public GameObject mengban;
        /// <summary>
        /// Records that the pause handler hid the finger, so resuming only restores a finger that
        /// the handler itself hid.
        /// </summary>
        private bool hidenState;

        #region 

        /// <summary>
        /// Treats the round as complete when no entry of anser is still 1, and in that case plays
        /// the win animation after a delay. Listeners call it straight after decrementing, so only
        /// the tap that finds the last target triggers it. In round three the first of the two
        /// finds leaves the other entry at 1, so nothing plays yet.
        /// </summary>
        private void PlayRight()
        {
            bool iscorrect = true;
            for (int i = 0; i < anser.Length; i++)
            {
                if (anser[i] == 1)
                {
                    iscorrect = false;
                }
            }

            if (iscorrect)
            {
                StartCoroutine(DelayOAnim());
            }
        }

        /// <summary>
        /// Waits two seconds after the final correct tap, then plays the win sound and shows the
        /// "dui" Spine object running its "O" animation once on track 0 (loop false).
        /// </summary>
        private IEnumerator DelayOAnim()
        {
            yield return new WaitForSeconds(2f);
            SingletonMono<SoundMgr>.Instance.PlaySoundWin();
            rc.Get<GameObject>("dui").SetActive(true);
            rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
        }

        #endregion

        /// <summary>
        /// Slides the mengban child named by whichOne to local Y end over startDuration, with an
        /// elastic ease, after startDelay. Then, appended behind it in a sequence, it snaps that
        /// child's Image alpha to 0 (a 0.001 s fade) after endDelay. Start passes startDelay 0,
        /// 0.4, 0.8 and 1.2 with endDelay 2.2, 1.8, 1.4 and 1.0, so startDelay + 2 + endDelay comes
        /// to 4.2 s for every child (for example 0.4 + 2 + 1.8 = 4.2). That matches
        /// FadeMengBanAnim's delay. times sets the loop count of both tweens.
        /// </summary>
        public void MengKaiChangAnim(
    int whichOne, float start, float end, float startDuration, float endDuration, float startDelay = 0, float endDelay = 4f,
    int times = 1)
        {
            var seq = DOTween.Sequence();

            // whichOne is turned into text for the lookup, so the children must be named "0", "1"
            // and so on.
            var move = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration);
            move.SetEase(Ease.InOutElastic);
            move.SetLoops(times);
            move.SetAutoKill(false);
            move.SetDelay(startDelay);
            // The near-zero duration makes the fade an instant hide once endDelay has passed.
            var fade = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0, 0.001f);
            fade.SetEase(Ease.Linear);
            fade.SetLoops(times);
            fade.SetAutoKill(false);
            fade.SetDelay(endDelay);
            seq.Append(move);
            seq.Append(fade);
        }

        /// <summary>
        /// Hides the curtain's own background by dropping its alpha to 0 after 4.2 s, the same
        /// moment the four strips vanish, so the whole curtain disappears at once.
        /// </summary>
        public void FadeMengBanAnim()
        {
            var seq = DOTween.Sequence();


            var fade = mengban.transform.GetComponent<Image>().DOFade(0, 0.001f);

            fade.SetDelay(4.2f);

            seq.Append(fade);
        }

        /// <summary>
        /// Pause handler registered in Start. true hides the finger and remembers doing so. false
        /// shows the finger again and restarts its Animator's isPlay flag, but only if this handler
        /// hid it and it is still inactive. A finger that was never shown, or that something else
        /// already re-enabled, is left alone.
        /// </summary>
        private void HideFinger(bool isHide)
        {
            if (isHide)
            {
                hidenState = true;
                rc.Get<GameObject>("Finger").SetActive(false);
            }
            else
            {
                if (hidenState &&
                !rc.Get<GameObject>("Finger").activeSelf
                )
                {
                    hidenState = false;
                    rc.Get<GameObject>("Finger").SetActive(true);
                    rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }
        }

        /// <summary>
        /// Starts the music and the opening curtain, registers the pause handler, resets the round
        /// state, fetches the buttons, parks the finger off-screen and decides which round to play
        /// first. The board stays hidden until FixedUpdate reaches step 250.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            SingletonMono<SoundMgr>.Instance.PlayGameBGM();

            // The curtain tweens run on DOTween's own timers and use mengban directly, so they can
            // start before rc is fetched.
            FadeMengBanAnim();
            RegisterGetPauseEvent(HideFinger);

            // Four strips stagger by 0.4 s and all vanish at 4.2 s.
            MengKaiChangAnim(0, 1000, 0, 2f, .5f, 0, 2.2f);
            MengKaiChangAnim(1, 1000, 0, 2f, .5f, .4f, 1.8f);
            MengKaiChangAnim(2, 1000, 0, 2f, .5f, .8f, 1.4f);
            MengKaiChangAnim(3, 1000, 0, 2f, .5f, 1.2f, 1f);

            // With every countdown and nextTime at zero, FixedUpdate does nothing but count
            // timerun until step 250.
            timerun = 0;
            runcount = 0;
            timeover = 0;
            timeout = 0;
            gameType = 1;
            nextTime = 0;
            anser = new int[4];
            // Must come before any rc.Get call below.
            rc = transform.GetComponent<ReferenceCollector>();
            // Both prompt images stay hidden until step 250.
            rc.Get<GameObject>("Image_2").SetActive(false);
            rc.Get<GameObject>("Image_1").SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT4L5");
            // Inspector references are replaced by the collector's objects under these keys.
            button1 = rc.Get<GameObject>("Button_1").GetComponent<Button>();
            button2 = rc.Get<GameObject>("Button_2").GetComponent<Button>();
            button3 = rc.Get<GameObject>("Button_3").GetComponent<Button>();
            button4 = rc.Get<GameObject>("Button_4").GetComponent<Button>();
            button5 = rc.Get<GameObject>("Button_5").GetComponent<Button>();
            button6 = rc.Get<GameObject>("Button_6").GetComponent<Button>();
            button41 = rc.Get<GameObject>("Button4_1").GetComponent<Button>();
            button42 = rc.Get<GameObject>("Button4_2").GetComponent<Button>();
            button43 = rc.Get<GameObject>("Button4_3").GetComponent<Button>();
            button44 = rc.Get<GameObject>("Button4_4").GetComponent<Button>();
            // Parks the finger 1000 units below its parent's origin; selection tracking moves it
            // once a round starts.
            rc.Get<GameObject>("Finger").transform.localPosition = new Vector3(0, -1000, 0);

            // In PK mode the PK manager chooses the round. FixedUpdate only starts a round for
            // values 1 to 3. Outside PK, play starts with round one and runs through all three.
            if (SingletonMono<DataMgr>.Instance.GamePlayMode==GamePlayModeEnum.Pk)
            {
                gameType = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
            }
            else
            {
                gameType = 1;
            }

        }

        #region 
        /// <summary>
        /// Runs the game from the step counter: it reveals the board at step 250, starts the round
        /// at 252, then on every step moves the finger and highlight to the selected button and
        /// ticks the three countdowns. With Unity's default 0.02 s fixed step, 250 steps is 5 s and
        /// each 180-step wait is 3.6 s.
        /// </summary>
        public void FixedUpdate()
        {
            // While paused nothing advances, including timerCount, so the feedback and transition
            // waits freeze with the game.
            if (GetPause() == true)
            {
                return;
            }

            timerun++;

            // At the default fixed step this is 5 s in, after the curtain has vanished at 4.2 s.
            if (timerun == 250 )
            {
                rc.Get<GameObject>("Image_2").SetActive(true);
                rc.Get<GameObject>("Image_1").SetActive(true);
            }

            // Fires only once, because the round method it calls sets timerun to 421. button1 is
            // selected first, but the round method then selects its own first option.
            if (timerun == 252 )
            {
                rc.Get<GameObject>("Finger").SetActive(true);
                button1.GetComponent<Button>().Select();
                rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);
                // For any other gameType no round starts, yet timerun keeps counting past 420, so
                // tracking still runs on button1's selection.
                if (gameType == 1 )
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

            // Runs on every step once a round is on. The finger sits 50 to the right of and 50
            // below the selected object's local position, and the highlight frame sits on top of
            // it. This assumes the finger, the frame and the buttons share one parent space and
            // that something is always selected, because currentSelectedGameObject is read without
            // a check.
            if(timerun>420)
            {
                rc.Get<GameObject>("Finger").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition + new Vector3(50, -50, 0);
                rc.Get<GameObject>("Imageselect").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;

                // Only plays the navigation sound; moving the selection between buttons is left to
                // the EventSystem's own navigation.
                if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.RightArrow))
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("effectselect");
                }

            }


            // Input lock after a tap. When the count reaches zero, canEnter reopens and the tick
            // and cross feedback is hidden.
            if (timeover> 0)
            {
                timeover--;

                if(timeover == 0)
                {
                    canEnter = true;
                    // Hides a child named "cuo" under whatever is selected at that moment, so
                    // every selectable option needs such a child.
                    EventSystem.current.currentSelectedGameObject.transform.Find("cuo").gameObject.SetActive(false);
                   rc.Get<GameObject>("dui").SetActive(false);
                   rc.Get<GameObject>("cuo").SetActive(false);
                }

            }

            // Round-solved wait. At zero it hides the feedback and starts the two-second wait, so
            // the next step comes 180 steps plus 2 s after the last correct tap: 5.6 s at the
            // default step.
            if (timeout > 0)
            {
                timeout--;

                if (timeout == 0)
                {
                    rc.Get<GameObject>("dui").SetActive(false);
                    rc.Get<GameObject>("cuo").SetActive(false);
                    nextTime = 2.0f;
                }

            }

            // Counts down in seconds. Inside FixedUpdate, Time.deltaTime returns the fixed step,
            // so 2.0 s is 100 steps at 0.02 s.
            if (nextTime > 0)
            {
                nextTime = nextTime - Time.deltaTime;
                if(nextTime <= 0)
                {
                    // canTurn reopens before the next round registers its listeners, so the new
                    // board accepts taps as soon as canEnter allows.
                    canTurn = true;
                    // PK mode reports a win after any solved round and starts no further round.
                    // Otherwise round one leads to round two, round two to round three, and round
                    // three submits the score.
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode==GamePlayModeEnum.Pk)
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }
                    else if (gameType == 1)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T4L5ChangeQuestion");
                        OnStart2();
                    }
                    else if (gameType == 2)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip("T4L5ChangeQuestion");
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

            // Accumulates play time in the inherited timerCount; paused steps return early above
            // and are not counted.
            timerCount += Time.deltaTime;
        }

        /// <summary>
        /// Started on every wrong tap. After 1.5 s, and only in PK mode, it ends the PK game as a
        /// loss; outside PK it waits and changes nothing.
        /// </summary>
        private IEnumerator DelayQuiteGamePK()
        {
            yield return new WaitForSeconds(1.5f);
            if (SingletonMono<DataMgr>.Instance.GamePlayMode==GamePlayModeEnum.Pk)
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }
        #endregion
        public void OnSelect(GameObject go)
        {
        }

        public void OnSubmit(GameObject go)
        {
        }

        /// <summary>
        /// Round one. Registers listeners on the four Button4_x options, shows them, and marks one
        /// random option as the single target, showing its matching picture under "ti1". The
        /// listeners read anser only when a tap happens, so the array can be replaced after they
        /// are added.
        /// </summary>
        public void OnStart1()
        {
            gameType = 1;
            // A tap is ignored while the previous tap's feedback runs (canEnter) or while a solved
            // round waits to move on (canTurn). A correct tap decrements the option's count, locks
            // input for 180 steps, shows the option's "dui" tick and counts a success. If cheak
            // then finds every count at zero, it also blocks turns and starts the 180-step
            // round-end wait. A wrong tap counts an error, locks input for 180 steps, shows the
            // "cuo" cross playing "X" once, and starts the PK-loss coroutine.
            button41.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[0] > 0)
                {
                    // Random.Range with int bounds excludes the upper bound, so the success clip
                    // suffix runs 1 to 11 and the effect suffix is always 1.
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    anser[0]--;
                    // PlayRight only queues a delayed coroutine, so calling it before the lock is
                    // set changes nothing about the lock.
                    PlayRight();
                    canEnter = false;
                    timeover = 180;
                    // This round has a single target, so the first correct tap always makes cheak
                    // true.
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    // These round-one listeners stay attached after a correct tap; canTurn is what
                    // keeps the solved board from scoring again until the options are hidden in
                    // round two.
                    rc.Get<GameObject>("Button4_1").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    // Error sound suffix runs 1 to 5 because the upper bound is excluded.
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 180;
                }
            });


            // Same handling as the first option, for option 2 (anser[1]) and its "dui" tick.
            button42.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[1] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    anser[1]--;
                    PlayRight();
                    canEnter = false;
                    timeover = 180;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button4_2").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 180;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                }
            });


            // Option 3 (anser[2]), same handling.
            button43.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[2] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    anser[2]--;
                    PlayRight();
                    canEnter = false;
                    timeover = 180;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button4_3").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                    timeover = 180;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                }
            });
            // Option 4 (anser[3]), same handling.
            button44.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[3] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    anser[3]--;
                    PlayRight();
                    canEnter = false;
                    timeover = 180;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button4_4").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 180;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                }
            });
            // The options become visible only after their listeners exist.
            rc.Get<GameObject>("Button4_1").SetActive(true);
            rc.Get<GameObject>("Button4_2").SetActive(true);
            rc.Get<GameObject>("Button4_3").SetActive(true);
            rc.Get<GameObject>("Button4_4").SetActive(true);


            // The intro clip and the change clip start back to back; how they overlap is up to
            // SoundMgr.
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT4L5");
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L5ChangeQuestion");
            // Shows the four-option variant of the highlight frame and puts both it and the
            // selection on the first option.
            rc.Get<GameObject>("Imageselect").transform.Find("Image_1").gameObject.SetActive(true);
            rc.Get<GameObject>("Button4_1").GetComponent<Button>().Select();
            rc.Get<GameObject>("Imageselect").transform.localPosition = rc.Get<GameObject>("Button4_1").transform.localPosition;
            // A fresh four-entry array, so cheak's four-entry test for gameType 1 stays in range.
            anser = new int[4];
            // Jumps the counter past 420 so FixedUpdate tracks the selection from this same step
            // and never repeats the 250 and 252 events.
            timerun = 421;
            runcount = 2;

            // Random.Range(int, int) excludes its upper bound, so num is 1, 2 or 3. For example,
            // num 2 sets anser[1] to 1 and shows the child of ti1 named "2".
            int num = UnityEngine.Random.Range(1, 4);
            anser[num-1] = 1;
            rc.Get<GameObject>("Image_1").transform.Find("Image_1").gameObject.SetActive(true);
            rc.Get<GameObject>("Image_2").transform.Find("Image_1").gameObject.SetActive(true);
            // Picture children are looked up by the option number as text, so ti1 must hold
            // children named that way.
            rc.Get<GameObject>("Image_2").transform.Find("ti1").gameObject.transform.Find(string.Empty + num).gameObject.SetActive(true);



        }

        /// <summary>
        /// Round two. Hides round one's options and pictures, registers listeners on the six
        /// Button_x options, shows them, and marks one random option as the single target with its
        /// picture under "ti2". Unlike round one, each listener removes every listener from its own
        /// button after a correct tap, so a found option cannot score twice.
        /// </summary>
        public void OnStart2()
        {
            gameType = 2;
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT4L5");
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L5ChangeQuestion");
            // Hides round one's picture group so its target image does not carry over into this
            // round.
            rc.Get<GameObject>("Image_2").transform.Find("ti1").gameObject.SetActive(false);
            rc.Get<GameObject>("Button4_1").SetActive(false);
            rc.Get<GameObject>("Button4_2").SetActive(false);
            rc.Get<GameObject>("Button4_3").SetActive(false);
            rc.Get<GameObject>("Button4_4").SetActive(false);
            rc.Get<GameObject>("Imageselect").transform.Find("Image_1").gameObject.SetActive(false);
            rc.Get<GameObject>("Image_1").transform.Find("Image_1").gameObject.SetActive(false);
            rc.Get<GameObject>("Image_2").transform.Find("Image_1").gameObject.SetActive(false);
            // Same tap handling as round one, plus RemoveAllListeners on a correct tap. A wrong
            // tap leaves the listener in place, so the option can still be tapped again later.
            button1.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[0] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    anser[0]--;
                    PlayRight();
                    canEnter = false;
                    timeover = 180;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button_1").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                    button1.GetComponent<Button>().onClick.RemoveAllListeners();
                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                    timeover = 180;
                }
            });
            // Option 2 also plays a "jiesu" clip on a correct tap; its suffix is always 1.
            button2.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[1] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    timeover = 180;
                    SingletonMono<SoundMgr>.Instance.PlayClip("jiesu" + UnityEngine.Random.Range(1, 2));
                    anser[1]--;
                    PlayRight();
                    canEnter = false;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button_2").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                    button2.GetComponent<Button>().onClick.RemoveAllListeners();

                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                    timeover = 180;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                }
            });
            // Option 3 (anser[2]); the lock is set before the decrement here, which has the same
            // effect.
            button3.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[2] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    timeover = 180;
                    anser[2]--;
                    PlayRight();
                    canEnter = false;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button_3").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                    button3.GetComponent<Button>().onClick.RemoveAllListeners();
                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                    timeover = 180;
                }
            });
            // Option 4 (anser[3]).
            button4.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[3] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    timeover = 180;
                    anser[3]--;
                    PlayRight();
                    canEnter = false;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button_4").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                    button4.GetComponent<Button>().onClick.RemoveAllListeners();

                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 180;
                }
            });
            // Options 5 and 6 index anser[4] and anser[5]. Those entries exist because this method
            // allocates six entries further down, before any tap can arrive.
            button5.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[4] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    timeover = 180;
                    anser[4]--;
                    PlayRight();
                    canEnter = false;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button_5").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                    button5.GetComponent<Button>().onClick.RemoveAllListeners();
                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 180;
                }
            });
            // Option 6 (anser[5]).
            button6.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[5] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    timeover = 180;
                    anser[5]--;
                    PlayRight();
                    canEnter = false;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button_6").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                    button6.GetComponent<Button>().onClick.RemoveAllListeners();
                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 180;
                }
            });
            // All six options are shown once their listeners are in place.
            rc.Get<GameObject>("Button_1").SetActive(true);
            rc.Get<GameObject>("Button_2").SetActive(true);
            rc.Get<GameObject>("Button_3").SetActive(true);
            rc.Get<GameObject>("Button_4").SetActive(true);
            rc.Get<GameObject>("Button_5").SetActive(true);
            rc.Get<GameObject>("Button_6").SetActive(true);



            // Six-option highlight frame and the round-two pictures.
            rc.Get<GameObject>("Imageselect").transform.Find("Image_2").gameObject.SetActive(true);
            rc.Get<GameObject>("Image_1").transform.Find("Image_2").gameObject.SetActive(true);
            rc.Get<GameObject>("Image_2").transform.Find("Image_2").gameObject.SetActive(true);

            rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
            rc.Get<GameObject>("Imageselect").transform.localPosition = rc.Get<GameObject>("Button_1").transform.localPosition;
            // Six entries, one per Button_x option, so cheak's six-entry test for rounds two and
            // three stays in range.
            anser = new int[6];
            timerun = 421;
            runcount = 1;

            // Upper bound excluded: num is 1 to 5. For example, num 5 sets anser[4] to 1 and shows
            // the child of ti2 named "5".
            int num = UnityEngine.Random.Range(1, 6);
            anser[num-1] = 1;
            rc.Get<GameObject>("Image_2").transform.Find("ti2").gameObject.transform.Find(string.Empty + num).gameObject.SetActive(true);

        }

        /// <summary>
        /// Round three, with two distinct random targets among six options. Hides round two's
        /// pictures and any round-one options, registers the six listeners again, shows the
        /// options, clears every "dui" tick left from round two, and shows the round-three
        /// pictures. cheak only succeeds after both targets are found, so the first correct tap
        /// just locks input for 180 steps and the round carries on.
        /// </summary>
        public void OnStart3()
        {
            gameType = 3;
            // A different intro clip from rounds one and two, followed by the change clip.
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L5TwoDiffEare");
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L5ChangeQuestion");
            // Removes round two's target picture before this round's two pictures are shown under
            // ti3.
            rc.Get<GameObject>("Image_2").transform.Find("ti2").gameObject.SetActive(false);
            rc.Get<GameObject>("Image_1").transform.Find("Image_2").gameObject.SetActive(false);
            rc.Get<GameObject>("Image_2").transform.Find("Image_2").gameObject.SetActive(false);
            rc.Get<GameObject>("Button4_1").SetActive(false);
            rc.Get<GameObject>("Button4_2").SetActive(false);
            rc.Get<GameObject>("Button4_3").SetActive(false);
            rc.Get<GameObject>("Button4_4").SetActive(false);
            // Option 1 (anser[0]), with the same right and wrong handling as round two.
            button1.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[0] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    anser[0]--;
                    PlayRight();
                    canEnter = false;
                    timeover = 180;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button_1").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                    button1.GetComponent<Button>().onClick.RemoveAllListeners();
                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                    timeover = 180;
                }
            });
            // Option 2, again with the extra "jiesu" clip on a correct tap.
            button2.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[1] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    timeover = 180;
                    SingletonMono<SoundMgr>.Instance.PlayClip("jiesu" + UnityEngine.Random.Range(1, 2));
                    anser[1]--;
                    PlayRight();
                    canEnter = false;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button_2").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                    button2.GetComponent<Button>().onClick.RemoveAllListeners();
                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                    timeover = 180;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                }
            });
            // Option 3 (anser[2]).
            button3.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[2] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    timeover = 180;
                    anser[2]--;
                    PlayRight();
                    canEnter = false;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button_3").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                    button3.GetComponent<Button>().onClick.RemoveAllListeners();
                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                    timeover = 180;
                }
            });
            // Option 4 (anser[3]).
            button4.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[3] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    timeover = 180;
                    anser[3]--;
                    PlayRight();
                    canEnter = false;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button_4").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                    button4.GetComponent<Button>().onClick.RemoveAllListeners();
                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                    timeover = 180;
                }
            });
            // Option 5 (anser[4]); the six-entry array is allocated below, before any tap.
            button5.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[4] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    timeover = 180;
                    anser[4]--;
                    PlayRight();
                    canEnter = false;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button_5").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                    button5.GetComponent<Button>().onClick.RemoveAllListeners();
                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);

                    timeover = 180;
                }
            });
            // Option 6 (anser[5]).
            button6.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                if (!canEnter || !canTurn)
                {
                    return;
                }
                if (anser[5] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                    timeover = 180;
                    anser[5]--;
                    PlayRight();
                    canEnter = false;
                    if (cheak())
                    {
                        canTurn = false;
                        timeout = 180;
                    }
                    rc.Get<GameObject>("Button_6").transform.Find("dui").gameObject.SetActive(true);
                    currectCount++;
                    button6.GetComponent<Button>().onClick.RemoveAllListeners();
                }
                else
                {
                    errorCount++;
                    StartCoroutine(DelayQuiteGamePK());
                    canEnter = false;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 180;
                }
            });
            rc.Get<GameObject>("Button_1").SetActive(true);
            rc.Get<GameObject>("Button_2").SetActive(true);
            rc.Get<GameObject>("Button_3").SetActive(true);
            rc.Get<GameObject>("Button_4").SetActive(true);
            rc.Get<GameObject>("Button_5").SetActive(true);
            rc.Get<GameObject>("Button_6").SetActive(true);

            // Clears the ticks from round two so that only this round's finds are marked.
            rc.Get<GameObject>("Button_1").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_2").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_3").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_4").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_5").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_6").transform.Find("dui").gameObject.SetActive(false);

            // Keeps the six-option highlight and swaps in the round-three pictures.
            rc.Get<GameObject>("Imageselect").transform.Find("Image_2").gameObject.SetActive(true);
            rc.Get<GameObject>("Image_1").transform.Find("Image_3").gameObject.SetActive(true);
            rc.Get<GameObject>("Image_2").transform.Find("Image_3").gameObject.SetActive(true);
            rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
            rc.Get<GameObject>("Imageselect").transform.localPosition = rc.Get<GameObject>("Button_1").transform.localPosition;
            // A fresh six-entry array drops round two's counts before the two targets are set.
            anser = new int[6];
            timerun = 421;
            runcount = 1;

            // num is 1 to 5 because the upper bound is excluded.
            int num = UnityEngine.Random.Range(1, 6);
            anser[num-1] = 1;
            rc.Get<GameObject>("Image_2").transform.Find("ti3").gameObject.transform.Find(string.Empty + num).gameObject.SetActive(true);
            // num2 is drawn the same way, and on a clash it moves to the next option. For example,
            // num 3 with num2 3 gives 4, and num 5 with num2 5 gives 6. The result always differs
            // from num, so exactly two entries of anser hold 1 and two pictures show.
            int num2 = UnityEngine.Random.Range(1, 6);
            if (num2 == num)
            {
                num2 = num2 + 1;
                if (num2 > 6)
                {
                    num2 = 1;
                }
            }
            anser[num2-1] = 1;
            rc.Get<GameObject>("Image_2").transform.Find("ti3").gameObject.transform.Find(string.Empty + num2).gameObject.SetActive(true);
        }

        /// <summary>
        /// Reports whether every target of the current round has been found: for round one it
        /// checks four entries and for the other rounds six. Listeners call it right after a
        /// decrement, and true blocks further taps through canTurn and starts the round-end wait.
        /// For example, round three starting at {0,1,0,0,1,0} becomes {0,0,0,0,1,0} after one find
        /// and cheak is false; after the second find it returns true.
        /// </summary>
        public bool cheak()
        {
            // gameType must match the array length: reading six entries from round one's
            // four-entry array would go out of range.
            if (gameType == 1)
            {
                if (anser[0] == 0 && anser[1] == 0 && anser[2] == 0 && anser[3] == 0)
                {
                    return true;
                }
            }
            else
            {
                if (anser[0] == 0 && anser[1] == 0 && anser[2] == 0 && anser[3] == 0 && anser[4] == 0 && anser[5] == 0)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
