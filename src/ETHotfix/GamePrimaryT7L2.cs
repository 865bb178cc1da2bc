/*
 * A counting mini-game. A rabbit rises and a scanner descends. Randomly placed germs of several
 * kinds are shown while a white mask sweeps down and back up twice. Then the germs are hidden and
 * the player picks, from a 2x2 board of numbers, how many germs of the asked kind there were.
 * Control passes along chained Invoke timers, paused DOTween tweens and Spine AnimationState
 * Complete events: Start, HideStartTitle, StartGame, ShowRabbitAnimationComplete, PlayGameExplain,
 * CreateGerms, MoveScanner twice, ShowQuestion, ShowFingers. After that, Update polls the arrow
 * keys and Enter. A correct pick either restarts the chain for the next round through
 * DisappearAllImg, finishes after round three, or reports to the PK manager; a wrong pick shows an
 * X and reopens the selection.
 */
using Spine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ETModel;

namespace ETHotfix
{
    /// <summary>
    /// 身体保卫队 消灭病菌关卡
    /// </summary>
    public class GamePrimaryT7L2 : GameBasePanel
    {
        public Transform title;

        /// <summary>
        /// Set once in GetGamePlayInfo; in Pk mode each answer ends the game with a call to
        /// PkQuestionMgr.NextGame instead of moving to another round.
        /// </summary>
        private GamePlayModeEnum currentMode;
        /// <summary>
        /// Row of the answer table, so it must stay in 0..2; daily-task mode starts at 0 and
        /// DisappearAllImg raises it by one per finished round.
        /// </summary>
        private int gameIndex;
        // 当前选项索引
        private int curItemIndex;
        // 扫描仪移动次数
        private int moveScannerCount;
        // 提示时间
        private const float HINT_TIME = 10f;
        /// <summary>
        /// Seconds of unanswered time since the last hint; reset on each hint and on each Enter
        /// press.
        /// </summary>
        private float curHintTime;

        /// <summary>
        /// Gates all per-frame input in Update: true from ShowFingers until Enter is pressed, and
        /// set again by OnFailComplete after a wrong answer.
        /// </summary>
        private bool isShowFinger;

        /// <summary>
        /// fingers and answerBoard children are indexed in parallel, so both need at least as many
        /// entries as any index this property is set to.
        /// </summary>
        public int CurItemIndex
        {
            get
            {
                return curItemIndex;
            }
            set
            {
                // The setter reads the old curItemIndex before assigning, so the old value must
                // already be a valid index; it first un-highlights the old option (scale 1.5)
                // before highlighting the new one.
                fingers[curItemIndex].SetActive(false);
                answerBoard.GetChild(curItemIndex).GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                curItemIndex = value;
                // Assigning the same index again hides and then re-shows the same finger, which
                // OnFailComplete relies on to reopen the selection.
                fingers[curItemIndex].SetActive(true);
                fingers[curItemIndex].GetComponent<Animator>().SetBool("isPlay", true);
                answerBoard.GetChild(curItemIndex).GetComponent<RectTransform>().localScale = new Vector3(1.8000001f, 1.8000001f, 1.8000001f);
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
            }
        }

