/*
 * Runs a three-cage shell game: the bird sits in the cage first placed at Location_2, all cages
 * close, random pairs of cages swap places, and the player then picks the bird's cage with Left,
 * Right and Enter. Update drives a chain of flag-gated timers. Each stage ends by raising the next
 * stage's flag: appearance wait, close-cage wait, swap and interval loop, answer input, answer
 * reveal, then either a pause before the next question or the final score. exchangeIndex is the
 * 1-based question number and selects per-question entries from roundCounts, moveTimes and
 * intervalTimes. The correct answer is read from the name of the location that the bird's cage
 * ends up under.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class GamePrimaryT1L3 : GameBasePanel
    {
        /// <summary>
        /// Spine animation names passed to SetAnimation. The open and close names go to the cage
        /// skeletons, and birdFly is looped on the bird skeleton.
        /// </summary>
        class AnimationName
        {
            public static string open = "zhebu_dakai";

            public static string openState = "zhebu_dakaizhuangtai";

            public static string close = "zhebu_guanshang";

            public static string closeState = "zhebu_guanshangzhuangtai";

            public static string birdFly = "niao_fei";
        }

        /// <summary>
        /// Maps the 0-based swap step to the pair of 1-based location numbers whose cages trade
        /// places in that step.
        /// </summary>
        Dictionary<int, List<int>> exchange_dic;
        /// <summary>
        /// Index i is the cage that started under locations[i]. The entry keeps its identity while
        /// its parent changes during swaps, so cages[1] always refers to the bird's cage.
        /// </summary>
        List<Transform> cages;
        /// <summary>
        /// Fixed slots Location_1..3. The cage currently in a slot is found by its child name
        /// "Cage", not through the cages list.
        /// </summary>
        List<Transform> locations;
        /// <summary>
        /// The two cages moving in the current swap; ExchangeMove animates them toward local x 0
        /// under their new parents.
        /// </summary>
        Transform cage_1;
        Transform cage_2;

        /// <summary>
        /// isMove covers the arc animation of one swap, and isInterval covers the pause after it
        /// before the next swap or the answer phase.
        /// </summary>
        bool isMove;
        bool isInterval;

        /// <summary>
        /// The 1-based swap counter for the current question; exchange_dic is read with key
        /// roundCount - 1.
        /// </summary>
        List<int> roundCounts;
        int exchangeIndex = 1;
        int roundCount = 1;
        List<float> moveTimes;
        List<float> intervalTimes;

        float timer;
        float moveTimer;
        float intervalTimer;

        /// <summary>
        /// Absolute local x of each moving cage right after reparenting. Dividing it by the move
        /// time gives a constant horizontal speed, so both cages arrive together.
        /// </summary>
        float distance_1;
        float distance_2;

        // 该关卡正确顺序
        int currectIndex = 2;

        /// <summary>
        /// Filled in location order by Start, so index i belongs to cages[i].
        /// </summary>
        List<SkeletonGraphic> cages_spine;
        /// <summary>
        /// The Animator on each cage's CageAnim node; PlayCagesAnim toggles their "isPlay" bool
        /// together.
        /// </summary>
        List<Animator> cages_animator;

        // 出现题目等待
        bool isAppearanceWaiting;
        float appearanceWaitingTimer;
        float appearanceWaitingTime = 1.2f;

        // 游戏结束等待
        bool isEndWaiting;
        float endWaitingTimer;
        float endWaitingTime = 1.5f;

        // 关笼等待
        bool isCloseCageWaiting;
        float closeCageWaitingTimer;
        float closeCageWaitingTime = 0.8f;

        /// <summary>
        /// Hidden by PauseFinger while the game is paused and shown again otherwise.
        /// </summary>
        public Transform fingerTrans;
        /// <summary>
        /// Selection markers under FingerLocation_1..3, in the same order as locations.
        /// </summary>
        List<Transform> fingers;
        // 正在选择下标
        int fingerIndex = 2;

        // 鸟的动画
        SkeletonGraphic bird;

        Transform subjectTran;
        Transform Fingers;

        bool isStartAnswer;
        // 当前选择是否正确
        bool isCurrect;

        // 播放答案中（播放动画）
        bool isShowingAnswer;
        // 播放答案等等时间
        float showingAnswerTimer;
        float showingAnswerTime = 0.5f;

        // 播放答案等待后（播放动画）
        bool isAfterShowingAnswer;
        float afterShowingAnswerTimer;
        float afterShowingAnswerTime = 1.8f;

        // 播放介绍等待时常
        float playIntroduceTimer;
        float playIntroduceTime = 10;

        /// <summary>
        /// Init must run first because it creates the lists that the lookups below fill. Every loop
        /// adds entries in Location_(i+1) order, which keeps all index-based lists aligned.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            Init();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            ReferenceCollector obatinCompoent = this.transform.GetComponent<ReferenceCollector>();

            subjectTran = obatinCompoent.Get<GameObject>("Subject").transform;
            Fingers = obatinCompoent.Get<GameObject>("Fingers").transform;

            for (int i = 0; i < 3; i++)
            {
                locations.Add(subjectTran.Find("Location_" + (i + 1)).transform);
            }
            for (int i = 0; i < 3; i++)
            {
                cages.Add(subjectTran.Find("Location_" + (i + 1) + "/Cage").transform);
            }
            for (int i = 0; i < 3; i++)
            {
                cages_spine.Add(cages[i].Find("CageAnim/zhebu_Spine").GetComponent<SkeletonGraphic>());
            }
            for (int i = 0; i < 3; i++)
            {
                cages_animator.Add(cages[i].Find("CageAnim").GetComponent<Animator>());
            }
            for (int i = 0; i < 3; i++)
            {
                fingers.Add(Fingers.Find("FingerLocation_" + (i + 1) + "/Finger").transform);
            }

            // The bird skeleton lives inside the middle cage's hierarchy, so it travels with
            // cages[1] through every swap.
            bird = cages[1].Find("CageAnim/niao_Spine/donghua").GetComponent<SkeletonGraphic>();

            Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, obatinCompoent, 1, 3);
            SingletonMono<IntroduceMgr>.Instance.Init(1, 3);

            Singleton<StartTitleMgr>.Instance.PlayTitleAnim();
        }

        /// <summary>
        /// Restores every field to its starting value and allocates fresh lists. Scene references
        /// are cleared here and only repopulated by Start.
        /// </summary>
        void Init()
        {
            exchange_dic = new Dictionary<int, List<int>>();
            cages = new List<Transform>();
            locations = new List<Transform>();
            cage_1 = null;
            cage_2 = null;
            isMove = false;
            isInterval = false;
            exchangeIndex = 1;
            // Per-question difficulty tables indexed by exchangeIndex - 1. For example, question 1
            // makes 4 swaps of 0.9 s with 0.6 s gaps, while question 3 makes 8 swaps of 0.5 s with
            // 0.2 s gaps.
            roundCounts = new List<int>(){ 4, 6, 8 };
            roundCount = 1;
            moveTimes = new List<float>() { 0.9f, 0.7f, 0.5f };
            intervalTimes = new List<float>() { 0.6f, 0.4f, 0.2f };

            timer = 0;
            moveTimer = 0;
            intervalTimer = 0;
            distance_1 = 0;
            distance_2 = 0;

            cages_spine = new List<SkeletonGraphic>();
            cages_animator = new List<Animator>();
            fingers = new List<Transform>();

            bird = null;

            subjectTran = null;
            Fingers = null;

            currectIndex = 2;

            isAppearanceWaiting = false;
            appearanceWaitingTimer = 0;
            appearanceWaitingTime = 1.2f;

            isEndWaiting = false;
            endWaitingTimer = 0;
            endWaitingTime = 1.5f;

            isCloseCageWaiting = false;
            closeCageWaitingTimer = 0;
            closeCageWaitingTime = 0.8f;

            fingerIndex = 2;

            isStartAnswer = false;
            isCurrect = false;

            isShowingAnswer = false;
            showingAnswerTimer = 0;
            showingAnswerTime = 0.5f;

            isAfterShowingAnswer = false;
            afterShowingAnswerTimer = 0;
            afterShowingAnswerTime = 1.8f;
        }

        // 重置鸟笼
        void ResetCageLocation()
        {
            // Reparents each cage back under its original slot, undoing the previous question's
            // swaps so the bird again starts at Location_2.
            for (int i = 0; i < 3; i++)
            {
                cages[i].SetParent(locations[i]);
                cages[i].localPosition = Vector3.zero;
                cages[i].localScale = Vector3.one;
            }
        }

        // 生成切换字典
        void MakeExchangeDic(int count)
        {
            // Clearing is required because Dictionary.Add throws on a duplicate key, and keys
            // 0..count-1 repeat each question.
            exchange_dic.Clear();

            for (int i = 0; i < count; i++)
            {
                List<int> list = new List<int>() { 1, 2, 3 };
                List<int> exchangeSet = new List<int>();

                // 切换随机交换位（不做两次交换的位置）

                int random_1 = UnityEngine.Random.Range(0, 3);
                // The first pick is removed before the second, so the pair always holds two
                // different locations. For example, random_1 = 0 takes 1 and leaves {2, 3}, then
                // random_2 = 1 takes 3, giving the pair (1, 3).
                exchangeSet.Add(list[random_1]);
                list.RemoveAt(random_1);

                int random_2 = UnityEngine.Random.Range(0, 2);
                exchangeSet.Add(list[random_2]);

                exchange_dic.Add(i, exchangeSet);
            }
        }
        public void Exchange()
        {
            // 切换动画音效
            SingletonMono<SoundMgr>.Instance.PlayClip("T1L3Fast", false, 1);

            // Looks up the current step's pair and subtracts 1 to turn the 1-based location
            // numbers into list indices.
            Transform location_1 = locations[exchange_dic[roundCount - 1][0] - 1];
            Transform location_2 = locations[exchange_dic[roundCount - 1][1] - 1];

            // Both cages are found before either is reparented. Otherwise location_2 would briefly
            // hold two children named "Cage", and Find could return the wrong one.
            cage_1 = location_1.Find("Cage");
            cage_2 = location_2.Find("Cage");
            cage_1.SetParent(location_2);
            cage_2.SetParent(location_1);

            // SetParent keeps the world position by default, so local x is now the cage's offset
            // from its new slot, which is the distance it must travel.
            distance_1 = Mathf.Abs(cage_1.localPosition.x);
            distance_2 = Mathf.Abs(cage_2.localPosition.x);

            isMove = true;
        }

        // 开始切换
        void StartExcahnge()
        {
            Exchange();
        }

        public void ExchangeMove()
        {
            // 切换控制
            if (isMove)
            {
                moveTimer += Time.deltaTime;

                // x advances toward 0 at distance/moveTime per second, while y follows
                // 300·sin(π·t/T). cage_1 arcs up and cage_2 arcs down, and both start and end at y
                // 0. For example, with T = 0.9 at t = 0.45, y is ±300.
                cage_1.localPosition = new Vector3(Mathf.MoveTowards(cage_1.localPosition.x, 0, distance_1 / moveTimes[exchangeIndex - 1] * Time.deltaTime), 300 * Mathf.Sin(moveTimer / moveTimes[exchangeIndex - 1] * Mathf.PI), cage_1.localPosition.z);
                cage_2.localPosition = new Vector3(Mathf.MoveTowards(cage_2.localPosition.x, 0, distance_2 / moveTimes[exchangeIndex - 1] * Time.deltaTime), -300 * Mathf.Sin(moveTimer / moveTimes[exchangeIndex - 1] * Mathf.PI), cage_2.localPosition.z);

                // Snaps both cages exactly to the slot centre so that frame-step residue in x or y
                // does not accumulate across swaps.
                if (moveTimer >= moveTimes[exchangeIndex - 1])
                {
                    cage_1.localPosition = new Vector3(0, 0, cage_1.localPosition.z);
                    cage_2.localPosition = new Vector3(0, 0, cage_2.localPosition.z);
                    moveTimer = 0;
                    isInterval = true;
                    isMove = false;
                }
            }

            // 间隔
            if (isInterval)
            {
                intervalTimer += Time.deltaTime;
                if (intervalTimer >= intervalTimes[exchangeIndex - 1])
                {
                    // The question ends once the counter passes that question's swap count. For
                    // example, in question 1 the fourth swap's interval raises roundCount to 5,
                    // which exceeds 4.
                    roundCount++;
                    if (roundCount > roundCounts[exchangeIndex - 1])
                    {
                        // The bird cage's parent is named Location_N, so splitting on '_' gives N,
                        // the correct answer. SetSelection(2) then shows the middle marker,
                        // matching fingerIndex = 2 from InitSubject.
                        string[] str = cages[1].parent.name.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                        Debuger.Log("正确：" + str[1]);
                        currectIndex = int.Parse(str[1]);
                        isStartAnswer = true;
                        SetSelection(2);
                    }
                    else
                    {
                        Exchange();
                    }

                    intervalTimer = 0;
                    isInterval = false;
                }
            }
        }

        /// <summary>
        /// Starts the question selected by exchangeIndex; the index parameter is only logged. The
        /// swap plan is built, the cages are reset to their slots, and the appearance timer is
        /// started.
        /// </summary>
        public void ShowSubject(int index)
        {
            Debuger.Log("第" + index + "题");

            MakeExchangeDic(roundCounts[exchangeIndex - 1]);

            InitSubject();

            ResetCageLocation();
            SingletonMono<SoundMgr>.Instance.PlayClip("T1L3In", false, 1);

            isAppearanceWaiting = true;
            PlayCagesAnim(true);
            SetSelection(0);
        }

        // 初始化本题
        void InitSubject()
        {
            // Resets the per-question counters and loops the bird animation so the bird is visible
            // before the cages close.
            roundCount = 1;
            fingerIndex = 2;

            bird.AnimationState.SetAnimation(0, AnimationName.birdFly, true);
        }

        // 关笼
        void CloseCage()
        {
            // Plays the close animation on every cage skeleton and clears the bird's tracks so it
            // stops animating while hidden.
            SingletonMono<SoundMgr>.Instance.PlayClip("T1L3Down", false, 1);

            for (int i = 0; i < cages_spine.Count; i++)
            {
                cages_spine[i].AnimationState.SetAnimation(0, AnimationName.close, false);
            }
            bird.AnimationState.ClearTracks();
        }

        /// <summary>
        /// After 1.2 s of showing the open cages, closes them and starts the close-cage wait.
        /// </summary>
        void AppearanceWaiting()
        {
            if (isAppearanceWaiting)
            {
                appearanceWaitingTimer += Time.deltaTime;
                if (appearanceWaitingTimer >= appearanceWaitingTime)
                {
                    CloseCage();
                    PlayCagesAnim(false);
                    isCloseCageWaiting = true;

                    appearanceWaitingTimer = 0;
                    isAppearanceWaiting = false;
                }
            }
        }

        /// <summary>
        /// After the 0.8 s close wait, performs the first swap. Later swaps are chained from
        /// ExchangeMove's interval stage.
        /// </summary>
        void CloseCageWaiting()
        {
            if (isCloseCageWaiting)
            {
                closeCageWaitingTimer += Time.deltaTime;
                if (closeCageWaitingTimer >= closeCageWaitingTime)
                {
                    StartExcahnge();

                    closeCageWaitingTimer = 0;
                    isCloseCageWaiting = false;
                }
            }
        }

        /// <summary>
        /// 播放关笼动画
        /// </summary>
        /// <param name="isPlay"></param>
        public void PlayCagesAnim(bool isPlay)
        {
            // Sets the same "isPlay" value on every cage Animator.
            for (int i = 0; i < cages_animator.Count; i++)
            {
                cages_animator[i].SetBool("isPlay", isPlay);
            }
        }

        // 选择手指 
        void SetSelection(int selectIndex)
        {
            // selectIndex is 1-based. Passing 0 matches no marker, so all markers are hidden.
            for (int i = 0; i < fingers.Count; i++)
            {
                if (i == selectIndex - 1)
                {
                    fingers[i].localScale = Vector3.one;
                    fingers[i].Find("FingerImage").GetComponent<Animator>().SetBool("isPlay", true);
                }
                else
                {
                    fingers[i].localScale = Vector3.zero;
                    fingers[i].Find("FingerImage").GetComponent<Animator>().SetBool("isPlay", false);
                }
            }
        }

        // 暂停/继续 手指动画
        void PauseFinger(bool isPause)
        {
            // Only scales the marker, so it vanishes during a pause and reappears afterward
            // without affecting selection state.
            if (isPause)
            {
                fingerTrans.localScale = Vector3.zero;
            }
            else
            {
                fingerTrans.localScale = Vector3.one;
            }
        }

        // 控制手指
        public void KeyControl()
        {
            // Input is accepted only between the end of the swaps and the first Enter, because
            // ShowAnwer clears isStartAnswer. As a result, one answer is taken per question.
            if (!isStartAnswer) return;

            // 左
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Left))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();

                // At the left edge the index stays at 1. The return also skips the Right and Enter
                // checks for this frame, though the select sound has already played.
                if (fingerIndex <= 1)
                {
                    fingerIndex = 1;
                    return;
                }
                else fingerIndex--;
                SetSelection(fingerIndex);
            }
            // 右
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Right))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                if (fingerIndex >= 3)
                {
                    fingerIndex = 3;
                    return;
                }
                else fingerIndex++;
                SetSelection(fingerIndex);
            }

            // 确定
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                // The chosen cage opens first, then the pick is compared with currectIndex and
                // counted into the currectCount or errorCount tallies.
                ShowAnwer(fingerIndex);
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();

                if (fingerIndex == currectIndex)
                {
                    isCurrect = true;
                    currectCount += 1;
                }
                else
                {
                    isCurrect = false;
                    errorCount += 1;
                }
            }
        }

        // 显示答案
        void ShowAnwer(int index)
        {
            // Hides the markers, closes input, and starts the 0.5 s reveal timer checked in
            // ShowingAnswer.
            SetSelection(0);

            isStartAnswer = false;

            isShowingAnswer = true;

            ShowOneCage(index);
        }

        void ShowOneCage(int index)
        {
            // Looks up the skeleton through the location path rather than the cages list, because
            // the cage under a slot changes with every swap.
            SkeletonGraphic cage_spine = locations[index - 1].Find("Cage/CageAnim/zhebu_Spine").GetComponent<SkeletonGraphic>();
            cage_spine.AnimationState.SetAnimation(0, AnimationName.open, false);
        }
        void ShowAllCage()
        {
            for (int i = 0; i < 3; i++)
            {
                // Opens every cage except the one already opened for the player's pick.
                if (fingerIndex != i + 1) ShowOneCage(i + 1);
            }
        }

        void ShowingAnswer()
        {
            if (isShowingAnswer)
            {
                showingAnswerTimer += Time.deltaTime;
                if (showingAnswerTimer >= showingAnswerTime)
                {
                    // A correct pick makes the bird fly and advances exchangeIndex, and passing
                    // question 3 starts the end wait. A wrong pick reveals all cages and leaves
                    // exchangeIndex unchanged, so the same question settings run again next time.
                    if (isCurrect)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayCorrect();

                        SingletonMono<SoundMgr>.Instance.PlayClip("T1L3Bird", false, 1);
                        bird.AnimationState.SetAnimation(0, AnimationName.birdFly, true);

                        exchangeIndex++;
                        if (exchangeIndex > 3) isEndWaiting = true;
                        else isAfterShowingAnswer = true;
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlayError();

                        SingletonMono<SoundMgr>.Instance.PlayClip("T1L3BirdIdle", false, 1);
                        ShowAllCage();
                        isAfterShowingAnswer = true;
                    }

                    showingAnswerTimer = 0;
                    isShowingAnswer = false;
                }
            }
        }

        void AfterShowingAnswer()
        {
            if (isAfterShowingAnswer)
            {
                afterShowingAnswerTimer += Time.deltaTime;
                if (afterShowingAnswerTimer >= afterShowingAnswerTime)
                {
                    /////////////////////////////// PK模式使用
                    if (isCurrect)
                    {
                        // In Pk mode the result is handed to PkQuestionMgr and the method returns
                        // before the restart below runs.
                        if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                        {
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                            return;
                        }
                    }
                    else
                    {
                        if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                        {
                            SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                            return;
                        }
                    }

                    // Raising IsStart makes Update call ShowSubject on the next frame for the
                    // current exchangeIndex.
                    SingletonMono<IntroduceMgr>.Instance.IsStart = true;
                    afterShowingAnswerTimer = 0;
                    isAfterShowingAnswer = false;
                }
            }
        }

        /// <summary>
        /// After more than 1.5 s following the third correct answer, reports the score once through
        /// GameOverSendScore.
        /// </summary>
        void EndWaiting()
        {
            if (isEndWaiting)
            {
                endWaitingTimer += Time.deltaTime;
                if (endWaitingTimer > endWaitingTime)
                {
                    Debuger.Log("1-3结束");
                    GameOverSendScore();
                    endWaitingTimer = 0;

                    isEndWaiting = false;
                }
            }
        }

        void PlayIntroduce()
        {
            playIntroduceTimer += Time.deltaTime;
            if (playIntroduceTimer > playIntroduceTime)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip(string.Empty, false, 1);
                playIntroduceTimer = 0;
            }
        }
        /// <summary>
        /// While paused, nothing accumulates Time.deltaTime, so every timer and the timerCount
        /// play-time total freeze. Stages run in pipeline order, so a stage that finishes this
        /// frame lets the next one start ticking in the same frame.
        /// </summary>
        void Update()
        {
            PauseFinger(GetPause());
            if (GetPause()) return;
            else
            {
                Singleton<StartTitleMgr>.Instance.ShowStartTitleUpdate();
                SingletonMono<IntroduceMgr>.Instance.IntroduceUpdate();

                if (SingletonMono<IntroduceMgr>.Instance.IsStart)
                {
                    ShowSubject(exchangeIndex);
                    SingletonMono<IntroduceMgr>.Instance.IsStart = false;
                }

                AppearanceWaiting();
                CloseCageWaiting();

                ExchangeMove();
                KeyControl();

                ShowingAnswer();
                AfterShowingAnswer();
                EndWaiting();

                timerCount += Time.deltaTime;
            }
        }

        /// <summary>
        /// Destroys the ReferenceCollector on this object when the panel itself is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            Debuger.Log("destroy:1-3");

            ReferenceCollector com = this.gameObject.GetComponent<ReferenceCollector>();

            if (null != com)
            {
                Debuger.Log("移除 ReferenceCollector");
                Destroy(com);
            }
        }
    }
}
