/*
 * Runs a three-round shape-recognition exercise on a panel of six windows. Each window is tied to
 * one button, one slot in answer and one set of shape children. Start wires the six click
 * handlers. FixedUpdate counts unpaused fixed steps in timerun: at step 270 it calls OnStartN to
 * reset the board, and five steps later doingN picks the target windows, shows shapes and plays
 * the spoken prompt. A click records its result in answer and arms step countdowns (timeover,
 * xinietie, timeout) and a seconds countdown (nextTime), which FixedUpdate drains to play
 * feedback, reopen input, close the round and move from round 1 to 2 to 3. In PK mode a miss
 * reports a loss after 1.5 s, and a completed round reports a win instead of advancing.
 */
using DG.Tweening;
using Spine;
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
    /// 小学图形识别练习
    /// </summary>
    public class GamePrimaryT6L5 : GameBasePanel
    {
        /// <summary>
        /// Round number, 1 to 3; the click handlers, CheckAnswer and FixedUpdate all branch on it.
        /// Round 1 has one target window and rounds 2 and 3 have two. Start forces it to 1, and
        /// OnStart1–OnStart3 set it for their own round.
        /// </summary>
        public int gameType = 1;//游戏类型   1，1个形状   2，2个形状   3，2个形状

        /// <summary>
        /// One state per window, indexed like the buttons, so index k belongs to Button_{k+1},
        /// chuang{k+1} and pos{k+1}. The values are 0 before the first round, -1 for a non-target
        /// window, 1 for a target not yet clicked and 2 for a target already clicked. The click
        /// handlers, CheckAnswer and cheak all read it.
        /// </summary>
        public int[] answer = new int[6];

        /// <summary>
        /// Start assigns all six from the ReferenceCollector, so any value set on the component
        /// before Start is replaced.
        /// </summary>
        public Button button1;
        public Button button2;
        public Button button3;
        public Button button4;
        public Button button5;
        public Button button6;

        public GameObject youxi_kaichangdonghua;  //动画

        /// <summary>
        /// Name-to-object lookup taken from this GameObject in Start. Every window, spine, finger
        /// and button used later is fetched through it, and Unity runs Start before the first
        /// FixedUpdate.
        /// </summary>
        private ReferenceCollector rc;

        /// <summary>
        /// Count of unpaused FixedUpdate calls that drives the schedule. Step 260 hides the opening
        /// animation, 270 starts a round, 535 fills it, and from 781 on the finger hint follows the
        /// selection. OnStart1–OnStart3 rewind it to 530, so each round's doingN fires five steps
        /// after its OnStartN.
        /// </summary>
        public int timerun;
        public int runcount;
        /// <summary>
        /// Steps left before the feedback for the last accepted click plays. Each accepted click
        /// sets it to 30, and FixedUpdate acts once when the count reaches 0.
        /// </summary>
        public int timeover;
        /// <summary>
        /// Steps left after a round is complete. CheckAnswer sets it to 200; when it reaches 0,
        /// FixedUpdate slides the window panel away, enables OutBtn and starts nextTime.
        /// </summary>
        public int timeout;
        /// <summary>
        /// Steps between correct-answer feedback and reopening input. It is set to 100 when
        /// timeover expires on a hit. At 0 it reopens input, shrinks the clicked window's
        /// yan1_spine and hides its huo_spine.
        /// </summary>
        public int xinietie;
        /// <summary>
        /// Measured in seconds, not steps. It is reduced by Time.deltaTime inside FixedUpdate, so
        /// the value 1 set at round end means about one second before the next round or the result.
        /// </summary>
        public float nextTime;
        /// <summary>
        /// Names of the six shape children under every chuang window, indexed by shape. doingN
        /// shows one per window through Find(allname[i]), and OnStartN hides all of them.
        /// </summary>
        public string[] allname = new string[] { "sanjiaoxing", "banyuan", "linxing", "yuanxing", "zhengfangxing", "shanxing" };
        /// <summary>
        /// Prompt-clip suffix for each shape index in allname. For example, shape index 0 uses
        /// suffix 1, index 1 uses 3 and index 3 uses 2, so suffix order differs from shape order.
        /// </summary>
        public int[] soundallname = new int[] { 1, 3, 5, 2, 4, 6 };
        /// <summary>
        /// Destinations for xiaofangyuan, one per button, set in Start. pos1/pos4, pos2/pos5 and
        /// pos3/pos6 are equal (x = -740, -370, 0, y = 0), so windows k and k+3 send it to the same
        /// spot.
        /// </summary>
        public Vector3 pos1;
        public Vector3 pos2;
        public Vector3 pos3;
        public Vector3 pos4;
        public Vector3 pos5;
        public Vector3 pos6;

        /// <summary>
        /// Index 0–5 of the window last clicked. After timeover and xinietie expire, FixedUpdate
        /// uses it to find chuang{curindex+1} and to choose the animations for indices below 3 or
        /// from 3 up.
        /// </summary>
        public int curindex;
        /// <summary>
        /// 1 if the last accepted click hit a target, 0 if it missed. FixedUpdate reads it when
        /// timeover reaches 0 to choose hit or miss feedback.
        /// </summary>
        public int isTrueOrFalse;
        /// <summary>
        /// While 0, every click handler returns right after stopping the prompt. doingN sets it to
        /// 1 when a round opens, as do a miss's feedback and the end of xinietie. Each accepted
        /// click and each OnStartN sets it back to 0.
        /// </summary>
        public int isCanEnter;
        public GameObject mengban;
        /// <summary>
        /// Whether the finger hint has been switched on since the last OnStart2 or OnStart3. It
        /// keeps the branch for steps above 780 from re-activating the finger and restarting its
        /// animator on every step.
        /// </summary>
        private bool canShowFinger;

        /// <summary>
        /// 蒙版开场动画
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration, float startDelay = 0, float endDelay = 4, int times = 1)
        {
            // Moves mask child whichOne to local Y end with an elastic ease after startDelay, then
            // fades that child's Image out after endDelay. Both tweens are appended to one
            // sequence, so the fade is ordered after the move.
            Sequence squ = DOTween.Sequence();
            // SetAutoKill(false) keeps the tween alive after it completes. times sets the loop
            // count, which is 1 by default.
            Tweener tween1 = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration).SetEase(Ease.InOutElastic).SetLoops(times).SetAutoKill(false).SetDelay(startDelay);
            Tweener tween2 = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0f, 0.001f).SetEase(Ease.Linear).SetLoops(times).SetAutoKill(false).SetDelay(endDelay);
            // With the arguments Start passes, startDelay + 2 s + endDelay comes to 4.2 s for all
            // four children (0+2+2.2, 0.4+2+1.8, 0.8+2+1.4, 1.2+2+1). That is the same 4.2 s delay
            // FadeMengBanAnim uses for the mask itself.
            squ.Append(tween1).Append(tween2);
        }

        /// <summary>
        /// 开场蒙版淡出动画
        /// </summary>
        public void FadeMengBanAnim()
        {
            Sequence squ = DOTween.Sequence();
            // The 0.001 s duration makes the mask Image vanish at once after the 4.2 s delay
            // rather than fade gradually.
            Tweener tween = mengban.transform.GetComponent<Image>().DOFade(0f, 0.001f).SetDelay(4.2f);
            squ.Append(tween);
        }

        /// <summary>
        /// Set by every pause, and cleared when a resume switches the finger back on.
        /// </summary>
        bool hidenState;
        /// <summary>
        /// Pause callback registered in Start. true hides the finger hint; false shows it again and
        /// restarts its animation.
        /// </summary>
        void HideFinger(bool isHide)
        {
            if (isHide)
            {
                Debug.Log($"暂停 isHide: {isHide}");
                hidenState = true;
                rc.Get<GameObject>("Finger").SetActive(false);
            }
            else
            {
                Debug.Log($"继续 isHide: {isHide}");
                // Acts only after a pause has set hidenState and only while the finger is
                // inactive. Clearing hidenState means a second resume call does nothing.
                if (hidenState && !rc.Get<GameObject>("Finger").activeSelf)
                {
                    hidenState = false;
                    rc.Get<GameObject>("Finger").SetActive(true);
                    rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }
        }
        /// <summary>
        /// Name of the current round's prompt clip. Click handlers stop it, DelayLoopSound replays
        /// it every 12 s while it is non-null, and CheckAnswer stops and clears it once the round
        /// is complete.
        /// </summary>
        string loopPlaySound;
        /// <summary>
        /// Runs once. It starts the mask animations, resets counters and answer slots, caches the
        /// ReferenceCollector, buttons and target positions, hides the character, window panel and
        /// finger, and wires the six click handlers. Gameplay itself only begins when FixedUpdate
        /// reaches step 270.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            // The mask fade and the four child animations below all start together here, so their
            // delays are measured from Start.
            FadeMengBanAnim();
            // Hands HideFinger to the pause registration, so the finger hint follows the pause
            // state.
            RegisterGetPauseEvent(HideFinger);
            // The four mask children 0–3 move to local Y 0 with start delays 0.4 s apart. Their
            // end delays shrink by the same 0.4 s, so they all finish together.
            MengKaiChangAnim(0, 1000, 0, 2f, 0.5f, 0f, 2.2f);
            MengKaiChangAnim(1, 1000, 0, 2f, 0.5f, 0.4f, 1.8f);
            MengKaiChangAnim(2, 1000, 0, 2f, 0.5f, 0.8f, 1.4f);
            MengKaiChangAnim(3, 1000, 0, 2f, 0.5f, 1.2f, 1f);

            #region 初始化值
            timerun = 0;
            runcount = 0;
            timeover = 0;
            timeout = 0;
            xinietie = 0;

            gameType = 1;
            nextTime = 0;

            // All zeros until OnStart1 fills it with -1. The click handlers reject any slot
            // holding 0, so no click counts before the first round.
            answer = new int[6];
            curindex = 0;
            isTrueOrFalse = 0;
            isCanEnter = 0;

            #endregion
            // Must come before every rc.Get call below.
            rc = transform.GetComponent<ReferenceCollector>();



            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT6L5", false);

            button1 = rc.Get<GameObject>("Button_1").GetComponent<Button>();
            button2 = rc.Get<GameObject>("Button_2").GetComponent<Button>();
            button3 = rc.Get<GameObject>("Button_3").GetComponent<Button>();
            button4 = rc.Get<GameObject>("Button_4").GetComponent<Button>();
            button5 = rc.Get<GameObject>("Button_5").GetComponent<Button>();
            button6 = rc.Get<GameObject>("Button_6").GetComponent<Button>();

            // Two rows share three x positions, so only the character's x changes with the chosen
            // column.
            pos1 = new Vector3(-740, 0, 0);
            pos2 = new Vector3(-370, 0, 0);
            pos3 = new Vector3(0, 0, 0);
            pos4 = new Vector3(-740, 0, 0);
            pos5 = new Vector3(-370, 0, 0);
            pos6 = new Vector3(0, 0, 0);

            // The character stays hidden until step 270, and the window panel until doingN shows
            // it.
            rc.Get<GameObject>("xiaofangyuan").SetActive(false);
            rc.Get<GameObject>("chuanghu").SetActive(false);

            // Hidden until timerun passes 780, when FixedUpdate shows it beside the selected UI
            // object.
            rc.Get<GameObject>("Finger").SetActive(false);


            // Gives button1 the initial UI selection. The finger position later reads the
            // EventSystem's current selection.
            button1.GetComponent<Button>().Select();
            // The six handlers differ only in slot index k (0–5), target position and log text.
            // Each stops the spoken prompt and applies the guards below. It then either marks a
            // hit or counts a miss. Both paths move xiaofangyuan to the column, set timeover to 30
            // and close input until FixedUpdate plays the feedback.
            button1.GetComponent<Button>().onClick.AddListener(() =>
            {
                // Any click, even one rejected below, cuts off the prompt. DelayLoopSound starts
                // it again within 12 s if loopPlaySound is still set.
                if (!string.IsNullOrEmpty(loopPlaySound) && SingletonMono<SoundMgr>.Instance.isPlaying(loopPlaySound))
                {
                    SingletonMono<SoundMgr>.Instance.StopClip(loopPlaySound);
                }

                // Blocks clicks before a round opens and while feedback is pending.
                if (isCanEnter == 0) 
                {
                    return;
                }

                // 0 means no round has started yet. 2 means this target was already hit, so
                // clicking it again changes nothing.
                if (answer[0] == 0 || answer[0] == 2) 
                {
                    return;
                }

                // Counts targets already hit to detect a finished round: round 1 ends at one hit,
                // rounds 2 and 3 at two. Once that count is reached, every later click returns
                // here until OnStartN resets answer.
                int index = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        index++;
                    }
                }

                // Round 1 needs one hit, so a single slot at 2 closes it.
                if (gameType == 1)
                {
                    if (index == 1)
                    {
                        return;
                    }
                }

                // Rounds 2 and 3 both need two hits.
                if (gameType == 2)
                {
                    if (index == 2)
                    {
                        return;
                    }
                }

                if (gameType == 3)
                {
                    if (index == 2)
                    {
                        return;
                    }
                }

                // Only 1 can pass this test, because 0 and 2 have already returned, so this branch
                // is a target hit. The else branch handles a -1 slot.
                if (answer[0] > 0)
                {
                    Debug.Log("按键 1 答对");
                    Tweener tween = rc.Get<GameObject>("xiaofangyuan").transform.DOLocalMove(pos1, 1f).OnComplete(OnRightTweenerComplete);
                    timeover = 30;
                    // 1 becomes 2 before CheckAnswer counts hits, so this click is included. For
                    // example, in round 2 with one earlier hit, the count reaches 2 and
                    // CheckAnswer starts the 200-step timeout.
                    answer[0]++;
                    CheckAnswer();

                    curindex = 0;
                    isTrueOrFalse = 1;
                    isCanEnter = 0;

                    // Hits and misses are tallied in currectCount and errorCount, which this class
                    // only ever increments.
                    currectCount++;
                }
                else
                {
                    Debug.Log("按键 1 答错");

                    errorCount++;
                    // A miss leaves the slot at -1, so the same window can be clicked again once
                    // input reopens.
                    Tweener tween = rc.Get<GameObject>("xiaofangyuan").transform.DOLocalMove(pos1, 1f).OnComplete(OnWrongTweenerComplete);
                    timeover = 30;
                    curindex = 0;
                    isTrueOrFalse = 0;
                    isCanEnter = 0;
                }
            });
            // Same logic as the first handler, for slot 1, pos2 and curindex 1.
            button2.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (!string.IsNullOrEmpty(loopPlaySound) && SingletonMono<SoundMgr>.Instance.isPlaying(loopPlaySound))
                {
                    SingletonMono<SoundMgr>.Instance.StopClip(loopPlaySound);
                }
                if (isCanEnter == 0)
                {
                    return;
                }

                if (answer[1] == 0 || answer[1] == 2)
                {
                    return;
                }

                int index = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        index++;
                    }
                }

                if (gameType == 1)
                {
                    if (index == 1)
                    {
                        return;
                    }
                }

                if (gameType == 2)
                {
                    if (index == 2)
                    {
                        return;
                    }
                }

                if (gameType == 3)
                {
                    if (index == 2)
                    {
                        return;
                    }
                }

                if (answer[1] > 0)
                {
                    Debug.Log("按键 2 答对");
                    timeover = 30;
                    Tweener tween = rc.Get<GameObject>("xiaofangyuan").transform.DOLocalMove(pos2, 1f).OnComplete(OnRightTweenerComplete);
                    answer[1]++;
                    CheckAnswer();
                    curindex = 1;
                    isTrueOrFalse = 1;
                    isCanEnter = 0;
                    currectCount++;
                }
                else
                {
                    Debug.Log("按键 2 答错");

                    errorCount++;
                    Tweener tween = rc.Get<GameObject>("xiaofangyuan").transform.DOLocalMove(pos2, 1f).OnComplete(OnWrongTweenerComplete);
                    timeover = 30;
                    curindex = 1;
                    isTrueOrFalse = 0;
                    isCanEnter = 0;
                }
            });
            // Same logic for slot 2, pos3 and curindex 2, the last index that uses the 'shang'
            // feedback animations.
            button3.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (!string.IsNullOrEmpty(loopPlaySound) && SingletonMono<SoundMgr>.Instance.isPlaying(loopPlaySound))
                {
                    SingletonMono<SoundMgr>.Instance.StopClip(loopPlaySound);
                }
                if (isCanEnter == 0)
                {
                    return;
                }

                if (answer[2] == 0 || answer[2] == 2)
                {
                    return;
                }
                int index = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        index++;
                    }
                }
                if (gameType == 1)
                {
                    if (index == 1)
                    {
                        return;
                    }
                }

                if (gameType == 2)
                {
                    if (index == 2)
                    {
                        return;
                    }
                }

                if (gameType == 3)
                {
                    if (index == 2)
                    {
                        return;
                    }
                }
                if (answer[2] > 0)
                {
                    Debug.Log("按键 3 答对");
                    Tweener tween = rc.Get<GameObject>("xiaofangyuan").transform.DOLocalMove(pos3, 1f).OnComplete(OnRightTweenerComplete);
                    timeover = 30;
                    answer[2]++;
                    CheckAnswer();
                    curindex = 2;
                    isTrueOrFalse = 1;
                    isCanEnter = 0;
                    currectCount++;
                }
                else
                {
                    Debug.Log("按键 3 答错");

                    errorCount++;
                    Tweener tween = rc.Get<GameObject>("xiaofangyuan").transform.DOLocalMove(pos3, 1f).OnComplete(OnWrongTweenerComplete);
                    timeover = 30;
                    curindex = 2;
                    isTrueOrFalse = 0;
                    isCanEnter = 0;
                }
            });
            // Same logic for slot 3, pos4 and curindex 3. From this index on, feedback uses the
            // 'xia' animations.
            button4.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (!string.IsNullOrEmpty(loopPlaySound) && SingletonMono<SoundMgr>.Instance.isPlaying(loopPlaySound))
                {
                    SingletonMono<SoundMgr>.Instance.StopClip(loopPlaySound);
                }

                if (isCanEnter == 0)
                {
                    return;
                }

                if (answer[3] == 0 || answer[3] == 2)
                {
                    return;
                }
                int index = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        index++;
                    }
                }
                if (gameType == 1)
                {
                    if (index == 1)
                    {
                        return;
                    }
                }

                if (gameType == 2)
                {
                    if (index == 2)
                    {
                        return;
                    }
                }

                if (gameType == 3)
                {
                    if (index == 2)
                    {
                        return;
                    }
                }
                if (answer[3] > 0)
                {
                    Debug.Log("按键 4 答对");
                    Tweener tween = rc.Get<GameObject>("xiaofangyuan").transform.DOLocalMove(pos4, 1f).OnComplete(OnRightTweenerComplete);
                    timeover = 30;
                    answer[3]++;
                    CheckAnswer();
                    curindex = 3;
                    isTrueOrFalse = 1;
                    isCanEnter = 0;
                    currectCount++;
                }
                else
                {
                    Debug.Log("按键 4 答错");

                    errorCount++;
                    Tweener tween = rc.Get<GameObject>("xiaofangyuan").transform.DOLocalMove(pos4, 1f).OnComplete(OnWrongTweenerComplete);
                    timeover = 30;
                    curindex = 3;
                    isTrueOrFalse = 0;
                    isCanEnter = 0;
                }
            });


            // Same logic for slot 4, pos5 and curindex 4.
            button5.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (!string.IsNullOrEmpty(loopPlaySound) && SingletonMono<SoundMgr>.Instance.isPlaying(loopPlaySound))
                {
                    SingletonMono<SoundMgr>.Instance.StopClip(loopPlaySound);
                }

                if (isCanEnter == 0)
                {
                    return;
                }

                if (answer[4] == 0 || answer[4] == 2)
                {
                    return;
                }
                int index = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        index++;
                    }
                }
                if (gameType == 1)
                {
                    if (index == 1)
                    {
                        return;
                    }
                }

                if (gameType == 2)
                {
                    if (index == 2)
                    {
                        return;
                    }
                }

                if (gameType == 3)
                {
                    if (index == 2)
                    {
                        return;
                    }
                }
                if (answer[4] > 0)
                {
                    Debug.Log("按键 5 答对");
                    Tweener tween = rc.Get<GameObject>("xiaofangyuan").transform.DOLocalMove(pos5, 1f).OnComplete(OnRightTweenerComplete);
                    timeover = 30;
                    answer[4]++;
                    CheckAnswer();
                    curindex = 4;
                    isTrueOrFalse = 1;
                    isCanEnter = 0;
                    currectCount++;
                }
                else
                {
                    Debug.Log("按键 5 答错");

                    errorCount++;
                    Tweener tween = rc.Get<GameObject>("xiaofangyuan").transform.DOLocalMove(pos5, 1f).OnComplete(OnWrongTweenerComplete);
                    timeover = 30;
                    curindex = 4;
                    isTrueOrFalse = 0;
                    isCanEnter = 0;
                }
            });
            // Same logic for slot 5, pos6 and curindex 5.
            button6.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (!string.IsNullOrEmpty(loopPlaySound) && SingletonMono<SoundMgr>.Instance.isPlaying(loopPlaySound))
                {
                    SingletonMono<SoundMgr>.Instance.StopClip(loopPlaySound);
                }
                if (isCanEnter == 0)
                {
                    return;
                }

                if (answer[5] == 0 || answer[5] == 2)
                {
                    return;
                }

                int index = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        index++;
                    }
                }
                if (gameType == 1)
                {
                    if (index == 1)
                    {
                        return;
                    }
                }

                if (gameType == 2)
                {
                    if (index == 2)
                    {
                        return;
                    }
                }

                if (gameType == 3)
                {
                    if (index == 2)
                    {
                        return;
                    }
                }
                if (answer[5] > 0)
                {
                    Debug.Log("按键 6 答对");
                    Tweener tween = rc.Get<GameObject>("xiaofangyuan").transform.DOLocalMove(pos6, 1f).OnComplete(OnRightTweenerComplete);
                    timeover = 30;
                    answer[5]++;
                    CheckAnswer();
                    curindex = 5;
                    isTrueOrFalse = 1;
                    isCanEnter = 0;

                    currectCount++;
                }
                else
                {
                    Debug.Log("按键 6 答错");

                    errorCount++;
                    Tweener tween = rc.Get<GameObject>("xiaofangyuan").transform.DOLocalMove(pos6, 1f).OnComplete(OnWrongTweenerComplete);
                    timeover = 30;
                    curindex = 5;
                    isTrueOrFalse = 0;
                    isCanEnter = 0;
                }
            });

            // Leaves gameType at 1, so the first round started at step 270 is round 1.
            gameType = 1;
        }

        private void OnWrongTweenerComplete()
        {
        }

        private void OnRightTweenerComplete()
        {
        }

        /// <summary>
        /// Drives the game on fixed steps. While paused it does nothing. Otherwise it advances
        /// timerun, fires the scheduled events, drains the timeover, xinietie and timeout step
        /// counters and the nextTime seconds countdown, and adds elapsed time to timerCount.
        /// </summary>
        public void FixedUpdate()
        {
            if (GetPause())
            {
                return;
            }
            // Only unpaused steps are counted, so a pause delays every scheduled event.
            timerun++;

            if (timerun == 200)
            {

            }
            // The opening animation is hidden ten steps before the character appears and the round
            // starts.
            if (timerun == 260)
            {
                rc.Get<GameObject>("youxi_kaichangdonghua").SetActive(false);
            }
            // Starts the round given by gameType, which is 1 in normal flow. OnStartN sets timerun
            // to 530, so this branch is never reached again and the 535 branch follows five steps
            // later.
            if (timerun == 270)
            {
                rc.Get<GameObject>("xiaofangyuan").SetActive(true);
                button1.GetComponent<Button>().Select();

                rc.Get<GameObject>("OutBtn").GetComponent<Button>().interactable = false;

                // OutBtn stays disabled through the round; the timeout branch enables it again.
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
            // Reached five steps after each OnStartN, because they all set timerun to 530. Any
            // gameType other than 1 or 2 goes to doing3.
            if (timerun == 535)
            {
                if (gameType == 1)
                {
                    doing1();
                }
                else if (gameType == 2)
                {
                    doing2();
                }
                else
                {
                    doing3();
                }
            }

            // Starts 246 steps after the round fills at step 535. It keeps the finger next to the
            // selected UI object and plays the select effect on arrow keys. OnStart2 and OnStart3
            // rewind timerun, so this pauses until step 781 of the next round.
            if (timerun > 780)
            {
                // Switches the finger on and starts its animation once per round; OnStart2 and
                // OnStart3 reset canShowFinger.
                if (!canShowFinger)
                {
                    canShowFinger = true;
                    Debug.Log("timerun---------------------------780");
                    rc.Get<GameObject>("Finger").SetActive(true);
                    rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }

                // Re-read every step, so whenever the UI selection changes, the finger moves with
                // it at offset (50, -50).
                rc.Get<GameObject>("Finger").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition + new Vector3(50, -50, 0);

                // Arrow keys only trigger the select sound effect here.
                if (UnityEngine.Input.GetKeyDown(KeyCode.UpArrow) || UnityEngine.Input.GetKeyDown(KeyCode.DownArrow) || UnityEngine.Input.GetKeyDown(KeyCode.RightArrow) || UnityEngine.Input.GetKeyDown(KeyCode.LeftArrow))//选择音效
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("effectselect", false);
                }
            }

            // Feedback for the last accepted click, 30 steps after it. It restarts the clicked
            // window's looping 'yan1' on track 0, then plays the character's track 9 animation and
            // voice and effect clips chosen by row and result. Finally it queues the looping
            // 'daiji'.
            if (timeover > 0)
            {
                timeover--;
                if (timeover == 0)
                {
                    GameObject yan1 = rc.Get<GameObject>("xiaofangyuan").transform.Find("spine").gameObject;

                    SkeletonGraphic yan1GC = yan1.GetComponent<SkeletonGraphic>();


                    // Window object names are 1-based, so curindex 0 maps to chuang1.
                    GameObject yan1_2 = rc.Get<GameObject>("chuang" + (curindex + 1)).transform.Find("yan1_spine").gameObject;

                    SkeletonGraphic yan1GC_2 = yan1_2.GetComponent<SkeletonGraphic>();
                    yan1GC_2.AnimationState.SetAnimation(0, "yan1", true);

                    // Indices 0–2 use 'shang' and 'shangshibai', and 3–5 use 'xia' and
                    // 'xiashibai'. Apart from those names, the two branches are the same.
                    if (curindex < 3)
                    {
                        Debug.Log("curindex: " + curindex);

                        if (isTrueOrFalse == 1) 
                        {
                            Debug.Log("curindex : " + curindex + "  isTrueOrFalse: " + isTrueOrFalse);
                            // Starts the 100-step wait that later reopens input and clears this
                            // window's huo_spine. Input stays closed until then.
                            xinietie = 100;
                            // With int bounds, Range excludes the upper bound. Hits pick
                            // SoundCurrect1–SoundCurrect11 and misses pick
                            // SoundError1–SoundError5.
                            int randomSound = UnityEngine.Random.Range(1, 12);//随机语音
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + randomSound, false);

                            // Range(1, 2) always yields 1, so the effect clip is always
                            // EffectCurrect1 here and EffectError1 on a miss.
                            int randomEffect = UnityEngine.Random.Range(1, 2);//随机效果
                            SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + randomEffect, false);
                            yan1GC.AnimationState.SetAnimation(9, "shang", false);
                            // Lets OnRightAnimComplete stop the water-gun clip played next when a
                            // track 9 entry completes.
                            yan1GC.AnimationState.Complete += OnRightAnimComplete;
                            SingletonMono<SoundMgr>.Instance.PlayClip("T6L5WaterGun", false);
                        }
                        else
                        {
                            Debug.Log("curindex : " + curindex + "  isTrueOrFalse: " + isTrueOrFalse);
                            int randomSound = UnityEngine.Random.Range(1, 6);//随机语音
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + randomSound, false);

                            int randomEffect = UnityEngine.Random.Range(1, 2);//随机效果
                            SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + randomEffect, false);
                            yan1GC.AnimationState.SetAnimation(9, "shangshibai", false);
                            // A miss reopens input as soon as its feedback starts, without waiting
                            // on xinietie.
                            isCanEnter = 1;

                            // In PK mode this ends the game as a loss 1.5 s later. Otherwise the
                            // coroutine does nothing and the player may try again.
                            StartCoroutine(DelayQuiteGamePK());
                        }
                    }
                    else
                    {
                        Debug.Log("curindex: " + curindex);
                        if (isTrueOrFalse == 1)
                        {
                            Debug.Log("curindex : " + curindex + "  isTrueOrFalse: " + isTrueOrFalse);
                            // Same 100-step wait as in the upper-row branch.
                            xinietie = 100;
                            int randomSound = UnityEngine.Random.Range(1, 12);//随机语音
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + randomSound, false);

                            int randomEffect = UnityEngine.Random.Range(1, 2);//随机效果
                            SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + randomEffect, false);

                            // 'xia' replaces 'shang' for windows 4–6; the rest of the hit feedback
                            // is the same.
                            yan1GC.AnimationState.SetAnimation(9, "xia", false);
                            yan1GC.AnimationState.Complete += OnRightAnimComplete;
                            SingletonMono<SoundMgr>.Instance.PlayClip("T6L5WaterGun", false);
                        }
                        else 
                        {
                            Debug.Log("curindex : " + curindex + "  isTrueOrFalse: " + isTrueOrFalse);
                            int randomSound = UnityEngine.Random.Range(1, 6);//随机语音
                            SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + randomSound, false);

                            int randomEffect = UnityEngine.Random.Range(1, 2);//随机效果
                            SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + randomEffect, false);
                            yan1GC.AnimationState.SetAnimation(9, "xiashibai", false);
                            // As with the upper row, a miss reopens input straight away.
                            isCanEnter = 1;

                            StartCoroutine(DelayQuiteGamePK());
                        }
                    }

                    // Queued on track 9 behind the hit or miss animation with a 1.5 s delay
                    // argument, and set to loop.
                    yan1GC.AnimationState.AddAnimation(9, "daiji", true, 1.5f);
                }
            }

            // Armed only by a hit, so a miss never reaches the shrink-and-hide step below.
            if (xinietie > 0)
            {
                xinietie--;
                if (xinietie == 0)
                {
                    // Also runs after a round's final hit, but there the finished-round check in
                    // the handlers keeps rejecting clicks.
                    isCanEnter = 1;

                    // Shrinks the clicked window's yan1_spine to half scale over 1 s. Nothing in
                    // the next doingN resets this scale.
                    rc.Get<GameObject>("chuang" + (curindex + 1)).transform.Find("yan1_spine").gameObject.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 1f);
                    rc.Get<GameObject>("chuang" + (curindex + 1)).transform.Find("huo_spine").gameObject.SetActive(false);
                }
            }

            // Round end, 200 steps after CheckAnswer saw the last needed hit. The chuanghu panel
            // slides to x = -2000 over 1 s, OutBtn becomes usable and selected, and a 1 s nextTime
            // countdown starts.
            if (timeout > 0)
            {
                timeout--;
                if (timeout == 0)
                {
                    Tweener tween = rc.Get<GameObject>("chuanghu").transform.DOLocalMove(new Vector3(-2000, 0, 0), 1f);
                    rc.Get<GameObject>("OutBtn").GetComponent<Button>().interactable = true;
                    rc.Get<GameObject>("OutBtn").GetComponent<Button>().Select();

                    nextTime = 1;
                    Debug.Log("答题结束");
                }
            }

            if (nextTime > 0)
            {
                // Fires only once per countdown, because nextTime stays at or below 0 until the
                // timeout branch sets it again.
                nextTime -= Time.deltaTime;
                if (nextTime <= 0)
                {
                    // pk逻辑
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        // In PK mode a completed round reports a win, whichever round it was.
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }
                    else
                    {
                        // Outside PK mode the rounds chain 1 → 2 → 3. OnStart2 and OnStart3 rewind
                        // timerun, so doing2 or doing3 follows five steps later.
                        if (gameType == 1)
                        {
                            Debug.Log("Will Enter OnStart2");
                            OnStart2();
                        }
                        else if (gameType == 2)
                        {
                            Debug.Log("Will Enter OnStart3");
                            OnStart3();
                        }
                        else if (gameType == 3)
                        {
                            if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
                            {
                                // After round 3 the result is sent through GameOverSendScore;
                                // gameType stays 3, so no further round starts.
                                GameOverSendScore();
                            }
                        }
                    }
                }
            }
            // Accumulates unpaused time only, since paused steps return at the top.
            timerCount += Time.deltaTime;
        }

        /// <summary>
        /// Complete is raised for entries on any track. Only track 9, which holds 'shang'/'xia' and
        /// the queued 'daiji', stops the water-gun clip.
        /// </summary>
        private void OnRightAnimComplete(TrackEntry trackEntry)
        {
            if (trackEntry.trackIndex == 9)
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T6L5WaterGun");
            }
        }

        /// <summary>
        /// Resets the board for round 1. It selects button1, disables OutBtn, hides all 36 shape
        /// objects (six per window), marks every slot -1 and closes input. Setting timerun to 530
        /// makes FixedUpdate call doing1 at step 535.
        /// </summary>
        public void OnStart1()
        {
            Debug.Log("答题开始");
            button1.GetComponent<Button>().Select();
            rc.Get<GameObject>("OutBtn").GetComponent<Button>().interactable = false;
            Debug.Log("OnStart1");
            gameType = 1;

            #region 隐藏所有形状
            // Outer loop walks windows chuang1–chuang6 and the inner loop walks shape names, so no
            // shape from an earlier round stays visible.
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    rc.Get<GameObject>("chuang" + (i + 1)).transform.Find(allname[j]).gameObject.SetActive(false);
                }
            }
            #endregion

            // Every slot starts at -1, so every window counts as a miss until doingN marks its
            // targets with 1.
            answer = new int[] { -1, -1, -1, -1, -1, -1 };
            timerun = 530;
            runcount = 2;
            isCanEnter = 0;
        }

        /// <summary>
        /// Fills round 1. It picks one target window, shows the shape with the same index there and
        /// a different shape in every other window, and starts the prompt for that shape with its
        /// 12 s replay coroutine. It then brings the chuanghu panel in and starts the looping yan1
        /// and huo animations in all six windows.
        /// </summary>
        public void doing1()
        {
            if (gameType != 1) //第一关
            {
                return;
            }
            Debug.Log("doing1");
            // Input opens before the panel's 1 s slide-in has finished.
            isCanEnter = 1;
            // Placed off to the right at x = 2000, so the tween below slides it in to 0 over 1 s.
            rc.Get<GameObject>("chuanghu").transform.localPosition = new Vector3(2000, 0, 0);

            //火苗呼啸
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L5Fir", true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L5Plice", true);

            // In round 1 the window index and the shape index are the same. For example, 4 marks
            // answer[4], shows zhengfangxing in chuang5 and plays prompt suffix 4.
            int randomAll = UnityEngine.Random.Range(0, 6);//预设随机数

            answer[randomAll] = 1;//预设答案

            rc.Get<GameObject>("chuang" + (randomAll + 1)).transform.Find(allname[randomAll]).gameObject.SetActive(true);

            rc.Get<GameObject>("chuanghu").SetActive(true);
            Tweener tween = rc.Get<GameObject>("chuanghu").transform.DOLocalMove(new Vector3(0, 0, 0), 1f);

            //语音 预设
            loopPlaySound = "PrimaryIntroduceT6L5_" + soundallname[randomAll];
            // The prompt clip name is built from soundallname[randomAll] and kept in
            // loopPlaySound, so DelayLoopSound can replay it and the click handlers can stop it.
            SingletonMono<SoundMgr>.Instance.PlayClip(loopPlaySound, false);
            // Started by name, in round 1 only. The coroutine keeps running into rounds 2 and 3,
            // where doing2 and doing3 put their own prompts into loopPlaySound.
            StartCoroutine("DelayLoopSound");//循环播放延时

            #region 预设
            for (int i = 0; i < answer.Length; i++)
            {
                if (answer[i] == 1)
                {
                    Debug.Log("doing1: 预设答案: " + i + "   " + answer[i]);
                }
            }
            #region 
            // Every window except the target gets exactly one random shape.
            for (int i = 0; i < 6; i++)
            {
                if (randomAll == i)
                {
                    continue;//如果等于预设答案则跳过
                }
                // A draw equal to the target shape moves to the next index, wrapping 5 to 0, so no
                // other window shows the target; for example, target 5 with draw 5 gives 0. Shapes
                // may repeat among the other windows, and the index after the target comes up
                // twice as often.
                int random1 = UnityEngine.Random.Range(0, 6);//随机数生成
                if (random1 == randomAll)//等于预设答案
                {
                    random1++;//+1
                    if (random1 > 5)
                    {
                        random1 = 0;//+1超过5 归0
                    }
                }

                rc.Get<GameObject>("chuang" + (i + 1)).transform.Find(allname[random1]).gameObject.SetActive(true);
            }
            #endregion
            #endregion

            // Switches every window's yan1_spine on at the start of each round.
            rc.Get<GameObject>("chuang1").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang2").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang3").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang4").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang5").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang6").transform.Find("yan1_spine").gameObject.SetActive(true);

            // The xinietie branch hides huo_spine in each window hit in an earlier round, so every
            // round turns all six back on here.
            rc.Get<GameObject>("chuang1").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang2").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang3").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang4").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang5").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang6").transform.Find("huo_spine").gameObject.SetActive(true);

            GameObject yanSpine1 = rc.Get<GameObject>("chuang1").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine2 = rc.Get<GameObject>("chuang2").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine3 = rc.Get<GameObject>("chuang3").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine4 = rc.Get<GameObject>("chuang4").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine5 = rc.Get<GameObject>("chuang5").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine6 = rc.Get<GameObject>("chuang6").transform.Find("yan1_spine").gameObject;

            SkeletonGraphic yanGC1 = yanSpine1.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC2 = yanSpine2.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC3 = yanSpine3.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC4 = yanSpine4.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC5 = yanSpine5.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC6 = yanSpine6.GetComponent<SkeletonGraphic>();



            // Track 0 loops 'yan1' on each window's yan1_spine.
            yanGC1.AnimationState.SetAnimation(0, "yan1", true);
            yanGC2.AnimationState.SetAnimation(0, "yan1", true);
            yanGC3.AnimationState.SetAnimation(0, "yan1", true);
            yanGC4.AnimationState.SetAnimation(0, "yan1", true);
            yanGC5.AnimationState.SetAnimation(0, "yan1", true);
            yanGC6.AnimationState.SetAnimation(0, "yan1", true);

            GameObject huoSpine1 = rc.Get<GameObject>("chuang1").transform.Find("huo_spine").gameObject;
            GameObject huoSpine2 = rc.Get<GameObject>("chuang2").transform.Find("huo_spine").gameObject;
            GameObject huoSpine3 = rc.Get<GameObject>("chuang3").transform.Find("huo_spine").gameObject;
            GameObject huoSpine4 = rc.Get<GameObject>("chuang4").transform.Find("huo_spine").gameObject;
            GameObject huoSpine5 = rc.Get<GameObject>("chuang5").transform.Find("huo_spine").gameObject;
            GameObject huoSpine6 = rc.Get<GameObject>("chuang6").transform.Find("huo_spine").gameObject;

            SkeletonGraphic huoGC1 = huoSpine1.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC2 = huoSpine2.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC3 = huoSpine3.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC4 = huoSpine4.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC5 = huoSpine5.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC6 = huoSpine6.GetComponent<SkeletonGraphic>();

            // Track 0 loops 'huo' on each window's huo_spine.
            huoGC1.AnimationState.SetAnimation(0, "huo", true);
            huoGC2.AnimationState.SetAnimation(0, "huo", true);
            huoGC3.AnimationState.SetAnimation(0, "huo", true);
            huoGC4.AnimationState.SetAnimation(0, "huo", true);
            huoGC5.AnimationState.SetAnimation(0, "huo", true);
            huoGC6.AnimationState.SetAnimation(0, "huo", true);


        }

        /// <summary>
        /// Replays the current prompt every 12 s of scaled time if it is not already playing. The
        /// loop never ends, and this class has no call that stops it, so it simply follows whatever
        /// loopPlaySound holds.
        /// </summary>
        IEnumerator DelayLoopSound()
        {
            while (true)//循环
            {
                yield return new WaitForSeconds(12);

                // A null name, as after CheckAnswer or at the start of doing3, skips this cycle;
                // the 12 s wait then follows as usual.
                if (loopPlaySound == null)
                {
                    yield return null;
                }
                else 
                {
                    // Checks isPlaying first, so a prompt still sounding is not restarted.
                    if (!SingletonMono<SoundMgr>.Instance.isPlaying(loopPlaySound))
                    {
                        SingletonMono<SoundMgr>.Instance.PlayClip(loopPlaySound, false);
                    }
                }
            }
        }
        /// <summary>
        /// Like OnStart1 but for round 2. It also clears canShowFinger, so the finger hint is
        /// re-triggered once timerun passes 780 again. FixedUpdate's nextTime branch calls it after
        /// round 1 ends outside PK mode.
        /// </summary>
        public void OnStart2()
        {
            canShowFinger = false;
            Debug.Log("答题开始");
            button1.GetComponent<Button>().Select();
            rc.Get<GameObject>("OutBtn").GetComponent<Button>().interactable = false;
            Debug.Log("OnStart2");
            gameType = 2;
            #region 隐藏所有形状
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    rc.Get<GameObject>("chuang" + (i + 1)).transform.Find(allname[j]).gameObject.SetActive(false);
                }
            }
            #endregion

            answer = new int[] { -1, -1, -1, -1, -1, -1 };
            timerun = 530;
            runcount = 2;
            isCanEnter = 0;
        }

        /// <summary>
        /// Fills round 2. One random shape is both the prompt and the shape shown in two distinct
        /// target windows. The other four windows get random shapes other than that one.
        /// </summary>
        public void doing2()
        {
            if (gameType != 2) //第二关
            {
                return;
            }
            Debug.Log("doing2");
            rc.Get<GameObject>("chuanghu").transform.localPosition = new Vector3(2000, 0, 0);
            // As in doing1, input opens before the panel has slid in.
            isCanEnter = 1;
            //火苗呼啸
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L5Fir", true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L5Plice", true);

            // Unlike round 1, the prompt shape is drawn separately from the target windows. For
            // example, videoindex 2 plays suffix 5 and shows linxing in both targets.
            int videoindex = UnityEngine.Random.Range(0, 6);
            loopPlaySound = "PrimaryIntroduceT6L5_" + soundallname[videoindex];
            SingletonMono<SoundMgr>.Instance.PlayClip(loopPlaySound, false);

            int randomAll = UnityEngine.Random.Range(0, 6);//预设随机数
            answer[randomAll] = 1;//预设答案

            // Moving a clash up by one, wrapping 5 to 0, keeps the two targets distinct; for
            // example, 3 and 3 become 3 and 4.
            int randomAll2 = UnityEngine.Random.Range(0, 6);//预设随机数2
            if (randomAll2 == randomAll)//等于预设答案
            {
                randomAll2++;//+1
                if (randomAll2 > 5)
                {
                    randomAll2 = 0;//+1超过5 归0
                }
            }
            answer[randomAll2] = 1;//预设答案
            // Both target windows show allname[videoindex].
            rc.Get<GameObject>("chuang" + (randomAll2 + 1)).transform.Find(allname[videoindex]).gameObject.SetActive(true);
            rc.Get<GameObject>("chuang" + (randomAll + 1)).transform.Find(allname[videoindex]).gameObject.SetActive(true);
            for (int i = 0; i < 6; i++)
            {
                if (randomAll2 == i || randomAll == i)
                {
                    continue;//如果等于预设答案则跳过
                }
                int random1 = UnityEngine.Random.Range(0, 6);//随机数生成
                // Other windows are compared with videoindex, the prompt shape, rather than with a
                // window index as in round 1.
                if (random1 == videoindex)//等于预设答案
                {
                    random1++;//+1
                    if (random1 > 5)
                    {
                        random1 = 0;//+1超过5 归0
                    }
                }

                rc.Get<GameObject>("chuang" + (i + 1)).transform.Find(allname[random1]).gameObject.SetActive(true);
            }
            #region 预设
            for (int i = 0; i < answer.Length; i++)
            {
                if (answer[i] == 1)
                {
                    Debug.Log("doing2: 预设答案: " + i + "   " + answer[i]);
                }
            }
            #endregion

            // The panel is shown and slides from x = 2000 to 0 over 1 s, as in doing1.
            rc.Get<GameObject>("chuanghu").SetActive(true);
            Tweener tween = rc.Get<GameObject>("chuanghu").transform.DOLocalMove(new Vector3(0, 0, 0), 1f);

            rc.Get<GameObject>("chuang1").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang2").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang3").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang4").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang5").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang6").transform.Find("yan1_spine").gameObject.SetActive(true);

            rc.Get<GameObject>("chuang1").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang2").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang3").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang4").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang5").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang6").transform.Find("huo_spine").gameObject.SetActive(true);

            GameObject yanSpine1 = rc.Get<GameObject>("chuang1").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine2 = rc.Get<GameObject>("chuang2").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine3 = rc.Get<GameObject>("chuang3").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine4 = rc.Get<GameObject>("chuang4").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine5 = rc.Get<GameObject>("chuang5").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine6 = rc.Get<GameObject>("chuang6").transform.Find("yan1_spine").gameObject;

            SkeletonGraphic yanGC1 = yanSpine1.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC2 = yanSpine2.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC3 = yanSpine3.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC4 = yanSpine4.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC5 = yanSpine5.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC6 = yanSpine6.GetComponent<SkeletonGraphic>();



            yanGC1.AnimationState.SetAnimation(0, "yan1", true);
            yanGC2.AnimationState.SetAnimation(0, "yan1", true);
            yanGC3.AnimationState.SetAnimation(0, "yan1", true);
            yanGC4.AnimationState.SetAnimation(0, "yan1", true);
            yanGC5.AnimationState.SetAnimation(0, "yan1", true);
            yanGC6.AnimationState.SetAnimation(0, "yan1", true);

            GameObject huoSpine1 = rc.Get<GameObject>("chuang1").transform.Find("huo_spine").gameObject;
            GameObject huoSpine2 = rc.Get<GameObject>("chuang2").transform.Find("huo_spine").gameObject;
            GameObject huoSpine3 = rc.Get<GameObject>("chuang3").transform.Find("huo_spine").gameObject;
            GameObject huoSpine4 = rc.Get<GameObject>("chuang4").transform.Find("huo_spine").gameObject;
            GameObject huoSpine5 = rc.Get<GameObject>("chuang5").transform.Find("huo_spine").gameObject;
            GameObject huoSpine6 = rc.Get<GameObject>("chuang6").transform.Find("huo_spine").gameObject;

            SkeletonGraphic huoGC1 = huoSpine1.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC2 = huoSpine2.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC3 = huoSpine3.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC4 = huoSpine4.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC5 = huoSpine5.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC6 = huoSpine6.GetComponent<SkeletonGraphic>();



            huoGC1.AnimationState.SetAnimation(0, "huo", true);
            huoGC2.AnimationState.SetAnimation(0, "huo", true);
            huoGC3.AnimationState.SetAnimation(0, "huo", true);
            huoGC4.AnimationState.SetAnimation(0, "huo", true);
            huoGC5.AnimationState.SetAnimation(0, "huo", true);
            huoGC6.AnimationState.SetAnimation(0, "huo", true);



        }
        /// <summary>
        /// Same as OnStart2 but for round 3. FixedUpdate calls it when round 2 ends outside PK
        /// mode.
        /// </summary>
        public void OnStart3()
        {
            canShowFinger = false;
            Debug.Log("答题开始");
            button1.GetComponent<Button>().Select();
            rc.Get<GameObject>("OutBtn").GetComponent<Button>().interactable = false;
            Debug.Log("OnStart3");
            // After this round finishes, the nextTime branch sends the score instead of starting
            // another round.
            gameType = 3;
            #region 隐藏所有形状
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    rc.Get<GameObject>("chuang" + (i + 1)).transform.Find(allname[j]).gameObject.SetActive(false);
                }
            }
            #endregion

            answer = new int[] { -1, -1, -1, -1, -1, -1 };
            timerun = 530;
            runcount = 2;
            isCanEnter = 0;
        }

        /// <summary>
        /// Same layout and rules as doing2, for round 3. CheckAnswer also ends this round at two
        /// hits.
        /// </summary>
        public void doing3()
        {
            // Cleared before the gameType guard, so even a call that returns early leaves
            // DelayLoopSound no prompt to replay.
            loopPlaySound = null;
            Debug.Log("doing3");
            if (gameType != 3) //第三关
            {
                return;
            }
            rc.Get<GameObject>("chuanghu").transform.localPosition = new Vector3(2000, 0, 0);
            isCanEnter = 1;
            //火苗呼啸
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L5Fir", true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L5Plice", true);

            int videoindex = UnityEngine.Random.Range(0, 6);
            loopPlaySound = "PrimaryIntroduceT6L5_" + soundallname[videoindex];
            SingletonMono<SoundMgr>.Instance.PlayClip(loopPlaySound, false);

            int randomAll = UnityEngine.Random.Range(0, 6);//预设随机数
            answer[randomAll] = 1;//预设答案

            // Same distinct-pair rule as doing2; the first target at 5 with a clash gives 5 and 0.
            int randomAll2 = UnityEngine.Random.Range(0, 6);//预设随机数2
            if (randomAll2 == randomAll)//等于预设答案
            {
                randomAll2++;//+1
                if (randomAll2 > 5)
                {
                    randomAll2 = 0;//+1超过5 归0
                }
            }
            answer[randomAll2] = 1;//预设答案
            rc.Get<GameObject>("chuang" + (randomAll2 + 1)).transform.Find(allname[videoindex]).gameObject.SetActive(true);
            rc.Get<GameObject>("chuang" + (randomAll + 1)).transform.Find(allname[videoindex]).gameObject.SetActive(true);
            for (int i = 0; i < 6; i++)
            {
                if (randomAll2 == i || randomAll == i)
                {
                    continue;//如果等于预设答案则跳过
                }
                int random1 = UnityEngine.Random.Range(0, 6);//随机数生成
                // As in doing2, other windows never show the prompt shape.
                if (random1 == videoindex)//等于预设答案
                {
                    random1++;//+1
                    if (random1 > 5)
                    {
                        random1 = 0;//+1超过5 归0
                    }
                }

                rc.Get<GameObject>("chuang" + (i + 1)).transform.Find(allname[random1]).gameObject.SetActive(true);
            }
            #region 预设
            for (int i = 0; i < answer.Length; i++)
            {
                if (answer[i] == 1)
                {
                    Debug.Log("doing3: 预设答案: " + i + "   " + answer[i]);
                }
            }
            #endregion

            rc.Get<GameObject>("chuanghu").SetActive(true);
            Tweener tween = rc.Get<GameObject>("chuanghu").transform.DOLocalMove(new Vector3(0, 0, 0), 1f);

            rc.Get<GameObject>("chuang1").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang2").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang3").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang4").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang5").transform.Find("yan1_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang6").transform.Find("yan1_spine").gameObject.SetActive(true);

            rc.Get<GameObject>("chuang1").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang2").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang3").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang4").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang5").transform.Find("huo_spine").gameObject.SetActive(true);
            rc.Get<GameObject>("chuang6").transform.Find("huo_spine").gameObject.SetActive(true);

            GameObject yanSpine1 = rc.Get<GameObject>("chuang1").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine2 = rc.Get<GameObject>("chuang2").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine3 = rc.Get<GameObject>("chuang3").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine4 = rc.Get<GameObject>("chuang4").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine5 = rc.Get<GameObject>("chuang5").transform.Find("yan1_spine").gameObject;
            GameObject yanSpine6 = rc.Get<GameObject>("chuang6").transform.Find("yan1_spine").gameObject;

            SkeletonGraphic yanGC1 = yanSpine1.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC2 = yanSpine2.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC3 = yanSpine3.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC4 = yanSpine4.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC5 = yanSpine5.GetComponent<SkeletonGraphic>();
            SkeletonGraphic yanGC6 = yanSpine6.GetComponent<SkeletonGraphic>();



            yanGC1.AnimationState.SetAnimation(0, "yan1", true);
            yanGC2.AnimationState.SetAnimation(0, "yan1", true);
            yanGC3.AnimationState.SetAnimation(0, "yan1", true);
            yanGC4.AnimationState.SetAnimation(0, "yan1", true);
            yanGC5.AnimationState.SetAnimation(0, "yan1", true);
            yanGC6.AnimationState.SetAnimation(0, "yan1", true);

            GameObject huoSpine1 = rc.Get<GameObject>("chuang1").transform.Find("huo_spine").gameObject;
            GameObject huoSpine2 = rc.Get<GameObject>("chuang2").transform.Find("huo_spine").gameObject;
            GameObject huoSpine3 = rc.Get<GameObject>("chuang3").transform.Find("huo_spine").gameObject;
            GameObject huoSpine4 = rc.Get<GameObject>("chuang4").transform.Find("huo_spine").gameObject;
            GameObject huoSpine5 = rc.Get<GameObject>("chuang5").transform.Find("huo_spine").gameObject;
            GameObject huoSpine6 = rc.Get<GameObject>("chuang6").transform.Find("huo_spine").gameObject;

            SkeletonGraphic huoGC1 = huoSpine1.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC2 = huoSpine2.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC3 = huoSpine3.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC4 = huoSpine4.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC5 = huoSpine5.GetComponent<SkeletonGraphic>();
            SkeletonGraphic huoGC6 = huoSpine6.GetComponent<SkeletonGraphic>();



            huoGC1.AnimationState.SetAnimation(0, "huo", true);
            huoGC2.AnimationState.SetAnimation(0, "huo", true);
            huoGC3.AnimationState.SetAnimation(0, "huo", true);
            huoGC4.AnimationState.SetAnimation(0, "huo", true);
            huoGC5.AnimationState.SetAnimation(0, "huo", true);
            huoGC6.AnimationState.SetAnimation(0, "huo", true);

        }
        /// <summary>
        /// 检测答案
        /// </summary>
        public bool cheak()
        {
            // Returns true when none of slots 0–3 holds a target (1) or a hit (2), meaning each is
            // 0 or -1. Slots 4 and 5 are not examined.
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
        /// 检查答案
        /// </summary>
        public void CheckAnswer()
        {
            // Called by a click handler right after it changes a slot to 2. It counts slots equal
            // to 2. When the count matches the round's target count (1 in round 1, 2 in rounds 2
            // and 3), it starts the 200-step timeout and stops and clears the prompt, which ends
            // DelayLoopSound's replays.
            if (gameType == 1)
            {
                int num = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        Debug.Log("答案： " + i + "  " + answer[i]);
                        num += 1;
                    }
                }
                // An exact match is enough because the click guards reject every click once the
                // count is reached, so the count cannot pass it.
                if (num == 1)
                {
                    timeout = 200;
                    // Stopped before being set to null, so the clip name is still available to
                    // StopClip.
                    SingletonMono<SoundMgr>.Instance.StopClip(loopPlaySound);
                    loopPlaySound = null;
                }
            }
            else if (gameType == 2)
            {
                int num = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        Debug.Log("答案： " + i + "  " + answer[i]);
                        num += 1;
                    }
                }
                if (num == 2)
                {
                    timeout = 200;
                    SingletonMono<SoundMgr>.Instance.StopClip(loopPlaySound);
                    loopPlaySound = null;
                }
            }
            else if (gameType == 3)
            {
                int num = 0;
                for (int i = 0; i < answer.Length; i++)
                {
                    if (answer[i] == 2)
                    {
                        Debug.Log("答案： " + i + "  " + answer[i]);
                        num += 1;
                    }
                }
                // Same threshold as round 2.
                if (num == 2)
                {
                    timeout = 200;
                    SingletonMono<SoundMgr>.Instance.StopClip(loopPlaySound);
                    loopPlaySound = null;
                }
            }
        }

        /// <summary>
        /// 延迟退出pk游戏，播放音效
        /// </summary>
        IEnumerator DelayQuiteGamePK()
        {
            // Scaled-time wait that lets the miss feedback play first.
            yield return new WaitForSeconds(1.5f);
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                // Stops every clip, including the looping ambient clips started by doingN, before
                // reporting a loss to PkQuestionMgr.
                SingletonMono<SoundMgr>.Instance.StopAllClip();
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }
    }
}
