/*
 * Runs a three-question colour-match quiz with the same stage-flag pattern. Start gathers
 * references, the voice clip names for each question and the pre-rolled answers, then Update moves
 * each question through show, input, answer, effect and correct/error follow-up timers. Each
 * question has three goods whose Spine animations give idle, hint, correct and error feedback
 * through PlayGoodsAnim, always on the row for mSubjectCount. The correct slot also chooses which
 * question voice plays, so currectSelect_list values must stay within each answer_list row. A
 * correct answer advances until the third ends the game; a wrong one replays the voice and reopens
 * input; in Pk mode a single answer ends the game.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 4-1，配色指令
    /// </summary>
    public class GamePrimaryT4L1 : GameBasePanel
    {

        //第几题
        private int mSubjectCount = 1;

        //用户选择
        private int userSelect;

        //正确序号
        private int currectSelect;

        //手指
        public Transform fingerTrans;

        //题目列表
        private Transform subjects;


        //游戏界面，用于获取位置
        private Transform gameTrans;
        //手指,用于显示指向
        private Transform Fingers;

        //问题语音名称
        private string askName;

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

        //提示时间,动画效果时间
        private float tipsTimer = 0;
        //提示时间
        private float tipsTime = 10;
        //是否已经提示预览
        private bool isTipsWaiting = false;
        //提示预览时间
        private float tipsWaitingTimer = 0;
        //提示预览时间间隔
        private float tipsWaitingTime = 1;

        //是否已经选择回答
        private bool isAnswer = false;
        //回答时间
        private float answerTimer = 0;
        //时间间隔
        private float answerTime = 1;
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
        private float currectWaitingTime = 1.5f;

        //是否已经回答错误
        private bool isErrorWaiting = false;
        //回答错误等待时间
        private float errorWaitingTimer = 0;
        //时间间隔
        private float errorWaitingTime = 1.5f;

        //是否游戏完成等待
        private bool isEndWaiting = false;
        //游戏完成等待时间
        private float endWaitingTimer = 0;
        //时间间隔
        private float endWaitingTime = 1.5f;

        //每个题目的传送带图片
        private List<List<Transform>> goods_list = new List<List<Transform>>();
        //每题的正确答案
        private List<int> currectSelect_list = new List<int>();
        //指示手指列表
        private List<Transform> fingers = new List<Transform>();
        //传送带停止位置集合
        private List<Transform> location_list = new List<Transform>();

        //正确声音提示集合
        private List<List<string>> answer_list = new List<List<string>>();

        /// <summary>
        /// The tables below must be filled before SetAnswer and the first ShowSubject, which index
        /// them by question and slot.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            ReferenceCollector rc = transform.GetComponent<ReferenceCollector>();

            gameTrans = rc.Get<GameObject>("Game").transform;

            subjects = rc.Get<GameObject>("subjects").GetComponent<Transform>();

            Fingers = rc.Get<GameObject>("Fingers").transform;

            // Builds a 3×3 table with one row per question and three goods per row, found at
            // subject_N/goods_M under subjects.
            for (int j = 0; j < 3; j++)
            {
                List<Transform> list = new List<Transform>();
                for (int i = 0; i < 3; i++)
                {
                    list.Add(subjects.Find("subject_" + (j + 1) + "/goods_" + (i + 1)).transform);
                }
                goods_list.Add(list);
            }

            // One stop position per question; MoveSubject slides the goods row to the x of entry
            // index - 1.
            for (int i = 0; i < 3; i++)
            {
                location_list.Add(gameTrans.Find("location_" + (i + 1)).transform);
            }
            //赋值
            for (int i = 0; i < 3; i++)
            {
                // Three fingers, one per goods slot, in slot order as ShowFingerAnim expects.
                fingers.Add(Fingers.Find("Finger_" + (i + 1)).transform);
            }

            // Voice clip per question and correct slot: the row is question - 1 and the column is
            // currectSelect - 1. The third row has only two entries, which is why SetAnswer limits
            // the third answer to 1 or 2.
            List<string> list1 = new List<string>() { "PrimaryIntroduceT4L1_1", "PrimaryIntroduceT4L1_2", "PrimaryIntroduceT4L1_3" };
            List<string> list2 = new List<string>() { "PrimaryIntroduceT4L1_9", "PrimaryIntroduceT4L1_11", "PrimaryIntroduceT4L1_13" };
            List<string> list3 = new List<string>() { "PrimaryIntroduceT4L1_16", "PrimaryIntroduceT4L1_15" };
            answer_list.Add(list1);
            answer_list.Add(list2);
            answer_list.Add(list3);

            // Rolls all three answers once, before the first question is shown.
            SetAnswer();


            //初始化题目标题
            Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, rc, 4, 1);
            //初始化，介绍
            SingletonMono<IntroduceMgr>.Instance.Init(4, 1);
            //播放题目标题
            Singleton<StartTitleMgr>.Instance.PlayTitleAnim();
            //播放背景音乐
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
        }

        /// <summary>
        /// 随机得到每题答案
        /// </summary>
        private void SetAnswer()
        {
            for (int i = 0; i < 3; i++)
            {
                int random;
                // Random.Range with int arguments excludes the upper bound, so questions 1 and 2
                // get 1 to 3 and question 3 gets 1 or 2. Example: rolls 3, 1 and 2 select
                // PrimaryIntroduceT4L1_3, PrimaryIntroduceT4L1_9 and PrimaryIntroduceT4L1_15.
                if (i <= 1)
                {
                    random = Random.Range(1, 4);
                }
                else
                {
                    random = Random.Range(1, 3);
                }
                currectSelect_list.Add(random);
            }
        }

        /// <summary>
        /// 题目显示
        /// </summary>
        /// <param name="index"></param>
        private void ShowSubject(int index)
        {
            if (index < 1)
            {
                index = 1;
            }
            if (index > 3)
            {
                index = 3;
            }
            Debuger.Log("4-1 第" + index + "题");
            // The entry sound plays only for questions 2 and 3.
            if (index != 1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T4L1In", false);
            }
            userSelect = 1;
            currectSelect = currectSelect_list[index - 1];

            //声音播放（问题）
            askName = answer_list[mSubjectCount - 1][currectSelect - 1];
            // askName is kept so ErrorWaiting can replay the same question after a wrong answer.
            SingletonMono<SoundMgr>.Instance.PlayGameAskSound(askName);

            // The 1.5 s tween matches showingSubjectTime, so input opens when the row stops.
            MoveSubject(index);

            isShowingSubject = true;
        }

        /// <summary>
        /// 显示等待
        /// </summary>
        private void ShowingSubejctWaiting()
        {
            if (isShowingSubject)
            {
                showingSubjectTimer += Time.deltaTime;
                if (showingSubjectTimer > showingSubjectTime)
                {
                    // After the show wait, opens input with the pointer on slot 1 and sets all
                    // three goods of this question to looping idle; clearing the flag makes this
                    // fire once.
                    isKeyControl = true;
                    ShowFingerAnim(userSelect);
                    //待机动画
                    PlayGoodsAnim(1, AnimationName.Idle, true);
                    PlayGoodsAnim(2, AnimationName.Idle, true);
                    PlayGoodsAnim(3, AnimationName.Idle, true);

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
            if (!isKeyControl)
                return;


            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelect -= 1;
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
                // Clamped to three slots, also on question 3, where the answer is only 1 or 2.
                if (userSelect > 3)
                {
                    userSelect = 3;
                }
                ShowFingerAnim(userSelect);
            }

            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                // Feedback plays at once: the correct goods plays its correct animation, or the
                // chosen goods its error animation. Each Enter adds to currectCount or errorCount,
                // so each retry can add another error.
                if (userSelect == currectSelect)
                {
                    isCurrect = true;
                    SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                    //播放正确动画
                    PlayGoodsAnim(currectSelect, AnimationName.Currect, false);
                    currectCount++;
                }
                else
                {
                    isCurrect = false;
                    SingletonMono<SoundMgr>.Instance.PlayEffectError();
                    PlayGoodsAnim(userSelect, AnimationName.Error, false);
                    errorCount++;
                }
                // Index 0 matches no finger, so all fingers are hidden during the answer sequence.
                ShowFingerAnim(0);
                isAnswer = true;

                //提示状态重置
                tipsTimer = 0;
                isKeyControl = false;
            }

            ///提示处理
            tipsTimer += Time.deltaTime;
            // After 10 s of open input with no Enter, plays the hint on the correct goods and arms
            // TipsWaiting, which returns it to idle 1 s later; the cycle repeats every 10 s.
            // TipsWaiting is armed even when ShowTips returns early because isTips is false.
            if (tipsTimer > tipsTime)
            {
                ShowTips();
                isTipsWaiting = true;
                tipsTimer = 0;
            }
        }

        /// <summary>
        /// 提示预览等待
        /// </summary>
        private void TipsWaiting()
        {
            if (isTipsWaiting == true)
            {
                tipsWaitingTimer += Time.deltaTime;
                if (tipsWaitingTimer > tipsWaitingTime)
                {
                    // Restores looping idle only on the correct goods, the one the hint played on.
                    PlayGoodsAnim(currectSelect, AnimationName.Idle, true);

                    tipsWaitingTimer = 0;
                    isTipsWaiting = false;
                }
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
                // After answerTime (1 s), plays the spoken result and resets all three goods to
                // idle, cutting off the correct or error animation, then hands off to
                // AnswerEffectWaiting.
                if (answerTimer > answerTime)
                {
                    if (isCurrect)
                    {
                        SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlaySoundError();
                    }
                    PlayGoodsAnim(1, AnimationName.Idle, true);
                    PlayGoodsAnim(2, AnimationName.Idle, true);
                    PlayGoodsAnim(3, AnimationName.Idle, true);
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
            if (isAnswerEffectWaiting)
            {
                answerEffectWaitingWaitingTimer += Time.deltaTime;
                if (answerEffectWaitingWaitingTimer > answerEffectWaitingWaitingTime)
                {
                    // Routes to the next stage after another second, so Enter leads to the next
                    // question or a retry after about 1 + 1 + 1.5 = 3.5 s.
                    if (isCurrect)
                    {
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
                    // Example: a correct third answer makes mSubjectCount 4, which starts the end
                    // wait; otherwise IsStart makes the next Update show the new question.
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
                    // A wrong answer retries the same question: its voice is replayed, input
                    // reopens and the finger returns to the slot just picked.
                    SingletonMono<SoundMgr>.Instance.PlayGameAskSound(askName);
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
                // isTips is inherited; when it is false no hint sound or animation plays.
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            SingletonMono<SoundMgr>.Instance.PlayClip("T4L1Tips", false);
            PlayGoodsAnim(currectSelect, AnimationName.Tips, true);
        }

        /// <summary>
        /// 移动
        /// </summary>
        /// <param name="index"></param>
        private void MoveSubject(int index)
        {
            // Tweens only the local x of the goods row to this question's stop over 1.5 s.
            subjects.DOLocalMoveX(location_list[index - 1].localPosition.x, 1.5f);
        }

        /// <summary>
        /// 播放动画
        /// </summary>
        /// <param name="goodsIndex"></param>
        /// <param name="animName"></param>
        /// <param name="isLoop"></param>
        private void PlayGoodsAnim(int goodsIndex, string animName, bool isLoop)
        {
            // goodsIndex is 1-based and is always taken from the current question's row, so this
            // is valid only while mSubjectCount is 1 to 3.
            goods_list[mSubjectCount - 1][goodsIndex - 1].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, animName, isLoop);
        }

        /// <summary>
        /// 距离放大显示
        /// </summary>
        /// <param name="index">第几个，1开始</param>
        private void ShowFingerAnim(int index)
        {
            // index is 1-based; only the matching finger is shown and animated, and 0 or any
            // out-of-range value hides them all.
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
        /// 结局等待
        /// </summary>
        private void EndWaiting()
        {
            // Runs after the last question: after endWaitingTime it sends the score once and
            // clears its flag.
            if (isEndWaiting)
            {
                endWaitingTimer += Time.deltaTime;
                if (endWaitingTimer > endWaitingTime)
                {
                    Debug.Log("4-1结束");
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
            // The pause check comes first. Returning early freezes all stage timers and
            // timerCount, since they advance only inside the calls below.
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

            //提示预览等待
            TipsWaiting();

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
            Debuger.Log("destroy:4-1");
            ReferenceCollector rc = this.gameObject.GetComponent<ReferenceCollector>();
            if (null != rc)
            {
                Destroy(rc);
            }

        }

        //播放动画名称
        private class AnimationName
        {
            /// <summary>
            /// Spine animation names passed to SetAnimation through PlayGoodsAnim; each must match
            /// a clip name in the goods' skeleton data.
            /// </summary>
            public static string Idle = "daiji";
            public static string Appear = "chuchang";
            public static string Tips = "daantixing";
            public static string Currect = "huidazhengque";
            public static string Error = "huidacuowu";
            public static string Disappear = "xiaoshi";

        }
    }
}
