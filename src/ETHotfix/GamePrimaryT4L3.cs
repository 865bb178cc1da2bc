/*
 * Runs a three-round game in which the player moves focus over four buttons and clicks the option
 * that should come next; each click compares the name on that button (imageName3, one row per
 * round and one column per button) with the next expected name (imageName2, column runcount).
 * FixedUpdate drives it all from the fixed-step counter timerun: at 200 it starts the round chosen
 * by gameType, at 600 it shows the pointer and enables the buttons, and at 700 it opens the input
 * gate isCanEnter. After that it counts down moveTime, timeover and nextTime to play feedback and
 * move on. A correct click calls OnOpen1 or OnOpen2, which fly a copy of the option to a target
 * marker so that OnMoveEndPoint can reveal the placed piece; a wrong click flies it to the same
 * marker, where OnWrongCompleted bursts it. Outside PK mode the rounds go 1, 2, 3 and then
 * GameOverSendScore; in PK mode one round runs and its result goes to PkQuestionMgr as Win or
 * Lose.
 */
using DG.Tweening;
using ETModel;
using UnityEngine;
using UnityEngine.UI;
using System;
using LitJson;
using Spine.Unity;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;


namespace ETHotfix
{
    /// <summary>
    /// Uses inherited members GetPause, RegisterGetPauseEvent, isTips, currectCount, errorCount,
    /// timerCount and GameOverSendScore, and looks up every scene object by name through a
    /// ReferenceCollector, so those names must exist on the prefab.
    /// </summary>
    public class GamePrimaryT4L3 : GameBasePanel
    {
        /// <summary>
        /// Current round, 1 to 3. Every table lookup uses gameType - 1 as the row, so any value
        /// outside 1..3, including one returned by GetPkGameIndex, would index past the three rows.
        /// </summary>
        public int gameType = 1;
        /// <summary>
        /// Filled from Button_1 to Button_4 in Start; their order matches the columns of imageName3
        /// and the index the click handlers pass to OnOpen1 and OnOpen2.
        /// </summary>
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

        /// <summary>
        /// Name lookup for nearly every scene object; it is assigned in Start, and every rc.Get
        /// call depends on that having happened.
        /// </summary>
        private ReferenceCollector rc;

        /// <summary>
        /// Counts fixed steps and is compared with 200, 500, 600 and 700 in FixedUpdate. Each
        /// OnStart method pushes it to 400, so every round reaches OnDoing 200 steps after it
        /// starts.
        /// </summary>
        public int timerun;
        /// <summary>
        /// Correct picks so far in this round. It is also the imageName2 column of the next
        /// expected name, and after a correct pick it chooses which OnOpen method runs.
        /// </summary>
        public int runcount;
        public int timeout;
        public int timesha;
        public int buttemout;
        /// <summary>
        /// Fixed steps left before wrong-answer feedback ends; a wrong click sets it to 30, and
        /// when it reaches 0 input reopens.
        /// </summary>
        public int timeover;
        /// <summary>
        /// Input gate: 0 makes every click handler return at once. Any other value lets a single
        /// click through, because each handler resets it to 0 before acting.
        /// </summary>
        public int isCanEnter;
        /// <summary>
        /// Index 0 to 3 of the last clicked button; the timeover branch uses it to find the flown
        /// option that should play its vanishing animation.
        /// </summary>
        public int curIndex;

        public float xiaoshi;
        /// <summary>
        /// Seconds until the finished round is cleared and the next one starts; set to 2 when the
        /// praise after the last correct pick plays.
        /// </summary>
        public float nextTime;
        /// <summary>
        /// Seconds from a correct click until the praise sounds; set to 1 and counted down only
        /// once timerun is past 600.
        /// </summary>
        public float moveTime;
        /// <summary>
        /// Curtain object: FadeMengBanAnim fades its own Image, and MengKaiChangAnim slides its
        /// children named 0 to 3.
        /// </summary>
        public GameObject mengban;
        /// <summary>
        /// Both hold Image_1's local position as captured in Start, before any flight moves it.
        /// </summary>
        public Vector3 imagePos1;
        public Vector3 imagePos2;

        /// <summary>
        /// Target marker of the current correct flight; OnMoveEndPoint places the bombWin effect
        /// here.
        /// </summary>
        private Vector3 endPosWin;
        /// <summary>
        /// Correct flights started in rounds 2 and 3. OnStart2 and OnStart3 reset it, and
        /// OnMoveEndPoint reads it to tell the first placed piece (1) from the second (2).
        /// </summary>
        private int gameTypeCount;