        // 细菌的种类数
        public GameObject[] germs;
        // 细菌图片生成位置
        public Transform germsParent;
        // 问答区细菌图片生成位置
        public Transform answerGermsParent;
        // 问题细菌种类
        private int germsType;
        // 问题细菌数量
        private int answerCount;
        // 正确选项索引
        private int answerIndex;
        // 遮罩上移下移动画
        private Tweener maskTweener;
        // 细菌上移下移动画
        private Tweener germsTweener;
        // 扫描仪动画组件
        private SkeletonGraphic scannerSkleton;
        // 兔子往返动画
        private Tweener rabbitTweener;
        // 扫描仪动画
        private Tweener scannerTweener;
        /// <summary>
        /// Remembers that the finger was visible when a pause started, or that ShowFingers was
        /// called during a pause, so Update can call ShowFingers once play resumes.
        /// </summary>
        private bool isSaveShowFinger;
        // 每关显示开始标题时间
        private float mShowStartTitleTime = 4f;
        // 答案
        private int[,] answer = new int[3, 2] { { 1, 2 }, { 2, 3 }, { 3, 4 } };
        // 3关
        private int level = 3;
        // 最小答案数量
        private int minAnswerCount = 1;
        // 最大答案数量
        private int maxAnswerCount = 6;
        // 最小坐标
        private float minX = -80f;
        /// <summary>
        /// minX..maxX and minY..maxY bound the random local positions of each germ inside
        /// germsParent; float Random.Range includes both ends.
        /// </summary>
        private float maxX = 80f;
        private float minY = -75f;
        private float maxY = 75f;
        // 生成细菌集合
        private List<GameObject> germsList = new List<GameObject>();
        // 随机的生成数量
        private List<int> randomCountList = new List<int>();

        /// <summary>
        /// Target of the rabbit's parent tween; playing that tween backwards returns the parent to
        /// where it was when Start ran.
        /// </summary>
        private Vector3 rabbitPosition = new Vector3(-254f, -292f, 0f);
        public GameObject scanner;
        public GameObject rabbit;
        public GameObject questionMark;
        // 白框
        public Transform maskPanel;
        // 下方选项板
        public Transform answerBoard;
        public GameObject questionIcon;
        // 选择答案的手指
        public GameObject[] fingers;
        // 错误或正确动画
        public GameObject OX;
        // 父组的组
        public Transform GermsGroup;

        protected override void Start()
        {
            base.Start();
            GetGamePlayInfo();
            // 展示标题
            Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, title, 7, 2);
            // 播放游戏玩法
            SingletonMono<IntroduceMgr>.Instance.Init(7, 2);
            Singleton<StartTitleMgr>.Instance.PlayTitleAnim();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            // Both tweens are built paused with auto-kill off, so every round can replay them with
            // PlayForward and PlayBackwards instead of creating new ones.
            rabbitTweener = rabbit.transform.parent.DOLocalMove(rabbitPosition, 1f).SetEase(Ease.Linear);
            rabbitTweener.OnComplete(ShowRabbitAnimationComplete);
            rabbitTweener.SetAutoKill(false);
            rabbitTweener.Pause();
            scannerTweener = scanner.transform.DOLocalMove(new Vector3(0f, 40f, 0f), 1f).SetEase(Ease.Linear);
            scannerTweener.SetAutoKill(false);
            scannerTweener.Pause();
            // The title stays up for mShowStartTitleTime (4 s) before the first round begins.
            Invoke("HideStartTitle", mShowStartTitleTime);
        }

        private void Update()
        {
            // While paused, the finger is hidden and remembered, and the input, hint and timer
            // steps below are skipped for that frame.
            if (GetPause())
            {
                if (isShowFinger)
                {
                    isShowFinger = false;
                    fingers[CurItemIndex].SetActive(false);
                    isSaveShowFinger = true;
                }
                return;
            }
            // On resume, ShowFingers puts the selection back to option 0 rather than to the option
            // chosen before the pause.
            if (isSaveShowFinger)
            {
                isSaveShowFinger = false;
                ShowFingers();
            }
            // Input, hints, the confirm check and the answer timer all run only while a selection
            // is open.
            if (isShowFinger)
            {
                MoveFinger();
                ShowHint();
                ConfirmButton();
                TimerCount();
            }
        }

        private void GetGamePlayInfo()
        {
            if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
            {
                Debuger.Log("PK模式");
                currentMode = GamePlayModeEnum.Pk;
                // The PK manager's game index is treated as 1-based, so subtracting one turns it
                // into the answer-table row.
                gameIndex = SingletonMono<PkQuestionMgr>.Instance.GetPkGameIndex() - 1;
            }
            else
            {
                Debuger.Log("每日任务模式");
                currentMode = GamePlayModeEnum.DayTask;
                gameIndex = 0;
            }
        }

