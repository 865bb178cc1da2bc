/*
 * Runs a three-question conveyor quiz. Start gathers scene references and rolls every question in
 * advance, then Update drives a chain of timer stages, each gated by its own bool flag, so a
 * question moves in order through show, input, answer, effect and correct/error follow-up.
 * SetSubject fills subject_conveyor_index_list and currectSelect_list. InitSubjectUI, ShowTips,
 * PlayErrorEffect and PlayCurrectEffect then read those lists through mSubjectCount and
 * currectSelect or userSelect, all 1-based. The IntroduceMgr IsStart flag starts each question: a
 * correct answer sets it again until the third question, after which the score is sent, and in Pk
 * mode a single answer ends the game.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 3\4，外套加工
    /// </summary>
    public class GamePrimaryT3L4 : GameBasePanel
    {
        //第几题
        private int mSubjectCount = 1;

        //用户选择
        private int userSelect = 1;

        //正确序号
        private int currectSelect;

        //手指
        public Transform fingerTrans;

        //生产带
        private Transform conveyor;
        //钉子机器各部分
        private Spine.Unity.SkeletonGraphic tripe_spine;
        /// <summary>
        /// Plays its "animation" clip only in PlayCurrectEffect, with the track cleared first so
        /// the clip restarts on each correct answer.
        /// </summary>
        private Spine.Unity.SkeletonGraphic tripe_bomb_spine;
        /// <summary>
        /// PlayClawAnim uses the right hand for slots 1 and 2 and the left hand for slots 3 and 4;
        /// index 0 puts both back into looping idle together.
        /// </summary>
        private Spine.Unity.SkeletonGraphic hand_left_spine;
        private Spine.Unity.SkeletonGraphic hand_right_spine;

        //选项,所有题目选项的集合
        public Transform[] subjectsObj;

        //游戏界面，用于获取位置
        private Transform gameTrans;
        //手指,用于显示指向
        private Transform Fingers;

        //是否已经显示题目
        private bool isShowingSubject = false;
        //题目显示等待时间
        private float showingSubjectTimer = 0;
        //时间间隔
        private float showingSubjectTime = 1.5f;

        //是否可以键盘控制
        private bool isKeyControl = false;
        //是否回答正确
        private bool isCurrect = false;

        //提示时间
        private float tipsTimer = 0;
        //提示时间
        private float tipsTime = 10;

        //是否已经选择回答
        private bool isAnswer = false;
        //回答时间
        private float answerTimer = 0;
        //时间间隔
        private float answerTime = 3.5f;
        //是否已经选择回答
        private bool isAnswerEffectWaiting = false;
        //回答时间
        private float answerEffectWaitingWaitingTimer = 0;
        //时间间隔
        private float answerEffectWaitingWaitingTime = 1f;

        //是否已经回答正确
        private bool isCurrectWaiting = false;
        //回答正确等待时间
        private float currectWaitingTimer = 0;
        //时间间隔
        private float currectWaitingTime = 2f;

        //是否已经回答错误
        private bool isErrorWaiting = false;
        //回答错误等待时间
        private float errorWaitingTimer = 0;
        //时间间隔
        private float errorWaitingTime = 2f;

        //是否游戏完成等待
        private bool isEndWaiting = false;
        //游戏完成等待时间
        private float endWaitingTimer = 0;
        //时间间隔
        private float endWaitingTime = 1.5f;

        //每个题目的传送带图片
        private List<List<Transform>> subject_conveyor_list = new List<List<Transform>>();
        //每题的正确答案
        private List<int> currectSelect_list = new List<int>();
        //每个题目的传送带图片对应的下标,大于0则为正确答案的图片下标
        private List<List<int>> subject_conveyor_index_list = new List<List<int>>();
        //指示手指列表
        private List<Transform> fingers = new List<Transform>();
        //传送带停止位置集合
        private List<Transform> location_list = new List<Transform>();
        //传送带图片集合，控制卡片消失
        private List<List<Transform>> conveyor_cards_list = new List<List<Transform>>();

        /// <summary>
        /// All lookups later in the game index these lists by question and slot, so they must be
        /// filled before SetSubject and before the first ShowSubject.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            ReferenceCollector rc = transform.GetComponent<ReferenceCollector>();

            Fingers = rc.Get<GameObject>("Fingers").transform;

            gameTrans = rc.Get<GameObject>("Game").transform;

            conveyor = rc.Get<GameObject>("conveyor").transform;

            tripe_spine = rc.Get<GameObject>("tripe_spine").GetComponent<Spine.Unity.SkeletonGraphic>();
            tripe_bomb_spine = rc.Get<GameObject>("tripe_bomb_spine").GetComponent<Spine.Unity.SkeletonGraphic>();
            hand_left_spine = rc.Get<GameObject>("hand_left_spine").GetComponent<Spine.Unity.SkeletonGraphic>();
            hand_right_spine = rc.Get<GameObject>("hand_right_spine").GetComponent<Spine.Unity.SkeletonGraphic>();

            // Builds a 3×4 table with one row per question and one card transform per conveyor
            // slot, found by the child path subject_N/food_move_anim_M.
            for (int i = 0; i < 3; i++)
            {
                List<Transform> list = new List<Transform>();
                for (int j = 0; j < 4; j++)
                {
                    list.Add(conveyor.Find("subject_" + (i + 1) + "/food_move_anim_" + (j + 1)).transform);
                }
                subject_conveyor_list.Add(list);
            }

            // One stop position per question; MoveSubject slides the conveyor to the x of entry
            // index - 1.
            for (int i = 0; i < 3; i++)
            {
                location_list.Add(gameTrans.Find("conveyor_location_" + (i + 1)).transform);
            }
            //赋值
            for (int i = 0; i < 4; i++)
            {
                // Four fingers, one per slot; ShowFingerAnim needs their list order to match slot
                // numbers 1 to 4.
                fingers.Add(Fingers.Find("Finger_" + (i + 1)).transform);
            }
            // Uses the same child paths as subject_conveyor_list, so both tables hold the same
            // card transforms; this one is used to hide a card and to drive its Animator.
            for (int i = 0; i < 3; i++)
            {
                List<Transform> list = new List<Transform>();
                for (int j = 0; j < 4; j++)
                {
                    list.Add(conveyor.Find("subject_" + (i + 1) + "/food_move_anim_" + (j + 1)).transform);
                }
                conveyor_cards_list.Add(list);
            }

            // Rolls every question's layout and answer once, before any question is shown; the
            // lists are only appended to.
            SetSubject();

            //初始化题目标题
            Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, rc, 3, 4);
            //初始化，介绍
            SingletonMono<IntroduceMgr>.Instance.Init(3, 4);
            //播放题目标题
            Singleton<StartTitleMgr>.Instance.PlayTitleAnim();
            //播放背景音乐
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
        }

        /// <summary>
        /// 随机得到每题答案
        /// </summary>
        private void SetSubject()
        {
            // First draws three different image ids from 1 to 5, one per question, so no two
            // questions share an answer image.
            List<int> indexList = new List<int>() { 1, 2, 3, 4, 5 };
            List<int> list = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                // Random.Range with int arguments excludes the upper bound, so this always picks a
                // valid position in the shrinking list.
                int random_index = Random.Range(0, indexList.Count);
                list.Add(indexList[random_index]);
                indexList.RemoveAt(random_index);
            }


            // For each question, picks the correct slot (0 to 3) and builds a 4-slot row with the
            // answer image in that slot and three distinct other images in the rest. Example:
            // list[j] = 3 and random = 2 store 3 in currectSelect_list and give a row such as [5,
            // 1, 3, 2].
            for (int j = 0; j < 3; j++)
            {
                int random = Random.Range(0, 4);
                currectSelect_list.Add(random + 1);
                indexList = new List<int>() { 1, 2, 3, 4, 5 };
                // indexList2 is the same list object as indexList, not a copy. Removing the answer
                // image leaves four candidates, and the three draws below each remove one, so the
                // distractors never repeat or equal the answer.
                List<int> indexList2 = indexList;
                List<int> indexList3 = new List<int>();

                indexList2.Remove(list[j]);
                for (int i = 0; i < 4; i++)
                {
                    if (i == random)
                    {
                        indexList3.Add(list[j]);
                    }
                    else
                    {
                        int index_value = Random.Range(0, indexList2.Count);
                        indexList3.Add(indexList2[index_value]);
                        indexList2.RemoveAt(index_value);
                    }
                }
                subject_conveyor_index_list.Add(indexList3);
            }
        }

        /// <summary>
        /// 默认正确答案
        /// </summary>
        private void InitSubjectUI(int subjectIndex, int currectIndex)
        {
            // Reads the image id in the correct slot. For the row [5, 1, 3, 2] and currectIndex 3
            // this is 3, so only subjectsObj[2] is shown; subjectsObj needs at least five entries,
            // one per image id.
            int indexValue = subject_conveyor_index_list[subjectIndex - 1][currectIndex - 1];

            for (int i = 0; i < 5; i++)
            {
                if (indexValue == i + 1)
                {
                    subjectsObj[i].localScale = Vector3.one;
                }
                else
                {
                    subjectsObj[i].localScale = Vector3.zero;
                }
            }

            //显示传送带上的物体
            for (int i = 0; i < subject_conveyor_index_list[subjectIndex - 1].Count; i++)
            {
                // Each card has children named food_spine_ plus an image id; this scales up the
                // one matching the id rolled for that slot and leaves the other children as they
                // are.
                Transform tf = subject_conveyor_list[subjectIndex - 1][i].Find("food_spine_" + subject_conveyor_index_list[subjectIndex - 1][i]);
                tf.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// 题目显示
        /// </summary>
        /// <param name="index"></param>
        private void ShowSubject(int index)
        {
            // Clamps index to 1..3, while InitSubjectUI below reads mSubjectCount; the only
            // caller, Update, passes mSubjectCount, so both agree.
            if (index < 1)
            {
                index = 1;
            }
            if (index > 3)
            {
                index = 3;
            }
            Debuger.Log("第" + index + "题");

            SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Conveyor", false);
            // Each question opens with the pointer on slot 1.
            userSelect = 1;
            currectSelect = currectSelect_list[index - 1];
            InitSubjectUI(mSubjectCount, currectSelect);
            //入场动画
            PlayClawAnim(0); //（动画，整体传送，问题生成）
            // The conveyor tween lasts 1.5 s, the same as showingSubjectTime, so input opens as
            // the move ends.
            MoveSubject(index);

            isShowingSubject = true;
        }

        /// <summary>
        /// 显示等待
        /// </summary>
        private void ShowingSubejctWaiting()
        {
            // After showingSubjectTime, hands control to KeyControl, shows the finger on the
            // current slot and opens the door; clearing the flag makes this fire once per
            // question.
            if (isShowingSubject)
            {
                showingSubjectTimer += Time.deltaTime;
                if (showingSubjectTimer > showingSubjectTime)
                {
                    isKeyControl = true;
                    ShowFingerAnim(userSelect);
                    //开门动画
                    tripe_spine.AnimationState.SetAnimation(0, "kai", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Door", false);

                    showingSubjectTimer = 0;
                    isShowingSubject = false;
                }
            }
        }

        /// <summary>
        /// （键盘控制，需要按enter确认）
        /// </summary>
        private void KeyControl()
        {
            // Input and the hint timer run only while isKeyControl is true: from the end of the
            // show wait until Enter, and again after a wrong answer's wait.
            if (!isKeyControl)
                return;


            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelect -= 1;
                // Selection is clamped to the four slots, so pressing past either end keeps the
                // pointer there but still plays the select sound.
                if (userSelect < 1)
                {
                    userSelect = 1;
                }
                ShowFingerAnim(userSelect);
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelect += 1;
                if (userSelect > 4)
                {
                    userSelect = 4;
                }
                ShowFingerAnim(userSelect);
            }

            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Robot", false);
                // The answer is judged at once and counted in currectCount or errorCount, but its
                // feedback waits for AnswerWaiting; each Enter adds to one counter, so each retry
                // after a wrong answer can add another error.
                if (userSelect == currectSelect)
                {
                    isCurrect = true;
                    currectCount++;
                }
                else
                {
                    isCurrect = false;
                    errorCount++;
                }
                // Index 0 matches no finger, so all fingers are hidden while the answer plays.
                ShowFingerAnim(0);
                PlayClawAnim(userSelect); //（动画，整体传送，问题生成）
                PlayCardAnimMove(userSelect, "move");
                isAnswer = true;

                //提示状态重置
                tipsTimer = 0;
                // Closing input here blocks a second Enter during the answer sequence.
                isKeyControl = false;
            }

            ///提示处理
            tipsTimer += Time.deltaTime;
            // The hint timer advances only while input is open, and arrow keys do not reset it.
            // After 10 s with no Enter it highlights the correct card and restarts, so the hint
            // repeats every 10 s. In the frame of an Enter press it is reset and then advanced by
            // that frame's delta.
            if (tipsTimer > tipsTime)
            {
                ShowTips();
                tipsTimer = 0;
            }
        }

        /// <summary>
        /// 答案等待
        /// </summary>
        private void AnswerWaiting()
        {
            if (isAnswer)
            {
                answerTimer += Time.deltaTime;
                // Waits answerTime (3.5 s) so the claw and card move can play before the result is
                // shown.
                if (answerTimer > answerTime)
                {
                    if (isCurrect)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                        // On a correct answer the picked card is hidden on the conveyor, and the
                        // matching image in subjectsObj plays its correct animation.
                        conveyor_cards_list[mSubjectCount - 1][userSelect - 1].localScale = Vector3.zero;
                        PlayCurrectEffect(mSubjectCount, currectSelect);
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectError();
                        PlayErrorEffect();
                    }
                    isAnswerEffectWaiting = true;

                    answerTimer = 0;
                    isAnswer = false;
                }
            }
        }

        /// <summary>
        /// 答案播放动画等待
        /// </summary>
        private void AnswerEffectWaiting()
        {
            // After the effect wait, a correct answer closes the door and moves to CurrectWaiting;
            // a wrong one sends the card back, idles the claws and moves to ErrorWaiting.
            if (isAnswerEffectWaiting)
            {
                answerEffectWaitingWaitingTimer += Time.deltaTime;
                if (answerEffectWaitingWaitingTimer > answerEffectWaitingWaitingTime)
                {
                    if (isCurrect)
                    {
                        SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
                        SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Door", false);
                        //关门动画
                        PlayClawAnim(0);
                        // Clearing the track first lets the close animation replace whatever the
                        // door spine was playing.
                        tripe_spine.AnimationState.ClearTracks();
                        tripe_spine.AnimationState.SetAnimation(0, "guan", false);
                        isCurrectWaiting = true;
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlaySoundError();
                        PlayCardAnimMove(userSelect, "back");
                        PlayClawAnim(0);
                        isErrorWaiting = true;
                    }

                    answerEffectWaitingWaitingTimer = 0;
                    isAnswerEffectWaiting = false;
                }
            }
        }

        /// <summary>
        /// 答案为正确，下一步等待
        /// </summary>
        private void CurrectWaiting()
        {
            if (isCurrectWaiting)
            {
                currectWaitingTimer += Time.deltaTime;
                if (currectWaitingTimer > currectWaitingTime)
                {
                    // In Pk mode the result goes straight to PkQuestionMgr, and the method returns
                    // before its flag and timer are reset.
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        return;
                    }

                    // Example: after the third correct answer mSubjectCount becomes 4, which
                    // starts the end wait; otherwise setting IsStart makes the next Update call
                    // ShowSubject with the new count.
                    mSubjectCount++;
                    if (mSubjectCount > 3)
                    {
                        isEndWaiting = true;
                    }
                    else
                    {
                        SingletonMono<IntroduceMgr>.Instance.IsStart = true;
                    }

                    currectWaitingTimer = 0;
                    isCurrectWaiting = false;
                }
            }
        }

        /// <summary>
        /// 答案为错误，下一步等待
        /// </summary>
        private void ErrorWaiting()
        {
            // A wrong answer does not advance mSubjectCount. After errorWaitingTime the same
            // question reopens with the pointer on the slot just chosen.
            if (isErrorWaiting)
            {
                errorWaitingTimer += Time.deltaTime;
                if (errorWaitingTimer > errorWaitingTime)
                {
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                        return;
                    }
                    isKeyControl = true;
                    ShowFingerAnim(userSelect);
                    errorWaitingTimer = 0;
                    isErrorWaiting = false;
                }
            }
        }

        /// <summary>
        /// 显示提示
        /// </summary>
        private void ShowTips()
        {
            //放大显示
            if (!isTips)
            {
                // isTips comes from the base class; when it is false no hint plays, though
                // KeyControl still resets the timer.
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            // Finds the correct card's image child by the same id path InitSubjectUI used and
            // loops the hint animation on its track 0.
            Spine.Unity.SkeletonGraphic spine = subject_conveyor_list[mSubjectCount - 1][currectSelect - 1].Find("food_spine_" + subject_conveyor_index_list[mSubjectCount - 1][currectSelect - 1]).GetComponent<Spine.Unity.SkeletonGraphic>();
            spine.AnimationState.ClearTracks();
            spine.AnimationState.SetAnimation(0, "daantixing", true);

        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="index"></param>
        private void MoveSubject(int index)
        {
            // Tweens only the local x to this question's stop over 1.5 s.
            conveyor.DOLocalMoveX(location_list[index - 1].localPosition.x, 1.5f);
        }

        /// <summary>
        /// 机械手动画
        /// </summary>
        /// <param name="index"></param>
        private void PlayClawAnim(int index)
        {
            // Index 0 puts both hands into looping idle; slots 1 and 2 play a one-shot grab on the
            // right hand, slots 3 and 4 on the left; any other value changes nothing.
            if (index == 0)
            {
                hand_right_spine.AnimationState.SetAnimation(0, "daiji", true);
                hand_left_spine.AnimationState.SetAnimation(0, "daiji", true);
            }
            else if (index == 1)
            {
                hand_right_spine.AnimationState.SetAnimation(0, "zhua1", false);
            }
            else if (index == 2)
            {
                hand_right_spine.AnimationState.SetAnimation(0, "zhua2", false);
            }
            else if (index == 3)
            {
                hand_left_spine.AnimationState.SetAnimation(0, "zhua3", false);
            }
            else if (index == 4)
            {
                hand_left_spine.AnimationState.SetAnimation(0, "zhua4", false);
            }
        }

        /// <summary>
        /// 正确特效
        /// </summary>
        private void PlayCurrectEffect(int subjectIndex, int currectIndex)
        {
            //播放正确动画
            int indexValue = subject_conveyor_index_list[subjectIndex - 1][currectIndex - 1];
            // subjectsObj is indexed by image id minus 1, the same mapping InitSubjectUI uses to
            // show it.
            subjectsObj[indexValue - 1].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
            //钉子机动画
            tripe_bomb_spine.AnimationState.ClearTracks();
            tripe_bomb_spine.AnimationState.SetAnimation(0, "animation", false);
        }

        /// <summary>
        /// 错误特效
        /// </summary>
        private void PlayErrorEffect()
        {
            // Plays the wrong-answer animation on the image inside the card the user picked, found
            // by the same id path as in InitSubjectUI.
            Spine.Unity.SkeletonGraphic spine = subject_conveyor_list[mSubjectCount - 1][userSelect - 1].Find("food_spine_" + subject_conveyor_index_list[mSubjectCount - 1][userSelect - 1]).GetComponent<Spine.Unity.SkeletonGraphic>();
            spine.AnimationState.ClearTracks();
            spine.AnimationState.SetAnimation(0, "huidacuowu", false);
        }

        /// <summary>
        /// 距离放大显示
        /// </summary>
        /// <param name="index">第几个，1开始</param>
        private void ShowFingerAnim(int index)
        {
            // index is 1-based. Only the matching finger is shown and animated and every other one
            // is hidden, so 0 or any out-of-range value hides them all.
            for (int i = 0; i < fingers.Count; i++)
            {
                if (i == index - 1)
                {
                    fingers[i].localScale = Vector3.one;
                    fingers[i].GetComponentInChildren<Animator>().SetBool("isPlay", true);
                }
                else
                {
                    fingers[i].localScale = Vector3.zero;
                    fingers[i].GetComponentInChildren<Animator>().SetBool("isPlay", false);
                }
            }
        }

        /// <summary>
        /// Sets the Animator isPlay bool on the card in the current question's row: "move" sets it
        /// true, "back" sets it false, and any other name does nothing.
        /// </summary>
        private void PlayCardAnimMove(int index, string moveName = "move")
        {
            if (moveName == "move")
            {
                conveyor_cards_list[mSubjectCount - 1][index - 1].GetComponent<Animator>().SetBool("isPlay", true);

            }
            else if (moveName == "back")
            {
                conveyor_cards_list[mSubjectCount - 1][index - 1].GetComponent<Animator>().SetBool("isPlay", false);

            }

        }

        /// <summary>
        /// 结局等待
        /// </summary>
        private void EndWaiting()
        {
            // Runs after the last question: after endWaitingTime it sends the score once and
            // clears its flag so it is not sent again.
            if (isEndWaiting)
            {
                endWaitingTimer += Time.deltaTime;
                if (endWaitingTimer > endWaitingTime)
                {
                    Debug.Log("3-4结束");
                    GameOverSendScore();
                    endWaitingTimer = 0;
                    isEndWaiting = false;
                }
            }
        }

        /// <summary>
        /// 对手指暂停控制
        /// </summary>
        /// <param name="isPause"></param>
        private void PauseFinger(bool isPause)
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
            // The pause check comes first. Returning early freezes every stage, because each stage
            // timer, and timerCount, advances only inside the calls below.
            PauseFinger(GetPause());
            if (GetPause())
                return;

            //界面处理
            Singleton<StartTitleMgr>.Instance.ShowStartTitleUpdate();
            SingletonMono<IntroduceMgr>.Instance.IntroduceUpdate();

            //开始题目
            if (SingletonMono<IntroduceMgr>.Instance.IsStart == true)
            {
                // IsStart is cleared right after use so each question is shown only once.
                ShowSubject(mSubjectCount);

                SingletonMono<IntroduceMgr>.Instance.IsStart = false;
            }

            //题目等待
            ShowingSubejctWaiting();

            //控制进行
            KeyControl();

            //答案选择等待
            AnswerWaiting();
            AnswerEffectWaiting();

            //下一步-正确
            CurrectWaiting();

            //下一步-错误
            ErrorWaiting();

            //游戏完成，等待
            EndWaiting();

            // timerCount is a base-class counter and grows only on unpaused frames.
            timerCount += Time.deltaTime;
        }

        protected override void OnDestroy()
        {
            // Runs the base cleanup first, then removes this object's ReferenceCollector component
            // if it has one.
            base.OnDestroy();
            Debuger.Log("destroy:3-4");
            ReferenceCollector rc = this.gameObject.GetComponent<ReferenceCollector>();
            if (null != rc)
            {
                Destroy(rc);
            }

        }
    }
}