        /// <summary>
        /// Every option child name that can appear under Image_1 and Image_2; OnCloseAll walks all
        /// six of them.
        /// </summary>
        public string[] imageName4 = { "baiqiu", "ziqiu", "hongqiu", "fenqiu", "hongcaidai", "huangcaidai" };
        /// <summary>
        /// Read only by OnDoDuiCuo, which uses row 0 at column runcount - 1.
        /// </summary>
        public string[,] imageName = new string[3, 4] {
        { string.Empty, "tumeimei", "yali", string.Empty },
        { "hutao", "xiongguo", "shushu", string.Empty},
        { "tumeimei", "xiongguo", "hutao", "yali"}
    };
        /// <summary>
        /// Expected pick order, with row gameType - 1 and column runcount. Round 1 expects hongqiu;
        /// round 2 expects baiqiu then ziqiu; round 3 expects hongcaidai then huangcaidai.
        /// </summary>
        public string[,] imageName2 = new string[3, 4] {
        { "hongqiu", string.Empty, string.Empty, string.Empty },
        { "baiqiu", "ziqiu", string.Empty, string.Empty},
        { "hongcaidai", "huangcaidai", string.Empty, string.Empty}
    };
        /// <summary>
        /// Option shown on each button, with row gameType - 1 and column equal to the button index.
        /// Tracing round 2: baiqiu and ziqiu sit in columns 0 and 2, so Button_1 then Button_3 is
        /// the winning order.
        /// </summary>
        public string[,] imageName3 = new string[3, 4] {
        { "hongqiu", "fenqiu", "ziqiu", string.Empty },
        { "baiqiu", "fenqiu", "ziqiu", string.Empty},
        { "hongcaidai", "huangcaidai", string.Empty, string.Empty}
    };

        /// <summary>
        /// Each OnStart method resets it. Its 1s sit at the button columns whose imageName3 entry
        /// appears in that round's imageName2 row; for round 2 that gives {1,0,1,0}.
        /// </summary>
        public int[] anser = new int[4] { 0, 0, 0, 0 };

