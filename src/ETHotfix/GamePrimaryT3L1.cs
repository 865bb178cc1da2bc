/*
 * Runs a three-question conveyor puzzle on a Unity UI panel, driven by a timed state machine in
 * Update. Start shuffles the question order and each question's four wheel slots, moves the wheel
 * objects onto the conveyor, and records the correct slot for each question. Update then walks a
 * chain of boolean flags and timers: show the question, wait, take left, right and Enter input,
 * play the claw and wheel animations, show O or X, then either move to the next question or let
 * the player try again. Each stage sets the next stage's flag and clears its own, so only one
 * stage is normally running at a time. After the third correct answer, EndWaiting reports the
 * score; in Pk mode each answer instead ends the game through PkQuestionMgr.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// Fields marked public are expected to be assigned on the component. The private ones are
    /// filled in Start from the ReferenceCollector and from Transform.Find paths.
    /// </summary>
    public class GamePrimaryT3L1 : GameBasePanel
    {
        private Transform conveyor;//传送带
        public Transform fingerTrans;//手指
        private SkeletonGraphic hand_left_spine;//左手
        private SkeletonGraphic hand_right_spine;//右手
        private SkeletonGraphic tripe_spine;//条纹动画组件
        public SkeletonGraphic bomb;//烟花动画组件
        private Transform gameTrans;//游戏本体的父物体
        private Transform robot_subjects_trans;//机器人身上3种题目图片的父物体
        private Transform Fingers;//手指的父物体
        public SkeletonGraphic oSpine;//对错动画
        public SkeletonGraphic xSpine;//对错动画
        //记录题目顺序
        private int mSubjectCount = 1;
        //生成题目内容
        private Dictionary<int, List<int>> subject_dic = new Dictionary<int, List<int>>();
        //原始传送带上题目的轮子顺序
        private List<int> currect_original_list = new List<int>() { 1, 2, 3 };
        //传送带题目家具位置坐标列表
        private List<Transform> location_list = new List<Transform>();
        //传送带题目家具列表
        private List<List<Transform>> subject_list = new List<List<Transform>>();
        //传送带家具轮子所在位置
        private List<List<Transform>> conveyor_subject_chilun_list = new List<List<Transform>>();
        //手指列表
        private List<Transform> fingers = new List<Transform>();
        //用户所选
        private int userSelect = 1;
        //正解
        private List<int> currectSelect_list = new List<int>();
        //机器人身上3种题目图片
        private List<Transform> robot_subjects = new List<Transform>();
        #region 等待
        /// <summary>
        /// The wait region holds one flag and timer pair for each stage. A stage's Waiting method
        /// only counts while its flag is true. When its timer goes past the limit (strictly
        /// greater), it does its work, resets the timer and flag, and raises the next stage's flag.
        /// </summary>
        private bool isShowingSubject = false;
        private float showingSubjectTimer = 0f;
        /// <summary>
        /// Matches the 1.5 second conveyor tween in MoveSubject, so the finger appears only after
        /// the conveyor stops.
        /// </summary>
        private float showingSubjectTime = 1.5f;
        /// <summary>
        /// Gates KeyControl. It is true only between the end of the show wait (or an error wait)
        /// and an Enter press, so input and the hint timer are ignored during animations.
        /// </summary>
        private bool isKeyControl = false;
        /// <summary>
        /// Set on Enter and read later by AnswerWaiting and AnswerEffectWaiting to pick the correct
        /// or wrong path.
        /// </summary>
        private bool isCurrect = false;
        /// <summary>
        /// Counts only while KeyControl runs and is reset on Enter. Every 10 idle seconds it fires
        /// ShowTips for the current correct slot.
        /// </summary>
        private float tipsTimer = 0f;
        private float tipsTime = 10f;
        /// <summary>
        /// After Enter, 3.5 seconds pass for the claw and wheel animations before O or X is shown.
        /// </summary>
        private bool isAnswer = false;
        private float answerTimer = 0f;
        private float answerTime = 3.5f;
        /// <summary>
        /// A further 1.0 second after O or X before the close animation (correct) or the wheel
        /// return (wrong).
        /// </summary>
        private bool isAnswerEffectWaiting = false;
        private float answerEffectWaitingWaitingTimer = 0f;
        private float answerEffectWaitingWaitingTime = 1.0f;
        private bool isCurrectWaiting = false;
        private float currectWaitingTimer = 0f;
        private float currectWaitingTime = 1.5f;
        private bool isErrorWaiting = false;
        private float errorWaitingTimer = 0f;
        private float errorWaitingTime = 1.5f;
        private bool isEndWaiting = false;
        private float endWaitingTimer = 0f;
        private float endWaitingTime = 1.5f;
        #endregion

        /// <summary>
        /// Setup order matters. SetSubject must fill subject_dic before InitSubjectList looks up
        /// wheel objects from it, and InitSubject reparents them onto the conveyor slots found in
        /// the loops above. The correct-answer list is built after that.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            ReferenceCollector rc = transform.GetComponent<ReferenceCollector>();

            Fingers = rc.Get<GameObject>("Fingers").transform;

            gameTrans = rc.Get<GameObject>("Game").transform;

            tripe_spine = rc.Get<GameObject>("tripe_spine").GetComponent<SkeletonGraphic>();

            robot_subjects_trans = rc.Get<GameObject>("robot_subjects").transform;

            hand_left_spine = rc.Get<GameObject>("hand_left_spine").GetComponent<SkeletonGraphic>();

            hand_right_spine = rc.Get<GameObject>("hand_right_spine").GetComponent<SkeletonGraphic>();

            conveyor = rc.Get<GameObject>("conveyor").transform;

            // The fireworks hide themselves again when their animation completes. PlayBombEffect
            // makes them visible by restoring the scale.
            bomb.AnimationState.Complete += OnBombComplete;

            //获取机器人身上的3种题目
            for (int i = 0; i < 3; i++)
            {
                // Robot images subject_1..3 are stored by subject id, so robot_subjects[k-1]
                // belongs to subject k.
                robot_subjects.Add(robot_subjects_trans.Find(string.Format("subject_{0}", i + 1)).transform);
            }

            //获取传送带上题目物体的位置
            for (int i = 0; i < 3; i++)
            {
                location_list.Add(gameTrans.Find(string.Format("conveyor_location_{0}", i + 1)).transform);
            }
            //获取手指
            for (int i = 0; i < 4; i++)
            {
                // Four fingers, one for each selectable slot; userSelect 1..4 maps to
                // fingers[userSelect-1].
                fingers.Add(Fingers.Find(string.Format("Finger_{0}", i + 1)).transform);
            }
            //获取传送带轮子位置
            for (int i = 0; i < 3; i++)
            {
                // conveyor_subject_chilun_list[i][j] is the anchor for slot j+1 of conveyor
                // position i+1. Its parent carries the Animator used by PlayChilunAnimMove and
                // PlayChilunAnimBack.
                List<Transform> list = new List<Transform>();
                for (int j = 0; j < 4; j++)
                {
                    list.Add(conveyor.Find(string.Format("subject_{0}/chilun_anim_{1}/location", i + 1, j + 1)).transform);
                }
                conveyor_subject_chilun_list.Add(list);
            }

            // O and X hide themselves when their one-shot animation finishes.
            oSpine.AnimationState.Complete += OnOSpineComplete;
            xSpine.AnimationState.Complete += OnXSpineComplete;

            SetSubject();
            InitSubjectList();
            InitSubject();
            //设置正解
            foreach (var item in subject_dic)
            {
                // The correct slot for a question is the position where the wheel id equals the
                // subject id. currect_original_list[k-1] is just k. For example, key 2 with
                // shuffled wheels [3,2,4,1] gives slot 2. Wheel ids run 1..4 and keys 1..3, so
                // each key matches once and wheel 4 is never correct. The list ends up with three
                // entries in the dictionary's enumeration order, the same order used for
                // mSubjectCount.
                for (int i = 0; i < item.Value.Count; i++)
                {
                    if (item.Value[i] == currect_original_list[item.Key - 1])
                    {
                        currectSelect_list.Add(i + 1);
                    }
                }
            }
            Debuger.Log(currectSelect_list[0]);
            Debuger.Log(currectSelect_list[1]);
            Debuger.Log(currectSelect_list[2]);

            // Starts the title and intro flow. IntroduceMgr later raises IsStart, which Update
            // uses to show the first question.
            Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, rc, 3, 1);
            SingletonMono<IntroduceMgr>.Instance.Init(3, 1);
            Singleton<StartTitleMgr>.Instance.PlayTitleAnim();

            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
        }

        /// <summary>
        /// Clears track 0 and deactivates the O object so it can be shown again from scratch.
        /// </summary>
        private void OnOSpineComplete(Spine.TrackEntry trackEntry)
        {
            oSpine.AnimationState.ClearTrack(0);
            oSpine.gameObject.SetActive(false);
        }

        private void OnXSpineComplete(Spine.TrackEntry trackEntry)
        {
            xSpine.AnimationState.ClearTrack(0);
            xSpine.gameObject.SetActive(false);
        }

        /// <summary>
        /// Scale zero hides the fireworks without deactivating the object, so the Complete
        /// subscription stays in place.
        /// </summary>
        private void OnBombComplete(Spine.TrackEntry trackEntry)
        {
            bomb.AnimationState.ClearTracks();
            bomb.transform.localScale = Vector3.zero;
        }

        /// <summary>
        /// 设置题目列表
        /// </summary>
        private void SetSubject()
        {
            // Draws subject ids 1..3 without replacement. The dictionary key order is therefore a
            // random question order, such as 3,1,2.
            List<int> subject_list = new List<int>() { 1, 2, 3 };
            List<int> list;
            int index = 0;
            for (int i = 0; i < 3; i++)
            {
                index = UnityEngine.Random.Range(0, subject_list.Count);
                subject_dic.Add(subject_list[index], new List<int>());
                subject_list.RemoveAt(index);
            }
            list = new List<int>() { 1, 2, 3, 4 };
            foreach (var item in subject_dic)
            {
                // Each subject gets its own fresh pool 1..4, drawn without replacement into a
                // shuffled slot order with no repeats. Slot j+1 of that subject shows wheel
                // value[j].
                List<int> tempList = new List<int>() { 1, 2, 3, 4 };
                list = tempList;
                for (int i = 0; i < 4; i++)
                {
                    index = UnityEngine.Random.Range(0, list.Count);
                    item.Value.Add(list[index]);
                    list.RemoveAt(index);
                }
            }

        }

        /// <summary>
        /// 初始化题目列表
        /// </summary>
        private void InitSubjectList()
        {
            // Builds subject_list in the same dictionary order, so subject_list[n-1] holds the
            // wheel transforms for question n, in slot order.
            foreach (var item in subject_dic)
            {
                List<Transform> listTransform = new List<Transform>();
                for (int i = 0; i < item.Value.Count; i++)
                {
                    // The wheel objects are looked up globally by scene path using subject id and
                    // wheel id. Each must exist under original_subjects or the lookup throws.
                    listTransform.Add(GameObject.Find(string.Format("original_subjects/subject_{0}/chilun_{1}", item.Key, item.Value[i])).transform);
                }
                subject_list.Add(listTransform);
            }

        }

        private void InitSubject()
        {
            for (int i = 0; i < subject_list.Count; i++)
            {
                for (int j = 0; j < subject_list[i].Count; j++)
                {
                    // Moves wheel j of question i onto conveyor slot anchor [i][j] and resets its
                    // local position and scale to fit the slot.
                    subject_list[i][j].SetParent(conveyor_subject_chilun_list[i][j]);
                    subject_list[i][j].localPosition = Vector3.zero;
                    subject_list[i][j].localScale = Vector3.one;
                }
            }
        }

        /// <summary>
        /// 弹出题目
        /// </summary>
        /// <param name="index"></param>
        private void ShowSubject(int index)
        {
            Debuger.Log("第" + index + "题");
            SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Conveyor", false, 1f);
            // The selection starts at slot 1 for each new question; a retry after a wrong answer
            // keeps the last selection.
            userSelect = 1;
            PlayClawAnim(0);
            ShowRobotSubject(mSubjectCount);
            tripe_spine.AnimationState.SetAnimation(0, "kai", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Door", false, 1f);
            MoveSubject(mSubjectCount);
            isShowingSubject = true;
        }

        private void ShowingSubejctWaiting()
        {
            if (isShowingSubject)
            {
                showingSubjectTimer += Time.deltaTime;
                if (showingSubjectTimer > showingSubjectTime)
                {
                    ShowFingerAnim(userSelect);
                    isKeyControl = true;
                    showingSubjectTimer = 0f;
                    isShowingSubject = false;
                }
            }
        }

        /// <summary>
        /// 键盘控制
        /// </summary>
        private void KeyControl()
        {
            // KeyControl returns at once without key control, so the hint timer below also stops.
            if (!isKeyControl)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                // Selection is clamped to 1..4 rather than wrapping; pressing left on slot 1 stays
                // on 1.
                userSelect--;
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
                if (userSelect > 4)
                {
                    userSelect = 4;
                }
                ShowFingerAnim(userSelect);
            }
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                // currectSelect_list is zero-based while mSubjectCount starts at 1. Question 2
                // compares against currectSelect_list[1].
                if (userSelect == currectSelect_list[mSubjectCount - 1])
                {
                    isCurrect = true;
                    currectCount++;
                }
                else
                {
                    isCurrect = false;
                    errorCount++;
                }
                // Index 0 matches no finger, so ShowFingerAnim hides all four while the answer
                // plays.
                ShowFingerAnim(0);
                SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Robot", false, 1f);
                PlayClawAnim(userSelect);
                // Plays the chosen slot's wheel moving down; on a wrong answer, PlayChilunAnimBack
                // later plays it back up.
                PlayChilunAnimMove(userSelect);
                isAnswer = true;
                tipsTimer = 0f;
                isKeyControl = false;
            }

            tipsTimer += Time.deltaTime;
            if (tipsTimer > tipsTime)
            {
                // Only flashes the correct wheel when isTips allows it. The timer is reset either
                // way, so the hint repeats every 10 seconds.
                ShowTips(currectSelect_list[mSubjectCount - 1]);
                tipsTimer = 0f;
            }
        }

        /// <summary>
        /// 播放烟花动画
        /// </summary>
        private void PlayBombEffect()
        {
            bomb.transform.localScale = Vector3.one;
            bomb.AnimationState.SetAnimation(0, "animation", false);
        }

        /// <summary>
        /// Fires 3.5 seconds after Enter. A correct answer gets the confirm sound, fireworks and O;
        /// a wrong answer gets the error sound and X.
        /// </summary>
        private void AnswerWaiting()
        {
            if (isAnswer)
            {
                answerTimer += Time.deltaTime;
                if (answerTimer > answerTime)
                {
                    if (isCurrect)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                        PlayBombEffect();
                        PlayOXResult("O");
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectError();
                        PlayOXResult("X");
                    }
                    isAnswerEffectWaiting = true;
                    answerTimer = 0f;
                    isAnswer = false;
                }
            }
        }

        private void AnswerEffectWaiting()
        {
            if (isAnswerEffectWaiting)
            {
                answerEffectWaitingWaitingTimer += Time.deltaTime;
                if (answerEffectWaitingWaitingTimer > answerEffectWaitingWaitingTime)
                {
                    // On a correct answer, idles the claws and plays the door close ("guan")
                    // before the 1.5 second correct wait.
                    if (isCurrect)
                    {
                        SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
                        SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Door", false, 1f);
                        PlayClawAnim(0);
                        tripe_spine.AnimationState.ClearTracks();
                        tripe_spine.AnimationState.SetAnimation(0, "guan", false);
                        isCurrectWaiting = true;
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlaySoundError();
                        // On a wrong answer, sends the selected wheel back up and idles the claws
                        // before the error wait returns control.
                        PlayChilunAnimBack(userSelect);
                        PlayClawAnim(0);
                        isErrorWaiting = true;
                    }
                    answerEffectWaitingWaitingTimer = 0f;
                    isAnswerEffectWaiting = false;
                }
            }
        }

        private void CurrectWaiting()
        {
            if (isCurrectWaiting)
            {
                currectWaitingTimer += Time.deltaTime;
                if (currectWaitingTimer > currectWaitingTime)
                {
                    // In Pk mode a correct answer ends this game with a win. It returns before the
                    // timer and flag are reset.
                    if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        return;
                    }
                    // Hides the wheel that was taken. This must run before mSubjectCount is
                    // incremented, so it indexes the question just answered.
                    subject_list[mSubjectCount - 1][userSelect - 1].localScale = Vector3.zero;
                    mSubjectCount++;
                    if (mSubjectCount > 3)
                    {
                        isEndWaiting = true;
                    }
                    else
                    {
                        // Raising IsStart makes Update call ShowSubject for the new mSubjectCount
                        // on the next frame. After question 3 the end wait runs instead.
                        SingletonMono<IntroduceMgr>.Instance.IsStart = true;
                    }
                    currectWaitingTimer = 0f;
                    isCurrectWaiting = false;
                }
            }
        }

        private void ErrorWaiting()
        {
            if (isErrorWaiting)
            {
                errorWaitingTimer += Time.deltaTime;
                if (errorWaitingTimer > errorWaitingTime)
                {
                    if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                        return;
                    }
                    // After a wrong answer the same question stays active; key control and the
                    // finger on the last selected slot come back.
                    isKeyControl = true;
                    // Index 0 is outside 1..4, so PlayChilunAnimMove clears both isPlay and isBack
                    // on the userSelect slot. That resets the wheel Animator for the next try.
                    PlayChilunAnimMove(0);
                    ShowFingerAnim(userSelect);
                    errorWaitingTimer = 0f;
                    isErrorWaiting = false;
                }
            }
        }

        /// <summary>
        /// 超时提示图标闪烁
        /// </summary>
        /// <param name="currectIndex"></param>
        private void ShowTips(int currectIndex)
        {
            if (!isTips)
            {
                return;
            }

            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            // The hint loops the correct wheel's spine animation. ClearTracks first restarts it
            // instead of stacking it on a running one.
            conveyor_subject_chilun_list[mSubjectCount - 1][currectIndex - 1].GetComponentInChildren<SkeletonGraphic>().AnimationState.ClearTracks();
            conveyor_subject_chilun_list[mSubjectCount - 1][currectIndex - 1].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, "animation", true);

        }

        /// <summary>
        /// 选择手指动画
        /// </summary>
        /// <param name="index"></param>
        private void ShowFingerAnim(int index)
        {
            for (int i = 0; i < fingers.Count; i++)
            {
                // Exactly one finger is shown for index 1..4; any other index, such as 0, hides
                // them all.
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
        /// 移动传送带
        /// </summary>
        /// <param name="index"></param>
        private void MoveSubject(int index)
        {
            // Tweens the conveyor's local x to the x of location index over 1.5 seconds. Question
            // 1 uses conveyor_location_1.
            conveyor.DOLocalMoveX(location_list[index - 1].localPosition.x, 1.5f);
        }

        /// <summary>
        /// 显示O或者X
        /// </summary>
        /// <param name="resultName"></param>
        private void PlayOXResult(string resultName)
        {
            // "null" hides both result objects; "O" and "X" activate and restart their own
            // animation. Other strings do nothing.
            if ("null".Equals(resultName))
            {
                oSpine.AnimationState.ClearTrack(0);
                oSpine.gameObject.SetActive(false);
                xSpine.AnimationState.ClearTrack(0);
                xSpine.gameObject.SetActive(false);
            }
            else if ("O".Equals(resultName))
            {
                oSpine.gameObject.SetActive(true);
                oSpine.AnimationState.ClearTracks();
                oSpine.AnimationState.SetAnimation(0, "O", false);
            }
            else if ("X".Equals(resultName))
            {
                xSpine.gameObject.SetActive(true);
                xSpine.AnimationState.ClearTracks();
                xSpine.AnimationState.SetAnimation(0, "X", false);
            }
        }

        /// <summary>
        /// 播放机械手动画
        /// </summary>
        /// <param name="index"></param>
        private void PlayClawAnim(int index)
        {
            // Slots 1 and 2 are grabbed by the right claw and slots 3 and 4 by the left. Index 0
            // returns both claws to their looping idle.
            if (index == 0)
            {
                hand_right_spine.AnimationState.SetAnimation(0, "youshou_daiji", true);
                hand_left_spine.AnimationState.SetAnimation(0, "daiji", true);
            }
            else if (index == 1)
            {
                hand_right_spine.AnimationState.SetAnimation(0, "youshou_zhuaA", false);
            }
            else if (index == 2)
            {
                hand_right_spine.AnimationState.SetAnimation(0, "youshou_zhuaB", false);
            }
            else if (index == 3)
            {
                hand_left_spine.AnimationState.SetAnimation(0, "zhuaB", false);
            }
            else if (index == 4)
            {
                hand_left_spine.AnimationState.SetAnimation(0, "zhuaA", false);
            }
        }

        /// <summary>
        /// 播放传送带轮子动画（向下走）
        /// </summary>
        private void PlayChilunAnimMove(int index)
        {
            // An out-of-range index resets the currently selected slot instead; an index in range
            // starts the downward move for that slot.
            if (index < 1 || index > 4)
            {
                conveyor_subject_chilun_list[mSubjectCount - 1][userSelect - 1].parent.GetComponent<Animator>().SetBool("isPlay", false);
                conveyor_subject_chilun_list[mSubjectCount - 1][userSelect - 1].parent.GetComponent<Animator>().SetBool("isBack", false);
            }
            else
            {
                conveyor_subject_chilun_list[mSubjectCount - 1][index - 1].parent.GetComponent<Animator>().SetBool("isPlay", true);
            }
        }

        /// <summary>
        /// 播放传送带轮子动画（往上走）
        /// </summary>
        private void PlayChilunAnimBack(int index)
        {
            conveyor_subject_chilun_list[mSubjectCount - 1][index - 1].parent.GetComponent<Animator>().SetBool("isBack", true);
        }

        /// <summary>
        /// 显示机器人身上的题目数据
        /// </summary>
        /// <param name="index"></param>
        private void ShowRobotSubject(int index)
        {
            // Clamps index to 1..3. It then shows only the robot image of the index-th subject in
            // dictionary order, using its subject id to choose the image.
            if (index < 1)
            {
                index = 1;
            }
            if (index > 3)
            {
                index = 3;
            }
            int tempIndex = 1;
            foreach (var item in subject_dic)
            {
                if (tempIndex == index)
                {
                    robot_subjects[item.Key - 1].localScale = Vector3.one;

                }
                else
                {
                    robot_subjects[item.Key - 1].localScale = Vector3.zero;
                }
                tempIndex++;
            }
        }

        /// <summary>
        /// Runs once, 1.5 seconds after the third correct answer, and sends the score through
        /// GameOverSendScore.
        /// </summary>
        private void EndWaiting()
        {
            if (isEndWaiting)
            {
                endWaitingTimer += Time.deltaTime;
                if (endWaitingTimer > endWaitingTime)
                {
                    Debuger.Log("3-1结束");
                    GameOverSendScore();
                    endWaitingTimer = 0f;
                    isEndWaiting = false;
                }
            }
        }

        /// <summary>
        /// 是否暂停
        /// </summary>
        /// <param name="isPause"></param>
        private void PauseFinger(bool isPause)
        {
            if (isPause)
            {
                // Hides the shared finger object while paused and shows it again when resumed.
                fingerTrans.transform.localScale = Vector3.zero;
            }
            else
            {
                fingerTrans.transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Called every frame. While paused, only the finger visibility is updated and nothing else
        /// advances. Otherwise the stage methods run in pipeline order, so a flag raised by one
        /// stage can be picked up by a later stage in the same frame.
        /// </summary>
        private void Update()
        {
            PauseFinger(GetPause());
            if (GetPause()) { return; }


            //开始计时
            Singleton<StartTitleMgr>.Instance.ShowStartTitleUpdate();
            //弹出第一题
            SingletonMono<IntroduceMgr>.Instance.IntroduceUpdate();
            if (SingletonMono<IntroduceMgr>.Instance.IsStart)
            {
                ShowSubject(mSubjectCount);
                // IsStart is cleared right away so ShowSubject runs only once for each raise.
                SingletonMono<IntroduceMgr>.Instance.IsStart = false;
            }
            //弹出题目等待
            ShowingSubejctWaiting();
            //键盘控制
            KeyControl();
            //答案等待
            AnswerWaiting();
            //答案动画等待
            AnswerEffectWaiting();
            //答对等待
            CurrectWaiting();
            //答错等待
            ErrorWaiting();
            //结束游戏等待
            EndWaiting();

            // timerCount only grows while the game is not paused.
            timerCount += Time.deltaTime;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Debuger.Log("destroy:3-1");

            // Removes the ReferenceCollector from this object after base cleanup, when there is
            // one.
            ReferenceCollector rc = gameObject.GetComponent<ReferenceCollector>();
            if (null != rc)
            {
                Destroy(rc);
            }
        }

    }
}