        /// <summary>
        /// 隐藏开始标题
        /// </summary>
        private void HideStartTitle()
        {
            // The title is hidden by scaling it to zero rather than deactivating it.
            title.GetComponent<RectTransform>().localScale = Vector3.zero;
            // 兔子上升
            StartGame();
        }

        /// <summary>
        /// 开始游戏
        /// </summary>
        private void StartGame()
        {
            // Runs at the start of every round; the OnComplete callback set in Start then brings
            // the scanner down.
            rabbitTweener.PlayForward();
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L2RabbitUp", false);
        }

        /// <summary>
        /// 兔子上升完成
        /// </summary>
        private void ShowRabbitAnimationComplete()
        {
            rabbit.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
            scannerTweener.PlayForward();
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L2ScannerDown", false);
            // The wait is timeScale plus one second, which is 2 s with the default timeScale of 1,
            // enough for the 1 s scanner tween.
            Invoke("PlayGameExplain", scannerTweener.timeScale + 1f);
        }

        /// <summary>
        /// 播放游戏玩法
        /// </summary>
        private void PlayGameExplain()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L2GameExplain", false);
            // The spoken explanation gets 5 seconds before the germs appear.
            Invoke("CreateGerms", 5f);
        }

        /// <summary>
        /// 生成细菌
        /// </summary>
        private void CreateGerms()
        {
            // Parenting the germs under the scanner's first child makes them follow the scanner;
            // ConfirmButton moves them back to GermsGroup after a correct answer.
            germsParent.SetParent(scanner.transform.GetChild(0));
            germsType = Random.Range(0, germs.Length);
            for (int i = 0; i < germs.Length; i++)
            {
                int minCount = 1;
                int maxCount = 4;
                // The integer Random.Range excludes its upper bound, so each distractor kind gets
                // 1 to 3 copies.
                int count = Random.Range(minCount, maxCount);
                // 随机正确个数
                if (i.Equals(germsType))
                {
                    // The asked-about kind takes its count from the current answer row; for
                    // gameIndex 1 the row is {2,3}, so Random.Range(2,4) gives 2 or 3, which is
                    // stored as answerCount.
                    minCount = answer[gameIndex, 0];
                    // 区间为开区间，所以这里要+1
                    maxCount = answer[gameIndex, 1] + 1;
                    count = Random.Range(minCount, maxCount);
                    answerCount = count;
                }
                for (int j = 0; j < count; j++)
                {
                    GameObject g = Instantiate(germs[i], germsParent);
                    // The kind index stored as the name lets ScannerMoveUpComplete find the
                    // asked-about germs later.
                    g.name = i.ToString();
                    g.transform.localPosition = new Vector3(Random.Range(minX, maxX), Random.Range(minY, maxY), 0);
                    g.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                    // 把细菌添加进集合
                    germsList.Add(g);
                }
            }
            scannerSkleton = scanner.GetComponent<SkeletonGraphic>();
            // 添加播放完成事件
            scannerSkleton.AnimationState.Complete += ScannerAnimationComplete;
            MoveScanner();
        }

        /// <summary>
        /// 移动扫描仪
        /// </summary>
        private void MoveScanner()
        {
            // The scan animation is non-looping, so its completion fires ScannerAnimationComplete;
            // the mask sweep starts 0.3 s into it.
            scannerSkleton.AnimationState.SetAnimation(0, "saomiao", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L2Scanner", false);
            moveScannerCount++;
            // 0.3秒后开始移动白板
            Invoke("MoveDownMaskPanel", 0.3f);
        }

        /// <summary>
        /// 扫描仪移动结束事件
        /// </summary>
        /// <param name="trackEntry"></param>
        private void ScannerAnimationComplete(TrackEntry trackEntry)
        {
            Debug.Log("movecount : " + moveScannerCount);
            // 扫描完成后隐藏细菌并显示问题
            if (moveScannerCount < 2)
            {
                MoveScanner();
            }
            else
            {
                moveScannerCount = 0;
                scannerSkleton.AnimationState.Complete -= ScannerAnimationComplete;
                // Hiding the germs makes the player answer from memory.
                germsParent.gameObject.SetActive(false);
                ShowQuestion();
            }

        }

        /// <summary>
        /// 显示问题
        /// </summary>
        private void ShowQuestion()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT7L2", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T7L2ShowTitle", false);
            // Child germsType of answerGermsParent is shown, so its children must be in the same
            // order as the germs array.
            answerGermsParent.GetChild(germsType).gameObject.SetActive(true);
            answerGermsParent.GetChild(germsType)
                .GetComponent<SkeletonGraphic>().AnimationState.Complete += answerGermsAnimationComplete;
            answerGermsParent.GetChild(germsType)
                .GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            questionIcon.SetActive(true);
            questionIcon.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);

            int[] randomCount = CreateRandomCount();

            answerBoard.gameObject.SetActive(true);

            for (int i = 0; i < answerBoard.childCount; i++)
            {
                // CreateRandomCount returns exactly one number per board child.
                answerBoard.GetChild(i).GetComponentInChildren<Text>().text = randomCount[i].ToString();
                answerBoard.GetChild(i).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            }
            // Selection opens 4 s after the board's entrance animations start.
            Invoke("ShowFingers", 4f);
        }

        /// <summary>
        /// 回答细菌出现动画结束事件
        /// </summary>
        /// <param name="trackEntry"></param>
        private void answerGermsAnimationComplete(TrackEntry trackEntry)
        {
            Debug.Log("细菌入场结束");
            // Unsubscribing first keeps this handler from firing again for the looping idle
            // animation it starts next.
            answerGermsParent.GetChild(germsType)
                .GetComponent<SkeletonGraphic>().AnimationState.Complete -= answerGermsAnimationComplete;

            answerGermsParent.GetChild(germsType)
                .GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
        }

        /// <summary>
        /// 生成随机数
        /// </summary>
        /// <returns></returns>
        private int[] CreateRandomCount()
        {
            // The distractors are drawn without replacement from the pool 1..6 minus the answer.
            // Then a slot at a random answerIndex is opened by shifting the entries right, and the
            // answer is written into it. This needs childCount - 1 to be at most 5, the size of
            // the pool.
            int[] value = new int[answerBoard.childCount];

            randomCountList.Clear();

            for (int i = minAnswerCount; i < maxAnswerCount + 1; i++)
            {
                randomCountList.Add(i);
            }
            // The answer (1 to 4 from the table) is always in the pool, so no distractor can
            // repeat it.
            randomCountList.Remove(answerCount);

            for (int i = 0; i < value.Length - 1; i++)
            {
                value[i] = randomCountList[Random.Range(0, randomCountList.Count)];
                randomCountList.Remove(value[i]);
            }

            // Kept in a field because ShowHint and ConfirmButton compare against it.
            answerIndex = Random.Range(0, answerBoard.childCount);

            // Example with four options and answer 3: distractors 5,1,6 give [5,1,6,0];
            // answerIndex 1 shifts this to [5,1,1,6], and the line below makes it [5,3,1,6].
            for (int i = value.Length - 1; i > answerIndex; i--)
            {
                value[i] = value[i - 1];
            }
            // 赋值为正确答案
            value[answerIndex] = answerCount;

            return value;
        }
        
        private void MoveDownMaskPanel()
        {
            // The mask and the germs move down and up in step over 2.4 s each way; fresh tweens
            // are created on each sweep.
            maskTweener = maskPanel.DOLocalMoveY(-187f, 2.4f).SetEase(Ease.Linear);
            maskTweener.SetAutoKill(false);
            maskTweener.PlayForward();

            germsTweener = germsParent.DOLocalMoveY(65f, 2.4f).SetEase(Ease.Linear);
            germsTweener.SetAutoKill(false);
            germsTweener.PlayForward();
            // 2.65 s lets the 2.4 s downward move finish, plus a short hold, before both tweens
            // reverse.
            Invoke("MoveUpMaskPanel", 2.65f);
        }

        private void MoveUpMaskPanel()
        {
            maskTweener.PlayBackwards();
            germsTweener.PlayBackwards();
        }
        
        /// <summary>
        /// 展示手指
        /// </summary>
        private void ShowFingers()
        {
            // Called while paused, it only sets a flag, and Update calls it again after the pause
            // ends.
            if (GetPause())
            {
                isSaveShowFinger = true;
                return;
            }
            isShowFinger = true;
            CurItemIndex = 0;
        }

        /// <summary>
        /// 移动手指
        /// </summary>
        private void MoveFinger()
        {
            // The options form a 2x2 grid numbered 0 1 over 2 3: Up and Down move by 2 between
            // rows, and Left and Right move by 1 within a row. For example, from 3, Left gives 2
            // and Up then gives 0. Moves that would leave the grid are ignored.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                if (CurItemIndex > 1)
                {
                    CurItemIndex -= 2;
                }
            }
            else if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                if (CurItemIndex < 2)
                {
                    CurItemIndex += 2;
                }
            }
            else if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                if (CurItemIndex % 2 == 1)
                {
                    CurItemIndex--;
                }
            }
            else if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                if (CurItemIndex % 2 == 0)
                {
                    CurItemIndex++;
                }
            }
        }

        /// <summary>
        /// 每10秒提示一次，直到玩家做出选择
        /// </summary>
        private void ShowHint()
        {
            // isTips is an inherited switch; when it is off, no hints play and the hint time never
            // accumulates.
            if (!isTips)
            {
                return;
            }
            curHintTime += Time.deltaTime;
            // After each 10 s without an answer, the tip sound plays and the correct option runs
            // its reminder animation.
            if (curHintTime >= HINT_TIME)
            {
                Debug.Log("提示答案 " + answerCount);
                curHintTime = 0f;
                // 播放大声提示
                SingletonMono<SoundMgr>.Instance.PlaySoundTips();

                answerBoard.GetChild(answerIndex)
                    .GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", false);
            }
        }

        /// <summary>
        /// 监听确认按钮
        /// </summary>
        private void ConfirmButton()
        {
            // Either the keypad Enter key or the InputMgr Enter key confirms.
            if (Input.GetKeyDown(KeyCode.KeypadEnter) || SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                curHintTime = 0f;
                // Closing the selection here stops further input until OnFailComplete reopens it
                // or a new round calls ShowFingers.
                isShowFinger = false;
                fingers[CurItemIndex].SetActive(false);
                // 答案正确
                if (CurItemIndex.Equals(answerIndex))
                {
                    currectCount++;
                    answerBoard.GetChild(answerIndex).GetComponent<RectTransform>().localScale = new Vector3(1.5f, 1.5f, 1.5f);
                    answerBoard.GetChild(answerIndex)
                        .GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                    // 细菌移回原组并收起扫描仪
                    germsParent.SetParent(GermsGroup);
                    scannerTweener.PlayBackwards();
                    SingletonMono<SoundMgr>.Instance.PlayClip("T7L2ScannerUp", false);
                    // Waiting timeScale seconds (1 s by default) matches the scanner's 1 s return
                    // tween before the germs reappear.
                    Invoke("ScannerMoveUpComplete", scannerTweener.timeScale);
                    Invoke("GameWin", 2f);
                }
                else
                {
                    errorCount++;
                    // 音效
                    SingletonMono<SoundMgr>.Instance.PlayEffectError();
                    SingletonMono<SoundMgr>.Instance.PlaySoundError();
                    // Added on each wrong answer and removed in OnFailComplete, so exactly one
                    // handler runs per X animation.
                    OX.GetComponent<SkeletonGraphic>().AnimationState.Complete += OnFailComplete;
                    OX.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                }
            }
        }

        /// <summary>
        /// 扫描仪向上移动完成事件
        /// </summary>
        private void ScannerMoveUpComplete()
        {
            // Reactivates the germs hidden after scanning and switches only the asked-about kind,
            // matched by the name set in CreateGerms, to its celebration loop.
            germsParent.gameObject.SetActive(true);
            for (int i = 0; i < germsList.Count; i++)
            {
                if (germsList[i].name.Equals(germsType.ToString()))
                {
                    germsList[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji_huidazhengque", true);
                }
            }
        }

        /// <summary>
        /// 游戏胜利
        /// </summary>
        private void GameWin()
        {
            // Runs 2 s after a correct answer.
            OX.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
            SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
            SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
            Invoke("NextLevel", 3f);
        }

        /// <summary>
        /// 进入下一关
        /// </summary>
        private void NextLevel()
        {
            // Resetting OX means the next O or X animation starts from the setup pose.
            OX.GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
            OX.GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();
            // 判断是否是pk模式
            if (!currentMode.Equals(GamePlayModeEnum.Pk))
            {
                // 不是最后一关则进入下一关
                if (gameIndex < level - 1)
                {
                    for (int i = 0; i < germsList.Count; i++)
                    {
                        germsList[i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                    }
                    // 问答区细菌消失
                    answerGermsParent.GetChild(germsType).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);

                    // Cleanup and the next round wait for the question icon's disappearing
                    // animation to complete.
                    questionIcon.GetComponent<SkeletonGraphic>().AnimationState.Complete += DisappearAllImg;
                    questionIcon.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T7L2Disappear", false);
                    // 移除选项数字
                    for (int i = 0; i < answerBoard.childCount; i++)
                    {
                        answerBoard.GetChild(i).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                        answerBoard.GetChild(i).GetChild(0).GetComponent<Text>().text = string.Empty;
                    }
                }
                // 是最后一关则通关
                else if (gameIndex == level - 1)
                {
                    Debug.Log("通关");
                    GameOverSendScore();
                }

            }
            else
            {
                // In Pk mode every correct answer ends this game with a win.
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
            }

        }

        /// <summary>
        /// 移除所有图片
        /// </summary>
        private void DisappearAllImg(TrackEntry trackEntry)
        {
            // Unsubscribing keeps later disappearing animations on the icon from calling this
            // again.
            questionIcon.GetComponent<SkeletonGraphic>().AnimationState.Complete -= DisappearAllImg;
            for (int i = 0; i < germsList.Count; i++)
            {
                Destroy(germsList[i]);
            }
            germsList.Clear();
            // The round counter advances only here, after the previous germs are destroyed.
            gameIndex++;
            rabbitTweener.PlayBackwards();
            // The rabbit goes back down, and StartGame then replays the whole round chain.
            Invoke("StartGame", rabbitTweener.timeScale + 0.5f);
        }

        /// <summary>
        /// 播放失败动画结束事件
        /// </summary>
        /// <param name="trackEntry"></param>
        private void OnFailComplete(TrackEntry trackEntry)
        {
            // Removed first so the X handler doesn't stack on the next wrong answer.
            OX.GetComponent<SkeletonGraphic>().AnimationState.Complete -= OnFailComplete;
            OX.GetComponent<SkeletonGraphic>().Skeleton.SetToSetupPose();
            OX.GetComponent<SkeletonGraphic>().AnimationState.ClearTracks();
            // 判断是否为Pk模式
            if (currentMode.Equals(GamePlayModeEnum.Pk))
            {
                // In Pk mode a wrong answer ends the game with a loss; otherwise the player
                // retries the same question.
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
            else
            {
                // 重新打开选项和手指
                CurItemIndex = curItemIndex;
                isShowFinger = true;
            }
        }

        /// <summary>
        /// 做题时间统计
        /// </summary>
        private void TimerCount()
        {
            // Accumulates only while a selection is open and the game is not paused, since Update
            // calls it only then.
            timerCount += Time.deltaTime;
        }
    }
}
