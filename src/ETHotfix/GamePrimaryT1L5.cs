/*
 * Runs a three-question keyboard quiz in which the player picks one of two items per question with
 * Left and Right and confirms with Enter. Start collects scene references, hooks the O/X
 * completion handlers and starts a title coroutine that raises isStartGame after five seconds.
 * Update then drives a chain of flag-and-timer phases: each method watches its own bool, counts
 * Time.deltaTime, and hands off to the next phase by raising another bool. The chain runs reveal,
 * appearance animation, open input, O/X feedback, then either a retry of the same question or the
 * next one, and the score is sent after the third correct answer. All phases share mSubjectCount
 * (the 1-based current question) and userSelectIndex.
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
    public class GamePrimaryT1L5 : GameBasePanel
    {
        /// <summary>
        /// 1-based current question, 1 to 3; it indexes goods_list, location_list and biger_list
        /// after subtracting one, and reaching 4 starts the end wait.
        /// </summary>
        private int mSubjectCount = 1;                                  //题目数
        /// <summary>
        /// One inner list per question, each holding goods_1 and goods_2, so both indices are
        /// question or choice number minus one.
        /// </summary>
        private List<List<Transform>> goods_list = new List<List<Transform>>(); //物品组
        private Transform subject_bg;                                       //题干背景
        /// <summary>
        /// Anchors BG_location_1..3; the subject background is tweened to each anchor's local x for
        /// the matching question.
        /// </summary>
        private List<Transform> location_list = new List<Transform>();       //位置组
        /// <summary>
        /// Per question, the choice number (1 or 2) that becomes correct when the prompt roll is 1;
        /// the other choice is correct when the roll is 2.
        /// </summary>
        private List<int> biger_list = new List<int> { 1, 1, 2 };       //每题中大的序号
        /// <summary>
        /// Scaled to one when the items of a question appear.
        /// </summary>
        public Transform[] subjects;                                        //题目组

        /// <summary>
        /// Correct choice (1 or 2) for the current question and prompt, compared with
        /// userSelectIndex on Enter.
        /// </summary>
        private int currectSelectIndex = 0;                                 //当前选择图片的序号

        /// <summary>
        /// Choice under the finger, kept in 1..2 by KeyControl and reset to 1 by ShowSubject for
        /// each question.
        /// </summary>
        private int userSelectIndex = 1;                                //用户选择该图片的序号
        public Transform fingerTrans;                                   //手指
        /// <summary>
        /// Gate for KeyControl, raised only while the player may answer.
        /// </summary>
        private bool isStartControl = false;                                //是否开始控制
        /// <summary>
        /// Finger_1 and Finger_2; list position i marks choice i+1.
        /// </summary>
        private List<Transform> fingers = new List<Transform>();        //手指图标集合
        /// <summary>
        /// Outcome of the last Enter press, read one second later by AnswerEffectWaiting to pick
        /// the branch.
        /// </summary>
        private bool isCurrect = false;
        /// <summary>
        /// Delay before items appear; ShowSubject sets it to 0.5 s on question 1 and 1 s
        /// afterwards.
        /// </summary>
        private float exchaneSubjectWaitingTime = 1f;//切换题目等待时间
        private Transform GameTrans;

        /// <summary>
        /// Raised by TitiePlay and CurrectWaiting; Update consumes it so ShowSubject runs once per
        /// raise.
        /// </summary>
        private bool isStartGame = false;
        /// <summary>
        /// Prompt clip chosen in ShowSubject and kept so ErrorWaiting can replay the same prompt on
        /// a retry.
        /// </summary>
        private string introName = "";//引导语的名称

        public SkeletonGraphic oSpine;
        public SkeletonGraphic xSpine;
        public Transform title;
        private Transform Fingers;

        /// <summary>
        /// Spine animation names shared by every item skeleton.
        /// </summary>
        private class AnimationName
        {
            public AnimationName() { }
            public static string Appearance = "chuchang";//出场
            public static string Idle = "daiji";//待机
            public static string Correct = "huidazhengque";//回答正确
            public static string Error = "huidacuowu"; //回答错误
            public static string Tips = "tishidaan";   //提示答案
        }

        /// <summary>
        /// Builds goods_list (3 x 2), location_list (3) and fingers (2) by child path; a missing
        /// child makes Find return null and the .transform access throw. The Complete handlers are
        /// attached before any O/X animation can play.
        /// </summary>
        protected override void Start()
        {
            base.Start ();
            ReferenceCollector rc = this.transform.GetComponent<ReferenceCollector>();
            GameTrans = rc.Get<GameObject>("Game").transform;
            Fingers = rc.Get<GameObject>("Fingers").transform;

            subject_bg = GameTrans.Find("BG").transform;
            for (int k = 0; k < 3; k++)
            {
                List<Transform> mList = new List<Transform>();
                for (int i = 0; i < 2; i++)
                {
                    mList.Add(subject_bg.Find("subject_" + (k + 1) + "/goods_" + (i + 1)).transform);
                }
                goods_list.Add(mList);
            }
            for (int j = 0; j < 3; j++)
            {
                location_list.Add(GameTrans.Find("BG_location_" + (j + 1)).transform);
            }
            for (int i = 0; i < 2; i++)
            {
                fingers.Add(Fingers.Find("Finger_" + (i + 1)).transform);
            }

            oSpine.AnimationState.Complete += OnOSpineComplete;
            xSpine.AnimationState.Complete += OnXSpineComplete;

            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            // The game loop stays idle until this coroutine raises isStartGame.
            StartCoroutine(TitiePlay());
        }


        /// <summary>
        /// 播放标题
        /// </summary>
        /// <returns></returns>
        private IEnumerator TitiePlay()
        {
            // The wait below is a fixed five seconds, not tied to the clip's length.
            SingletonMono<SoundMgr>.Instance.PlayGameTitleSound(StageTypeEnum.Primary, 1, 5);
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
            // Fires when an animation on oSpine completes, so the one-shot O mark hides itself
            // after playing; clearing track 0 leaves it empty for the next SetAnimation.
            oSpine.AnimationState.ClearTrack(0);
            oSpine.gameObject.SetActive(false);
        }


        /// <summary>
        /// X特效播放完成
        /// </summary>
        /// <param name="trackEntry"></param>
        private void OnXSpineComplete(TrackEntry trackEntry)
        {
            // Same as the O handler: the one-shot X mark hides itself once finished.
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
            // anchor, hides both fingers, picks a prompt, computes the answer and arms the reveal
            // delay. Update always passes mSubjectCount as index.
            Debuger.Log("第" + index + "题");
            userSelectIndex = 1;
            MoveSubject(mSubjectCount);
            // No finger has list position -1, so index 0 hides every finger until input opens.
            ShowFingerAnim(0);
            // Unity's integer Random.Range excludes the upper bound, so ran is 1 or 2.
            int ran = Random.Range(1, 3);
            if (ran > 1)
            {
                Debuger.Log("请选择小的");
                introName = "primaryintroducet1l5_1";
            }
            else
            {
                Debuger.Log("请选择大的");
                introName = "primaryintroducet1l5_2";
            }
            SingletonMono<SoundMgr>.Instance.PlayGameAskSound(introName);
            // Roll 1 makes the biger_list choice correct, roll 2 the other one. Question 1 (biger
            // 1): ran 2 gives (1+2)%2+1 = 2 and ran 1 gives (1+1)%2+1 = 1. Question 3 (biger 2):
            // ran 1 gives 3%2+1 = 2.
            currectSelectIndex = (biger_list[mSubjectCount - 1] + ran) % 2 + 1;
            isExchaneSubjectWaiting = true;
            // Only the first question uses the shorter wait; the background tween takes 1.5 s in
            // both cases, so items may appear while it is still moving.
            if (index == 1)
            {
                exchaneSubjectWaitingTime = 0.5f;
            }
            else
            {
                exchaneSubjectWaitingTime = 1.0f;
            }
        }

        /// <summary>
        /// 切换题目等待
        /// </summary>
        private void ExchaneSubjectWaiting()
        {
            // Accumulates frame time while armed. Once the delay passes, it shows the subjects,
            // plays the entry clip, starts the one-shot Appearance on both items of the current
            // question, and hands off to ShowingSubjectWaiting.
            if (isExchaneSubjectWaiting)
            {
                exchaneSubjectWaitingTimer += Time.deltaTime;
                if (exchaneSubjectWaitingTimer > exchaneSubjectWaitingTime)
                {
                    foreach (var item in subjects)
                    {
                        item.localScale = Vector3.one;
                    }
                    SingletonMono<SoundMgr>.Instance.PlayClip("T1L5In", false);
                    for (int i = 0; i < goods_list[mSubjectCount - 1].Count; i++)
                    {
                        goods_list[mSubjectCount - 1][i].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, AnimationName.Appearance, false);
                    }

                    // Clearing the timer and flag makes this step fire once per question.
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
            // After 1.5 s of appearance, shows the finger on the current choice, loops idle on all
            // items and opens input.
            if (isShowingSubjectWaiting)
            {
                showingSubjectWaitingTimer += Time.deltaTime;
                if (showingSubjectWaitingTimer > showingSubjectWaitingTime)
                {
                    ShowFingerAnim(userSelectIndex);
                    InitAllFruitAnimIdle();
                    isStartControl = true;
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
            // Arrows move the pointer and clamp it to 1..2, so a press past an edge only replays
            // the select sound. Enter is read through InputMgr, while the arrows use Unity Input
            // directly.
            if (!isStartControl) return;
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelectIndex--;
                if (userSelectIndex < 1)
                {
                    userSelectIndex = 1;
                }
                ShowFingerAnim(userSelectIndex);
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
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
                // The chosen item plays Correct once, or Error looping; the looping Error
                // continues until InitAllFruitAnimIdle replaces it after the error wait.
                if (userSelectIndex == currectSelectIndex)
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                    isCurrect = true;
                    PlayGoodsAnim(AnimationName.Correct,false, mSubjectCount, userSelectIndex);
                    PlayOXResult("O");
                    currectCount++;
                }
                else
                {
                    SingletonMono<SoundMgr>.Instance.PlayEffectError();
                    isCurrect = false;
                    PlayGoodsAnim(AnimationName.Error,true, mSubjectCount, userSelectIndex);
                    PlayOXResult("X");
                    errorCount++;
                }
                // Input stays closed for the whole feedback chain and reopens only through
                // ErrorWaiting or the next question's ShowingSubjectWaiting.
                isAnswerEffectWaiting = true;
                isStartControl = false;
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
        private float errorWaitingTime = 1.3f;//回答错误等待的时长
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
                    // Outside Pk mode the same question is retried: the prompt replays, input
                    // reopens with the pointer where it was, and idle replaces the looping Error.
                    SingletonMono<SoundMgr>.Instance.PlayGameAskSound(introName);
                    isStartControl = true;
                    InitAllFruitAnimIdle();
                    errorWaitingTimer = 0;
                    isErrorWaiting = false;
                }
            }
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
        /// 播放物体动画
        /// </summary>
        /// <param name="anim">动画名称</param>
        /// <param name="isLoop">是否是循环动画</param>
        /// <param name="subjectCount">题目序号</param>
        /// <param name="selectIndex">选择项序号</param>
        private void PlayGoodsAnim(string anim, bool isLoop, int subjectCount, int selectIndex)
        {
            // Both indices are 1-based; only the chosen item of the given question is animated, on
            // track 0.
            goods_list[subjectCount - 1][selectIndex - 1].GetComponentInChildren<SkeletonGraphic>().AnimationState.SetAnimation(0, anim, isLoop);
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
        /// 初始化所有水果动画
        /// </summary>
        private void InitAllFruitAnimIdle()
        {
            // Loops idle on every item of all three questions, not only the current one, each at a
            // random TimeScale between 0.6 and 1.6 so items move out of step; at scale 1.6 a 0.8 s
            // idle cycles in 0.5 s.
            for (int i = 0; i < goods_list.Count; i++)
            {
                for (int j = 0; j < goods_list[i].Count; j++)
                {
                    float sec = Random.Range(0.6f, 1.6f);
                    SkeletonGraphic goods_sp = goods_list[i][j].GetComponentInChildren<SkeletonGraphic>();
                    goods_sp.AnimationState.SetAnimation(0, AnimationName.Idle, true);
                    goods_sp.AnimationState.TimeScale = sec;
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
                    Debuger.Log("1-5结束");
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

        private void Update()
        {
            // Returning here skips every phase, so all timers freeze while paused.
            PauseFinger(GetPause());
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
            Debuger.Log("destroy:1-5");
            // Removes the ReferenceCollector component when the panel is destroyed.
            ReferenceCollector rc = this.gameObject.GetComponent<ReferenceCollector>();
            if (null != rc)
            {
                GameObject.Destroy(rc);
            }
        }

    }
}
