/*
 * Runs a three-question keyboard quiz in which the player picks one of two dish items per question
 * with Up and Down and confirms with Enter. Start gathers the fruit, scale, dish, anchor and
 * finger transforms, hooks the O/X completion handlers and starts a title coroutine that raises
 * isStartGame after five seconds. Update then drives a chain of flag-and-timer phases sharing
 * mSubjectCount and userSelectIndex: reveal, appearance animation, open input, O/X feedback, then
 * a retry or the next question, with the score sent after the third correct answer. While input is
 * open, the correct dish item plays a hint after eight seconds without an answer.
 */
using ETModel;
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
using DG.Tweening;
using Spine;
using System.Collections;

namespace ETHotfix
{
    public class GamePrimaryT2L3 : GameBasePanel
    {
        /// <summary>
        /// 1-based current question, 1 to 3; reaching 4 starts the end wait.
        /// </summary>
        private int mSubjectCount = 1;                                  //题目数
        /// <summary>
        /// Per question: question 1 has a single combined skeleton named fruit, and questions 2 and
        /// 3 have fruit_1 and fruit_2, so the inner sizes are 1, 2 and 2.
        /// </summary>
        private List<List<Transform>> fruit_list = new List<List<Transform>>();//物品组
        /// <summary>
        /// Scale skeletons for questions 2 and 3 only, so it is indexed with mSubjectCount minus
        /// two.
        /// </summary>
        private List<Transform> balance_list = new List<Transform>();    //天平
        /// <summary>
        /// The selectable items, 3 questions x 2 choices under subject_dish; answers, feedback and
        /// hints animate these, not fruit_list.
        /// </summary>
        private List<List<Transform>> fruit_dish_list = new List<List<Transform>>();//盘子上物品
        private Transform subject_bg;                                       //题干背景
        private List<Transform> location_list = new List<Transform>();       //位置组
        /// <summary>
        /// Per question, the choice number (1 or 2) that becomes correct when the prompt roll is 1;
        /// the other choice is correct on a roll of 2.
        /// </summary>
        private List<int> biger_list = new List<int> { 2, 1, 1 };       //每题中大的序号

        /// <summary>
        /// Correct choice (1 or 2) for the current question and prompt; ShowTips also uses it to
        /// pick the hinted item.
        /// </summary>
        private int currectSelectIndex = 0;                                 //当前选择图片的序号

        /// <summary>
        /// Choice under the finger, kept in 1..2 by KeyControl and reset to 1 for each question.
        /// </summary>
        private int userSelectIndex = 1;                                //用户选择该图片的序号
        public Transform fingerTrans;                                   //手指
        /// <summary>
        /// Gate for KeyControl and for the hint timer inside it.
        /// </summary>
        private bool isKeyControl = false;                                //是否开始控制
        private List<Transform> fingers = new List<Transform>();        //手指图标集合
        private bool isCurrect = false;
        /// <summary>
        /// Delay between ShowSubject and the appearance animation; it matches the 1.5 s background
        /// tween.
        /// </summary>
        private float exchaneSubjectWaitingTime = 1.5f;//切换题目等待时间
        private Transform gameTrans;

        /// <summary>
        /// Raised by TitiePlay and CurrectWaiting; Update consumes it so ShowSubject runs once per
        /// raise.
        /// </summary>
        private bool isStartGame = false;
        /// <summary>
        /// Kept so ErrorWaiting replays the same prompt on a retry.
        /// </summary>
        private string introName = "";//引导语的名称

        public SkeletonGraphic oSpine;
        public SkeletonGraphic xSpine;
        public Transform title;
        private Transform Fingers;

        /// <summary>
        /// Animation names for the scale and dish skeletons; Tips loops on the hinted item.
        /// </summary>
        private class AnimationName
        {
            public AnimationName() { }
            public static string Animation = "animation";
            public static string Appearance = "chuchang";//出场
            public static string Idle = "daiji";//待机
            public static string Correct = "huidazhengque";//回答正确
            public static string Error = "huidacuowu"; //回答错误
            public static string Tips = "tixing";   //提示答案
        }