        /// <summary>
        /// Slides mengban's child named whichOne to local Y end over startDuration with an elastic
        /// ease, then makes that child's Image transparent in 0.001 s. Both tweens are appended to
        /// one sequence so the fade follows the move, and SetAutoKill(false) keeps them alive after
        /// they finish. times is the loop count of each tween.
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration, float startDelay = 0, float endDelay = 4f, int times = 1)
        {
            Sequence sequence1 = DOTween.Sequence();
            Tweener imageMove1 = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration).SetEase(Ease.InOutElastic).SetLoops(times).SetAutoKill(false).SetDelay(startDelay);
            Tweener imageAlpha = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0f, 0.001f).SetEase(Ease.Linear).SetLoops(times).SetAutoKill(false).SetDelay(endDelay);
            sequence1.Append(imageMove1).Append(imageAlpha);
        }

        /// <summary>
        /// Makes the curtain's own Image transparent in 0.001 s after a 4.2 s delay.
        /// </summary>
        public void FadeMengBanAnim()
        {
            Sequence sequence1 = DOTween.Sequence();
            Tweener imageAlpha = mengban.transform.GetComponent<Image>().DOFade(0f, 0.001f).SetDelay(4.2f);
            sequence1.Append(imageAlpha);
        }

        /// <summary>
        /// Every pause sets it, and it is cleared when a resume shows the pointer again.
        /// </summary>
        private bool hidenState;
        /// <summary>
        /// Pause callback. true hides the Finger pointer and records that; false shows it again
        /// only when a pause set hidenState and the pointer is still inactive, then restarts its
        /// Animator through isPlay.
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
                if (hidenState && !rc.Get<GameObject>("Finger").activeSelf)
                {
                    hidenState = false;
                    rc.Get<GameObject>("Finger").SetActive(true);
                    rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }
        }

        /// <summary>
        /// Runs once before the game clock starts. It starts the curtain tweens, resets the
        /// counters, looks up rc and the buttons, and attaches the four click handlers. gameType is
        /// set last, which works because the handlers read it only when clicked.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();

            //游戏暂停隐藏
            RegisterGetPauseEvent(HideFinger);
            FadeMengBanAnim();
            // The four panels start 0.4 s apart (startDelay 0, 0.4, 0.8, 1.2) while endDelay drops
            // by 0.4 each time (2.2 down to 1), so every pair sums to 2.2.
            MengKaiChangAnim(0, 1000f, 0, 2f, 0.5f, 0, 2.2f);
            MengKaiChangAnim(1, 1000f, 0, 2f, 0.5f, 0.4f, 1.8f);
            MengKaiChangAnim(2, 1000f, 0, 2f, 0.5f, 0.8f, 1.4f);
            MengKaiChangAnim(3, 1000f, 0, 2f, 0.5f, 1.2f, 1f);
            timerun = 0;
            runcount = 0;
            timeout = 0;
            timesha = 0;
            buttemout = 0;
            timeover = 0;
            gameType = 1;
            isCanEnter = 0;
            curIndex = 0;
            xiaoshi = 0;
            nextTime = 0;
            moveTime = 0;
            anser = new int[] { 0, 0, 0, 0};
            // rc must be set before any rc.Get call below.
            rc = transform.GetComponent<ReferenceCollector>();

            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT4L3");

            button1 = rc.Get<GameObject>("Button_1").GetComponent<Button>();
            button2 = rc.Get<GameObject>("Button_2").GetComponent<Button>();
            button3 = rc.Get<GameObject>("Button_3").GetComponent<Button>();
            button4 = rc.Get<GameObject>("Button_4").GetComponent<Button>();
            // The pointer stays hidden until OnDoing at timerun 600.
            rc.Get<GameObject>("Finger").SetActive(false);
            imagePos1 = rc.Get<GameObject>("Image_1").transform.localPosition;
            imagePos2 = rc.Get<GameObject>("Image_1").transform.localPosition;

            // Button 1 handler, index 0; the other three repeat this flow with their own index.
            // After a click passes the gate no further click is handled until FixedUpdate or a
            // timer reopens isCanEnter.
            button1.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (isCanEnter == 0)
                    return;
                isCanEnter = 0;

                SingletonMono<SoundMgr>.Instance.PlayClip("T4L3BalloonFly");

                // A pick is correct when this button's option equals the next expected name. In
                // round 1 at runcount 0, imageName3[0,0] and imageName2[0,0] are both hongqiu, so
                // this button wins.
                if (String.Compare(imageName3[gameType - 1, 0], imageName2[gameType - 1, runcount]) == 0)
                {
                    // runcount is raised first, so the first correct pick reaches OnOpen1 with
                    // runcount 1 and the second reaches OnOpen2 with runcount 2.
                    runcount++;
                    if (runcount == 1)
                    {
                        OnOpen1(0);
                    }
                    else if (runcount == 2)
                    {
                        OnOpen2(0);
                    }
                    else if (runcount == 3)
                    {
                        OnOpen3(0);
                    }
                    else if (runcount == 4)
                    {
                        OnOpen4(0);
                    }
                    // Starts the 1 s wait that FixedUpdate turns into praise and the next step.
                    moveTime = 1f;
                    curIndex = 0;
                    currectCount++;
                }
                else
                {
                    // Wrong pick. timeover (30 fixed steps) delays reopening input and the error
                    // sounds, and curIndex lets that later branch find the flown option.
                    errorCount++;
                    curIndex = 0;
                    timeover = 30;

                    // The picked option appears in Image_1 for a first-step miss or Image_2 for a
                    // second-step miss, set on the focused button. It flies to the marker a
                    // correct pick would use, where OnWrongCompleted bursts it.
                    if (runcount == 0)
                    {
                        rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.SetActive(true);
                        rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
                        // The start point is taken from the EventSystem's selected object, not
                        // from this button's own transform.
                        rc.Get<GameObject>("Image_1").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                        // First-step targets match OnOpen1: pos2 in round 1, pos1 in round 2, pos3
                        // in round 3.
                        if (gameType == 1)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                            // endPos is stored here so that OnWrongCompleted, run when the 1 s
                            // tween ends, knows where to place the burst.
                            endPos = rc.Get<GameObject>("pos2").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 2)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos1").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos1").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 3)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos3").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos3").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                    }
                    else if (runcount == 1)
                    {
                        rc.Get<GameObject>("Image_2").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.SetActive(true);
                        rc.Get<GameObject>("Image_2").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
                        rc.Get<GameObject>("Image_2").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                        // Second-step misses aim where OnOpen2 aims: pos2 in rounds 1 and 2, pos4
                        // in round 3.
                        if (gameType == 1)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos2").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 2)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos2").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 3)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos4").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos4").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                    }
                    // Plays the wrong-answer animation on the option drawn on this button.
                    rc.Get<GameObject>("Button_1").transform.Find(imageName3[gameType - 1, 0]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                    // In PK mode a miss ends the game as Lose after 1.5 s; in other modes the
                    // coroutine only waits.
                    StartCoroutine(DelayQuiteGamePK());
                }

            });

            // Same flow as button 1 with index 1. In round 3, imageName3[2,1] is huangcaidai,
            // which matches imageName2[2,1], so this is the second correct pick there.
            button2.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (isCanEnter == 0)
                    return;
                isCanEnter = 0;
                SingletonMono<SoundMgr>.Instance.PlayClip("T4L3BalloonFly");

                if (String.Compare(imageName3[gameType - 1, 1], imageName2[gameType - 1, runcount]) == 0)
                {
                    runcount++;
                    if (runcount == 1)
                    {
                        OnOpen1(1);
                    }
                    else if (runcount == 2)
                    {
                        OnOpen2(1);
                    }
                    else if (runcount == 3)
                    {
                        OnOpen3(1);
                    }
                    else if (runcount == 4)
                    {
                        OnOpen4(1);
                    }
                    moveTime = 1f;
                    curIndex = 1;
                    currectCount++;
                }
                else
                {
                    errorCount++;
                    rc.Get<GameObject>("Button_2").transform.Find(imageName3[gameType - 1, 1]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                    curIndex = 1;
                    timeover = 30;

                    if (runcount == 0)
                    {
                        rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.SetActive(true);
                        rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
                        rc.Get<GameObject>("Image_1").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                        if (gameType == 1)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos2").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 2)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos1").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos1").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 3)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos3").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos3").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                    }
                    else if (runcount == 1)
                    {
                        rc.Get<GameObject>("Image_2").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.SetActive(true);
                        rc.Get<GameObject>("Image_2").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
                        rc.Get<GameObject>("Image_2").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                        if (gameType == 1)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos2").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 2)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos2").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 3)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos4").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos4").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                    }
                    StartCoroutine(DelayQuiteGamePK());
                }
            });

            // Same flow with index 2. In round 2, imageName3[1,2] is ziqiu, which matches
            // imageName2[1,1], so this button is the second correct pick there.
            button3.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (isCanEnter == 0)
                    return;
                isCanEnter = 0;
                SingletonMono<SoundMgr>.Instance.PlayClip("T4L3BalloonFly");

                if (String.Compare(imageName3[gameType - 1, 2], imageName2[gameType - 1, runcount]) == 0)
                {
                    runcount++;
                    if (runcount == 1)
                    {
                        OnOpen1(2);
                    }
                    else if (runcount == 2)
                    {
                        OnOpen2(2);
                    }
                    else if (runcount == 3)
                    {
                        OnOpen3(2);
                    }
                    else if (runcount == 4)
                    {
                        OnOpen4(2);
                    }
                    moveTime = 1f;
                    curIndex = 2;
                    currectCount++;
                }
                else
                {
                    errorCount++;
                    rc.Get<GameObject>("Button_3").transform.Find(imageName3[gameType - 1, 2]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                    timeover = 30;
                    curIndex = 2;

                    if (runcount == 0)
                    {
                        rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.SetActive(true);
                        rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
                        rc.Get<GameObject>("Image_1").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                        if (gameType == 1)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos2").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 2)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos1").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos1").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 3)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos3").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos3").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                    }
                    else if (runcount == 1)
                    {
                        rc.Get<GameObject>("Image_2").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.SetActive(true);
                        rc.Get<GameObject>("Image_2").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
                        rc.Get<GameObject>("Image_2").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                        if (gameType == 1)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos2").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 2)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos2").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 3)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos4").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos4").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                    }
                    StartCoroutine(DelayQuiteGamePK());
                }
            });

            // Same flow as button 1 with index 3.
            button4.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (isCanEnter == 0)
                    return;
                isCanEnter = 0;
                SingletonMono<SoundMgr>.Instance.PlayClip("T4L3BalloonFly");

                if (String.Compare(imageName3[gameType - 1, 3], imageName2[gameType - 1, runcount]) == 0)
                {
                    runcount++;
                    if (runcount == 1)
                    {
                        OnOpen1(3);
                    }
                    else if (runcount == 2)
                    {
                        OnOpen2(3);
                    }
                    else if (runcount == 3)
                    {
                        OnOpen3(3);
                    }
                    else if (runcount == 4)
                    {
                        OnOpen4(3);
                    }
                    moveTime = 1f;
                    curIndex = 3;
                    currectCount++;
                }
                else
                {
                    errorCount++;
                    rc.Get<GameObject>("Button_4").transform.Find(imageName3[gameType - 1, 3]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                    curIndex = 3;
                    timeover = 30;

                    if (runcount == 0)
                    {
                        rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.SetActive(true);
                        rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
                        rc.Get<GameObject>("Image_1").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                        if (gameType == 1)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos2").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 2)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos1").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos1").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 3)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos3").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos3").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                    }
                    else if (runcount == 1)
                    {
                        rc.Get<GameObject>("Image_2").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.SetActive(true);
                        rc.Get<GameObject>("Image_2").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
                        rc.Get<GameObject>("Image_2").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
                        if (gameType == 1)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos2").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 2)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos2").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                        else if (gameType == 3)
                        {
                            Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos4").transform.localPosition, 1);
                            endPos = rc.Get<GameObject>("pos4").transform.localPosition;
                            tween.OnComplete(OnWrongCompleted);
                        }
                    }
                    StartCoroutine(DelayQuiteGamePK());
                }
            });

            // PK mode plays only the round PkQuestionMgr picks, and its value is used as gameType
            // in every table lookup.
            if(SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                gameType = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
            }
            else
            {
                gameType = 1;
            }
        }

        /// <summary>
        /// Burst position for the current wrong flight, set just before its tween starts.
        /// </summary>
        private Vector3 endPos;
        /// <summary>
        /// Tween callback for a wrong flight: plays the explosion sound and the baozha effect on
        /// Spine track 10 at endPos.
        /// </summary>
        private void OnWrongCompleted()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L3BalloonExploded");
            rc.Get<GameObject>("baozha").transform.localPosition = endPos;
            rc.Get<GameObject>("baozha").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(10, "animation", false);
        }

        /// <summary>
        /// Game clock with one pass per fixed step. While GetPause is true nothing advances,
        /// including the countdowns and timerCount.
        /// </summary>
        public void FixedUpdate()
        {
            if (GetPause())
            {
                return;
            }

            timerun++;

            // The first pass through 200 starts the round. The OnStart methods jump timerun to
            // 400, so the checks at 600 and 700 fire 200 and 300 steps later, and rounds started
            // from the nextTime branch follow the same schedule.
            if (timerun == 200)
            {
                timesha = 20;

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
                buttemout = 1200;
                // Gives keyboard navigation a starting focus on the first button.
                rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
            }

            if (timerun > 500) {
                if (null != EventSystem.current.currentSelectedGameObject)
                {
                    // After step 500 the pointer follows the focused object at an offset of (50,
                    // -50), even before OnDoing shows it.
                    rc.Get<GameObject>("Finger").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition + new Vector3(50, -50, 0);
                }
            }

            // OnDoing shows the pointer and makes the buttons interactable. In the first round
            // isCanEnter stays 0 until OnDoing1 at 700; for later rounds the nextTime branch has
            // already opened it.
            if (timerun == 600)
            {
                OnDoing();
            }

            if (timerun == 700)
            {
                OnDoing1();
            }

            if (timerun > 600)
            {
                // Arrow keys only play a cue here; the focus itself moves through Unity's UI
                // navigation.
                if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.LeftArrow) 
                    || Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.UpArrow))
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("effectselect");
                }


                // moveTime is in seconds; inside FixedUpdate, Time.deltaTime returns the fixed
                // step length.
                if (moveTime > 0)
                {
                    moveTime -= Time.deltaTime;
                    if (moveTime <= 0)
                    {
                        // Random.Range with ints excludes the upper bound, so the voice clip is
                        // numbered 1 to 11 and the effect clip is always 1.
                        SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12));
                        SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2));
                        // Round 1 needs one pick, so runcount 1 ends it with a 2 s wait. Rounds 2
                        // and 3 need two picks: runcount 1 reopens input for the second pick, and
                        // runcount 2 ends the round.
                        if (runcount == 1)
                        {
                            if (gameType == 1)
                            {
                                nextTime = 2;
                            }
                            else if (gameType == 2)
                            {
                                OnDoing2();
                                isCanEnter = 1;
                            }
                            else if (gameType == 3)
                            {
                                OnDoing2();
                                isCanEnter = 1;
                            }
                        }
                        else if (runcount == 2)
                        {
                            nextTime = 2;
                        }
                        else if (runcount == 3)
                        {
                            nextTime = 2;
                        }
                    }
                }
            }

            // timeover counts fixed steps, not seconds, and runs whatever value timerun has.
            if (timeover > 0)
            {
                timeover--;
                if (timeover == 0)
                {
                    // A miss leaves runcount unchanged, so outside PK mode reopening input lets
                    // the player retry the same step.
                    isCanEnter = 1;
                    // The error voice is numbered 1 to 5 and the effect clip is always 1, because
                    // the int upper bound is excluded.
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6));
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2));
                    // The flown wrong option plays xiaoshi in the slot the miss used: Image_2 when
                    // runcount is 1, Image_1 when it is 0.
                    if (runcount == 1)
                    {
                        xiaoshi = 2;
                        rc.Get<GameObject>("Image_2").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.SetActive(true);
                        rc.Get<GameObject>("Image_2").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                    }
                    else if (runcount == 0)
                    {
                        xiaoshi = 2;
                        rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.SetActive(true);
                        rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, curIndex]).gameObject.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                    }
                }
            }

            if (nextTime > 0)
            {
                nextTime -= Time.deltaTime;
                
                if (nextTime <= 0)
                {
                    // Input is reopened before the next round, but the buttons stay
                    // non-interactable from the last correct pick until OnDoing enables them at
                    // timerun 600.
                    isCanEnter = 1;
                    // OnCloseAll hides pieces by the current gameType row, so it must run before
                    // OnStart2 or OnStart3 changes gameType.
                    OnCloseAll();
                    // In PK mode a finished round is reported as Win instead of starting another
                    // round.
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
                        // This check always passes here, because PK mode is handled by the first
                        // branch.
                        if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
                        {
                            GameOverSendScore();
                        }
                    }
                }
            }

            // Adds up unpaused time, one fixed step per pass.
            timerCount += Time.deltaTime;
        }

        /// <summary>
        /// Waits 1.5 s of scaled time, then in PK mode reports the round to PkQuestionMgr as Lose.
        /// </summary>
        private IEnumerator DelayQuiteGamePK()
        {
            yield return new WaitForSeconds(1.5f);
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }

        public void OnSelect(GameObject go)
        {
        }

        public void OnSubmit(GameObject go)
        {
        }

        /// <summary>
        /// Tip pulse for go, which runs only when not paused and the inherited isTips flag is set.
        /// It plays the tip sound and, after 0.1 s, scales go toward 1.5 on x and y over 1 s,
        /// ping-ponging back and forth without end.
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
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            Hashtable args = new Hashtable();

            args.Add("scale", new Vector3(1.5f, 1.5f, 1f));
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
        /// Clears the board between rounds. It hides all six option children in both flight slots,
        /// the three round pictures, this round's button options, and the dashed outlines that
        /// OnDoing and OnOpen1 turned on for this round.
        /// </summary>
        public void OnCloseAll()
        {
            // Six is the length of imageName4.
            for (int i = 0; i < 6; i++)
            {
                rc.Get<GameObject>("Image_1").transform.Find(imageName4[i]).gameObject.SetActive(false);
                rc.Get<GameObject>("Image_2").transform.Find(imageName4[i]).gameObject.SetActive(false);
            }

            
            rc.Get<GameObject>("Image_t1").SetActive(false);
            rc.Get<GameObject>("Image_t2").SetActive(false);
            rc.Get<GameObject>("Image_t3").SetActive(false);
            rc.Get<GameObject>("Button_1").transform.Find(imageName3[gameType - 1, 0]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_2").transform.Find(imageName3[gameType - 1, 1]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_3").transform.Find(imageName3[gameType - 1, 2]).gameObject.SetActive(false);
            rc.Get<GameObject>("Button_4").transform.Find(imageName3[gameType - 1, 3]).gameObject.SetActive(false);
            if (gameType == 1)
            {
                rc.Get<GameObject>("pos2").transform.Find("yuan_xuxian").gameObject.SetActive(false);
            }
            else if (gameType == 2)
            {
                rc.Get<GameObject>("pos1").transform.Find("yuan_xuxian").gameObject.SetActive(false);
                rc.Get<GameObject>("pos2").transform.Find("yuan_xuxian").gameObject.SetActive(false);
            }
            else if (gameType == 3)
            {
                rc.Get<GameObject>("pos3").transform.Find("sanjiao_xuxian2").gameObject.SetActive(false);
                rc.Get<GameObject>("pos4").transform.Find("sanjiao_xuxian1").gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Starts the answering phase. It shows and animates the pointer on Button_1, loops the
        /// round picture's daiji idle, turns on the first target outline, and enables all buttons
        /// with Button_1 focused.
        /// </summary>
        public void OnDoing()
        {
            rc.Get<GameObject>("Finger").SetActive(true);
            rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
            rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);
            Debug.Log("OnDoing");
            // The name is built from gameType, so it resolves to Image_t1, Image_t2 or Image_t3.
            rc.Get<GameObject>("Image_t" + gameType).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            if (gameType == 1)
            {
                rc.Get<GameObject>("pos2").transform.Find("yuan_xuxian").gameObject.SetActive(true);
            }
            else if (gameType == 2)
            {
                rc.Get<GameObject>("pos1").transform.Find("yuan_xuxian").gameObject.SetActive(true);
            }
            else if (gameType == 3)
            {
                rc.Get<GameObject>("pos3").transform.Find("sanjiao_xuxian2").gameObject.SetActive(true);
            }
            SetButtonWorking(true, button1);
        }

        /// <summary>
        /// Hides the kuang frame and the imageName2 pieces in slots Image_1 to Image_4; slot N uses
        /// column N-1 of this round's imageName2 row.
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

        /// <summary>
        /// First correct pick. It shows the chosen option in slot Image_1 with the chuchang entry
        /// animation and flies it for 1 s from the focus position to this round's first target
        /// (pos2, pos1 or pos3); OnMoveEndPoint runs on arrival.
        /// </summary>
        public void OnOpen1(int index)
        {
            // Button_1 is selected before currentSelectedGameObject is read, so the flight starts
            // at Button_1. Each round's first expected option sits in column 0, so that is also
            // the clicked button.
            rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
            Debug.Log("OnOpen1");
            Debug.Log("index: " + index);
            rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, index]).gameObject.SetActive(true);
            SkeletonGraphic skeletonAnimation = rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, index]).GetComponent<SkeletonGraphic>();
            skeletonAnimation.AnimationState.SetAnimation(0, "chuchang", false);
            rc.Get<GameObject>("Image_1").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
            if (gameType == 1)
            {
                Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                endPosWin = rc.Get<GameObject>("pos2").transform.localPosition;
                tween.OnComplete(OnMoveEndPoint);
                Debuger.Log("第一轮答对#######################");
                // Round 1 needs only this pick, so all buttons are made non-interactable.
                SetButtonWorking(false, button1);
            }
            else if (gameType == 2)
            {
                // Rounds 2 and 3 count this flight and move the dashed outline from the first
                // target to the second.
                gameTypeCount++;
                Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos1").transform.localPosition, 1);
                endPosWin = rc.Get<GameObject>("pos1").transform.localPosition;
                tween.OnComplete(OnMoveEndPoint);
                rc.Get<GameObject>("pos1").transform.Find("yuan_xuxian").gameObject.SetActive(false);
                rc.Get<GameObject>("pos2").transform.Find("yuan_xuxian").gameObject.SetActive(true);
            }
            else if (gameType == 3)
            {
                gameTypeCount++;
                Tweener tween = rc.Get<GameObject>("Image_1").transform.DOLocalMove(rc.Get<GameObject>("pos3").transform.localPosition, 1);
                endPosWin = rc.Get<GameObject>("pos3").transform.localPosition;
                tween.OnComplete(OnMoveEndPoint);
                rc.Get<GameObject>("pos3").transform.Find("sanjiao_xuxian2").gameObject.SetActive(false);
                rc.Get<GameObject>("pos4").transform.Find("sanjiao_xuxian1").gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Arrival callback for a correct flight. It bursts bombWin at endPosWin, shows the placed
        /// piece for the round and hides the flying copy. In rounds 2 and 3, gameTypeCount (raised
        /// when each flight starts) tells the first arrival from the second.
        /// </summary>
        private void OnMoveEndPoint() {
            Debug.Log("OnMoveEndPoint");
            if (gameType == 1)
            {
                rc.Get<GameObject>("bombWin").transform.localPosition = endPosWin;
                rc.Get<GameObject>("bombWin").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(10, "animation", false);
                rc.Get<GameObject>("t1hongqiu").SetActive(true);
                rc.Get<GameObject>("pos2").transform.Find("yuan_xuxian").gameObject.SetActive(false);
                rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, 0]).gameObject.SetActive(false);
            }
            else if (gameType == 2)
            {
                rc.Get<GameObject>("bombWin").transform.localPosition = endPosWin;
                rc.Get<GameObject>("bombWin").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(10, "animation", false);
                Debug.Log("gameType: " + gameType);
                Debug.Log("gameTypeCount: " + gameTypeCount);
                if (gameTypeCount == 1)
                {
                    Debug.Log(imageName3[gameType - 1, 0]);
                    rc.Get<GameObject>("t2baiqiu").SetActive(true);
                    // imageName3[1,0] is baiqiu, the option OnOpen1 showed in Image_1 during round
                    // 2.
                    rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, 0]).gameObject.SetActive(false);
                }
                else if (gameTypeCount == 2)
                {
                    Debug.Log(imageName3[gameType - 1, 2]);
                    rc.Get<GameObject>("t2ziqiu").SetActive(true);
                    // imageName3[1,2] is ziqiu, the second round-2 answer, which OnOpen2 put in
                    // Image_2.
                    rc.Get<GameObject>("Image_2").transform.Find(imageName3[gameType - 1, 2]).gameObject.SetActive(false);
                }
            }
            else if (gameType == 3)
            {
                rc.Get<GameObject>("bombWin").transform.localPosition = endPosWin;
                rc.Get<GameObject>("bombWin").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(10, "animation", false);
                Debug.Log("gameType: " + gameType);
                Debug.Log("gameTypeCount: " + gameTypeCount);
                if (gameTypeCount == 1)
                {
                    Debug.Log(imageName3[gameType - 1, 0]);
                    rc.Get<GameObject>("t3hongcaidai").SetActive(true);
                    rc.Get<GameObject>("Image_1").transform.Find(imageName3[gameType - 1, 0]).gameObject.SetActive(false);
                }
                else if (gameTypeCount == 2)
                {
                    // The second round-3 arrival also removes the outline that OnOpen1 turned on
                    // at pos4.
                    rc.Get<GameObject>("pos4").transform.Find("sanjiao_xuxian1").gameObject.SetActive(false);
                    Debug.Log(imageName3[gameType - 1, 1]);
                    rc.Get<GameObject>("t3huangcaidai").SetActive(true);
                    // imageName3[2,1] is huangcaidai, the second round-3 answer.
                    rc.Get<GameObject>("Image_2").transform.Find(imageName3[gameType - 1, 1]).gameObject.SetActive(false);
                }
            }
        }
        /// <summary>
        /// Second correct pick. It works like OnOpen1 but uses slot Image_2 and does not reselect
        /// Button_1, so the flight starts at the focused button. Round 2 aims at pos2 and round 3
        /// at pos4, and both make the buttons non-interactable because the round is complete.
        /// </summary>
        public void OnOpen2(int index)
        {
            Debug.Log("OnOpen2");
            rc.Get<GameObject>("Image_2").transform.Find(imageName3[gameType - 1, index]).gameObject.SetActive(true);
            SkeletonGraphic skeletonAnimation = rc.Get<GameObject>("Image_2").transform.Find(imageName3[gameType - 1, index]).GetComponent<SkeletonGraphic>();
            skeletonAnimation.AnimationState.SetAnimation(0, "chuchang", false);
            rc.Get<GameObject>("Image_2").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition;
            if (gameType == 1)
            {
                Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                endPosWin = rc.Get<GameObject>("pos2").transform.localPosition;
                tween.OnComplete(OnMoveEndPoint);
            }
            else if (gameType == 2)
            {
                gameTypeCount++;
                rc.Get<GameObject>("pos2").transform.Find("yuan_xuxian").gameObject.SetActive(false);
                Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos2").transform.localPosition, 1);
                endPosWin = rc.Get<GameObject>("pos2").transform.localPosition;
                tween.OnComplete(OnMoveEndPoint);
                Debuger.Log("第2轮答对#######################");
                SetButtonWorking(false, button1);
            }
            else if (gameType == 3)
            {
                gameTypeCount++;
                Tweener tween = rc.Get<GameObject>("Image_2").transform.DOLocalMove(rc.Get<GameObject>("pos4").transform.localPosition, 1);
                endPosWin = rc.Get<GameObject>("pos4").transform.localPosition;
                tween.OnComplete(OnMoveEndPoint);
                Debuger.Log("第3轮答对#######################");
                SetButtonWorking(false, button1);
            }
        }

        /// <summary>
        /// Reached when runcount becomes 3. It selects Button_1, shows under Image the piece named
        /// in column 2 of this round's imageName2 row with a looping daiji, and makes the buttons
        /// non-interactable.
        /// </summary>
        public void OnOpen3(int index)
        {
            rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
            Debug.Log("OnOpen3");
            rc.Get<GameObject>("Image").transform.Find(imageName2[gameType - 1, 2]).gameObject.SetActive(true);
            SkeletonGraphic skeletonAnimation = rc.Get<GameObject>("Image").transform.Find(imageName2[gameType - 1, 2]).GetComponent<SkeletonGraphic>();
            skeletonAnimation.AnimationState.SetAnimation(0, "daiji", true);
            Debuger.Log("第3轮答对#######################");
            SetButtonWorking(false, button1);
        }

        /// <summary>
        /// Reached when runcount becomes 4. It shows the column-3 piece of imageName2 under Image_4
        /// and hides that slot's wenhao marker.
        /// </summary>
        public void OnOpen4(int index)
        {
            Debug.Log("OnOpen4");
            rc.Get<GameObject>("Image_4").transform.Find(imageName2[gameType - 1, 3]).gameObject.SetActive(true);
            rc.Get<GameObject>("Image_4").transform.Find("wenhao").gameObject.SetActive(false);
        }

        /// <summary>
        /// Opens the input gate; FixedUpdate calls it at timerun 700.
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
        /// Reveals the imageName row-0 piece for step runcount in slot Image_runcount and hides its
        /// wenhao marker. runcount must be 1 to 4 so that runcount - 1 is a valid column; for
        /// example, runcount 2 shows tumeimei in Image_2.
        /// </summary>
        public void OnDoDuiCuo()
        {
            rc.Get<GameObject>("Image_" + runcount).transform.Find(imageName[0, runcount - 1]).gameObject.SetActive(true);
            rc.Get<GameObject>("Image_" + runcount).transform.Find("wenhao").gameObject.SetActive(false);
        }

        /// <summary>
        /// Sets up round 1. It resets the round counters and moves timerun to 400 so OnDoing
        /// follows 200 steps later. It then plays the intro clips, shows and animates the options
        /// on Button_1 to Button_3, and shows Image_t1. Round 1 never reads gameTypeCount, so it is
        /// not reset here.
        /// </summary>
        public void OnStart1()
        {
            Debug.Log("OnStart1");
            gameType = 1;
            runcount = 0;
            timeout = 0;
            timesha = 0;
            buttemout = 0;
            timerun = 400;
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT4L3");
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L3EnterGame");

            rc.Get<GameObject>("Button_3").SetActive(true);
            rc.Get<GameObject>("Button_1").transform.Find(imageName3[0, 0]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_2").transform.Find(imageName3[0, 1]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_3").transform.Find(imageName3[0, 2]).gameObject.SetActive(true);

            SkeletonGraphic skeletonAnimation = rc.Get<GameObject>("Button_1").transform.Find(imageName3[0, 0]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic skeletonAnimation1 = rc.Get<GameObject>("Button_2").transform.Find(imageName3[0, 1]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic skeletonAnimation2 = rc.Get<GameObject>("Button_3").transform.Find(imageName3[0, 2]).GetComponent<SkeletonGraphic>();

            skeletonAnimation.AnimationState.SetAnimation(0, "chuchang", false);
            skeletonAnimation1.AnimationState.SetAnimation(0, "chuchang", false);
            skeletonAnimation2.AnimationState.SetAnimation(0, "chuchang", false);
            rc.Get<GameObject>("Image_t1").SetActive(true);
            rc.Get<GameObject>("Image_t1").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);

            // Matches round 1's answer: only column 0 holds the expected hongqiu.
            anser = new int[] { 1, 0, 0, 0 };
        }

        /// <summary>
        /// Round 2 setup, the same as OnStart1 but with row 1 of imageName3 and Image_t2.
        /// gameTypeCount is reset because OnMoveEndPoint expects arrivals to count from 1.
        /// </summary>
        public void OnStart2()
        {
            gameTypeCount = 0;
            Debug.Log("OnStart2");
            gameType = 2;
            runcount = 0;
            timeout = 0;
            timesha = 0;
            buttemout = 0;
            timerun = 400;
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT4L3");
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L3EnterGame");

            rc.Get<GameObject>("Button_3").SetActive(true);
            rc.Get<GameObject>("Button_1").transform.Find(imageName3[1, 0]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_2").transform.Find(imageName3[1, 1]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_3").transform.Find(imageName3[1, 2]).gameObject.SetActive(true);

            SkeletonGraphic skeletonAnimation = rc.Get<GameObject>("Button_1").transform.Find(imageName3[1, 0]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic skeletonAnimation1 = rc.Get<GameObject>("Button_2").transform.Find(imageName3[1, 1]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic skeletonAnimation2 = rc.Get<GameObject>("Button_3").transform.Find(imageName3[1, 2]).GetComponent<SkeletonGraphic>();

            skeletonAnimation.AnimationState.SetAnimation(0, "chuchang", false);
            skeletonAnimation1.AnimationState.SetAnimation(0, "chuchang", false);
            skeletonAnimation2.AnimationState.SetAnimation(0, "chuchang", false);

            anser = new int[] { 1, 0, 1, 0 };
            rc.Get<GameObject>("Image_t2").SetActive(true);
            rc.Get<GameObject>("Image_t2").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
        }

        /// <summary>
        /// Round 3 setup, using row 2 and a different intro clip. Only Button_1 and Button_2 get
        /// options here, and they are moved to x = -412 and 412 at y = -279.
        /// </summary>
        public void OnStart3()
        {
            gameTypeCount = 0;
            Debug.Log("OnStart3");
            gameType = 3;
            runcount = 0;
            timeout = 0;
            timesha = 0;
            buttemout = 0;
            timerun = 400;
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L3caiqi");
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L3EnterGame");

            rc.Get<GameObject>("Button_1").transform.Find(imageName3[2, 0]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_2").transform.Find(imageName3[2, 1]).gameObject.SetActive(true);
            rc.Get<GameObject>("Button_1").transform.localPosition = new Vector3(-412f, -279f, 0);
            rc.Get<GameObject>("Button_2").transform.localPosition = new Vector3(412f, -279f, 0);

            SkeletonGraphic skeletonAnimation = rc.Get<GameObject>("Button_1").transform.Find(imageName3[2, 0]).GetComponent<SkeletonGraphic>();
            SkeletonGraphic skeletonAnimation1 = rc.Get<GameObject>("Button_2").transform.Find(imageName3[2, 1]).GetComponent<SkeletonGraphic>();

            skeletonAnimation.AnimationState.SetAnimation(0, "chuchang", false);
            skeletonAnimation1.AnimationState.SetAnimation(0, "chuchang", false);

            anser = new int[] { 1, 1, 0, 0 };
            rc.Get<GameObject>("Image_t3").SetActive(true);
            rc.Get<GameObject>("Image_t3").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
        }

        /// <summary>
        /// Holds the button passed by the most recent SetButtonWorking(false, ...) call.
        /// </summary>
        private Button curFoucsButton;
        /// <summary>
        /// true makes all four buttons interactable and focuses _curButton when one is given; false
        /// records _curButton and makes all four non-interactable, so Unity's Button ignores clicks
        /// on them. OnDoing enables them, while the winning paths of OnOpen1, OnOpen2 and OnOpen3
        /// disable them.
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
    }
}
