/*
 * Runs a three-round ordering puzzle on a UI panel: four buttons each carry a piece value, and the
 * player must press them so pieces 1, 2 and 3 arrive in order, each correct piece flying into the
 * next slot. Start builds the lookup tables, plays the intro mask tweens and wires the four click
 * handlers. FixedUpdate then drives everything from a tick counter and several countdown fields
 * that the handlers set. A correct click advances runcount and starts a one-second move timer
 * whose expiry opens the next slot through OnOpenN and OnDoingN; a wrong click shows an error mark
 * and, in Pk mode, reports a loss. After round 3 outside Pk mode GameOverSendScore is called,
 * while in Pk mode a win goes to PkQuestionMgr after any finished round.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using ETModel;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Spine.Unity;

namespace ETHotfix
{
    /// <summary>
    /// Relies on GameBasePanel for GetPause, RegisterGetPauseEvent, isTips, the currectCount and
    /// errorCount tallies, timerCount and GameOverSendScore.
    /// </summary>
    public class GamePrimaryT5L2 : GameBasePanel
    {
        /// <summary>
        /// Filled in Start from the Button_1 to Button_4 references; button k's handler judges the
        /// piece value huida[gameType - 1, k - 1].
        /// </summary>
        public Button button1; public Button button2; public Button button3; public Button button4;
        public Image image1; public Image image2; public Image image3; public Image image4;
        public Image Image_move, Imageguangquan, image_quan, image_que;
        /**
         * timerun 时间
         * runcount 次数
         * timeout 
         */
        private ReferenceCollector rc;
        /// <summary>
        /// timerun counts unpaused FixedUpdate ticks and drives the intro schedule at 200, 700 and
        /// 810; runcount is the current step, 0 to 3, used as the daan column; buttemout counts
        /// ticks until the hint animation; timeover counts ticks until the right/wrong marks clear
        /// and input reopens; isCanEnter is 1 while a click may be handled.
        /// </summary>
        public int timerun, runcount, timeout, timesha, buttemout, timeover, isCanEnter;
        /// <summary>
        /// Both count down in seconds by Time.deltaTime: moveTime covers the one-second piece
        /// flight after a correct click, nextTime the four-second wait after a finished round.
        /// </summary>
        public float nextTime, moveTime;
        /// <summary>
        /// Used as a 1-based table row, so it must stay between 1 and 3; in Pk mode it comes from
        /// PkQuestionMgr.
        /// </summary>
        public int gameType = 1;//游戏模式 1 || 2 || 3
        /// <summary>
        /// Expected piece per round (row) and step (column); every row holds 1, 2, 3, 4, so step k
        /// expects piece k + 1.
        /// </summary>
        public int[,] daan;
        /// <summary>
        /// Button number to press at each step, the inverse of the matching huida row: round 1's
        /// huida is 4,2,1,3, so piece 1 sits on button 3, piece 2 on button 2, piece 3 on button 4,
        /// giving 3,2,4,1. OnOpenN reads it to hide the spent spine and button.
        /// </summary>
        public int[,] gamename;//游戏
        /// <summary>
        /// Piece value carried by each of the four buttons per round; the button holding 4 is
        /// always rejected, so it is the one left over after the three steps.
        /// </summary>
        public int[,] huida;//复原
        public GameObject mengban;


        //gameType 为1-3  顺序为GameType
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration, float startDelay = 0, float endDelay = 4, int times=1)
        {
            // Slides mengban's child named whichOne to local Y end with an elastic ease, then
            // hides its Image; appending to one Sequence puts the fade after the move.
            Sequence sequence = DOTween.Sequence();

            Tweener moveTween = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration);
            // SetAutoKill(false) keeps the tween alive after it completes.
            moveTween.SetEase(Ease.InOutElastic).SetLoops(times).SetAutoKill(false).SetDelay(startDelay);

            // A 0.001 s fade to alpha 0 acts as an instant hide once its delay has passed.
            Tweener fadeTween = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0, 1f / 1000);
            fadeTween.SetEase(Ease.Linear).SetLoops(times).SetAutoKill(false).SetDelay(endDelay);
                     
            sequence.Append(moveTween).Append(fadeTween);
        }

        public void FadeMengBanAnim()
        {
            Sequence sequence = DOTween.Sequence();

            // Hides the mask's own Image through a 0.001 s fade delayed by 4.2 s.
            Tweener fadeTween = mengban.transform.GetComponent<Image>().DOFade(0, 1f / 1000).SetDelay(4.2f);

            sequence.Append(fadeTween);
        }

        private bool hidenState = false;
        /// <summary>
        /// Pause callback: true hides the finger; false reshows it and restarts its Animator only
        /// when a pause hid it.
        /// </summary>
        private void HideFinger(bool isHide)
        {
            if (isHide)
            {
                hidenState = true;
                this.rc.Get<GameObject>("Finger").SetActive(false);
            }
            else
            {
                // Both must hold, so a finger that is already showing is left as it is.
                if (hidenState && !this.rc.Get<GameObject>("Finger").activeSelf)
                {
                    hidenState = false;
                    this.rc.Get<GameObject>("Finger").SetActive(true);
                    this.rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
            }
        } 

        /// <summary>
        /// Resets counters and tables, then in Pk mode picks the round from PkQuestionMgr; the
        /// intro itself starts later, at tick 200 in FixedUpdate.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            RegisterGetPauseEvent(HideFinger);
            

            //*********************遮罩数据*****************
            FadeMengBanAnim();

            // Start delay, 2 s move and end delay sum to 4.2 in each of the four calls (e.g. 0.4 +
            // 2 + 1.8, 1.2 + 2 + 1), the same delay FadeMengBanAnim uses.
            MengKaiChangAnim(0, 1000, 0, 2, 0.5f, 0, 2.2f);
            MengKaiChangAnim(1, 1000, 0, 2, 0.5f, 0.4f, 1.8f);
            MengKaiChangAnim(2, 1000, 0, 2, 0.5f, 0.8f, 1.4f);
            MengKaiChangAnim(3, 1000, 0, 2, 0.5f, 1.2f, 1);
            // Zeroing timerun restarts the tick schedule in FixedUpdate.
            timerun = 0;
            runcount = 0;
            timeout = 0;
            timesha = 0;
            buttemout = 0;
            timeover = 0;
            gameType = 1;
            isCanEnter = 0;
            nextTime = 0;
            moveTime = 0;

            
            // Each table is parsed from string literals with Convert.ToInt32 into 3 rounds by 4
            // entries.
            daan = new int[3,4];
            daan.Initialize();
            string[,] daanString = new string[,] { { "1", "2", "3", "4" }, { "1", "2", "3", "4" }, { "1", "2", "3", "4" } };
            for(int i=0;i<3;++i)
            {
                for(int j =0;j<4;++j)
                    daan[i, j] = Convert.ToInt32(daanString[i, j]);
            }
            

            gamename = new int[3,4];
            gamename.Initialize();
            daanString = new string[,] { { "3", "2", "4", "1" }, { "3", "4", "2", "1" }, { "2", "4", "1", "3" } };
            for (int i = 0; i < 3; ++i)
            {
                for (int j = 0; j < 4; ++j)
                    gamename[i, j] = Convert.ToInt32(daanString[i, j]);
            }

            huida = new int[3, 4];
            huida.Initialize();
            daanString = new string[,] { { "4", "2", "1", "3" }, { "4", "3", "1", "2" }, { "3", "1", "4", "2" } };
            for (int i = 0; i < 3; ++i)
            {
                for (int j = 0; j < 4; ++j)
                    huida[i, j] = Convert.ToInt32(daanString[i, j]);
            }
            //********************************************

            rc = this.transform.GetComponent<ReferenceCollector>();

            // GetPkGameIndex must return 1, 2 or 3, because every lookup subtracts 1 from gameType
            // to pick a row.
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                gameType = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex();
            }
            else
            {
                gameType = 1;
            }

            if (SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
            {
                Debug.Log("GamePlayModeEnum.Pk  , gameType: " + gameType);
                // The BG DOTweenAnimation is played with the round number as its id, as OnStart2
                // and OnStart3 do with "2" and "3".
                DOTweenAnimation dOTweenAnimation = this.rc.Get<GameObject>("BG").GetComponent<DOTweenAnimation>();
                dOTweenAnimation.DOPlayById(gameType.ToString());
            }
            
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT5L2", false);
            button1 = this.rc.Get<GameObject>("Button_1").GetComponent<Button>();
            button2 = this.rc.Get<GameObject>("Button_2").GetComponent<Button>();
            button3 = this.rc.Get<GameObject>("Button_3").GetComponent<Button>();
            button4 = this.rc.Get<GameObject>("Button_4").GetComponent<Button>();
            // Finger and glow ring stay hidden until tick 200 and OnStartN show them.
            this.rc.Get<GameObject>("Finger").SetActive(false);
            this.rc.Get<GameObject>("guangquan_spine").SetActive(false);

            // Clearing isCanEnter first lets only one click count until FixedUpdate or the
            // feedback timer sets it back. Example, round 1 step 0: daan[0,0] is 1 but huida[0,0]
            // is 4, so button 1 is wrong; button 3, with huida[0,2] = 1, is right.
            button1.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (isCanEnter == 0) return;
                isCanEnter = 0;
                // Correct when this button's piece equals the piece expected at step runcount; a
                // piece of 4 is rejected even on a match.
                if (daan[gameType - 1, runcount] == huida[gameType - 1, 0] && huida[gameType - 1, 0] != 4)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T5L2GoodsFly");
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12), false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2), false);
                    // runcount rises before the move, so the first correct piece flies to slot
                    // ti{gameType}/1; the 1 s moveTime matches the DOMove duration so FixedUpdate
                    // opens the next step as the flight ends.
                    runcount++;
                    moveTime = 1.0f;
                    // Restarts the hint countdown at 600 ticks for the next step.
                    buttemout = 600;
                    rc.Get<GameObject>("tian" + gameType).transform.Find("1_spine").gameObject.transform.DOMove(rc.Get<GameObject>("ti" + gameType).transform.Find("" + runcount).gameObject.transform.position, 1.0f);
                    Navigation nanigation = new Navigation();
                    nanigation.mode = Navigation.Mode.None;
                    // Mode None on this button stops arrow keys from moving the selection away
                    // from it; OnStartN restores Automatic.
                    button1.GetComponent<Button>().navigation = nanigation;
                    currectCount++;
                }
                else
                {
                    // A wrong press keeps runcount; 60 ticks later the timeover block clears the
                    // X, idles the spines and sets isCanEnter to 1, which is how a retry happens
                    // outside Pk mode.
                    errorCount++;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 60;

                    rc.Get<GameObject>("tian" + gameType).transform.Find("1_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);

                    // In Pk mode this reports a loss after 1.5 s; otherwise the coroutine only
                    // waits.
                    StartCoroutine(DelayQuiteGamePK());
                }
            });
            // Same flow as button 1, judged on huida column 1 and moving 2_spine.
            button2.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (isCanEnter == 0) return;
                isCanEnter = 0;
                if (daan[gameType - 1, runcount] == huida[gameType - 1, 1] && huida[gameType - 1, 1] != 4)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T5L2GoodsFly");
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12), false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2), false);
                    runcount++;
                    moveTime = 1.0f;
                    buttemout = 600;
                    rc.Get<GameObject>("tian" + gameType).transform.Find("2_spine").gameObject.transform.DOMove(rc.Get<GameObject>("ti" + gameType).transform.Find("" + runcount).gameObject.transform.position, 1.0f);
                    Navigation nanigation = new Navigation();
                    nanigation.mode = Navigation.Mode.None;
                    button2.GetComponent<Button>().navigation = nanigation;
                    currectCount++;
                }
                else
                {
                    errorCount++;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 60;

                    rc.Get<GameObject>("tian" + gameType).transform.Find("2_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);

                    StartCoroutine(DelayQuiteGamePK());
                }

            });
            // Same flow, judged on huida column 2 and moving 3_spine.
            button3.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (isCanEnter == 0) return;
                isCanEnter = 0;
                if (daan[gameType - 1, runcount] == huida[gameType - 1, 2] && huida[gameType - 1, 2] != 4)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T5L2GoodsFly");
                    runcount++;
                    moveTime = 1.0f;
                    buttemout = 600;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12), false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2), false);
                    rc.Get<GameObject>("tian" + gameType).transform.Find("3_spine").gameObject.transform.DOMove(rc.Get<GameObject>("ti" + gameType).transform.Find("" + runcount).gameObject.transform.position, 1.0f);
                    Navigation nanigation = new Navigation();
                    nanigation.mode = Navigation.Mode.None;
                    button3.GetComponent<Button>().navigation = nanigation;
                    currectCount++;
                }
                else
                {
                    errorCount++;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 60;

                    rc.Get<GameObject>("tian" + gameType).transform.Find("3_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);

                    StartCoroutine(DelayQuiteGamePK());
                }
            });
            // Same flow, judged on huida column 3 and moving 4_spine.
            button4.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (isCanEnter == 0) return;
                isCanEnter = 0;
                if (daan[gameType - 1, runcount] == huida[gameType - 1, 3] && huida[gameType - 1, 3] != 4)
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("T5L2GoodsFly");
                    runcount++;
                    moveTime = 1.0f;
                    buttemout = 600;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundCurrect" + UnityEngine.Random.Range(1, 12), false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectCurrect" + UnityEngine.Random.Range(1, 2), false);
                    rc.Get<GameObject>("tian" + gameType).transform.Find("4_spine").gameObject.transform.DOMove(rc.Get<GameObject>("ti" + gameType).transform.Find("" + runcount).gameObject.transform.position, 1.0f);
                    Navigation nanigation = new Navigation();
                    nanigation.mode = Navigation.Mode.None;
                    button4.GetComponent<Button>().navigation = nanigation;
                    currectCount++;
                }
                else
                {
                    errorCount++;
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundError" + UnityEngine.Random.Range(1, 6), false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("EffectError" + UnityEngine.Random.Range(1, 2), false);
                    rc.Get<GameObject>("cuo").SetActive(true);
                    rc.Get<GameObject>("cuo").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                    timeover = 60;

                    rc.Get<GameObject>("tian" + gameType).transform.Find("4_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);

                    StartCoroutine(DelayQuiteGamePK());
                }
            });
        }

        /// <summary>
        /// Nothing advances while GetPause is true: not timerun, the countdowns or timerCount.
        /// </summary>
        public void FixedUpdate()
        {
            if (this.GetPause())
            {
                return;
            }

            timerun++;//计时器
            // Tick 200 starts the intro: the finger appears, input is switched off, and OnStartN
            // jumps timerun to 700, so this block runs once after Start and tick 810 comes 110
            // ticks later.
            if (timerun == 200)
            {
                this.rc.Get<GameObject>("Finger").SetActive(true);

                timesha = 20;
                this.rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
#pragma warning disable CS0612 // 类型或成员已过时
                this.rc.Get<GameObject>("Finger").GetComponentInChildren<Animator>().SetBool("isPlay", true);
#pragma warning restore CS0612 // 类型或成员已过时
                this.transform.GetComponent<CanvasGroup>().interactable = false;
                Debug.Log("gameType: " + gameType);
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

                // The first hint waits 1200 ticks, twice the 600 set after each correct piece.
                buttemout = 600 * 2;
                this.rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
            }
            // From tick 701 the finger follows the selected UI object at a (50, -50) offset;
            // Button_1 is selected at tick 200 and in OnOpen1 to OnOpen3.
            if (timerun > 600 + 100)
            {
                this.rc.Get<GameObject>("Finger").transform.localPosition = EventSystem.current.currentSelectedGameObject.transform.localPosition + new Vector3(50, -50, 0);
            }
            // Tick 810 turns input on and opens step 0; since OnStart2 and OnStart3 set timerun to
            // 700 again, this same tick also starts later rounds.
            if (timerun == 600 + 10 + 200)
            {
                this.transform.GetComponent<CanvasGroup>().interactable = true;
                OnDoing1();
                buttemout = 600 * 2;
            }

            if (timerun > 600 + 10 + 200)
            {
                // Arrow keys play the select sound only once input is live.
                if (
                    Input.GetKeyDown(KeyCode.UpArrow) ||
                    Input.GetKeyDown(KeyCode.DownArrow) ||
                    Input.GetKeyDown(KeyCode.LeftArrow) ||
                    Input.GetKeyDown(KeyCode.RightArrow)
                    )
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip("effectselect", false);
                }
                // When the countdown reaches 0, the spine named by the expected piece
                // daan[gameType - 1, runcount] loops daantixing; a wrong press does not restart
                // the countdown.
                if (buttemout > 0)
                {
                    buttemout--;
                    if (buttemout == 0)
                    {
                     
                        rc.Get<GameObject>("tian" + gameType).transform.Find(daan[gameType - 1, runcount] + "_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
                    }
                }
                // Steps advance here after the 1 s flight: runcount 1 and 2 open the next slot and
                // reopen input, runcount 3 ends the round with the O mark, the win sound and a 4 s
                // nextTime.
                if (moveTime > 0)//移动后
                {
                    moveTime -= Time.deltaTime;
                    if (moveTime <= 0)
                    {

                        if (runcount == 1)
                        {
                            OnOpen1();
                            OnDoing2();
                            isCanEnter = 1;
                        }
                        else if (runcount == 2)
                        {
                            OnOpen2();
                            OnDoing3();
                            isCanEnter = 1;
                        }
                        else if (runcount == 3)
                        {
                            // With the CanvasGroup off the buttons cannot fire, even after the
                            // timeover block below sets isCanEnter back to 1.
                            this.transform.GetComponent<CanvasGroup>().interactable = false;
                            rc.Get<GameObject>("dui").SetActive(true);
                            rc.Get<GameObject>("dui").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                            timeover = 60;

                            OnOpen3();
                            OnCloseAll();
                            Debug.Log("-------------------");
                            SingletonMono<SoundMgr>.Instance.PlaySoundWin();
                            nextTime = 4;
                        }
                    }
                }

            }

            // Shared by both results: 60 ticks after a right or wrong answer it hides dui and cuo,
            // puts all four spines back to daiji and reopens input.
            if (timeover > 0)
            {
                timeover--;
                if (timeover == 0)//显示对错
                {
                    rc.Get<GameObject>("dui").SetActive(false);
                    rc.Get<GameObject>("cuo").SetActive(false);
                    rc.Get<GameObject>("tian" + gameType).transform.Find("1_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    rc.Get<GameObject>("tian" + gameType).transform.Find("2_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    rc.Get<GameObject>("tian" + gameType).transform.Find("3_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    rc.Get<GameObject>("tian" + gameType).transform.Find("4_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    isCanEnter = 1;
                }
            }
            
            // Four seconds after a round ends, Pk mode reports a win; otherwise round 1 leads to
            // OnStart2, round 2 to OnStart3 and round 3 to GameOverSendScore.
            if (nextTime > 0)//下一个游戏时间
            {
                nextTime -= Time.deltaTime;
                if (nextTime <= 0)
                {
                    Debug.Log("nextTime <= 0");

                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        Debug.Log("PkResultTypeEnum.Win");
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }
                    else
                    {
                        Debug.Log(" else");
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
                                GameOverSendScore();
                            }
                        }
                    }
                }
            }
            // Counts only unpaused time because of the early return at the top.
            timerCount += Time.deltaTime;
        }

        public void OnSelect(GameObject go)
        {

        }
        public void OnSubmit(GameObject go)
        {

        }

        /// <summary>
        /// Waits 1.5 s of scaled time so the X and error animation can play before PkQuestionMgr
        /// moves on with a loss.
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
        /// Does nothing while paused or when isTips is false; otherwise plays the tips sound and
        /// starts an endless ping-pong scale of go toward 1.5 on x and y over 1 s after a 0.1 s
        /// delay.
        /// </summary>
        public void OnItween(GameObject go)
        {
            if (this.GetPause())
            {
                return;
            }
            if (!isTips) return;
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            Hashtable _ht = new Hashtable();
            _ht.Add("scale", new Vector3(1.5f, 1.5f, 1.0f));
            _ht.Add("x", 1);
            _ht.Add("y", 1);
            _ht.Add("z", 1);
            _ht.Add("time", 1.0f);
            _ht.Add("delay", 0.1f);
            _ht.Add("easeType", iTween.EaseType.easeInOutExpo);
            _ht.Add("loopType", iTween.LoopType.pingPong);
            iTween.ScaleTo(go, _ht);
        }

        public void OnCloseAll()
        {
        }
        public void OnClose1()
        {
        }
        public void OnClose2()
        {
        }
        public void OnClose3()
        {

        }
        /// <summary>
        /// Runs when the first piece lands: idles all spines, shows slot 1's Image2, hides the
        /// spine and button named by gamename[gameType - 1, 0], which is button 3 in round 1, and
        /// moves the glow ring to slot 2.
        /// </summary>
        public void OnOpen1()//开启第一块
        {
            Debug.Log("OnOpen1");
            rc.Get<GameObject>("tian" + gameType).transform.Find("1_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            rc.Get<GameObject>("tian" + gameType).transform.Find("2_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            rc.Get<GameObject>("tian" + gameType).transform.Find("3_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            rc.Get<GameObject>("tian" + gameType).transform.Find("4_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            rc.Get<GameObject>("ti" + gameType).transform.Find("1").gameObject.transform.Find("Image2").gameObject.SetActive(true);
            rc.Get<GameObject>("tian" + gameType).transform.Find(gamename[gameType - 1, 0] + "_spine").gameObject.SetActive(false);
            this.rc.Get<GameObject>("Button_" + gamename[gameType - 1, 0]).SetActive(false);
            // The x offset grows by 1920 per round: round 2 adds 1920 - 78 = 1842 to slot 2's
            // local x.
            this.rc.Get<GameObject>("guangquan_spine").transform.localPosition = rc.Get<GameObject>("ti" + gameType).transform.Find("2").transform.localPosition + new Vector3((gameType - 1) * 1920 - 78, 0, 0);
            this.rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
        }
        /// <summary>
        /// Runs at runcount 2: marks slot 2, moves the ring to slot 3, hides the spine of the
        /// button pressed at step 1, then sets all four button objects active and selects Button_1.
        /// </summary>
        public void OnOpen2()//开启第二块
        {
            Debug.Log("OnOpen2");
            rc.Get<GameObject>("tian" + gameType).transform.Find("1_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            rc.Get<GameObject>("tian" + gameType).transform.Find("2_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            rc.Get<GameObject>("tian" + gameType).transform.Find("3_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            rc.Get<GameObject>("tian" + gameType).transform.Find("4_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            rc.Get<GameObject>("ti" + gameType).transform.Find("2").gameObject.transform.Find("Image2").gameObject.SetActive(true);
            this.rc.Get<GameObject>("guangquan_spine").transform.localPosition = rc.Get<GameObject>("ti" + gameType).transform.Find("3").transform.localPosition + new Vector3((gameType - 1) * 1920 + 94, 54, 0);
            rc.Get<GameObject>("tian" + gameType).transform.Find(gamename[gameType - 1, runcount - 1] + "_spine").gameObject.SetActive(false);
            this.rc.Get<GameObject>("Button_" + gamename[gameType - 1, runcount - 1]).SetActive(false);
            this.rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
            this.rc.Get<GameObject>("Button_1").SetActive(true);
            this.rc.Get<GameObject>("Button_2").SetActive(true);
            this.rc.Get<GameObject>("Button_3").SetActive(true);
            this.rc.Get<GameObject>("Button_4").SetActive(true);


        }
        /// <summary>
        /// Runs at runcount 3, just before the round ends: marks slot 3 and hides the spine of the
        /// last correct button without moving the ring.
        /// </summary>
        public void OnOpen3()//开启第三块
        {
            Debug.Log("OnOpen3");
            rc.Get<GameObject>("tian" + gameType).transform.Find("1_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            rc.Get<GameObject>("tian" + gameType).transform.Find("2_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            rc.Get<GameObject>("tian" + gameType).transform.Find("3_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            rc.Get<GameObject>("tian" + gameType).transform.Find("4_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            rc.Get<GameObject>("ti" + gameType).transform.Find("3").gameObject.transform.Find("Image2").gameObject.SetActive(true);
            rc.Get<GameObject>("tian" + gameType).transform.Find(gamename[gameType - 1, runcount - 1] + "_spine").gameObject.SetActive(false);
            this.rc.Get<GameObject>("Button_" + gamename[gameType - 1, runcount - 1]).SetActive(false);
            this.rc.Get<GameObject>("Button_1").GetComponent<Button>().Select();
            this.rc.Get<GameObject>("Button_1").SetActive(true);
            this.rc.Get<GameObject>("Button_2").SetActive(true);
            this.rc.Get<GameObject>("Button_3").SetActive(true);
            this.rc.Get<GameObject>("Button_4").SetActive(true);

        }
        public void OnOpen4()//开启第四块
        {
            Debug.Log("OnOpen4");
        }

        /// <summary>
        /// Opens step 0 of a round: enables the CanvasGroup and isCanEnter and puts the ring on
        /// slot 1 offset by (gameType - 1) * 1920 + 94, e.g. 3934 in round 3, and 54 in y.
        /// </summary>
        public void OnDoing1()//流动到第一块
        {
            this.transform.GetComponent<CanvasGroup>().interactable = true;
            Debug.Log("OnDoing1     gametype " + gameType);
            isCanEnter = 1;
            rc.Get<GameObject>("guangquan_spine").transform.localPosition = rc.Get<GameObject>("ti" + gameType).transform.Find("1").transform.localPosition + new Vector3((gameType - 1) * 1920 + 94, 54, 0);
        }
        /// <summary>
        /// Only reopens input; OnOpen1 has just placed the ring.
        /// </summary>
        public void OnDoing2()//流动到第二块
        {
            this.transform.GetComponent<CanvasGroup>().interactable = true;
            Debug.Log("OnDoing2");
            isCanEnter = 1;
        }
        /// <summary>
        /// Only reopens input; OnOpen2 has just placed the ring.
        /// </summary>
        public void OnDoing3()//流动到第三块
        {
            this.transform.GetComponent<CanvasGroup>().interactable = true;
            Debug.Log("OnDoing3");
            isCanEnter = 1;
        }
        public void OnDoing4()//流动到第四块
        {
            this.transform.GetComponent<CanvasGroup>().interactable = true;
            Debug.Log("OnDoing4");
            isCanEnter = 1;
        }
        public void OnDoDuiCuo()//对错
        {

        }
        /// <summary>
        /// Sets up round 1 without touching the tables: zeroes the step state, jumps timerun to 700
        /// so tick 810 opens the round, shows the ring, plays the intro clip and gives all four
        /// buttons Automatic navigation again.
        /// </summary>
        public void OnStart1()//题目1
        {
            Debug.Log("OnStart1");
            gameType = 1;
            runcount = 0;
            timeout = 0;
            timesha = 0;
            buttemout = 0;
            timerun = 600+100;
            this.rc.Get<GameObject>("guangquan_spine").SetActive(true);           
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT5L2", false);
            Navigation nanigation = new Navigation();
            nanigation.mode = Navigation.Mode.Automatic;
            button1.GetComponent<Button>().navigation = nanigation;
            button2.GetComponent<Button>().navigation = nanigation;
            button3.GetComponent<Button>().navigation = nanigation;
            button4.GetComponent<Button>().navigation = nanigation;
        }
        /// <summary>
        /// Round 2 setup like OnStart1, adding the change sound and BG tween id "2"; reached at
        /// tick 200 in Pk mode or 4 s after round 1 otherwise.
        /// </summary>
        public void OnStart2()//题目2
        {
            Debug.Log("OnStart2");
            gameType = 2;
            runcount = 0;
            timeout = 0;
            timesha = 0;
            buttemout = 0;
            timerun = 600+100;
            this.rc.Get<GameObject>("guangquan_spine").SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("T5L2Change", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT5L2", false);
            DOTweenAnimation dOTweenAnimation = this.rc.Get<GameObject>("BG").GetComponent<DOTweenAnimation>();
            dOTweenAnimation.DOPlayById("2");
            Navigation nanigation = new Navigation();
            nanigation.mode = Navigation.Mode.Automatic;
            button1.GetComponent<Button>().navigation = nanigation;
            button2.GetComponent<Button>().navigation = nanigation;
            button3.GetComponent<Button>().navigation = nanigation;
            button4.GetComponent<Button>().navigation = nanigation;
        }
        /// <summary>
        /// Round 3 setup like OnStart2, with BG tween id "3"; outside Pk mode, finishing this round
        /// leads to GameOverSendScore.
        /// </summary>
        public void OnStart3()//题目3
        {
            Debug.Log("OnStart3");
            Debug.Log("gameType OnStart3 pre : " + gameType);
            gameType = 3;
            Debug.Log("gameType OnStart3 post : " + gameType);
            runcount = 0;
            timeout = 0;
            timesha = 0;
            buttemout = 0;
            timerun = 600+100;
            SingletonMono<SoundMgr>.Instance.PlayClip("T5L2Change", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT5L2", false);
            DOTweenAnimation dOTweenAnimation = this.rc.Get<GameObject>("BG").GetComponent<DOTweenAnimation>();
            dOTweenAnimation.DOPlayById("3");
            this.rc.Get<GameObject>("guangquan_spine").SetActive(true);
            Navigation nanigation = new Navigation();
            nanigation.mode = Navigation.Mode.Automatic;
            button1.GetComponent<Button>().navigation = nanigation;
            button2.GetComponent<Button>().navigation = nanigation;
            button3.GetComponent<Button>().navigation = nanigation;
            button4.GetComponent<Button>().navigation = nanigation;
        }
    }
}