        /// <summary>
        /// Fills the lookups by child path; a missing child makes Find return null and the
        /// .transform access throw. Scale paths start at subject_2 because question 1 has no
        /// separate scale skeleton.
        /// </summary>
        protected override void Start()
        {
            base.Start ();
            ReferenceCollector rc = this.transform.GetComponent<ReferenceCollector>();
            gameTrans = rc.Get<GameObject>("Game").transform;
            Fingers = rc.Get<GameObject>("Fingers").transform;
            subject_bg = gameTrans.Find("BG").transform;
            for (int k = 0; k < 3; k++)
            {
                List<Transform> mList = new List<Transform>();
                if (k == 0)
                {
                    mList.Add(subject_bg.Find("subject_" + (k + 1) + "/fruit").transform);
                }
                else
                {
                    for (int i = 0; i < 2; i++)
                    {
                        mList.Add(subject_bg.Find("subject_" + (k + 1) + "/fruit_" + (i + 1)).transform);
                    }
                }
                fruit_list.Add(mList);
            }
            for (int i = 0; i < 2; i++)
            {
                balance_list.Add(subject_bg.Find("subject_" + (i + 2) + "/tianping").transform);
            }
            for (int k = 0; k < 3; k++)
            {
                List<Transform> mList = new List<Transform>();
                for (int i = 0; i < 2; i++)
                {
                    mList.Add(subject_bg.Find("subject_dish/subject_" + (k + 1) + "/fruit_" + (i + 1)).transform);
                }
                fruit_dish_list.Add(mList);
            }
            for (int j = 0; j < 3; j++)
            {
                location_list.Add(gameTrans.Find("BG_location_" + (j + 1)).transform);
            }

            for (int i = 0; i < 2; i++)
            {
                fingers.Add(Fingers.Find("Finger_" + (i + 1)).transform);
            }

            // Attached before any O/X animation can play, so each mark hides itself after
            // finishing.
            oSpine.AnimationState.Complete += OnOSpineComplete;
            xSpine.AnimationState.Complete += OnXSpineComplete;
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();

            // Nothing in Update runs until this coroutine raises isStartGame.
            StartCoroutine(TitiePlay());
        }

        /// <summary>
        /// 播放标题
        /// </summary>
        /// <returns></returns>
        private IEnumerator TitiePlay()
        {
            // The wait below is a fixed five seconds, not tied to the clip's length.
            SingletonMono<SoundMgr>.Instance.PlayGameTitleSound(StageTypeEnum.Primary, 2, 3);
            yield return new WaitForSeconds(5);
            title.gameObject.SetActive(false);
            isStartGame = true;
        }

        /// <summary>
        /// 0特效播放完成
        /// </summary>
        /// <param name="trackEntry"></param>
        private void OnOSpineComplete(TrackEntry trackEntry)
        {
            // Fires when an animation on oSpine completes, so the one-shot O hides itself;
            // clearing track 0 leaves it ready for the next SetAnimation.
            oSpine.AnimationState.ClearTrack(0);
            oSpine.gameObject.SetActive(false);
        }

        /// <summary>
        /// X特效播放完成
        /// </summary>
        /// <param name="trackEntry"></param>
        private void OnXSpineComplete(TrackEntry trackEntry)
        {
            // Same as the O handler: the one-shot X hides itself once finished.
            xSpine.AnimationState.ClearTrack(0);
            xSpine.gameObject.SetActive(false);
        }

        /// <summary>
        /// 呈现题目
        /// </summary>
        /// <param name="index">第index题</param>
        private void ShowSubject(int index)
        {
            // Starts a question: points at choice 1, tweens the background to this question's
            // anchor, hides both fingers, clears any leftover O/X, picks a prompt, computes the
            // answer and arms the reveal delay.
            Debuger.Log("第" + index + "题");
            userSelectIndex = 1;
            MoveSubject(mSubjectCount);
            // No finger has list position -1, so 0 hides every finger until input opens.
            ShowFingerAnim(0);
            PlayOXResult("null");
            // Unity's integer Random.Range excludes the upper bound, so ran is 1 or 2.
            int ran = Random.Range(1, 3);
            if (ran > 1)
            {
                Debuger.Log("请选择轻的");
                introName = "PrimaryIntroduceT2L3_1";
            }
            else
            {
                Debuger.Log("请选择重的");
                introName = "PrimaryIntroduceT2L3";
            }
            SingletonMono<SoundMgr>.Instance.PlayGameAskSound(introName);
            // Roll 1 makes the biger_list choice correct, roll 2 the other one. Question 1 (biger
            // 2): ran 1 gives (2+1)%2+1 = 2 and ran 2 gives (2+2)%2+1 = 1. Questions 2 and 3
            // (biger 1): ran 1 gives 1, ran 2 gives 2.
            currectSelectIndex = (biger_list[mSubjectCount - 1] + ran) % 2 + 1;
            isExchaneSubjectWaiting = true;
        }

