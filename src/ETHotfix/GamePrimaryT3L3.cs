/*
 * Runs a three-question selection game in which the player steers a finger across three conveyor
 * cards and confirms the one that matches the element shown on the tripe. Start resolves scene
 * objects through the ReferenceCollector and pre-builds all three questions, and Update then
 * drives a chain of flag-and-timer stages once per frame. Each question goes ShowSubject,
 * ShowingSubejctWaiting, KeyControl, AnswerWaiting and AnswerEffectWaiting, then branches to
 * CurrectWaiting or ErrorWaiting. In normal mode a correct answer advances mSubjectCount and
 * restarts the chain through IntroduceMgr.IsStart, and after the third question it sends the
 * score. In Pk mode the outcome goes to PkQuestionMgr instead, and a wrong answer gives no retry.
 */
using System.Collections.Generic;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 教材   3 - 3
    /// </summary>
    public class GamePrimaryT3L3 : GameBasePanel
    {
        #region Variable

        /// <summary>
        /// 1-based number of the current question. Card lookups use mSubjectCount - 1, and after
        /// the third correct answer it reaches 4, which starts the end stage.
        /// </summary>
        private int mSubjectCount = 1;
        /// <summary>
        /// One inner list per question, each holding three distinct element numbers from 1 to 5.
        /// Position j in an inner list is conveyor slot j + 1.
        /// </summary>
        private List<List<int>> subject_conveyor_index_list = new List<List<int>>();
        /// <summary>
        /// Correct slot (1 to 3) for each question, parallel to subject_conveyor_index_list.
        /// </summary>
        private List<int> currectSelect_list = new List<int>();
        private SkeletonGraphic tripe_spine;
        private SkeletonGraphic tripe_bomb_spine;
        /// <summary>
        /// Slot currently under the finger. KeyControl keeps it in 1..3, and ShowSubject resets it
        /// to 1 for each question.
        /// </summary>
        private int userSelect = 1;
        private int currectSelect;
        private SkeletonGraphic hand_left_spine;
        private SkeletonGraphic hand_right_spine;
        private Transform conveyor;
        /// <summary>
        /// Three position markers. MoveSubject slides the conveyor to the local X of entry index -
        /// 1.
        /// </summary>
        private List<Transform> location_list = new List<Transform>();
        private List<Transform> fingers = new List<Transform>();
        /// <summary>
        /// Card roots indexed [question][slot], filled in Start. Each root carries the Animator
        /// that PlayCardAnimMove drives and the skeletons that PlayCardSpine drives.
        /// </summary>
        private List<List<Transform>> conveyor_cards_list = new List<List<Transform>>();
        public Transform fingerTrans;
        private Transform gameTrans;
        private Transform Fingers;

        //单题弹出表现参数
        private bool isShowingSubject;
        /// <summary>
        /// Each stage below uses the same pattern. While its flag is set, its timer accumulates
        /// Time.deltaTime. Once the timer passes the duration, the stage acts, zeroes its timer,
        /// clears its flag and usually sets the next stage's flag.
        /// </summary>
        private float showingSubjectTimer;
        private float showingSubjectTime = 1.5F;

        //按键控制
        private bool isKeyControl;

        //答案对错
        private bool isCurrect;

        //提示
        private float tipsTimer;
        /// <summary>
        /// Seconds without a confirmation before ShowTips highlights the correct card. The
        /// countdown restarts after each tip and after each answer.
        /// </summary>
        private float tipsTime = 10F;
        private bool isTipsWaiting;
        private float tipsWaitingTimer;
        private float tipsWaitingTime = 1.0F;

        //单题结束表现参数
        private bool isAnswer;
        private float answerTimer;
        /// <summary>
        /// Delay between confirming and showing the result, leaving time for the claw and card-move
        /// animations.
        /// </summary>
        private float answerTime = 3.5F;

        //表现等待
        private bool isAnswerEffectWaiting;
        private float answerEffectWaitingWaitingTimer;
        private float answerEffectWaitingWaitingTime = 1.0F;

        private bool isCurrectWaiting;
        private float currectWaitingTimer;
        private float currectWaitingTime = 1.5F;

        private bool isErrorWaiting;
        private float errorWaitingTimer;
        private float errorWaitingTime = 1.5F;

        private bool isEndWaiting;
        private float endWaitingTimer;
        private float endWaitingTime = 1.5F;

        #endregion

        #region Tool Method

        /// <summary>
        /// 初始化数据
        /// </summary>
        void Init()
        {
            // Clears the references and lists that Start fills. This matters because Start appends
            // to the lists, so they must begin empty; stage flags and timers are not reset here.
            mSubjectCount = 1;
            //题目列表
            subject_conveyor_index_list = new List<List<int>>();
            currectSelect_list = new List<int>();
            tripe_spine = null;
            tripe_bomb_spine = null;
            userSelect = 1;
            currectSelect = 0;
            hand_left_spine = null;
            hand_right_spine = null;
            conveyor = null;
            location_list = new List<Transform>();
            fingers = new List<Transform>();
            conveyor_cards_list = new List<List<Transform>>();
            gameTrans = null;
            Fingers = null;
        }

        /// <summary>
        /// 给每一关设置题目
        /// </summary>
        private void SetSubject()
        {
            // Builds all three questions up front. They stay fixed for the session, and a retry
            // after a wrong answer reuses the same question.
            for (int count = 0; count < 3; count++)
            {
                List<int> conveyor_index_list = new List<int>() { 1, 2, 3, 4, 5 };
                List<int> conveyer_index_subject_list = new List<int>();

                for (int j = 0; j < 3; j++)
                {
                    // The int overload of Random.Range excludes its maximum, so any remaining
                    // index can be chosen. Removing each pick makes the three numbers distinct,
                    // e.g. pool {1,2,3,4,5}, index 3 gives 4 and leaves {1,2,3,5}.
                    int index = UnityEngine.Random.Range(0, conveyor_index_list.Count);
                    conveyer_index_subject_list.Add(conveyor_index_list[index]);
                    conveyor_index_list.RemoveAt(index);
                }

                // Maximum excluded, so the correct slot is 1, 2 or 3.
                int currectIndex = UnityEngine.Random.Range(1, 4);
                currectSelect_list.Add(currectIndex);
                subject_conveyor_index_list.Add(conveyer_index_subject_list);
            }
        }

        /// <summary>
        /// 初始化UI
        /// </summary>
        /// <param name="subjectIndex">1~3</param>
        private void InitSubjectUI(int subjectIndex, int currectIndex)
        {
            // Example: an inner list {4,1,5} with currectIndex 2 gives element 1, which is the
            // element shown on the tripe.
            int currectConveyorIndex = subject_conveyor_index_list[subjectIndex - 1][currectIndex - 1];

            // Shows and animates only the tripe element matching the correct card. The other four
            // are hidden by zero scale and their animators stopped.
            for (int count = 0; count < 5; count++)
            {
                if (currectConveyorIndex == count + 1)
                {
                    Transform tripe = GameObject.Find("tripe/element_" + currectConveyorIndex).transform;
                    tripe.localScale = Vector3.one;
                    tripe.Find("O_anim").GetComponent<Animator>().SetBool("isPlay", true);
                    tripe.Find("H_anim").GetComponent<Animator>().SetBool("isPlay", true);
                }
                else
                {
                    Transform tripe = GameObject.Find("tripe/element_" + (count + 1)).transform;
                    tripe.localScale = Vector3.zero;
                    tripe.Find("O_anim").GetComponent<Animator>().SetBool("isPlay", false);
                    tripe.Find("H_anim").GetComponent<Animator>().SetBool("isPlay", false);
                }
            }

            for (int count = 0; count < subject_conveyor_index_list[subjectIndex - 1].Count; count++)
            {
                // Range(1, 3) yields 1 or 2, choosing variant _1 or _2 of that element's card.
                // Only the chosen variant is scaled up here.
                int random = UnityEngine.Random.Range(1, 3);
                Transform conveyor = GameObject.Find("conveyor/subject_" + subjectIndex + "/element_move_anim_" + (count + 1) + "/element_" + subject_conveyor_index_list[subjectIndex - 1][count] + "_" + random).transform;
                conveyor.localScale = Vector3.one;
            }
        }

        void StopTripeAnimUI()
        {
            for (int count = 0; count < 5; count++)
            {
                Transform tripe = GameObject.Find("tripe/element_" + (count + 1)).transform;
                tripe.Find("O_anim").GetComponent<Animator>().SetBool("isPlay", false);
                tripe.Find("H_anim").GetComponent<Animator>().SetBool("isPlay", false);
            }
        }

        /// <summary>
        /// 显示题目
        /// </summary>
        private void ShowSubject(int index)
        {
            // Clamps the question number to 1..3 so the currectSelect_list lookup stays in range.
            if (index < 1)
            {
                index = 1;
            }
            if (index > 3)
            {
                index = 3;
            }

            Debuger.Log("第" + index + "题");
            SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Conveyor", false, 1f);
            userSelect = 1;
            currectSelect = currectSelect_list[index - 1];
            InitSubjectUI(mSubjectCount, currectSelect);
            PlayClawAnim(0);
            PlayCardSpine(0, "daiji", true);
            MoveSubject(index);
            // Starts the 1.5 s wait, which equals the conveyor tween duration in MoveSubject, so
            // input only opens after the conveyor arrives.
            isShowingSubject = true;
        }

        /// <summary>
        /// 显示题目
        /// </summary>
        void ShowingSubejctWaiting()
        {
            if (isShowingSubject)
            {
                showingSubjectTimer += Time.deltaTime;
                if (showingSubjectTimer > showingSubjectTime)
                {
                    // Enables input, shows the finger on slot 1 and opens the tripe.
                    isKeyControl = true;
                    ShowFingerAnim(userSelect);
                    tripe_spine.AnimationState.SetAnimation(0, "kai", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Door", false, 1f);
                    showingSubjectTimer = 0;
                    isShowingSubject = false;
                }
            }
        }

        /// <summary>
        /// 按键控制
        /// </summary>
        private void KeyControl()
        {
            if (!isKeyControl)
            {
                return;
            }

            // Left and Right clamp at the ends rather than wrap. Pressing Left on slot 1 keeps it
            // on 1 but still plays the select sound and redraws the finger.
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Left))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelect--;
                if (userSelect < 1)
                {
                    userSelect = 1;
                }
                ShowFingerAnim(userSelect);

            }

            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Right))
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
                SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Robot", false, 1f);
                // Compares the chosen slot with the correct one and tallies the result in the
                // correct or error counter.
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
                // Index 0 matches no finger, so all fingers are hidden. Input is disabled so the
                // answer chain runs without interruption.
                ShowFingerAnim(0);
                PlayClawAnim(userSelect);
                PlayCardAnimMove(userSelect, "move");
                isAnswer = true;
                tipsTimer = 0;
                isKeyControl = false;
            }


            //提示
            tipsTimer += Time.deltaTime;
            if (tipsTimer > tipsTime)
            {
                ShowTips(currectSelect);
                isTipsWaiting = true;
                tipsTimer = 0;
            }

        }

        /// <summary>
        /// 提示等待
        /// </summary>
        void TipsWaiting()
        {
            if (isTipsWaiting)
            {
                tipsWaitingTimer += Time.deltaTime;
                if (tipsWaitingTimer > tipsWaitingTime)
                {
                    // After the one-second hint, returns all cards of the current question to the
                    // looping idle animation.
                    PlayCardSpine(0, "daiji", true);
                    tipsWaitingTimer = 0;
                    isTipsWaiting = false;
                }
            }
        }

        /// <summary>
        /// 答题等待
        /// </summary>
        void AnswerWaiting()
        {
            if (isAnswer)
            {
                answerTimer += Time.deltaTime;
                if (answerTimer > answerTime)
                {
                    // A correct answer plays the bomb effect on the tripe; a wrong answer plays
                    // the error animation on the chosen card. In both cases the tripe element
                    // animators are stopped.
                    if (isCurrect)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                        tripe_bomb_spine.AnimationState.ClearTracks();
                        tripe_bomb_spine.AnimationState.SetAnimation(0, "animation", false);
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectError();
                        PlayCardSpine(userSelect, "huidacuowu", false);
                    }
                    StopTripeAnimUI();
                    isAnswerEffectWaiting = true;
                    answerTimer = 0;
                    isAnswer = false;
                }
            }
        }

        /// <summary>
        /// 表现等待
        /// </summary>
        void AnswerEffectWaiting()
        {
            if (isAnswerEffectWaiting)
            {
                answerEffectWaitingWaitingTimer += Time.deltaTime;
                if (answerEffectWaitingWaitingTimer > answerEffectWaitingWaitingTime)
                {
                    if (isCurrect)
                    {
                        SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
                        SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Door", false, 1f);
                        PlayClawAnim(0);
                        // The grabbed card is hidden by zero scale and the tripe closes. A correct
                        // card is never shown again in this session.
                        conveyor_cards_list[mSubjectCount - 1][userSelect - 1].localScale = Vector3.zero;
                        tripe_spine.AnimationState.ClearTracks();
                        tripe_spine.AnimationState.SetAnimation(0, "guan", false);
                        isCurrectWaiting = true;
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlaySoundError();
                        // The card animates back to its place, all cards and claws go idle, and
                        // ErrorWaiting later reopens input for another try on the same question.
                        PlayCardAnimMove(userSelect, "back");
                        PlayCardSpine(0, "daiji", true);
                        PlayClawAnim(0);
                        isErrorWaiting = true;
                    }
                    answerEffectWaitingWaitingTimer = 0;
                    isAnswerEffectWaiting = false;
                }
            }
        }

        /// <summary>
        /// 正确等待
        /// </summary>
        void CurrectWaiting()
        {
            if (isCurrectWaiting)
            {
                currectWaitingTimer += Time.deltaTime;
                if (currectWaitingTimer > currectWaitingTime)
                {
                    // In Pk mode the result goes to PkQuestionMgr and the local question counter
                    // is not advanced.
                    if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                    }
                    else
                    {
                        mSubjectCount++;
                        // After the third question mSubjectCount is 4, so the end stage runs
                        // instead of another question.
                        if (mSubjectCount > 3)
                        {
                            isEndWaiting = true;
                        }
                        else
                        {
                            // Setting IsStart makes the next Update call ShowSubject with the
                            // already incremented mSubjectCount.
                            SingletonMono<IntroduceMgr>.Instance.IsStart = true;
                        }
                        currectWaitingTimer = 0;
                        isCurrectWaiting = false;
                    }
                }
            }
        }

        /// <summary>
        /// 错误等待
        /// </summary>
        void ErrorWaiting()
        {
            if (isErrorWaiting)
            {
                errorWaitingTimer += Time.deltaTime;
                if (errorWaitingTimer > errorWaitingTime)
                {
                    if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                    }
                    else
                    {
                        // userSelect is kept from the wrong choice, so the finger reappears on the
                        // slot just tried.
                        isKeyControl = true;
                        ShowFingerAnim(userSelect);
                        errorWaitingTimer = 0;
                        isErrorWaiting = false;
                    }
                }
            }
        }

        /// <summary>
        /// 显示提示
        /// </summary>
        private void ShowTips(int index)
        {
            if (!isTips)
            {
                return;
            }

            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            // index is the correct slot, so the hint animation loops on the right card until
            // TipsWaiting restores idle.
            PlayCardSpine(index, "daantixing", true);
        }

        /// <summary>
        /// 移动传送带
        /// </summary>
        /// <param name="index">1~3</param>
        private void MoveSubject(int index)
        {
            // DOTween local-X tween over 1.5 s; only the X coordinate changes.
            conveyor.DOLocalMoveX(location_list[index - 1].localPosition.x, 1.5F);
        }

        /// <summary>
        /// 0 idles both claws. Slots 1 and 2 use the right claw and slot 3 uses the left claw. Any
        /// other value does nothing.
        /// </summary>
        void PlayClawAnim(int index)
        {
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
        }

        /// <summary>
        /// Shows and animates the finger for slot index and hides the rest. An index of 0 or out of
        /// range hides all of them.
        /// </summary>
        void ShowFingerAnim(int index)
        {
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
        /// cardIndex &lt;= 0 targets every card of the current question. It skips skeletons already
        /// on animName so a looping idle is not restarted on each call. A positive index sets the
        /// animation unconditionally on that card's skeletons.
        /// </summary>
        void PlayCardSpine(int cardIndex, string animName, bool isLoop = false)
        {
            if (cardIndex <= 0)
            {
                for (int i = 0; i < conveyor_cards_list[mSubjectCount - 1].Count; i++)
                {
                    SkeletonGraphic[] skeletonGraphics = conveyor_cards_list[mSubjectCount - 1][i].GetComponentsInChildren<SkeletonGraphic>();
                    for (int k = 0; k < skeletonGraphics.Length; k++)
                    {
                        TrackEntry trackEntry = skeletonGraphics[k].AnimationState.GetCurrent(0);
                        if (trackEntry != null)
                        {
                            // In the Spine runtime, TrackEntry.ToString returns the current
                            // animation's name, which is what this compares against.
                            if (trackEntry.ToString() != animName)
                            {
                                skeletonGraphics[k].AnimationState.SetAnimation(0, animName, isLoop);
                            }
                        }
                        else
                        {
                            skeletonGraphics[k].AnimationState.SetAnimation(0, animName, isLoop);
                        }
                    }
                }
            }
            else
            {
                SkeletonGraphic[] skeletonGraphics = conveyor_cards_list[mSubjectCount - 1][cardIndex - 1].GetComponentsInChildren<SkeletonGraphic>();
                for (int i = 0; i < skeletonGraphics.Length; i++)
                {
                    skeletonGraphics[i].AnimationState.SetAnimation(0, animName, isLoop);
                }
            }
        }

        /// <summary>
        /// "move" starts the card's Animator (isPlay true) and "back" stops it. Any other name does
        /// nothing.
        /// </summary>
        void PlayCardAnimMove(int index, string moveName = "move")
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

        void EndWaiting()
        {
            if (isEndWaiting)
            {
                endWaitingTimer += Time.deltaTime;
                if (endWaitingTimer > endWaitingTime)
                {
                    Debuger.Log("3-3结束");
                    // Sends the final score once; the cleared flag keeps this from repeating.
                    GameOverSendScore();
                    endWaitingTimer = 0;
                    isEndWaiting = false;
                }
            }
        }

        /// <summary>
        /// 暂停手指项目
        /// </summary>
        void PauseFinger(bool isPause)
        {
            // Hides fingerTrans while paused and shows it otherwise. It is a public field and is
            // not assigned in this class.
            if (isPause)
            {
                fingerTrans.localScale = Vector3.zero;
            }
            else
            {
                fingerTrans.localScale = Vector3.one;
            }
        }
        #endregion

        #region Event Method

        // Use this for initialization
        protected override void Start()
        {
            base.Start();
            // Must run before the loops below, which append to the lists Init recreates.
            Init();

            ReferenceCollector rc = transform.GetComponent<ReferenceCollector>();
            conveyor = rc.Get<GameObject>("conveyor").transform;
            tripe_spine = rc.Get<GameObject>("tripe_spine").GetComponent<SkeletonGraphic>();
            tripe_bomb_spine = rc.Get<GameObject>("tripe_bomb_spine").GetComponent<SkeletonGraphic>();
            hand_left_spine = rc.Get<GameObject>("hand_left_spine").GetComponent<SkeletonGraphic>();
            hand_right_spine = rc.Get<GameObject>("hand_right_spine").GetComponent<SkeletonGraphic>();
            gameTrans = rc.Get<GameObject>("Game").transform;
            Fingers = rc.Get<GameObject>("Fingers").transform;

            for (int i = 0; i < 3; i++)
            {
                // Markers are looked up under the Game object by fixed names
                // conveyor_location_1..3.
                location_list.Add(gameTrans.Find("conveyor_location_" + (i + 1)));
            }

            for (int i = 0; i < 3; i++)
            {
                List<Transform> sub_list = new List<Transform>();
                for (int j = 0; j < 3; j++)
                {
                    // Uses the same subject_/element_move_anim_ path that InitSubjectUI builds, so
                    // both address the same card roots.
                    sub_list.Add(conveyor.Find("subject_" + (i + 1) + "/element_move_anim_" + (j + 1)));
                }
                conveyor_cards_list.Add(sub_list);
            }

            for (int i = 0; i < 3; i++)
            {
                fingers.Add(Fingers.Find("Finger_" + (i + 1)));
            }

            // Questions must exist before the first IsStart triggers ShowSubject, which reads
            // currectSelect_list.
            SetSubject();
            Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, rc, 3, 3);
            SingletonMono<IntroduceMgr>.Instance.Init(3, 3);

            Singleton<StartTitleMgr>.Instance.PlayTitleAnim();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
        }
        void Update()
        {
            // Runs even while paused so the finger hides at once. Returning early freezes every
            // stage, since timers only advance inside the stage methods.
            PauseFinger(GetPause());
            if (GetPause())
            {
                return;
            }

            Singleton<StartTitleMgr>.Instance.ShowStartTitleUpdate();
            SingletonMono<IntroduceMgr>.Instance.IntroduceUpdate();

            // IsStart acts as a one-shot trigger that the intro or CurrectWaiting sets and this
            // clears.
            if (SingletonMono<IntroduceMgr>.Instance.IsStart)
            {
                ShowSubject(mSubjectCount);
                SingletonMono<IntroduceMgr>.Instance.IsStart = false;
            }

            // Each stage runs at most once per frame in this order. A stage that sets a later flag
            // lets that stage start the same frame, e.g. AnswerWaiting sets isAnswerEffectWaiting
            // and AnswerEffectWaiting adds that frame's deltaTime.
            ShowingSubejctWaiting();
            KeyControl();
            TipsWaiting();
            AnswerWaiting();
            AnswerEffectWaiting();
            CurrectWaiting();
            ErrorWaiting();
            EndWaiting();

            timerCount += Time.deltaTime;
        }
        protected override void OnDestroy()
        {
            base.OnDestroy();

            Debuger.Log("destroy:3-3");

            // Removes the ReferenceCollector component when this panel is destroyed.
            ReferenceCollector rc = gameObject.GetComponent<ReferenceCollector>();
            if (null != rc)
            {
                GameObject.Destroy(rc);
            }
        }
        #endregion

    }

}
