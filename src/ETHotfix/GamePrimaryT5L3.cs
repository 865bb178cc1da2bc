/*
 * Runs a three-question quiz panel in which the player uses the left and right arrows to pick one
 * of two clothing pictures and confirms with Enter. Update drives a chain of flag-and-timer stages
 * each frame. The title coroutine sets isStartGame, and ShowSubject then shows the question.
 * InSubjectWaiting enables input, and KeyControl scores the answer. AnswerWaiting branches to
 * CurrectWaiting or ErrorWaiting, and EndWaiting reports the score after the third correct answer.
 * The stages share the 1-based mSubjectCount question index and the 1-based userSelect and
 * currectSelect picks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

namespace ETHotfix
{
    public class GamePrimaryT5L3 : GameBasePanel
    {
        #region 玩家选择、实例组件、题目生成、答案生成
        /// <summary>
        /// The right option (1 or 2) for the current question, loaded from currectSelect_list by
        /// ShowSubject.
        /// </summary>
        private int currectSelect = 1;
        /// <summary>
        /// The 1-based current question. It advances only after a correct answer, and reaching 4
        /// triggers the end stage.
        /// </summary>
        private int mSubjectCount = 1;
        /// <summary>
        /// The player's current pick. KeyControl clamps it to 1..2, and ShowSubject resets it to 1
        /// for each question.
        /// </summary>
        private int userSelect = 1;

        /// <summary>
        /// Indexed as [question - 1][option - 1]: three lists of two picture transforms, filled in
        /// Start.
        /// </summary>
        private List<List<Transform>> cloth_list = new List<List<Transform>>();
        private List<Transform> subject_list = new List<Transform>();

        /// <summary>
        /// The right option per question: question 1 expects option 2, and questions 2 and 3 expect
        /// option 1.
        /// </summary>
        private List<int> currectSelect_list = new List<int>(){2, 1, 1};

        /// <summary>
        /// One finger marker per option. ShowFingerAnim shows only the marker matching a selection.
        /// </summary>
        private List<Transform> fingers = new List<Transform>();
        #endregion

        #region 动画时间
        /// <summary>
        /// All durations are in seconds and are compared against timers built from Time.deltaTime,
        /// so pausing freezes them.
        /// </summary>
        private float inSubjectTime = 0.4f;
        private float tipsTime = 10f;
        private float answerTime = 1f;
        private float currectWaitingTime = 1.5f;
        private float errorWaitingTime = 1.5f;
        private float endWaitingTime = 1.5f;
        #endregion

        /// <summary>
        /// Zero-scaled while the game is paused (see PauseFinger).
        /// </summary>
        public Transform fingerTrans;

        public Transform frame;
        private Transform gameTrans;
        private Transform Fingers;
        public Transform title;

        #region 流程节点控制
        //题目控制
        private bool isStartGame = false;

        private bool isInSubject = false;
        private float inSubjectTimer = 0;

        //玩家控制
        private bool isKeyControl = false;

        private bool isCurrect = false;
        private float tipsTimer = 0;

        //流程控制
        private bool isAnswer = false;

        private float answerTimer = 0;

        private bool isCurrectWaiting = false;
        private float currectWaitingTimer = 0;

        private bool isErrorWaiting = false;
        private float errorWaitingTimer = 0;

        private bool isEndWaiting = false;
        private float endWaitingTimer = 0;

        #endregion

        protected override void Start()
        {
            base.Start();
            ReferenceCollector rc = transform.GetComponent<ReferenceCollector>();
            this.gameTrans = rc.Get<GameObject>("Game").transform;
            this.Fingers = rc.Get<GameObject>("Fingers").transform;

            // The bounds here (three subjects, two pictures, two fingers) match the hard-coded
            // limits used by the selection and question logic.
            for (int i = 0; i < 3; i++)
            {
                List<Transform> clothTrans = new List<Transform>();
                for (int j = 0; j < 2; j++)
                {
                    clothTrans.Add(gameTrans.Find($"cloth/subject_{i + 1}/pic_{j + 1}").transform);
                }

                cloth_list.Add(clothTrans);
            }

            for (int i = 0; i < 3; i++)
            {
                subject_list.Add(gameTrans.Find("frame/fame_left/subject_" + (i + 1)).transform);
            }

            for (int i = 0; i < 2; i++)
            {
                fingers.Add(Fingers.Find("Finger_" + (i + 1)).transform);
            }

            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
            // After five seconds the coroutine sets isStartGame, which is what lets Update show
            // the first question.
            StartCoroutine(TitiePlay());
        }

        /// <summary>
        /// 等待TItle播放完毕
        /// </summary>
        /// <returns></returns>
        private IEnumerator TitiePlay()
        {
            // The wait is a fixed five seconds and does not depend on the title clip's length.
            SingletonMono<SoundMgr>.Instance.PlayGameTitleSound(StageTypeEnum.Primary, 5, 3);
            yield return new WaitForSeconds(5);
            title.gameObject.SetActive(false);
            this.isStartGame = true;
        }

        /// <summary>
        /// 题目显示
        /// </summary>
        private void ShowSubject(int index)
        {
            // Clamps the index into 1..3 so currectSelect_list stays in range; for example, 4
            // becomes 3.
            if (index < 1)
            {
                index = 1;
            }

            if (index > 3)
            {
                index = 3;
            }

            Debuger.Log($"第{index}题");

            if (index == 1)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT5L3");
            }

            userSelect = 1;
            currectSelect = currectSelect_list[index - 1];

            frame.localScale = Vector3.one;
            // These helpers index by mSubjectCount rather than by the clamped index parameter.
            ShowSeasonPic();
            ShowCloth();

            // Starts the transition wait; input stays off until InSubjectWaiting finishes it.
            isInSubject = true;
        }

        /// <summary>
        /// 过场等待
        /// </summary>
        private void InSubjectWaiting()
        {
            if (isInSubject)
            {
                inSubjectTimer += Time.deltaTime;
                // After 0.4 seconds, input is enabled and the finger points at the default pick 1.
                if (inSubjectTimer > inSubjectTime)
                {
                    isKeyControl = true;

                    ShowFingerAnim(userSelect);

                    inSubjectTimer = 0;
                    isInSubject = false;
                }
            }
        }

        /// <summary>
        /// 玩家控制
        /// </summary>
        private void KeyControl()
        {
            if (!isKeyControl)
            {
                return;
            }
            
            // Arrow presses always play the select sound, even when clamping leaves the pick
            // unchanged; for example, Left on pick 1 stays at 1.
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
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
                if (userSelect > 2)
                {
                    userSelect = 2;
                }

                ShowFingerAnim(userSelect);
            }

            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                // On a right answer, the right picture plays its success animation and Animator
                // flag and currectCount rises. On a wrong answer, only the chosen picture plays
                // the failure animation and errorCount rises.
                if (userSelect == currectSelect)
                {
                    isCurrect = true;
                    SingletonMono<SoundMgr>.Instance.PlayClip("T5L3ClothBig");
                    cloth_list[mSubjectCount - 1][currectSelect - 1].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
                        .SetAnimation(0, "huidazhengque", false);
                    cloth_list[mSubjectCount - 1][currectSelect - 1].GetComponent<Animator>().SetBool("isPlay", true);
                    currectCount++;
                }
                else
                {
                    isCurrect = false;
                    SingletonMono<SoundMgr>.Instance.PlayEffectError();
                    cloth_list[mSubjectCount - 1][userSelect - 1].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState
                        .SetAnimation(0, "huidacuowu", false);
                    errorCount++;
                }

                // Index 0 matches no finger, so both markers are hidden while the answer resolves.
                ShowFingerAnim(0);
                this.isAnswer = true;
                tipsTimer = 0;
                // With input off, KeyControl returns early on later frames, so tipsTimer stops
                // until input returns.
                isKeyControl = false;
            }

            // Only Enter or a shown tip resets this timer, not arrow presses, so a tip repeats
            // after every 10 seconds without confirming.
            tipsTimer += Time.deltaTime;
            if (tipsTimer > tipsTime)
            {
                ShowTips();
                tipsTimer = 0;
            }
        }

        /// <summary>
        /// 回答后的等待
        /// </summary>
        private void AnswerWaiting()
        {
            if (isAnswer)
            {
                answerTimer += Time.deltaTime;
                if (answerTimer > answerTime)
                {
                    // One second after answering, the result sound plays and control passes to the
                    // right or wrong wait stage.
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

                    answerTimer = 0;
                    isAnswer = false;
                }
            }
        }

        /// <summary>
        /// 正确后的等待
        /// </summary>
        private void CurrectWaiting()
        {
            if (isCurrectWaiting)
            {
                currectWaitingTimer += Time.deltaTime;
                if (currectWaitingTimer > currectWaitingTime)
                {
                    // In Pk mode, a right answer ends this panel through the Pk manager, and the
                    // method returns without advancing the question.
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        Resources.UnloadUnusedAssets();
                        return;
                    }

                    // HideSeason and HideCloth must run before the increment, because they index
                    // with the question that was just answered.
                    HideSeason();
                    HideCloth();
                    mSubjectCount++;
                    // After question 3 the count becomes 4 and the end stage starts. Otherwise,
                    // isStartGame makes Update show the next question on the next frame.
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
                        Resources.UnloadUnusedAssets();
                        return;
                    }
                    
                    // A wrong answer in normal mode replays the same question: input returns and
                    // the finger reappears on the pick the player had chosen.
                    isKeyControl = true;

                    ShowFingerAnim(userSelect);
                    errorWaitingTimer = 0;
                    isErrorWaiting = false;
                }
            }
        }

        /// <summary>
        /// 隐藏题目
        /// </summary>
        private void HideSeason()
        {
            subject_list[mSubjectCount - 1].GetComponent<Animator>().SetBool("isPlay", false);
        }

        /// <summary>
        /// 隐藏衣服
        /// </summary>
        private void HideCloth()
        {
            // Both pictures are hidden by zero-scaling their shared parent, which ShowCloth scales
            // back to one.
            cloth_list[mSubjectCount - 1][0].parent.localScale = Vector3.zero;
        }

        /// <summary>
        /// 显示题目
        /// </summary>
        private void ShowSeasonPic()
        {
            subject_list[mSubjectCount - 1].GetComponent<Animator>().SetBool("isPlay", true);
        }

        /// <summary>
        /// 显示衣服
        /// </summary>
        private void ShowCloth()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T5L3ShowSmallPic");
            cloth_list[mSubjectCount - 1][0].parent.localScale = Vector3.one;
            for (int i = 0; i < 2; i++)
            {
                // Plays the non-looping entrance animation on both options of the current
                // question.
                cloth_list[mSubjectCount - 1][i].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
            }
        }

        /// <summary>
        /// 显示答案提示
        /// </summary>
        private void ShowTips()
        {
            // isTips is inherited from the base panel and gates whether hints appear at all.
            if (!isTips)
            {
                return;
            }

            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            // The hint loops on the right picture until another SetAnimation on track 0 replaces
            // it, such as the success animation after a right answer.
            cloth_list[mSubjectCount - 1][currectSelect - 1].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", true);
        }

        /// <summary>
        /// 显示手指特效
        /// </summary>
        /// <param name="index"></param>
        private void ShowFingerAnim(int index)
        {
            for (int i = 0; i < fingers.Count; i++)
            {
                // Selections are 1-based while the list is 0-based, so selection 2 shows
                // fingers[1].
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

        private void EndWaiting()
        {
            if (isEndWaiting)
            {
                endWaitingTimer += Time.deltaTime;
                if (endWaitingTimer > endWaitingTime)
                {
                    // Hides the whole frame before handing the result to the inherited
                    // score-reporting method.
                    frame.localScale = Vector3.zero;
                    Debuger.Log("5-3结束");
                    GameOverSendScore();
                    endWaitingTimer = 0;
                    isEndWaiting = false;
                }
            }
        }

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
            // While paused, the finger is hidden and Update returns early, so no stage timer
            // advances.
            PauseFinger(GetPause());
            if (GetPause())
            {
                return;
            }
            
            // Acts as a one-shot trigger, cleared right after the question is shown.
            if (isStartGame)
            {
                ShowSubject(mSubjectCount);
                isStartGame = false;
            }
            
            // A flag set by one stage here is seen by later stages in the same frame; for example,
            // AnswerWaiting starts timing on the frame Enter is pressed.
            InSubjectWaiting();
            KeyControl();
            AnswerWaiting();
            CurrectWaiting();
            ErrorWaiting();
            EndWaiting();
            // timerCount is inherited and accumulates only unpaused play time.
            timerCount += Time.deltaTime;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Debuger.Log("destroy:5-3");
            // Removes the ReferenceCollector component, if present, as the panel is destroyed.
            ReferenceCollector rc = gameObject.GetComponent<ReferenceCollector>();
            if (null != rc)
            {
                Destroy(rc);
            }
        }
    }
}