        /// <summary>
        /// 切换题目等待
        /// </summary>
        private void ExchaneSubjectWaiting()
        {
            // After the delay, starts the appearance animation, which also sets how long
            // ShowingSubjectWaiting waits, so it has to run before that phase is armed below.
            if (isExchaneSubjectWaiting)
            {
                exchaneSubjectWaitingTimer += Time.deltaTime;
                if (exchaneSubjectWaitingTimer > exchaneSubjectWaitingTime)
                {
                    PlayFruitAppearanceAnim();
                    isShowingSubjectWaiting = true;
                    exchaneSubjectWaitingTimer = 0;
                    isExchaneSubjectWaiting = false;
                }
            }
        }


        private bool isExchaneSubjectWaiting = false;//是否切换题目
        private float exchaneSubjectWaitingTimer;//切换题目的计时器



        private bool isShowingSubjectWaiting = false;//是否呈现题目等待
        private float showingSubjectWaitingTimer;//呈现题目等待的计时器
        private float showingSubjectWaitingTime = 1.5f;//呈现等等题目等待时长
        /// <summary>
        /// 呈现题目等待
        /// </summary>
        private void ShowingSubjectWaiting()
        {
            // Waits showingSubjectWaitingTime (5 s on question 1, 1.5 s otherwise), then shows the
            // finger, resets question 1's idle tracks and opens input.
            if (isShowingSubjectWaiting)
            {
                showingSubjectWaitingTimer += Time.deltaTime;
                if (showingSubjectWaitingTimer > showingSubjectWaitingTime)
                {
                    ShowFingerAnim(userSelectIndex);
                    InitAllFruitAnimIdle();
                    isKeyControl = true;
                    showingSubjectWaitingTimer = 0;
                    isShowingSubjectWaiting = false;
                }
            }
        }


