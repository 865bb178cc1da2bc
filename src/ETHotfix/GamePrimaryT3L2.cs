/*
 * Runs a three-round memory game on a conveyor: each round deals six distinct card faces into
 * conveyor slots, shows one target card, lets the player study the faces, flips them over, then
 * has the player pick the slot that held the target with the arrow keys and Enter. Update drives
 * everything as a chain of flag-and-timer stages. Each stage counts Time.deltaTime and, when its
 * time runs out, clears its own flag and sets the next one: showing, remembering, flipping, key
 * input, answer, answer effect, then correct or error wait, and finally end. IntroduceMgr.IsStart
 * starts each round. In Pk mode a single answer ends the game through PkQuestionMgr.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using Spine.Unity;

namespace ETHotfix
{
    public class GamePrimaryT3L2:GameBasePanel
    {
        //手指控制块
        public Transform fingerTrans;
        //当前
        int currectSelect = 1;

        SkeletonGraphic tripe_spine;
        Transform conveyor;
        SkeletonGraphic hand_left_spine;
        SkeletonGraphic hand_right_spine;
        public SkeletonGraphic bomb;
        Transform gameTrans;
        Transform subject_cards;
        Transform Fingers;

        //出题计时器
        private bool isShowingSubject;
        /// <summary>
        /// This stage lasts 1.5 s, the same as the conveyor tween in MoveSubject, so remembering
        /// starts once the conveyor has stopped.
        /// </summary>
        private float showingSubjectTimer = 0f;
        private float showingSubjectTime = 1.5f;
        //记题计时器
        bool isRememberingSubject;
        float rememberingSubjectTimer = 0f;
        float RememberingSubjectTime = 5f;
        //翻牌动画计时器
        bool isPlayCardRotateZToF;
        float playCardRotateZToFTimer = 0f;
        float playCardRotateZToFTime = 0.3f;
        /// <summary>
        /// Next slot to flip, 1-based; it runs from 2 up to 5 and is reset to 2 once all four inner
        /// cards are flipped.
        /// </summary>
        int playCardRotateZToFCount = 2;
        //键盘计时器
        bool isKeyControl;
        bool isCurrect;
        float tipsTimer = 0f;
        float tipsTime = 10f;
        bool isAnswer;
        float answerTimer = 0f;
        float answerTime = 3.5f;
        //回答效果任务计时器
        bool isAnswerEffectWaiting;
        float answerEffectWaitingWaitingTimer = 0f;
        float answerEffectWaitingWaitingTime = 1f;
        //答对计时器
        bool isCurrectWaiting;
        float currectWaitingTimer = 0f;
        float currectWaitingTime = 1.5f;
        //答错计时器
        bool isErrorWaiting;
        float errorWaitingTimer = 0f;
        float errorWaitingTime = 1.5f;
        //计数
        int mSubjectCount = 1;
        bool isEndWaiting;
        float endWaitingTimer = 0f;
        float endWaitingTime = 1.5f;

        List<Transform> fingers = new List<Transform>();
        /// <summary>
        /// Slot the finger points at, 1-based, kept in 2..5 by KeyControl.
        /// </summary>
        int userSelect = 1;

        List<Transform> subject_cards_list = new List<Transform>();
        /// <summary>
        /// Card face number (1..8) for each of the six slots of the current round.
        /// </summary>
        List<int> conveyor_cards_index_list = new List<int>();
        /// <summary>
        /// Indexed [round - 1][slot - 1]: three conveyor groups of six moving cards each.
        /// </summary>
        List<List<Transform>> conveyor_cards_list = new List<List<Transform>>();

        List<Transform> location_list = new List<Transform>();

        protected override void Start()
        {
            base.Start();
            var rc = transform.GetComponent<ReferenceCollector>();
            Fingers = rc.Get<GameObject>("Fingers").transform;
            gameTrans = rc.Get<GameObject>("Game").transform;
            subject_cards = rc.Get<GameObject>("subject_cards").transform;
            conveyor = rc.Get<GameObject>("conveyor").transform;

            tripe_spine = rc.Get<GameObject>("tripe_spine").GetComponent<SkeletonGraphic>();
            hand_left_spine = rc.Get<GameObject>("hand_left_spine").GetComponent<SkeletonGraphic>();
            hand_right_spine = rc.Get<GameObject>("hand_right_spine").GetComponent<SkeletonGraphic>();

            // The eight target cards are named card_1..card_8, so subject_cards_list[k] shows face
            // k + 1.
            for (int i = 0; i < 8; i++)
            {
                subject_cards_list.Add(subject_cards.Find(string.Concat("card_" + (i + 1))));
            }

            for (int i = 0; i < 3; i++)
            {
                List<Transform> cards = new List<Transform>();
                for (int j = 0; j < 6; j++)
                {
                    cards.Add(conveyor.Find(string.Concat("subject_" + (i + 1) + "/card_move_anim_" + (j + 1))));
                }
                conveyor_cards_list.Add(cards);
            }

            for (int i = 0; i < 3; i++)
            {
                location_list.Add(gameTrans.Find("conveyor_location_" + (i + 1)));
            }
            
            for (int i = 0; i < 6; i++)
            {
                fingers.Add(Fingers.Find("Finger_" + (i + 1)));
            }

            // When the bomb animation finishes, OnBombComplete hides the bomb again, so
            // PlayBombEffect only has to show and start it.
            bomb.AnimationState.Complete += OnBombComplete;

            // Both managers are set up with stage 3, level 2; IntroduceMgr later sets IsStart,
            // which Update turns into the first ShowSubject call.
            Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, rc, 3, 2);
            SingletonMono<IntroduceMgr>.Instance.Init(3, 2);
            Singleton<StartTitleMgr>.Instance.PlayTitleAnim();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
        }
        void OnBombComplete(Spine.TrackEntry trackEntry)
        {
            // Clearing the tracks and scaling to zero leaves the bomb invisible until the next
            // correct answer.
            bomb.AnimationState.ClearTracks();
            bomb.transform.localScale = Vector3.zero;
        }
        /// <summary>
        /// Deals a round. It draws six faces without replacement from 1..8 by removing each pick
        /// from cardIndexs, then picks the target slot with Random.Range(2, 6), whose upper bound
        /// is exclusive and so gives 2..5. For example, with a draw of [3,7,1,5,8,2] and
        /// currectSelect = 4, target card 5 is shown and slot 4 holds face 5.
        /// </summary>
        void SetSubject()
        {
            conveyor_cards_index_list.Clear();
            List<int> cardIndexs = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8 };
            for (int i = 0; i < 6; i++)
            {
                int index = Random.Range(0, cardIndexs.Count);
                conveyor_cards_index_list.Add(cardIndexs[index]);
                cardIndexs.RemoveAt(index);
            }
            currectSelect = Random.Range(2, 6);
            SetSubjectCardUI(conveyor_cards_index_list[currectSelect - 1]);
            SetCardUI(mSubjectCount);
        }
        /// <summary>
        /// For every slot of the given round, only the child spine whose number matches the dealt
        /// face stays visible. Slots 1 and 6 get all eight faces hidden, so they stay blank.
        /// </summary>
        void SetCardUI(int subjectCount)
        {
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 8; j++)
                {
                    if (conveyor_cards_index_list[i] == j + 1)
                    {
                        conveyor_cards_list[subjectCount - 1][i].Find("card_rotate_anim/zhengmian/kapai" + (j + 1) + "_spine").localScale = Vector3.one;
                    }
                    else
                    {
                        conveyor_cards_list[subjectCount - 1][i].Find("card_rotate_anim/zhengmian/kapai" + (j + 1) + "_spine").localScale = Vector3.zero;
                    }
                    // This runs after the match test, so it overrides any face set visible for the
                    // two end slots.
                    if (i == 0 || i == 5)
                    {
                        conveyor_cards_list[subjectCount - 1][i].Find("card_rotate_anim/zhengmian/kapai" + (j + 1) + "_spine").localScale = Vector3.zero;
                    }
                }
            }
        }

        /// <summary>
        /// Shows only target card index and hides the other seven; an index outside 1..8 hides all
        /// of them.
        /// </summary>
        void SetSubjectCardUI(int index)
        {
            for (int i = 0; i < 8; i++)
            {
                if (index == i + 1)
                {
                    subject_cards_list[i].localScale = Vector3.one;
                }
                else
                {
                    subject_cards_list[i].localScale = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// 显示题目
        /// </summary>
        void ShowSubject(int index)
        {
            // Starts round index. It makes all three conveyor groups visible, resets the pointer
            // to slot 2, deals the faces, puts both claws to idle, moves the conveyor and starts
            // the showing stage.
            Debuger.Log("第" + index + "题");
            SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Conveyor", false, 1f);
            for (int i = 0; i < 3; i++)
            {
                conveyor.Find("subject_" + (i + 1)).localScale = Vector3.one;
            }
            // Reset before dealing so the finger starts on the leftmost selectable slot.
            userSelect = 2;
            SetSubject();
            PlayClawAnim(0);
            MoveSubject(index);
            isShowingSubject = true;
        }
        /// <summary>
        /// 出题中计时器
        /// </summary>
        void ShowingSubejctWaiting()
        {
            if (isShowingSubject)
            {
                showingSubjectTimer += Time.deltaTime;
                if (showingSubjectTimer > showingSubjectTime)
                {
                    isRememberingSubject = true;
                    showingSubjectTimer = 0f;
                    isShowingSubject = false;
                }
            }
        }
        /// <summary>
        /// 记题计时器
        /// </summary>
        void RememberSubejctWaiting()
        {
            // Gives the player 5 s to memorise the faces before they are flipped.
            if (isRememberingSubject)
            {
                rememberingSubjectTimer += Time.deltaTime;
                if (rememberingSubjectTimer > RememberingSubjectTime)
                {
                    isPlayCardRotateZToF = true;
                    rememberingSubjectTimer = 0f;
                    isRememberingSubject = false;
                }
            }
        }
        /// <summary>
        /// Flips the inner cards one by one, every 0.3 s, in the order 2, 3, 4, 5. The count check
        /// comes before the timer step. So after slot 5 flips (count 6), the next frame at once
        /// unlocks input, shows the finger, plays "kai" on the tripe spine, and resets the count
        /// for the next round.
        /// </summary>
        void PlayCardRotateZToF()
        {
            if (isPlayCardRotateZToF)
            {
                if (playCardRotateZToFCount > 5)
                {
                    isKeyControl = true;
                    ShowFingerAnim(userSelect);
                    tripe_spine.AnimationState.SetAnimation(0, "kai", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Door", false, 1f);
                    playCardRotateZToFCount = 2;
                    isPlayCardRotateZToF = false;
                    return;
                }
                playCardRotateZToFTimer += Time.deltaTime;
                if (playCardRotateZToFTimer > playCardRotateZToFTime)
                {
                    // Setting isPlay true on the card_rotate_anim child flips the card away from
                    // its face; PlayCardRotateFToZ sets it false to show the face again.
                    conveyor_cards_list[mSubjectCount-1][playCardRotateZToFCount-1].Find("card_rotate_anim").GetComponent<Animator>().SetBool("isPlay", true);
                    playCardRotateZToFCount++;
                    playCardRotateZToFTimer = 0f;
                }
            }
        }
        /// <summary>
        /// Handles input only while isKeyControl is set. Left and right move the pointer and stop
        /// at 2 and 5. Enter locks input, settles the result, and starts the claw and card
        /// animations that AnswerWaiting then times.
        /// </summary>
        void KeyControl()
        {
            if (!isKeyControl)
            {
                return;
            }
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelect--;
                if (userSelect < 2)
                {
                    userSelect = 2;
                }
                ShowFingerAnim(userSelect);
            }
            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelect++;
                if (userSelect > 5)
                {
                    userSelect = 5;
                }
                ShowFingerAnim(userSelect);
            }
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                SingletonMono<SoundMgr>.Instance.PlayClip("T3L1Robot", false, 1f);
                // currectCount and errorCount are inherited counters, and a wrong try on the same
                // round adds to errorCount again.
                if (userSelect == currectSelect)
                {
					isCurrect = true;
					++currectCount;
				}
                else
                {
					isCurrect = false;
					++errorCount;
				}
                // Index 0 matches no finger, so all fingers hide and every card goes back to scale
                // 1.
                ShowFingerAnim(0);
                PlayClawAnim(userSelect);
                PlayCardAnimMove(userSelect, "move");
                isAnswer = true;
                tipsTimer = 0f;
                isKeyControl = false;
            }
            tipsTimer += Time.deltaTime;
            if (tipsTimer > tipsTime)
            {
                tipsTimer = 0f;
            }
        }
        /// <summary>
        /// 答案计时器
        /// </summary>
        void AnswerWaiting()
        {
            // After 3.5 s, enough for the claw and slide animations, this plays the result sound,
            // fires the bomb on a correct pick, and turns the chosen card face up.
            if (isAnswer)
            {
                answerTimer += Time.deltaTime;
                if (answerTimer > answerTime)
                {
                    if (isCurrect)
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                        PlayBombEffect();
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlayEffectError();
                    }
                    PlayCardRotateFToZ();
                    isAnswerEffectWaiting = true;
                    answerTimer = 0f;
                    isAnswer = false;
                }
            }
        }

        /// <summary>
        /// After a further 1 s, a correct pick hides the chosen card, resets the claws and plays
        /// "guan" to close the door. A wrong pick slides the card back, flips it face down again,
        /// and resets the claws.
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
                        // Only this round's chosen card is hidden; the group is replaced when the
                        // next round uses the next index.
                        conveyor_cards_list[mSubjectCount - 1][userSelect - 1].GetComponent<Transform>().localScale = Vector3.zero;
                        tripe_spine.AnimationState.ClearTracks();
                        tripe_spine.AnimationState.SetAnimation(0, "guan", false);
                        isCurrectWaiting = true;
                    }
                    else
                    {
                        SingletonMono<SoundMgr>.Instance.PlaySoundError();
                        PlayCardAnimMove(userSelect, "back");
                        PlayCardRoteClose();
                        PlayClawAnim(0);
                        isErrorWaiting = true;
                    }
                    answerEffectWaitingWaitingTimer = 0f;
                    isAnswerEffectWaiting = false;
                }
            }
        }
        /// <summary>
        /// Ends the round after 1.5 s. In Pk mode it reports a win and returns before clearing its
        /// flag. Otherwise it moves to the next round through IntroduceMgr.IsStart, or, after round
        /// 3, starts the end stage.
        /// </summary>
        void CurrectWaiting()
        {
            if (isCurrectWaiting)
            {
                currectWaitingTimer += Time.deltaTime;
                if (currectWaitingTimer > currectWaitingTime)
                {
                    if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        return;
                    }
                    mSubjectCount++;
                    if (mSubjectCount > 3)
                    {
                        isEndWaiting = true;
                    }
                    else
                    {
                        // Update sees this flag on a later frame and calls ShowSubject with the
                        // new round number, so the conveyor moves to the next location.
                        SingletonMono<IntroduceMgr>.Instance.IsStart = true;
                    }
                    currectWaitingTimer = 0f;
                    isCurrectWaiting = false;
                }
            }
        }

        /// <summary>
        /// After a wrong answer it waits 1.5 s. In Pk mode it reports a loss; otherwise it reopens
        /// input on the same round with the same target and pointer, so the player tries again.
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
                        return;
                    }
                    isKeyControl = true;
                    ShowFingerAnim(userSelect);
                    errorWaitingTimer = 0f;
                    isErrorWaiting = false;
                }
            }
        }
        /// <summary>
        /// 移动题目
        /// </summary>
        void MoveSubject(int index)
        {
            // Slides the whole conveyor to the round's location x over 1.5 s, bringing that
            // round's card group into view.
            conveyor.DOLocalMoveX(location_list[index - 1].localPosition.x, 1.5f);
        }
        /// <summary>
        /// 显示提示
        /// </summary>
        void ShowTips(int currectIndex)
        {

        }
        /// <summary>
        /// 播放机械手臂动画
        /// </summary>
        void PlayClawAnim(int index)
        {
            // Index 0 idles both arms in a loop. Slots 1–3 play a one-shot grab on the right arm
            // and slots 4–6 on the left arm; other values change nothing.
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
                hand_right_spine.AnimationState.SetAnimation(0, "zhua3", false);
            }
            else if (index == 4)
            {
                hand_left_spine.AnimationState.SetAnimation(0, "zhua4", false);
            }
            else if (index == 5)
            {
                hand_left_spine.AnimationState.SetAnimation(0, "zhua5", false);
            }
            else if (index == 6)
            {
                hand_left_spine.AnimationState.SetAnimation(0, "zhua6", false);
            }
        }
        /// <summary>
        /// 播放卡牌下滑
        /// </summary>
        void PlayCardAnimMove(int index, string moveName = "move")
        {
            // Drives the card's own Animator, not its card_rotate_anim child: "move" slides the
            // card down and "back" returns it. Any other name does nothing.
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
        /// 显示选择卡片
        /// </summary>
        void SelectCard(int index, float scale)
        {
            // Scales the whole card of the current round; ShowFingerAnim uses 1.1 to mark the
            // pointed card and 1 for the rest.
            conveyor_cards_list[mSubjectCount - 1][index - 1].localScale = scale * Vector3.one;
        }
        /// <summary>
        /// 翻牌播放正面卡牌回答
        /// </summary>
        void PlayCardRotateFToZ()
        {
            conveyor_cards_list[mSubjectCount - 1][userSelect - 1].Find("card_rotate_anim").GetComponent<Animator>().SetBool("isPlay", false);
        }
        /// <summary>
        /// 播放卡片正面翻回反面
        /// </summary>
        void PlayCardRoteClose()
        {
            conveyor_cards_list[mSubjectCount - 1][userSelect - 1].Find("card_rotate_anim").GetComponent<Animator>().SetBool("isPlay", true);
        }
        /// <summary>
        /// 播放炸弹
        /// </summary>
        void PlayBombEffect()
        {
            bomb.transform.localScale = Vector3.one;
            bomb.AnimationState.SetAnimation(0, "animation", false);
        }
        /// <summary>
        /// 显示手指动画
        /// </summary>
        void ShowFingerAnim(int index)
        {
            // Walks all six fingers: the one at index - 1 is shown, animated and its card
            // enlarged; every other finger is hidden and its card reset. Passing 0 clears them
            // all.
            for (int i = 0; i < fingers.Count; i++)
            {
                if (i == index - 1)
                {
                    fingers[i].localScale = Vector3.one;
                    fingers[i].GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    SelectCard(index, 1.1f);
                }
                else
                {
                    fingers[i].localScale = Vector3.zero;
                    fingers[i].GetComponentInChildren<Animator>().SetBool("isPlay", false);
                    SelectCard(i + 1, 1);
                }
            }
        }

        void EndWaiting()
        {
            // Waits 1.5 s after the last round, then sends the score once and clears its flag.
            if (isEndWaiting)
            {
                endWaitingTimer += Time.deltaTime;
                if (endWaitingTimer > endWaitingTime)
                {
                    Debuger.Log("3-2结束");
                    GameOverSendScore();
                    endWaitingTimer = 0f;
                    isEndWaiting = false;
                }
            }
        }

        void PauseFinger(bool isPause)
        {
            if (isPause)
            {
                // The finger block is hidden while the game is paused and shown again otherwise.
                fingerTrans.localScale = Vector3.zero;
            }
            else
            {
                fingerTrans.localScale = Vector3.one;
            }
        }
        void Update()
        {
            // This runs before the pause return, so the finger hides on the first paused frame.
            PauseFinger(GetPause());

            if (GetPause())
            {
                return;
            }
            Singleton<StartTitleMgr>.Instance.ShowStartTitleUpdate();
            SingletonMono<IntroduceMgr>.Instance.IntroduceUpdate();
            if (SingletonMono<IntroduceMgr>.Instance.IsStart)
            {
                // IsStart is cleared right after, so each round is dealt once even though Update
                // runs every frame.
                ShowSubject(mSubjectCount);
                SingletonMono<IntroduceMgr>.Instance.IsStart = false;
            }
            // Stages are checked in pipeline order, so one stage may hand off to the next within a
            // single frame.
            ShowingSubejctWaiting();
            RememberSubejctWaiting();
            PlayCardRotateZToF();
            KeyControl();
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
            Debuger.Log("destroy:3-2");
            // The ReferenceCollector on this object is removed along with the panel.
            var rc = gameObject.GetComponent<ReferenceCollector>();
            if (null!=rc)
            {
                Destroy(rc);
            }
        }
    }
}
