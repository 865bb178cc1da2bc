/*
 * Runs a three-round picture-choice game on one panel: each of four buttons shows a Spine item
 * taken from name2 for the current round, and the player must press the ones marked correct. Start
 * plays the opening mask tweens, wires the four click listeners and settles the round number, from
 * the Pk question manager in Pk mode and 1 otherwise. FixedUpdate then counts fixed steps and
 * drives everything time-based: the intro, the hint finger, hiding the result overlays and moving
 * on after a win. The shared answer array holds one state per button: 1 is a correct item not yet
 * pressed, 2 one already pressed, -1 a wrong item, and 0 appears only before the first round
 * starts. A correct press turns 1 into 2 and CheckAnswer decides whether the round is complete,
 * which arms the timeout and nextTime countdowns that start the next round, report a Pk win, or
 * send the final score.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// Pause state (GetPause, RegisterGetPauseEvent), the currectCount and errorCount tallies,
    /// timerCount and GameOverSendScore are not declared in this class; it only updates or calls
    /// them.
    /// </summary>
    public class GamePrimaryT6L1 : GameBasePanel
    {
        /// <summary>
        /// Replaced in Start by the ReferenceCollector entries Button_1 to Button_4, so Inspector
        /// values are overwritten. Button N always works on answer[N-1] and on column N-1 of name2.
        /// </summary>
        public Button button1;
        public Button button2;
        public Button button3;
        public Button button4;

        public Image image1;
        public Image image2;
        public Image image3;
        public Image image4;
        /// <summary>
        /// Parent of the opening mask; its children are named 0 to 3 so MengKaiChangAnim can find
        /// each one from the index's string form, and its own Image is faded by FadeMengBanAnim.
        /// </summary>
        public GameObject mengban;

        public Image image_quan;
        public Image image_que;

        public GameObject youxi_kaichangdonghua;

        /// <summary>
        /// 引用收集
        /// </summary>
        ReferenceCollector rc;

        /// <summary>
        /// Fixed-step counter that sequences the intro: at 260 the round starts, above 360 the
        /// finger tracks the focused object, and at 480 the items switch to their idle loop. Every
        /// OnStart sets it straight to 480.
        /// </summary>
        public int timerun;
        public int runcount;
        /// <summary>
        /// Fixed steps left before the big tick and cross overlays are hidden and the character
        /// goes back to its idle loop; set to 120 on the press that completes a round and on every
        /// wrong press.
        /// </summary>
        public int timeover;
        /// <summary>
        /// Fixed steps from the press that completes a round until the win sound; 180, after which
        /// nextTime takes over.
        /// </summary>
        public int timeout;
        /// <summary>
        /// Seconds left before moving on after a win. It is reduced by Time.deltaTime, which inside
        /// FixedUpdate is the fixed step length; zero or below means no wait is running.
        /// </summary>
        public float nextTime;

        public Vector3 pos1;
        public Vector3 pos2;
        public Vector3 pos3;
        public Vector3 pos4;

        /// <summary>
        /// Current round, 1 to 3; it selects the name2 row (gameType - 1) and how many correct
        /// presses finish the round.
        /// </summary>
        public int gameType = 1;
        // 0未选择。 1选中。 2是正确的
        public int[] answer = new int[4];

        /// <summary>
        /// Item child names per round: row r lists the objects under Button_1 to Button_4 in round
        /// r + 1. OnStart2 and OnStart3 also read row gameType - 2 to hide the previous round's
        /// items.
        /// </summary>
        public string[,] name2 = new string[,] { { "miehuoqi", "xiaofangmao", "luzhang", "guochan" }, { "shoutao", "shuiguan", "jinglin", "wanjuwawa" }, { "laba", "futou", "youqi", "jiandao" }
    };

        /// <summary>
        /// Cleared by a wrong press and set again only when the cross animation completes, so all
        /// four buttons ignore presses while the cross plays.
        /// </summary>
        bool canterClick = true;

        /// <summary>
        /// Moves mask child whichOne to local Y end over startDuration with an elastic ease after
        /// startDelay, then sets its Image alpha to 0 in 0.001 s after endDelay. Both tweens are
        /// kept alive after finishing because auto-kill is turned off.
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration,
            float startDelay = 0f, float endDelay = 4f, int times = 1)
        {
            Sequence seq = DOTween.Sequence();
            Tweener tween = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration).SetEase(Ease.InOutElastic)
                .SetLoops(times).SetAutoKill(false).SetDelay(startDelay);

            Tweener tweenFade = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0f, 0.001f)
                .SetEase(Ease.Linear).SetLoops(times).SetAutoKill(false).SetDelay(endDelay);

            ///先上下打开， 再隐藏
            seq.Append(tween).Append(tweenFade);
        }



        /// <summary>
        /// 蒙板淡出动画
        /// </summary>
        public void FadeMengBanAnim()
        {
            // Makes the mask's own Image transparent almost at once after a 4.2 s delay, the same
            // total that each panel call in Start adds up to.
            Sequence seq = DOTween.Sequence();
            Tweener tweenFade = mengban.transform.GetComponent<Image>().DOFade(0f, 0.001f)
            .SetDelay(4.2f);

            seq.Append(tweenFade);
        }

        /// <summary>
        /// True only after a pause has hidden the finger; it lets a resume tell a finger hidden by
        /// pause apart from one that is hidden for other reasons.
        /// </summary>
        bool hidenState = false;
        /// <summary>
        /// Pause callback. With true it hides the finger and records that; with false it re-shows
        /// the finger and sets its Animator isPlay flag again only if a pause hid it and it is
        /// still inactive, so a resume with no earlier hide changes nothing.
        /// </summary>
        void HideFinger(bool isHide)
        {
            if (isHide)
            {
                hidenState = true;
                rc.Get<GameObject>("Finger").SetActive(false);
            }
            else if (hidenState && rc.Get<GameObject>("Finger").activeSelf == false)
            {
                hidenState = false;
                rc.Get<GameObject>("Finger").SetActive(true);
                rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
        }

        /// <summary>
        /// Order matters here: rc is fetched before any rc.Get call, the buttons are resolved
        /// before their listeners are added, and gameType is settled last, before FixedUpdate
        /// reaches step 260 where it picks which round to start.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();

            FadeMengBanAnim();

            RegisterGetPauseEvent(HideFinger);

            // Each panel's startDelay + 2 s move + endDelay gives the same sum, 0+2+2.2,
            // 0.4+2+1.8, 0.8+2+1.4 and 1.2+2+1.0, all 4.2 s, matching the delay in
            // FadeMengBanAnim.
            MengKaiChangAnim(0, 1000, 0, 2f, 0.5f, 0f, 2.2f);
            MengKaiChangAnim(1, 1000, 0, 2f, 0.5f, 0.4f, 1.8f);
            MengKaiChangAnim(2, 1000, 0, 2f, 0.5f, 0.8f, 1.4f);
            MengKaiChangAnim(3, 1000, 0, 2f, 0.5f, 1.2f, 1f);
            // Counters and answer are reset; answer stays all 0 until a round starts, so every
            // button press before then returns at the slot check.
            timerun = 0;

            runcount = 0;
            timeover = 0;
            timeout = 0;

            gameType = 1;
            nextTime = 0;
            answer = new int[4];

            rc = transform.GetComponent<ReferenceCollector>();
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT6L1");

            button1 = rc.Get<GameObject>("Button_1").GetComponent<Button>();
            button2 = rc.Get<GameObject>("Button_2").GetComponent<Button>();
            button3 = rc.Get<GameObject>("Button_3").GetComponent<Button>();
            button4 = rc.Get<GameObject>("Button_4").GetComponent<Button>();

            // The character Image, the big tick and cross overlays and the hint finger start
            // hidden; FixedUpdate shows Image and Finger at step 260.
            rc.Get<GameObject>("Image").SetActive(false);

            rc.Get<GameObject>("dui").SetActive(false);
            rc.Get<GameObject>("cuo").SetActive(false);

            rc.Get<GameObject>("Finger").SetActive(false);
            // Select gives button1 the EventSystem focus; from step 361 FixedUpdate keeps the
            // finger next to whatever object has focus.
            button1.GetComponent<Button>().Select();


            pos1 = rc.Get<GameObject>("Button_1").transform.localPosition;
            pos2 = rc.Get<GameObject>("Button_2").transform.localPosition;
            pos3 = rc.Get<GameObject>("Button_3").transform.localPosition;
            pos4 = rc.Get<GameObject>("Button_4").transform.localPosition;

            // The four listeners are identical except for the answer index and button name, so any
            // change must be made in all four. Checks run in order: presses are blocked while the
            // cross plays, slot 0 (no round yet) or 2 (already pressed) is ignored, and so is any
            // press once the round is complete.
            button1.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (!canterClick)
                {
                    return;
                }

                // A -1 slot gets past this check and ends in the wrong-press branch below.
                if (answer[0] == 0 || answer[0] == 2)
                {
                    return;
                }

                // Counts correct presses already made; 3 finishes rounds 1 and 2 and 2 finishes
                // round 3, the same targets as CheckAnswer, so after completion no button reacts,
                // not even a -1 one.
                int can = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        can++;
                    }
                }
                if (gameType == 1)
                {
                    if (can == 3)
                    {
                        return;
                    }

                }
                else if (gameType == 2)
                {
                    if (can == 3)
                    {
                        return;
                    }

                }
                else if (gameType == 3)
                {
                    if (can == 2)
                    {
                        return;
                    }
                }


                // Trace for round 1 with answer {1,1,1,-1}: pressing buttons 1, 2 and 3 raises
                // those slots to 2, and CheckAnswer then sees one, two and three 2s, returning
                // true only on the third press.
                if (answer[0] > 0)
                {
                    // Random.Range with ints excludes the upper bound, so this picks SoundCurrect1
                    // to SoundCurrect11, while EffectCurrect is always 1.
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));

                    answer[0]++;

                    // On the completing press the big tick plays and timeout starts the 180-step
                    // path to the next round; timeover hides the tick 120 steps later.
                    if (CheckAnswer())
                    {
                        timeout = 180;

                        rc.Get<GameObject>("dui").SetActive(true);
                        rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                        timeover = 120;
                    }
                    else
                    {

                    }

                    // The per-button tick stays on until OnStart2 or OnStart3 hides it.
                    rc.Get<GameObject>("Button_1").transform.Find("dui").gameObject.SetActive(true);
                    rc.Get<GameObject>("Button_1").transform.Find("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dui", false);
                    rc.Get<GameObject>("Image").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);

                    currectCount++;
                }
                else
                {
                    // Wrong press: the slot stays -1, so the same button counts as wrong again on
                    // every later press once the cross has finished.
                    errorCount++;
                    // Integer Range gives SoundError1 to SoundError5; EffectError is always 1.
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));

                    canterClick = false;
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    // OnXAnimCOmplete is subscribed to the cross animation's Complete event on
                    // each wrong press, and it is the only place canterClick is set back to true.
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnXAnimCOmplete; ;
                    timeover = 120;

                    rc.Get<GameObject>("Image").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);

                    // In Pk mode this reports a loss after 1.5 s; outside Pk mode the coroutine
                    // only waits, and the round goes on.
                    StartCoroutine(DelayQuiteGamePK());
                }
            });
            // Same flow as button1, applied to answer[1] and Button_2.
            button2.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (!canterClick)
                {
                    return;
                }

                if (answer[1] == 0 || answer[1] == 2)
                {
                    return;
                }

                int can = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        can++;
                    }
                }
                if (gameType == 1)
                {
                    if (can == 3)
                    {
                        return;
                    }

                }
                else if (gameType == 2)
                {
                    if (can == 3)
                    {
                        return;
                    }

                }
                else if (gameType == 3)
                {
                    if (can == 2)
                    {
                        return;
                    }
                }

                // For a valid press answer[1] can only be 1 or -1 here, so this splits correct
                // from wrong.
                if (answer[1] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));

                    answer[1]++;

                    if (CheckAnswer())
                    {
                        timeout = 180;

                        rc.Get<GameObject>("dui").SetActive(true);
                        rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                        timeover = 120;
                    }
                    else
                    {

                    }

                    rc.Get<GameObject>("Button_2").transform.Find("dui").gameObject.SetActive(true);
                    rc.Get<GameObject>("Button_2").transform.Find("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dui", false);
                    rc.Get<GameObject>("Image").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                    currectCount++;
                }
                else
                {
                    errorCount++;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));

                    canterClick = false;
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnXAnimCOmplete; ;
                    timeover = 120;

                    rc.Get<GameObject>("Image").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);

                    StartCoroutine(DelayQuiteGamePK());
                }
            });
            // Same flow as button1, applied to answer[2] and Button_3; in round 3 this slot is -1,
            // so it can only be a wrong press.
            button3.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (!canterClick)
                {
                    return;
                }

                if (answer[2] == 0 || answer[2] == 2)
                {
                    return;
                }

                int can = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        can++;
                    }
                }

                if (gameType == 1)
                {
                    if (can == 3)
                    {
                        return;
                    }

                }
                else if (gameType == 2)
                {
                    if (can == 3)
                    {
                        return;
                    }

                }
                else if (gameType == 3)
                {
                    if (can == 2)
                    {
                        return;
                    }
                }

                if (answer[2] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));

                    answer[2]++;

                    if (CheckAnswer())
                    {
                        timeout = 180;
                        rc.Get<GameObject>("dui").SetActive(true);
                        rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                        timeover = 120;
                    }
                    else
                    {

                    }
                    rc.Get<GameObject>("Button_3").transform.Find("dui").gameObject.SetActive(true);
                    rc.Get<GameObject>("Button_3").transform.Find("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dui", false);
                    rc.Get<GameObject>("Image").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);

                    currectCount++;
                }
                else
                {
                    errorCount++;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));

                    canterClick = false;
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnXAnimCOmplete; ;
                    timeover = 120;

                    rc.Get<GameObject>("Image").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);

                    StartCoroutine(DelayQuiteGamePK());
                }
            });
            // Same flow as button1, applied to answer[3] and Button_4; this slot is -1 in every
            // round, so every press that gets this far is counted as an error.
            button4.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (!canterClick)
                {
                    return;
                }

                if (answer[3] == 0 || answer[3] == 2)
                {
                    return;
                }

                int can = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        can++;
                    }
                }
                if (gameType == 1)
                {
                    if (can == 3)
                    {
                        return;
                    }

                }
                else if (gameType == 2)
                {
                    if (can == 3)
                    {
                        return;
                    }

                }
                else if (gameType == 3)
                {
                    if (can == 2)
                    {
                        return;
                    }
                }

                if (answer[3] > 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));

                    answer[3]++;

                    if (CheckAnswer())
                    {
                        timeout = 180;
                        rc.Get<GameObject>("dui").SetActive(true);
                        rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                        timeover = 120;
                    }
                    else
                    {

                    }
                    rc.Get<GameObject>("Button_4").transform.Find("dui").gameObject.SetActive(true);
                    rc.Get<GameObject>("Button_4").transform.Find("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dui", false);
                    rc.Get<GameObject>("Image").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                    currectCount++;
                }
                else
                {
                    errorCount++;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));

                    canterClick = false;

                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnXAnimCOmplete; ;
                    timeover = 120;

                    rc.Get<GameObject>("Image").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                    StartCoroutine(DelayQuiteGamePK());
                }
            });

            // In Pk mode the round comes from the Pk question manager and only 1, 2 or 3 start a
            // round at step 260; a Pk round never leads into the next round here, since the win
            // path calls NextGame instead.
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
        /// Hides the cross overlay and re-enables the buttons once the X animation finishes.
        /// </summary>
        void OnXAnimCOmplete(Spine.TrackEntry obj)
        {
            rc.Get<GameObject>("cuo").SetActive(false);
            Debug.Log("OnXAnimCOmplete");
            canterClick = true;
        }

        /// <summary>
        /// Runs once per fixed step; while paused it returns at once, so every counter and
        /// countdown, timerCount included, is frozen.
        /// </summary>
        public void FixedUpdate()
        {
            if (GetPause())
                return;


            timerun += 1;

            // 65*4 is step 260, 5.2 s at a 0.02 s fixed step: the character and finger appear,
            // focus returns to button1 and the round for gameType begins.
            if (timerun == 65*4)
            {
                rc.Get<GameObject>("Image").SetActive(true);
                rc.Get<GameObject>("Finger").SetActive(true);
                button1.GetComponent<Button>().Select();

                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT6L1");
                rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);


                // Each OnStart sets timerun to 480, so the idle-animation check below runs in this
                // same pass.
                if (gameType == 1)   //开场动画播放
                {
                    OnStart1();

                }
                if (gameType == 2)
                {
                    OnStart2();
                }
                if (gameType == 3)
                {
                    OnStart3();
                }
            }

            // From step 361 the finger sits 50 units right of and 50 below the focused object's
            // local position; with no EventSystem or no focus it stays where it was.
            if (timerun > 360)
            {
                GameObject selected = EventSystem.current != null ? EventSystem.current.currentSelectedGameObject : null;
                if (selected != null)
                {
                    rc.Get<GameObject>("Finger").transform.localPosition = selected.transform.localPosition + new Vector3(50f, -50f, 0f);
                }
                // Step 480 is reached only in the pass that started the round from step 260;
                // rounds started later from the nextTime branch set timerun to 480 after this
                // check, and the next pass moves it on to 481.
                if (timerun == 480)
                {
                    rc.Get<GameObject>("Image").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    // Row gameType - 1 of name2 names the items of the current round, for example
                    // row 1 in round 2.
                    SkeletonGraphic skeleton1 = rc.Get<GameObject>("Button_1").transform.Find(name2[gameType - 1, 0]).GetComponent<SkeletonGraphic>();
                    SkeletonGraphic skeleton2 = rc.Get<GameObject>("Button_2").transform.Find(name2[gameType - 1, 1]).GetComponent<SkeletonGraphic>();
                    SkeletonGraphic skeleton3 = rc.Get<GameObject>("Button_3").transform.Find(name2[gameType - 1, 2]).GetComponent<SkeletonGraphic>();
                    SkeletonGraphic skeleton4 = rc.Get<GameObject>("Button_4").transform.Find(name2[gameType - 1, 3]).GetComponent<SkeletonGraphic>();


                    skeleton1.AnimationState.SetAnimation(0, "daiji", true);
                    skeleton2.AnimationState.SetAnimation(0, "daiji", true);
                    skeleton3.AnimationState.SetAnimation(0, "daiji", true);
                    skeleton4.AnimationState.SetAnimation(0, "daiji", true);
                }
            }

            // Counts down once per step; on reaching 0 the character returns to its idle loop and
            // both big overlays are hidden, whether a tick or a cross was showing.
            if (timeover > 0)
            {
                timeover--;
                if (timeover == 0)
                {

                    rc.Get<GameObject>("Image").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    rc.Get<GameObject>("dui").SetActive(false);
                    rc.Get<GameObject>("cuo").SetActive(false);
                }
            }

            // 180 steps (3.6 s at a 0.02 s fixed step) after the completing press, the win sound
            // plays and a 2.5 s nextTime wait begins.
            if (timeout > 0)
            {
                timeout--;
                if (timeout == 0)
                {
                    SingletonMono<SoundMgr>.Instance.PlaySoundWin();
                    nextTime = 2.5f;
                }
            }

            // When nextTime crosses zero, Pk mode reports a win to the Pk manager; otherwise round
            // 1 leads to round 2, round 2 to round 3, and round 3 ends the game by sending the
            // score.
            if (nextTime > 0)
            {
                nextTime -= Time.deltaTime;

                if (nextTime <= 0)
                {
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
                        // This check always passes here, because Pk mode was handled by the first
                        // branch.
                        if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
                        {
                            GameOverSendScore();
                        }
                    }
                }
            }

            // Accumulates unpaused time only, since paused steps return before this line.
            timerCount += Time.deltaTime;
        }

        /// <summary>
        /// Waits 1.5 s after a wrong press, then in Pk mode ends this game as a loss; in other
        /// modes it has no effect.
        /// </summary>
        IEnumerator DelayQuiteGamePK()
        {
            yield return new WaitForSeconds(1.5f);
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }

        /// <summary>
        /// Starts round 1 by showing the row 0 items, playing their and the character's entrance
        /// animations and loading answer. Unlike OnStart2 and OnStart3 it hides nothing from a
        /// previous round.
        /// </summary>
        public void OnStart1()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT6L1");
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L1ComeOut");
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L1OutQuestion");

            gameType = 1;


            rc.Get<GameObject>("Button_1").transform.Find(name2[gameType - 1, 0]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_2").transform.Find(name2[gameType - 1, 1]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_3").transform.Find(name2[gameType - 1, 2]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_4").transform.Find(name2[gameType - 1, 3]).gameObject.SetActive(true);


            SkeletonGraphic skeleton1 = rc.Get<GameObject>("Button_1").transform.Find(name2[gameType - 1, 0]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic skeleton2 = rc.Get<GameObject>("Button_2").transform.Find(name2[gameType - 1, 1]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic skeleton3 = rc.Get<GameObject>("Button_3").transform.Find(name2[gameType - 1, 2]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic skeleton4 = rc.Get<GameObject>("Button_4").transform.Find(name2[gameType - 1, 3]).GetComponent<SkeletonGraphic>();

            skeleton1.AnimationState.SetAnimation(0, "chuchang", false);
            skeleton2.AnimationState.SetAnimation(0, "chuchang", false);
            skeleton3.AnimationState.SetAnimation(0, "chuchang", false);
            skeleton4.AnimationState.SetAnimation(0, "chuchang", false);

            rc.Get<GameObject>("Image").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);

            // Buttons 1 to 3 hold the correct items and button 4 the wrong one; CheckAnswer needs
            // all three correct presses.
            answer = new int[4] { 1, 1, 1, -1 };

            // Jumping to 480 skips the rest of the intro timeline for this round.
            timerun = 480;

            runcount = 2;
        }

        /// <summary>
        /// Swaps the row 0 items for row 1, clears the four per-button ticks and loads answer the
        /// same way as round 1.
        /// </summary>
        public void OnStart2()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT6L1");
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L1ComeOut");
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L1OutQuestion");

            gameType = 2;

            // gameType - 2 is the previous round's row, row 0 here, so these lines hide round 1's
            // items.
            rc.Get<GameObject>("Button_1").transform.Find(name2[gameType - 2, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_2").transform.Find(name2[gameType - 2, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_3").transform.Find(name2[gameType - 2, 2]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_4").transform.Find(name2[gameType - 2, 3]).gameObject.SetActive(false);

            rc.Get<GameObject>("Button_1").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_2").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_3").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_4").transform.Find("dui").gameObject.SetActive(false);

            rc.Get<GameObject>("Button_1").transform.Find(name2[gameType - 1, 0]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_2").transform.Find(name2[gameType - 1, 1]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_3").transform.Find(name2[gameType - 1, 2]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_4").transform.Find(name2[gameType - 1, 3]).gameObject.SetActive(true);


            SkeletonGraphic skeleton1 = rc.Get<GameObject>("Button_1").transform.Find(name2[gameType - 1, 0]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic skeleton2 = rc.Get<GameObject>("Button_2").transform.Find(name2[gameType - 1, 1]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic skeleton3 = rc.Get<GameObject>("Button_3").transform.Find(name2[gameType - 1, 2]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic skeleton4 = rc.Get<GameObject>("Button_4").transform.Find(name2[gameType - 1, 3]).GetComponent<SkeletonGraphic>();

            skeleton1.AnimationState.SetAnimation(0, "chuchang", false);
            skeleton2.AnimationState.SetAnimation(0, "chuchang", false);
            skeleton3.AnimationState.SetAnimation(0, "chuchang", false);
            skeleton4.AnimationState.SetAnimation(0, "chuchang", false);

            rc.Get<GameObject>("Image").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);

            // Buttons 1 to 3 correct, button 4 wrong, so round 2 again finishes on three correct
            // presses.
            answer = new int[4] { 1, 1, 1, -1 };


            timerun = 480;
            runcount = 4;
        }

        /// <summary>
        /// Swaps the row 1 items for row 2 and clears the per-button ticks, the same way as
        /// OnStart2.
        /// </summary>
        public void OnStart3()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT6L1");
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L1ComeOut");
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L1OutQuestion");

            gameType = 3;

            rc.Get<GameObject>("Button_1").transform.Find(name2[gameType - 2, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_2").transform.Find(name2[gameType - 2, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_3").transform.Find(name2[gameType - 2, 2]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_4").transform.Find(name2[gameType - 2, 3]).gameObject.SetActive(false);

            rc.Get<GameObject>("Button_1").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_2").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_3").transform.Find("dui").gameObject.SetActive(false);
            rc.Get<GameObject>("Button_4").transform.Find("dui").gameObject.SetActive(false);


            rc.Get<GameObject>("Button_1").transform.Find(name2[gameType - 1, 0]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_2").transform.Find(name2[gameType - 1, 1]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_3").transform.Find(name2[gameType - 1, 2]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_4").transform.Find(name2[gameType - 1, 3]).gameObject.SetActive(true);


            SkeletonGraphic skeleton1 = rc.Get<GameObject>("Button_1").transform.Find(name2[gameType - 1, 0]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic skeleton2 = rc.Get<GameObject>("Button_2").transform.Find(name2[gameType - 1, 1]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic skeleton3 = rc.Get<GameObject>("Button_3").transform.Find(name2[gameType - 1, 2]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic skeleton4 = rc.Get<GameObject>("Button_4").transform.Find(name2[gameType - 1, 3]).GetComponent<SkeletonGraphic>();

            skeleton1.AnimationState.SetAnimation(0, "chuchang", false);
            skeleton2.AnimationState.SetAnimation(0, "chuchang", false);
            skeleton3.AnimationState.SetAnimation(0, "chuchang", false);
            skeleton4.AnimationState.SetAnimation(0, "chuchang", false);

            rc.Get<GameObject>("Image").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);

            // Only buttons 1 and 2 are correct here, which is why round 3 finishes on two presses.
            answer = new int[4] { 1, 1, -1, -1 };

            timerun = 480;

            runcount = 1;
        }

        /// <summary>
        /// Returns true only when no slot is 1 or 2, that is, every slot is 0 or -1: true for the
        /// all-zero array set in Start, false right after any OnStart since slots 0 and 1 hold 1.
        /// </summary>
        public bool cheak()
        {
            if (answer[0] == 0 || answer[0] == -1)
            {
                if (answer[1] == 0 || answer[1] == -1)
                {
                    if (answer[2] == 0 || answer[2] == -1)
                    {
                        if (answer[3] == 0 || answer[3] == -1)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Counts slots equal to 2 and compares them with the round's target, 3 for rounds 1 and 2
        /// and 2 for round 3; any other gameType gives false. Called right after the pressed slot
        /// becomes 2, it is true exactly on the press that completes the round, and the click
        /// listeners repeat the same targets, so the two must change together.
        /// </summary>
        public bool CheckAnswer()
        {
            if (gameType == 1)
            {
                int can = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        // Logs the index of each slot already pressed correctly.
                        Debug.Log("答案： " + i + "  " + answer[i]);
                        can++;
                    }
                }

                if (can == 3)
                {
                    return true;
                }
            }
            else if (gameType == 2)
            {
                int can = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        Debug.Log("答案： " + i + "  " + answer[i]);
                        can++;
                    }
                }

                if (can == 3)
                {
                    return true;
                }
            }
            else if (gameType == 3)
            {
                int can = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        Debug.Log("答案： " + i + "  " + answer[i]);
                        can++;
                    }
                }

                if (can == 2)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