        /// <summary>
        /// 按键控制
        /// </summary>
        private void KeyControl()
        {
            // Returning here also stops the hint timer below, so hints only count while the player
            // may answer.
            if (!isKeyControl) return;
            // Up lowers and Down raises the choice, clamped to 1..2; a press past an edge only
            // replays the select sound.
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelectIndex--;
                if (userSelectIndex < 1)
                {
                    userSelectIndex = 1;
                }
                ShowFingerAnim(userSelectIndex);
            }
            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelectIndex++;
                if (userSelectIndex > 2)
                {
                    userSelectIndex = 2;
                }
                ShowFingerAnim(userSelectIndex);
            }
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                // Both outcomes play a one-shot animation on the chosen dish item and show the
                // matching mark.
                if (userSelectIndex == currectSelectIndex)
                {
                    isCurrect = true;
                    SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                    PlayFruitDishAnim(AnimationName.Correct,false, mSubjectCount, userSelectIndex);
                    PlayOXResult("O");
                    currectCount++;
                }
                else
                {
                    isCurrect = false;
                    SingletonMono<SoundMgr>.Instance.PlayEffectError();
                    PlayFruitDishAnim(AnimationName.Error,false, mSubjectCount, userSelectIndex);
                    PlayOXResult("X");
                    errorCount++;
                }
                isAnswerEffectWaiting = true;
                // Resetting here makes the next answer window start its eight seconds fresh.
                tipsTimer = 0;
                isKeyControl = false;
            }
            // Example: with no Enter for 8 s the hint fires, the timer restarts, and it repeats
            // every 8 s until an answer; ShowTips returns early when isTips is off.
            tipsTimer += Time.deltaTime;
            if (tipsTimer > tipsTime)
            {
                ShowTips(currectSelectIndex);
                tipsTimer = 0;
            }
        }


        private bool isAnswerEffectWaiting = false;//是否回答结果特效
        private float answerEffectWaitingWaitingTimer;//回答结果特效的计时器
        private float answerEffectWaitingWaitingTime = 1;//回答结果特效等待时长
        /// <summary>
        /// 回答结果特效等待
        /// </summary>
        private void AnswerEffectWaiting()
        {
            // One second after Enter, plays the right or wrong voice and arms CurrectWaiting or
            // ErrorWaiting. Because Update calls this right after KeyControl, the count starts in
            // the same frame Enter was pressed.
            if (isAnswerEffectWaiting)
            {
                answerEffectWaitingWaitingTimer += Time.deltaTime;
                if (answerEffectWaitingWaitingTimer > answerEffectWaitingWaitingTime)
                {
                    if (isCurrect)
                    {
                        SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
                        isCurrectWaiting = true;
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlaySoundError();
                        isErrorWaiting = true;
                    }
                    answerEffectWaitingWaitingTimer = 0;
                    isAnswerEffectWaiting = false;
                }
            }
        }

        private bool isCurrectWaiting = false;//是否回答正确等待
        private float currectWaitingTimer;//回答正确等待的计数器
        private float currectWaitingTime = 2;//回答正确等待时长
        /// <summary>
        /// 回答正确等待
        /// </summary>
        private void CurrectWaiting()
        {
            if (isCurrectWaiting)
            {
                currectWaitingTimer += Time.deltaTime;
                if (currectWaitingTimer > currectWaitingTime)
                {
                    // In Pk mode one correct answer ends this game as a win, and the method
                    // returns before advancing the question.
                    if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        //如果是pk模式，开始进行自动下一关
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        return;
                    }
                    // Example: a correct answer on question 3 makes mSubjectCount 4, so the end
                    // wait starts instead of another ShowSubject.
                    mSubjectCount++;
                    if (mSubjectCount > 3)
                    {
                        isEndWaiting = true;
                    }
                    else
                    {
                        isStartGame = true;
                    }
                    currectWaitingTimer = 0;
                    isCurrectWaiting = false;
                }
            }
        }

        private bool isErrorWaiting = false;//是否回答错误等待
        private float errorWaitingTimer;//回答错误等待的计时器
        private float errorWaitingTime = 1.5f;//回答错误等待的时长
        /// <summary>
        /// 回答错误等待
        /// </summary>
        private void ErrorWaiting()
        {
            if (isErrorWaiting)
            {
                errorWaitingTimer += Time.deltaTime;
                if (errorWaitingTimer > errorWaitingTime)
                {
                    // In Pk mode one wrong answer ends this game as a loss.
                    if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        //如果是pk模式，开始进行自动下一关
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                        return;
                    }
                    // Outside Pk mode the question is retried: the prompt replays, input reopens
                    // with the pointer where it was, the X mark is cleared and question 1's idle
                    // tracks are reset.
                    SingletonMono<SoundMgr>.Instance.PlayGameAskSound(introName);
                    isKeyControl = true;
                    PlayOXResult("null");
                    InitAllFruitAnimIdle();
                    errorWaitingTimer = 0;
                    isErrorWaiting = false;
                }
            }
        }



        /// <summary>
        /// 显示提示
        /// </summary>
        /// <param name="index"></param>
        private void ShowTips(int index)
        {
            // Plays the looping Tips on the correct dish item (1-based index) of the current
            // question, read from the item's own SkeletonGraphic rather than a child's.
            if (!isTips) return;
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            fruit_dish_list[mSubjectCount - 1][index - 1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, AnimationName.Tips, true);
        }


        /// <summary>
        /// 初始化所有的水果待机动画
        /// </summary>
        private void InitAllFruitAnimIdle()
        {
            // Only question 1's combined skeleton is reset: its tracks are cleared and the two
            // idle loops set on tracks 0 and 1, dropping the one-shot that PlayFruitAppearanceAnim
            // put on track 0. Questions 2 and 3 are left unchanged.
            if (mSubjectCount == 1)
            {
                SkeletonGraphic item = fruit_list[mSubjectCount - 1][0].GetComponent<SkeletonGraphic>();
                item.AnimationState.ClearTracks();
                item.AnimationState.SetAnimation(0, "tianping_boluo_daiji", true);
                item.AnimationState.SetAnimation(1, "tianping_pingguo_daiji", true);
            }
        }

        /// <summary>
        /// Reveal wait used on question 1 instead of the usual 1.5 s.
        /// </summary>
        private float showingSubjectWaitingTime2 = 5;
        /// <summary>
        /// 播放水果出场动画
        /// </summary>
        private void PlayFruitAppearanceAnim()
        {
            // Sets the next phase's wait first: 5 s for question 1, 1.5 s for the others.
            if (mSubjectCount == 1)
            {
                showingSubjectWaitingTime = showingSubjectWaitingTime2;
            }
            else
            {
                showingSubjectWaitingTime = 1.5f;
            }
            if (mSubjectCount == 1)
            {
                // Question 1: clears tracks, plays the one-shot on track 0, and layers the two
                // idle loops over it on tracks 1 and 2.
                SkeletonGraphic item = fruit_list[mSubjectCount - 1][0].GetComponent<SkeletonGraphic>();
                item.AnimationState.ClearTracks();
                item.AnimationState.SetAnimation(0, "tianping", false);
                item.AnimationState.SetAnimation(1, "tianping_boluo_daiji", true);
                item.AnimationState.SetAnimation(2, "tianping_pingguo_daiji", true);
            }
            else
            {
                // Questions 2 and 3 play the scale's one-shot Animation; balance_list begins at
                // question 2, hence minus two.
                balance_list[mSubjectCount - 2].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, AnimationName.Animation, false);
            }
        }


        /// <summary>
        /// 播放O和X的结果
        /// </summary>
        /// <param name="resultName">eg:"null"表示隐藏所有的结果,"O"表示播放O的结果，"X"表示播放X的结果</param>
        private void PlayOXResult(string resultName)
        {
            // "null" is the literal text, not a null reference; any unmatched string does nothing.
            // O and X play once and their Complete handlers hide them afterwards.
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
        /// 播放盘子中物品动画
        /// </summary>
        /// <param name="anim">动画名称</param>
        /// <param name="subjectCount">题目序号</param>
        /// <param name="selectIndex">选择项序号</param>
        private void PlayFruitDishAnim(string anim, bool isLoop, int subjectCount, int selectIndex)
        {
            // Both indices are 1-based; the animation plays on track 0 of the item's own
            // SkeletonGraphic.
            fruit_dish_list[subjectCount - 1][selectIndex - 1].GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, anim, isLoop);
        }


        /// <summary>
        /// 显示手指动画
        /// </summary>
        /// <param name="index"></param>
        private void ShowFingerAnim(int index)
        {
            // index is 1-based; the matching finger is shown and animated, and every other one is
            // scaled to zero and stopped.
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
        /// 移动题干背景
        /// </summary>
        /// <param name="index">题号</param>
        private void MoveSubject(int index)
        {
            // DOTween moves only local x, reaching the anchor's x over 1.5 s; index is 1-based, 1
            // to 3.
            subject_bg.DOLocalMoveX(location_list[index - 1].localPosition.x, 1.5f);
        }


        private bool isEndWaiting = false;
        private float endWaitingTimer;//结束等待的计时器
        private float endWaitingTime = 1.5f;
        /// <summary>
        /// 结束等待
        /// </summary>
        private void EndWaiting()
        {
            // 1.5 s after the third correct answer, sends the score once and clears the flag.
            if (isEndWaiting)
            {
                endWaitingTimer += Time.deltaTime;
                if (endWaitingTimer > endWaitingTime)
                {
                    Debuger.Log("2-3结束");
                    GameOverSendScore();
                    endWaitingTimer = 0;
                    isEndWaiting = false;
                }
            }
        }

        /// <summary>
        /// Hides the pointer while paused and restores it otherwise; Update calls this every frame,
        /// before the pause check.
        /// </summary>
        void PauseFinger(bool isPause)
        {
            if (isPause)
                fingerTrans.localScale = Vector3.zero;
            else
                fingerTrans.localScale = Vector3.one;
        }

        /// <summary>
        /// Seconds of open input without an answer; reset on Enter and after each hint.
        /// </summary>
        private float tipsTimer;//提示答案的计时器
        /// <summary>
        /// Seconds of open input before the correct item is hinted.
        /// </summary>
        private float tipsTime = 8;//设置提示的时间
        private void Update()
        {
            PauseFinger(GetPause());
            // Returning here skips every phase, so all timers, including the hint timer, freeze
            // while paused.
            if (GetPause())
                return;
            if (isStartGame)
            {
                ShowSubject(mSubjectCount);
                isStartGame = false;
            }

            // Order matters: a phase may arm the next one in the same frame, and that phase then
            // starts counting immediately.
            ExchaneSubjectWaiting();
            ShowingSubjectWaiting();
            KeyControl();
            AnswerEffectWaiting();
            CurrectWaiting();
            ErrorWaiting();
            EndWaiting();

            // Accumulates only unpaused frame time.
            timerCount += Time.deltaTime;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Debuger.Log("destroy:2-3");
            // Stops TitiePlay so it cannot touch title or raise isStartGame after destruction.
            StopAllCoroutines();
            ReferenceCollector rc = this.gameObject.GetComponent<ReferenceCollector>();
            if (null != rc)
            {
                GameObject.Destroy(rc);
            }
        }
    }
}
