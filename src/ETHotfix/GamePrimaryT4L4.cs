/*
 * Runs a three-round picture-matching game on a Unity UI panel. Each round shows three boxes,
 * closes them and leaves one box in the centre; the player then uses the left/right arrows and
 * Enter to pick which of three board slots shows the toy variant numbered like that box. Start
 * collects scene transforms into nested lists indexed by round, board or box, and toy, and
 * SetSubject and SetBoardList then randomise the answer slot and the toy order for all rounds up
 * front. Update drives each round as a chain of boolean flags with their own timers: each stage
 * clears its flag and sets the next once its time passes, and nothing advances while GetPause is
 * true. A correct answer moves on to the next round and sends the score after the third; a wrong
 * one re-opens input, and in Pk mode either result hands control to PkQuestionMgr.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

namespace ETHotfix
{
    /// <summary>
    /// 4-4图形推理
    /// </summary>
    public class GamePrimaryT4L4 : GameBasePanel
    {
        /// <summary>
        /// 出界的Y坐标
        /// </summary>
        Transform subject_location_out;
        /// <summary>
        /// PauseFinger scales this to zero while paused and back to full size otherwise, every
        /// frame. It is separate from the three per-slot fingers in the fingers list.
        /// </summary>
        public Transform fingerTrans;

        /// <summary>
        /// 当前选择
        /// </summary>
        int currectSelect;
        /// <summary>
        /// 完整图形的索引
        /// </summary>
        int subjectToyIndex;

        /// <summary>
        /// 炸弹框特效spine组件
        /// </summary>
        SkeletonGraphic bomb_spine;
        SkeletonGraphic arrow_spine;

        /// <summary>
        /// 所有板子列表
        /// </summary>
        List<Transform> boards = new List<Transform>();
        /// <summary>
        /// 随机结果
        /// </summary>
        List<List<List<Transform>>> boards_toys_list = new List<List<List<Transform>>>();
        /// <summary>
        /// 玩具列表
        /// </summary>
        List<List<Transform>> toys_list = new List<List<Transform>>();
        /// <summary>
        /// Root 'Game' object. Every board, box and location point is looked up by a path relative
        /// to it.
        /// </summary>
        Transform gameTrans;
        /// <summary>
        /// 题目
        /// </summary>
        List<List<Transform>> subject_boxs = new List<List<Transform>>();
        /// <summary>
        /// 题目出现时的中心点X坐标
        /// </summary>
        List<Transform> box_location_centers = new List<Transform>();
        /// <summary>
        /// 题目消失时的Y坐标
        /// </summary>
        List<List<Transform>> box_location_outs = new List<List<Transform>>();
        /// <summary>
        /// Three slot fingers. List index 0..2 matches board slots 1..3, and ShowFingerAnim shows
        /// at most one of them.
        /// </summary>
        List<Transform> fingers = new List<Transform>();
        /// <summary>
        /// Parent object under which Finger_1..Finger_3 are found.
        /// </summary>
        Transform Fingers;

        /// <summary>
        /// 当前题目序号
        /// </summary>
        int mSubjectCount = 1;

        /// <summary>
        /// 用户选择
        /// </summary>
        int userSelect = 1;
        //随机完整玩具的索引的列表， 
        List<int> subjectToyIndex_list = new List<int>();
        //当前选择列表
        List<int> currectSelect_list = new List<int>();
        /// <summary>
        /// For each round, a random permutation of {1,2,3}. Entry board_i is the toy variant shown
        /// on board slot board_i+1.
        /// </summary>
        List<List<int>> board_index_list = new List<List<int>>();

        #region 变量
        /// <summary>
        /// Title object that TitiePlay hides once the intro wait has passed.
        /// </summary>
        public Transform title;

        /// <summary>
        /// 游戏开始
        /// </summary>
        bool isStartGame = false;
        /// <summary>
        /// 题目出现中
        /// </summary>
        bool isInSubject = false;
        /// <summary>
        /// 题目出现中 - 时间
        /// 等待帧动画播放完成进入下一个状态
        /// </summary>
        float inSubjectTimer = 0;
        /// <summary>
        /// Seconds between the boxes appearing and them opening.
        /// </summary>
        float inSubjectTime = 0.4f;

        /// <summary>
        /// 展示题目
        /// </summary>
        bool isShowingSubject = false;
        /// <summary>
        /// 题目展示中 - 时间
        /// </summary>
        float showingSubjectTimer = 0;
        /// <summary>
        /// Seconds the opened boxes stay visible before their caps close.
        /// </summary>
        float showingSubjectTime = 3f;

        /// <summary>
        /// 关闭盒子等待
        /// </summary>
        bool isCloseBoxWaiting = false;
        /// <summary>
        /// 关闭盒子等待 - 时间
        /// </summary>
        float closeBoxWaitingTimer = 0;
        float closeBoxWaitingTime = 1f;

        /// <summary>
        /// 盒子移动等待
        /// </summary>
        bool isMoveBoxOutWaiting = false;
        /// <summary>
        /// 盒子移动 - 时间
        /// </summary>
        float moveBoxOutWaitingTimer = 0;
        float moveBoxOutWaitingTime = 0.5f;

        /// <summary>
        /// 移动面板中心等待
        /// </summary>
        bool isMoveToCenterWaiting = false;
        /// <summary>
        /// 移动居中等待 - 时间
        /// </summary>
        float moveToCenterTimer = 0;
        float moveToCenterTime = 0.5f;

        /// <summary>
        /// 按键控制
        /// </summary>
        bool isKeyControl = false;

        /// <summary>
        /// 答案是否正确
        /// </summary>
        bool isCurrect = false;

        /// <summary>
        /// 提示等待 - 时间
        /// </summary>
        float tipsTimer = 0;
        /// <summary>
        /// Seconds of waiting while input is enabled before ShowTips runs. The timer restarts after
        /// each tip and when Enter is pressed.
        /// </summary>
        float tipsTime = 10f;

        /// <summary>
        /// 提示等待
        /// </summary>
        bool isTipsWaiting = false;
        /// <summary>
        /// 提示等待 - 时间
        /// </summary>
        float tipsWaitingTimer = 0;
        float tipsWaitingTime = 0.8f;

        /// <summary>
        /// 是否回答
        /// </summary>
        bool isAnswer= false;
        /// <summary>
        /// 回答中 - 时间
        /// </summary>
        float answerTimer = 0;
        float answerTime = 0.3f;

        /// <summary>
        /// 回答效果等待
        /// </summary>
        bool isAnswerEffectWaiting = false;
        /// <summary>
        /// 回答效果 - 时间
        /// </summary>
        float answerEffectWaitingWaitingTimer = 0;
        float answerEffectWaitingWaitingTime = 1f;

        /// <summary>
        /// 正确等待
        /// </summary>
        bool isCurrectWaiting = false;
        /// <summary>
        /// 正确等待 - 时间
        /// </summary>
        float currectWaitingTimer = 0;
        float currectWaitingTime = 1f;

        /// <summary>
        /// 面板消失等待
        /// </summary>
        bool isBoardDisappearBoxWaiting = false;
        /// <summary>
        /// 面板消失等待 - 时间
        /// </summary>
        float boardDisppearBoxWaitingTimer = 0;
        float boardDisppearBoxWaitingTime = 0.5f;

        /// <summary>
        /// 错误等待
        /// </summary>
        bool isErrorWaiting = false;
        /// <summary>
        /// 错误等待 - 时间
        /// </summary>
        float errorWaitingTimer = 0;
        float errorWaitingTime = 0.8f;

        /// <summary>
        /// 结束等待
        /// </summary>
        bool isEndWaiting;
        /// <summary>
        /// 结束等待 - 时间
        /// </summary>
        float endWaitingTimer = 0;
        float endWaitingTime = 1.5f;
        #endregion
        #region 初始化
        /// <summary>
        /// Gathers all references, then prepares all three rounds before anything is shown. The
        /// lookups must come first, because SetBoardToysUI indexes boards_toys_list.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            ReferenceCollector rc = transform.GetComponent<ReferenceCollector>();
            gameTrans = rc.Get<GameObject>("Game").transform;
            Fingers = rc.Get<GameObject>("Fingers").transform;
            bomb_spine = rc.Get<GameObject>("bomb_spine").GetComponent<SkeletonGraphic>();
            arrow_spine = rc.Get<GameObject>("arrow_spine").GetComponent<SkeletonGraphic>();
            // Boards are board_dotween_1..3, one per round. Each carries the DOTweenAnimation that
            // BoardAppearBox and BoardDisappearBox play.
            for(int i = 0; i <3; i++)
            {
                boards.Add(gameTrans.Find("board/board_dotween_"+ (i + 1)).transform);
            }
            //获取盒子列表
            for (int subject = 0; subject < 3; subject++)
            {
                // Builds boards_toys_list[round][slot][variant]. Each board has three slots
                // toy_1..toy_3, and each slot holds three variants toy_spine_1..3; SetBoardToysUI
                // scales one variant per slot to full size.
                List<List<Transform>> subject_boards_toys = new List<List<Transform>>();
                for (int board = 0; board < 3; board++)
                {
                    List<Transform> toys = new List<Transform>();
                    for (int toy = 0; toy < 3; toy++)
                    {
                        toys.Add(boards[subject].Find("toy_"+ (board+1)+ "/toy_spine_"+(toy+1)));
                    }
                    subject_boards_toys.Add(toys);
                }
                boards_toys_list.Add(subject_boards_toys);
            }
            for (int subject = 0; subject < 3; subject++)
            {
                List<Transform> subject_boxs_ind = new List<Transform>();
                for (int box = 0; box < 3; box++)
                {
                    // subject_boxs[round][box] holds box_1..box_3 of subject_N. The three boxes
                    // share a parent, which MoveSubjectOut moves as a whole.
                    subject_boxs_ind.Add(gameTrans.Find("subjects/subject_" + (subject+1) + "/box_" + (box + 1)).transform);
                }
                subject_boxs.Add(subject_boxs_ind);
            }
            //获取消散的位置 
            subject_location_out = gameTrans.Find("subjects/subject_location_out").transform;
            //获取中间的位置
            for (int subject = 0; subject < 3; subject++)
            {
                box_location_centers.Add(gameTrans.Find("subjects/subject_" + (subject + 1) + "/box_location_center").transform);
            }
            //获取消失的位置
            for (int subject = 0; subject < 3; subject++)
            {
                List<Transform> temp_location_outs = new List<Transform>();
                for (int box = 0; box < 3; box++)
                {
                    // One exit point per box; MoveBoxOut uses only its local Y.
                    temp_location_outs.Add(gameTrans.Find("subjects/subject_" + (subject + 1) + "/box_location_out_" + (box + 1)).transform);
                }
                box_location_outs.Add(temp_location_outs);
            }
            for (int i = 0; i < 3; i++)
                fingers.Add(Fingers.Find("Finger_"+(i+1)).transform);

            // All three rounds are randomised here at once, so later code only reads these lists
            // by round index.
            SetSubject();

            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            // The round flow starts only when this coroutine sets isStartGame; Update picks that
            // up on its next unpaused frame.
            StartCoroutine(TitiePlay());
        }
        /// <summary>
        /// Plays the title sound for this stage, waits 5 seconds, then hides the title and flags
        /// the first round to start.
        /// </summary>
        IEnumerator TitiePlay() {
            SingletonMono<SoundMgr>.Instance.PlayGameTitleSound(StageTypeEnum.Primary, 4, 4);
            yield return new WaitForSeconds(5);
            title.gameObject.SetActive(false);
            isStartGame = true;
        }
        #region 初始化设置
        void SetSubject()
        {
            for (int subject_i = 0; subject_i < 3; subject_i++)
            {
                //随机当前选择
                int currectSelect = UnityEngine.Random.Range(1, 4);
                currectSelect_list.Add(currectSelect);
            }
            SetBoardList();
        }
        void SetBoardList()
        {
            for (int subject_i = 0; subject_i < 3; subject_i++)
            {
                //随机图形
                List<int> boards_ind = new List<int>() { 1, 2, 3 };
                List<int> boards_ind_2 = new List<int>();
                int boards_ind_2_i = 0;
                for (int board_i = 0; board_i < 3; board_i++)
                {
                    boards_ind_2_i = UnityEngine.Random.Range(0, boards_ind.Count);
                    boards_ind_2.Add(boards_ind[boards_ind_2_i]);
                    boards_ind.RemoveAt(boards_ind_2_i);
                }
                board_index_list.Add(boards_ind_2);
            }
            // The box to keep is the variant sitting on the correct slot. With permutation [2,3,1]
            // and correct slot 3, subjectToyIndex is 1, so box_1 stays and slot 3 shows
            // toy_spine_1.
            for (int subject_i = 0; subject_i < currectSelect_list.Count; subject_i++)
            {
                //随机图形完整时的索引
                subjectToyIndex_list.Add(board_index_list[subject_i][currectSelect_list[subject_i] - 1]);
            }
            SetBoardToysUI();
        }

        void SetBoardToysUI()
        {
            for (int subject_i = 0; subject_i < board_index_list.Count; subject_i++)
            {
                List<Transform> boards_toys = new List<Transform>();
                for (int board_i = 0; board_i < board_index_list[subject_i].Count; board_i++)
                {
                    // Scales only the chosen variant in each slot to full size.
                    // toys_list[round][slot] then gives the visible toy used for wrong-answer and
                    // hint animations.
                    boards_toys_list[subject_i][board_i][board_index_list[subject_i][board_i] - 1].localScale = Vector3.one;
                    boards_toys.Add(boards_toys_list[subject_i][board_i][board_index_list[subject_i][board_i] - 1]);
                }
                toys_list.Add(boards_toys);
            }
        }
        #endregion

        #region 游戏结构数据
        /// <summary>
        /// 题目参数要由index决定
        /// </summary>
        /// <param name="index">题目索引</param>
        void ShowSubject(int index)
        {
            // Clamps index into 1..3 so the list lookups below stay in range.
            if (index < 1)
            {
                index = 1;
            }
            if (index > 3)
            {
                index = 3;
            }
            Debuger.Log("第"+index+"题");
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L4Pop", false);
            if (index == 1) {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT4L4", false);
            }
            // Each round starts with the cursor on slot 1. The cursor is not reset after a wrong
            // answer, so a retry begins from the slot just tried.
            userSelect = 1;
            currectSelect = currectSelect_list[index - 1];
            // Reads by mSubjectCount rather than index. Update always passes mSubjectCount, so
            // both lookups refer to the same round.
            subjectToyIndex = subjectToyIndex_list[mSubjectCount - 1];

            SubjectAppearBox();
            // Starts the flag chain; InSubjectWaiting takes over from here.
            isInSubject = true;
        }
        #endregion
        #endregion
        #region 反射
        /// <summary>
        /// 进入题目中
        /// 盒子开始出现
        /// </summary>
        void InSubjectWaiting()
        {
            if (isInSubject)
            {
                inSubjectTimer += Time.deltaTime;
                if (inSubjectTimer > inSubjectTime)
                {
                    // After 0.4 s the boxes open. Every visible toy on this round's board plays
                    // 'chuchang', and the open sound plays once per toy.
                    SubjectOpenBox(mSubjectCount);
                    for (int subjec_toy_i = 0; subjec_toy_i < toys_list[mSubjectCount - 1].Count; subjec_toy_i++)
                    {
                        toys_list[mSubjectCount - 1][subjec_toy_i].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"chuchang", false);
                        SingletonMono<SoundMgr>.Instance.PlayClip("T4L4Open", false);
                    }
                    isShowingSubject = true;

                    inSubjectTimer = 0;
                    isInSubject = false;
                }
            }
        }
        /// <summary>
        /// 展示题目
        /// 盒子关闭
        /// </summary>
        void ShowingSubejctWaiting()
        {
            if (isShowingSubject)
            {
                showingSubjectTimer += Time.deltaTime;
                if (showingSubjectTimer > showingSubjectTime)
                {
                    // Only the caps close here. The boxes stay in place until CloseBoxWaiting
                    // moves them.
                    SubjectCloseBox(mSubjectCount);
                    isCloseBoxWaiting = true;

                    showingSubjectTimer = 0;
                    isShowingSubject = false;
                }
            }
        }
        /// <summary>
        /// 关闭盒子等待
        /// 盒子移出
        /// 板子出现
        /// </summary>
        void CloseBoxWaiting()
        {
            if (isCloseBoxWaiting)
            {
                closeBoxWaitingTimer += Time.deltaTime;
                if (closeBoxWaitingTimer > closeBoxWaitingTime)
                {
                    // In the same frame, the boxes other than the kept one slide to their exit Y
                    // and this round's board plays its tween forward.
                    MoveBoxOut(mSubjectCount);
                    BoardAppearBox(mSubjectCount);
                    isMoveBoxOutWaiting = true;
                    closeBoxWaitingTimer = 0;
                    isCloseBoxWaiting = false;
                }
            }
        }
        /// <summary>
        /// 盒子移出等待
        /// 盒子移到中心
        /// </summary>
        void MoveBoxOutWaiting()
        {
            if (isMoveBoxOutWaiting)
            {
                moveBoxOutWaitingTimer += Time.deltaTime;
                if (moveBoxOutWaitingTimer > moveBoxOutWaitingTime)
                {
                    // The kept box slides to the centre X. The other boxes, which have had 0.5 s
                    // to leave, are scaled to zero.
                    MoveToCenter();
                    HideBoxOut(mSubjectCount);
                    isMoveToCenterWaiting = true;
                    moveBoxOutWaitingTimer = 0;
                    isMoveBoxOutWaiting = false;
                }
            }
        }
        /// <summary>
        /// 盒子移动到中心等待
        /// 开启按键功能
        /// </summary>
        void MoveToCenterWaiting()
        {
            if (isMoveToCenterWaiting)
            {
                moveToCenterTimer += Time.deltaTime;
                // Input opens once at least 0.5 s have passed.
                if (moveToCenterTimer >= moveToCenterTime)
                {
                    isKeyControl = true;
                    // Shows the finger on the current slot, which is 1 on a fresh round.
                    ShowFingerAnim(userSelect);
                    moveToCenterTimer = 0;
                    isMoveToCenterWaiting = false;
                }
            }
        }

        /// <summary>
        /// 按键控制
        /// </summary>
        void KeyControl()
        {
            // Returning here also stops tipsTimer, so hint time only counts while the player can
            // answer.
            if (!isKeyControl)
                return;
            //用户按键控制
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelect--;
                // The cursor clamps instead of wrapping: Left on slot 1 stays on 1, and Right on
                // slot 3 stays on 3.
                if (userSelect < 1)
                {
                    userSelect = 1;
                }
                ShowFingerAnim(userSelect);
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelect++;
                if (userSelect > 3)
                {
                    userSelect = 3;
                }
                ShowFingerAnim(userSelect);
            }
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                // The answer is correct when the chosen slot equals this round's random slot.
                // Reopening the boxes serves as the correct-answer effect.
                if (userSelect == currectSelect)
                {
                    isCurrect = true;
                    SubjectOpenBox(mSubjectCount);

                    currectCount++;
                }
                else
                {
                    isCurrect = false;
                    SingletonMono<SoundMgr>.Instance.PlayEffectError();
                    // Plays 'huidacuowu' on the toy in the chosen slot.
                    toys_list[mSubjectCount - 1][userSelect - 1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"huidacuowu", false);

                    errorCount++;
                }
                // Index 0 matches no finger, so all three are hidden until input is enabled again.
                ShowFingerAnim(0);
                isAnswer = true;

                // Resets the hint countdown and locks input. The rest of this call still runs, so
                // tipsTimer gains this frame's deltaTime; on later frames the early return stops
                // it.
                tipsTimer = 0;
                isKeyControl = false;
            }
            //提示
            tipsTimer += Time.deltaTime;
            // After 10 s of waiting a tip plays, and it repeats every 10 s until Enter is pressed.
            if (tipsTimer > tipsTime)
            {
                ShowTips();
                isTipsWaiting = true;
                tipsTimer = 0;
            }
        }
        void TipsWaiting()
        {
            if (isTipsWaiting)
            {
                tipsWaitingTimer += Time.deltaTime;

                if (tipsWaitingTimer > tipsWaitingTime)
                {
                    tipsWaitingTimer = 0;
                    isTipsWaiting = false;
                }
            }
        }

        void AnswerWaiting()
        {
            if (isAnswer)
            {
                answerTimer += Time.deltaTime;
                if (answerTimer > answerTime)
                {
                    // After 0.3 s only a wrong answer plays a sound here. Both outcomes then go on
                    // to AnswerEffectWaiting.
                    if (isCurrect)
                    {
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlaySoundError();
                    }
                    isAnswerEffectWaiting = true;
                    answerTimer = 0;
                    isAnswer = false;
                }
            }
        }
        void AnswerEffectWaiting()
        {
            if (isAnswerEffectWaiting)
            {
                answerEffectWaitingWaitingTimer += Time.deltaTime;
                if (answerEffectWaitingWaitingTimer > answerEffectWaitingWaitingTime)
                {
                    // One second later the outcome splits. A correct answer plays the bomb_spine
                    // effect and sounds and waits for the next round; a wrong answer goes to
                    // ErrorWaiting.
                    if (isCurrect)
                    {
                        bomb_spine.AnimationState.SetAnimation(0, "animation", false);
                        SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
                        SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();

                        isCurrectWaiting = true;
                    }
                    else
                    {
                        isErrorWaiting = true;
                    }
                    answerEffectWaitingWaitingTimer = 0;
                    isAnswerEffectWaiting = false;
                }
            }
        }
        /// <summary>
        /// 进入一下个题目
        /// 题目序号++
        /// </summary>
        void CurrectWaiting()
        {
            if (isCurrectWaiting)
            {
                currectWaitingTimer += Time.deltaTime;
                if (currectWaitingTimer > currectWaitingTime)
                {
                    // In Pk mode, one correct answer ends this game as a win through
                    // PkQuestionMgr, and the round advance below is skipped.
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        Resources.UnloadUnusedAssets();
                        return;
                    }
                    SingletonMono<SoundMgr>.Instance.PlayClip("T4L4Pop", false);
                    // The whole subject group slides to the exit Y while the board tween plays
                    // backwards.
                    MoveSubjectOut(mSubjectCount);
                    BoardDisappearBox(mSubjectCount);
                    isBoardDisappearBoxWaiting = true;

                    currectWaitingTimer = 0;
                    isCurrectWaiting = false;
                }
            }
        }
        void BoardDisppearBoxWaiting()
        {
            if (isBoardDisappearBoxWaiting)
            {
                boardDisppearBoxWaitingTimer += Time.deltaTime;
                if (boardDisppearBoxWaitingTimer > boardDisppearBoxWaitingTime)
                {
                    // Rounds count 1..3. After round 3, mSubjectCount becomes 4 and EndWaiting
                    // takes over; otherwise Update starts the next round through isStartGame.
                    mSubjectCount++;
                    if (mSubjectCount > 3)
                    {
                        isEndWaiting = true;
                    }
                    else
                    {
                        isStartGame = true;
                    }
                    boardDisppearBoxWaitingTimer = 0;
                    isBoardDisappearBoxWaiting = false;
                }
            }
        }
        void ErrorWaiting()
        {
            if (isErrorWaiting)
            {
                errorWaitingTimer += Time.deltaTime;
                if (errorWaitingTimer > errorWaitingTime)
                {
                    // In Pk mode, a single wrong answer ends this game as a loss. Otherwise input
                    // returns with the cursor on the slot just tried.
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                        Resources.UnloadUnusedAssets();
                        return;
                    }

                    isKeyControl = true;
                    ShowFingerAnim(userSelect);
                    errorWaitingTimer = 0;
                    isErrorWaiting = false;
                }
            }
        }

        void ShowTips()
        {
            // isTips gates hints entirely. When it is set, the correct slot's toy loops
            // 'daantixing' on track 0 until another animation replaces it there.
            if (!isTips)
                return;
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            toys_list[mSubjectCount - 1][currectSelect - 1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0,"daantixing", true);
        }
        #endregion
        #region 帧处理
        /// <summary>
        /// 消散框
        /// </summary>
        /// <param name="subjectIndex"></param>
        void MoveSubjectOut(int subjectIndex)
        {
            // Moves the parent of this round's boxes, so all three leave together, to the exit
            // point's local Y over 0.5 s.
            subject_boxs[subjectIndex - 1][0].parent.DOLocalMoveY(subject_location_out.localPosition.y, 0.5f);
        }
        /// <summary>
        /// 移出框外
        /// </summary>
        /// <param name="subjectIndex"></param>
        void MoveBoxOut(int subjectIndex)
        {
            for (int i = 0; i < 3; i++)
            {
                // Skips the kept box at index subjectToyIndex-1, so it alone stays behind for
                // MoveToCenter.
                if (i != subjectToyIndex - 1)
                    subject_boxs[subjectIndex - 1][i].DOLocalMoveY(box_location_outs[subjectIndex - 1][i].localPosition.y, 0.5f);
            }
        }
        /// <summary>
        /// 隐藏移出的框
        /// </summary>
        /// <param name="subjectIndex"></param>
        void HideBoxOut(int subjectIndex)
        {
            for (int i = 0; i < 3; i++)
            {
                if (i != subjectToyIndex - 1)
                    subject_boxs[subjectIndex - 1][i].localScale = Vector3.zero;
            }
        }
        /// <summary>
        /// 移动到中心
        /// </summary>
        void MoveToCenter()
        {
            // Only X is tweened, so the kept box keeps the Y it had when it appeared.
            subject_boxs[mSubjectCount - 1][subjectToyIndex - 1].DOLocalMoveX(box_location_centers[mSubjectCount - 1].localPosition.x, 0.5f);
        }

        /// <summary>
        /// 面包凳出现盒子
        /// </summary>
        /// <param name="subjectIndex"></param>
        void BoardAppearBox(int subjectIndex)
        {
            // Scales the board to full size and plays its DOTweenAnimation forward.
            // BoardDisappearBox plays the same tween backwards and leaves the scale unchanged.
            boards[subjectIndex - 1].localScale = Vector3.one;
            boards[subjectIndex - 1].GetComponent<DOTweenAnimation>().DOPlayForward();
        }
        /// <summary>
        /// 面板凳隐藏盒子
        /// </summary>
        /// <param name="subjectIndex"></param>
        void BoardDisappearBox(int subjectIndex)
        {
            boards[subjectIndex-1].GetComponent<DOTweenAnimation>().DOPlayBackwards();
        }
        /// <summary>
        /// 题目展现盒子
        /// </summary>
        void SubjectAppearBox()
        {
            // Each box of the current round is scaled to full size, and its box, toy and cap
            // spines restart their entrance animations.
            for (int i = 0; i < subject_boxs[mSubjectCount - 1].Count; i++)
            {
                subject_boxs[mSubjectCount - 1][i].localScale = Vector3.one;
                subject_boxs[mSubjectCount - 1][i].Find("box_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "hezi_chuchang", false);
                subject_boxs[mSubjectCount - 1][i].Find("toy_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
                subject_boxs[mSubjectCount - 1][i].Find("cap_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "chuchang", false);
            }
        }
        /// <summary>
        /// 题目盒子打开
        /// </summary>
        /// <param name="subjectIndex"></param>
        void SubjectOpenBox(int subjectIndex)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L4Open", false);
            // Loops 'daiji' on every toy and plays 'dakai' once on every cap, including boxes
            // already scaled to zero.
            for (int i = 0; i < subject_boxs[subjectIndex - 1].Count; i++)
            {
                subject_boxs[subjectIndex - 1][i].Find("toy_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                subject_boxs[subjectIndex - 1][i].Find("cap_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "dakai", false);
            }
        }
        /// <summary>
        /// 题目盒子关闭
        /// </summary>
        /// <param name="subjectIndex"></param>
        void SubjectCloseBox(int subjectIndex)
        {
            for (int i = 0; i < subject_boxs[subjectIndex - 1].Count; i++)
            {
                subject_boxs[subjectIndex - 1][i].Find("cap_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "guanshang", false);
            }
        }
        #endregion
        #region 手指
        /// <summary>
        /// An index of 1..3 shows that slot's finger and sets its Animator's 'isPlay'. Any other
        /// value, such as 0, hides all three fingers.
        /// </summary>
        void ShowFingerAnim(int index)
        {
            //第index个位置大火手指
            for (int i = 0; i < fingers.Count; i++)
            {
                if (i == index - 1)
                {
                    fingers[i].localScale = Vector3.one;
                    fingers[i].GetComponentInChildren<Animator>().SetBool("isPlay",true);
                }
                else
                {
                    fingers[i].localScale = Vector3.zero;
                    fingers[i].GetComponentInChildren<Animator>().SetBool("isPlay", false);
                }
            }
        }
        #endregion
        void EndWaiting()
        {
            // 1.5 s after the last round the score is sent, and the flag is cleared so it is sent
            // only once.
            if (isEndWaiting)
            {
                endWaitingTimer += Time.deltaTime;
                if (endWaitingTimer > endWaitingTime)
                {
                    Debuger.Log("4-4结束");
                    GameOverSendScore();
                    endWaitingTimer = 0;
                    isEndWaiting = false;
                }
            }
        }
        void PauseFinger(bool isPause)
        {
            if (isPause)
            {
                fingerTrans.localScale = Vector3.zero;
            }
            else
            {
                fingerTrans.localScale = Vector3.one;
            }
        }

        private void Update()
        {
            // While paused, Update returns before any stage runs, so every timer freezes and
            // resumes where it stopped.
            PauseFinger(GetPause());
            if (GetPause()) {
                return; 
            }
            //游戏加载完成，开始第一个问题
            if(isStartGame)
            {
                // Starts a round once. isStartGame is set by TitiePlay for round 1 and by
                // BoardDisppearBoxWaiting for later rounds.
                ShowSubject(mSubjectCount);
                isStartGame = false;
            }
            // Stages run in chain order, so when one stage sets the next flag, the next call
            // starts counting in the same frame.
            InSubjectWaiting();
            ShowingSubejctWaiting();
            CloseBoxWaiting();
            MoveBoxOutWaiting();
            MoveToCenterWaiting();
            
            KeyControl();
            TipsWaiting();
            AnswerWaiting();
            AnswerEffectWaiting();
            CurrectWaiting();
            BoardDisppearBoxWaiting();
            ErrorWaiting();
            EndWaiting();

            // timerCount grows only on unpaused frames.
            timerCount += Time.deltaTime;
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Debuger.Log("destroy:4-4");
            // After base cleanup, removes the ReferenceCollector component from this object if it
            // is present.
            var rc = this.gameObject.GetComponent<ReferenceCollector>();
            if (null != rc)
            {
                GameObject.Destroy(rc);
            }
        }
    }
}
