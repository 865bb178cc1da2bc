/*
 * Runs a three-round card-matching game entirely from Update. Each round, a plane animation plays
 * for one card number and three cards flip in. The player then moves a pointer finger with the
 * arrow keys and presses Enter on the slot whose card matches the plane. Progress is a chain of
 * boolean flags with matching timers: each waiting method counts only while its flag is set, then
 * arms the next stage and clears itself. A right answer moves to the next round through
 * IntroduceMgr.IsStart, and a wrong one reopens input on the same round; in Pk mode either result
 * goes to PkQuestionMgr instead.
 */
using DG.Tweening;
using Spine.Unity;
using UnityEngine;

namespace ETHotfix
{
    public class GamePrimaryT6L4 : GameBasePanel
    {
        /// <summary>
        /// Round number, starting at 1. CurrectSoundWaiting raises it after each right answer, and
        /// a value above 3 ends the game instead of starting another round.
        /// </summary>
        private int mSubjectCount   = 1;

        /// <summary>
        /// Slot the finger points at, 1 to 3 (the arrow keys clamp it). It is reset to 1 when a
        /// round starts and compared with currectSelect on Enter.
        /// </summary>
        private int userSelect      = 1;
        /// <summary>
        /// The 1-based slot that holds the right card, drawn in SetSubject.
        /// </summary>
        private int currectSelect;
        /// <summary>
        /// Card number, 1 to 9, shown in the right slot; PlayPlane also uses it to pick the plane
        /// animation.
        /// </summary>
        private int currectCardIndex = 1;

        private SkeletonGraphic plane_spine;
        private SkeletonGraphic error_spine;

        private Transform cardBoard;

        private Transform gameTrans;
        private Transform Fingers;

        /// <summary>
        /// Card number shown in each of the three slots, in slot order.
        /// </summary>
        private System.Collections.Generic.List<int>       card_list   = new System.Collections.Generic.List<int>();
        
        /// <summary>
        /// Card faces per slot, indexed as cards[slot][card number - 1]: three slots of nine faces
        /// each, of which SetCardUI leaves one visible.
        /// </summary>
        private System.Collections.Generic.List<System.Collections.Generic.List<Transform>>  cards =
            new System.Collections.Generic.List<System.Collections.Generic.List<Transform>>();

        /// <summary>
        /// Animated holder of each slot. Its parent carries the DOTweenAnimation components that
        /// slide the slot in and out.
        /// </summary>
        private System.Collections.Generic.List<Transform> cards_anims =
            new System.Collections.Generic.List<Transform>();

        /// <summary>
        /// Pointer finger above each slot, at index slot - 1.
        /// </summary>
        private System.Collections.Generic.List<Transform> fingers = new System.Collections.Generic.List<Transform>();
        
        /// <summary>
        /// Each flag, timer and time triple below is one timed stage. The flag arms it, the timer
        /// adds Time.deltaTime while it is armed, and once the timer passes the time the stage
        /// acts, zeroes its timer and clears its flag.
        /// </summary>
        private bool isPlaneAppearWaiting;
        private float planeAppearWaitingTimer;
        private float planeAppearWaitingTime = 5.2f;

        private bool isShowCardWaiting;
        private float showCardWaitingTimer;
        private float showCardWaitingTime = 1f;
        
        private bool isShowSubjectSoundWaiting;
        private float showSubjectSoundWaitingTimer;
        private float showSubjectSoundWaitingTime = 1.2f;

        /// <summary>
        /// True only while the player may move the finger and confirm. Enter clears it until the
        /// error path or the next round sets it again.
        /// </summary>
        private bool isKeyControl;

        private bool isCurrect;
        
        
        /// <summary>
        /// Update hides this finger (scale zero) while the game is paused and shows it otherwise,
        /// so it must be assigned before the first Update.
        /// </summary>
        public  Transform fingerTrans;
        
        
        /// <summary>
        /// Idle time during input. Every 10 s without Enter, a hint plays on the right card.
        /// </summary>
        private float tipsTimer;
        private float tipsTime = 10f;

        
        
        private bool isCurrectEffectWaiting;
        private float currectEffectWaitingTimer;
        private float currectEffectWaitingTime = 1f;
        
        private bool isCurrectSoundWaiting;
        private float currectSoundWaitingTimer;
        private float currectSoundWaitingTime = 1f;


        private bool isErrorEffectWaiting;
        private float errorEffectWaitingTimer;
        private float errorEffectWaitingTime = 1f;
        
        private bool isErrorWaiting;
        private float errorWaitingTimer;
        private float errorWaitingTime = 1.5f;
        
        private bool isEndWaiting;
        private float endWaitingTimer;
        private float endWaitingTime = 1.5f;
        
        /// <summary>
        /// Looks up scene objects by path under the ReferenceCollector entries "Game" and
        /// "Fingers". If a path is missing, Find returns null and the next member access throws, so
        /// the hierarchy must match these names.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            
            ReferenceCollector rc = transform.GetComponent<ReferenceCollector>();

            gameTrans = rc.Get<GameObject>("Game").transform;
            Fingers   = rc.Get<GameObject>("Fingers").transform;
            
            plane_spine   = gameTrans.Find("plane_spine").GetComponent<SkeletonGraphic>();
            error_spine   = gameTrans.Find("error_spine").GetComponent<SkeletonGraphic>();

            // Builds cards as 3 slots × 9 faces. For example, slot 2, face 5 comes from
            // cardBoard/card_dotween_2/card_anim_2/zhengmian/card_5.
            for (int i = 0; i < 3; i++)
            {
                System.Collections.Generic.List<Transform> list = new System.Collections.Generic.List<Transform>();
                for (int j = 0; j < 9; j++)
                {
                    list.Add(gameTrans.Find("cardBoard/card_dotween_" +
                        (i + 1) + "/" + "card_anim_" +
                        (i + 1) + "/" + "zhengmian/" +
                        "card_" + (j + 1)).transform);
                }
                cards.Add(list);
            }

            for (int i = 0; i < 3; i++)
            {
                cards_anims.Add(gameTrans.Find("cardBoard/card_dotween_" +
                    (i + 1) + "/card_anim_" + (i + 1)).transform);
            }
            
            cardBoard = gameTrans.Find("cardBoard").transform;

            for (int i = 0; i < 3; i++)
            {
                fingers.Add(Fingers.Find("Finger_" + (i + 1)).transform);
            }
            
            
            // Registers the game as stage Primary, unit 6, level 4 with the title and intro
            // managers, then starts the title animation and music. IntroduceMgr later sets
            // IsStart, which Update uses to start the first round.
            Singleton<StartTitleMgr>.Instance.Init(StageTypeEnum.Primary, rc, 6, 4);
            SingletonMono<IntroduceMgr>.Instance.Init(6, 4);
                
            Singleton<StartTitleMgr>.Instance.PlayTitleAnim();
            SingletonMono<SoundMgr>.Instance.PlayGameBGM();
        }

        /// <summary>
        /// Deals a round. Round 1 uses cards 1-3, round 2 cards 4-6 and round 3 cards 7-9, with
        /// other values falling back to 1-3; the cards are shuffled into the three slots.
        /// Random.Range with int bounds excludes the upper bound, so currectSelect is 1, 2 or 3.
        /// Example: card_list {5, 4, 6} with currectSelect 2 gives currectCardIndex 4.
        /// </summary>
        private void SetSubject(int index)
        {
            card_list.Clear();
            System.Collections.Generic.List<int> cardsModel = null;
            switch (index)
            {
                case 1:
                    cardsModel = new System.Collections.Generic.List<int>() {1, 2, 3};
                    break;
                case 2:
                    cardsModel = new System.Collections.Generic.List<int>() {4, 5, 6};
                    break;
                case 3:
                    cardsModel = new System.Collections.Generic.List<int>() {7, 8, 9};
                    break;
                default:
                    cardsModel = new System.Collections.Generic.List<int>() {1, 2, 3};
                    break;
            }

            // Each pass removes the drawn card, so the model shrinks 3, 2, 1 and no card appears
            // in two slots.
            for (int i = 0; i < 3; i++)
            {
                var randomTemp = Random.Range(0, cardsModel.Count);
                card_list.Add(cardsModel[randomTemp]);
                cardsModel.RemoveAt(randomTemp);
            }
            currectSelect = Random.Range(1, 4);
            currectCardIndex = card_list[currectSelect - 1];
        }
        
        /// <summary>
        /// Starts a round: clamps the round number to 1..3, puts the finger back on slot 1, deals
        /// and lays out the cards, plays the plane for the right card and arms the first timed
        /// stage.
        /// </summary>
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
            Debuger.Log("第" + index + "题");
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L4Fire", true, 1f);
            
            userSelect = 1;
            
            SetSubject(index);
            SetCardUI();
            
            // The plane shows the card the player must find. PlayPlane also starts the helicopter
            // clip that ShowCardUI later stops.
            PlayPlane(currectCardIndex);
            
            isPlaneAppearWaiting = true;
        }

        /// <summary>
        /// First stage: 5.2 s after the plane starts, the card board appears and the card-flip
        /// stage is armed.
        /// </summary>
        private void PlaneAppearWaiting()
        {
            if (isPlaneAppearWaiting)
            {
                planeAppearWaitingTimer += Time.deltaTime;
                if (planeAppearWaitingTimer > planeAppearWaitingTime)
                {
                    ShowCardUI();
                    isShowCardWaiting = true;
                    planeAppearWaitingTimer = 0;
                    isPlaneAppearWaiting = false;
                }
            }
        }
        
        /// <summary>
        /// Second stage: 1 s later the cards turn face up and the input stage is armed.
        /// </summary>
        private void ShowCardWaiting()
        {
            if (isShowCardWaiting)
            {
                showCardWaitingTimer += Time.deltaTime;
                if (showCardWaitingTimer > showCardWaitingTime)
                {
                    PlayCardRotateFtZ();
                    isShowSubjectSoundWaiting = true;
                    showCardWaitingTimer = 0;
                    isShowCardWaiting = false;
                }
            }
        }
        
        /// <summary>
        /// Third stage: 1.2 s later input is enabled and the finger appears over the current slot.
        /// </summary>
        private void ShowSubjectSoundWaiting()
        {
            if (isShowSubjectSoundWaiting)
            {
                showSubjectSoundWaitingTimer += Time.deltaTime;
                if (showSubjectSoundWaitingTimer > showSubjectSoundWaitingTime)
                {
                    isKeyControl = true;
                    ShowFingerAnim(userSelect);
                    showSubjectSoundWaitingTimer = 0;
                    isShowSubjectSoundWaiting = false;
                }
            }
        }
        
        
        /// <summary>
        /// Reads input only while isKeyControl is set. The arrows move the finger one slot, clamped
        /// to 1..3, and Enter judges the choice. A right pick plays the burst and arms the correct
        /// chain; a wrong pick marks the chosen card and arms the error chain. Either way the
        /// fingers hide and input stops.
        /// </summary>
        private void KeyControl()
        {
            if (!isKeyControl)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectSelect();
                userSelect--;
                // At slot 1 a left press still plays the select sound, but the finger stays put.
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
                if (userSelect == currectSelect)
                {
                    isCurrect = true;
                    SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                    PlayCurrectEffect();
                    isCurrectEffectWaiting = true;
                    currectCount++;
                }
                else
                {
                    isCurrect = false;
                    SingletonMono<SoundMgr>.Instance.PlayEffectError();
                    PlayErrorEffect();
                    isErrorEffectWaiting = true;
                    errorCount++;
                }
                // Index 0 matches no finger, so every finger is hidden.
                ShowFingerAnim(0);
                tipsTimer = 0;
                isKeyControl = false;
            }
            // Reached only while input is on. After 10 s without Enter, ShowTips runs and the
            // count restarts.
            tipsTimer += Time.deltaTime;
            if (tipsTimer > tipsTime)
            {
                ShowTips();
                tipsTimer = 0;
            }
        }

        /// <summary>
        /// Correct chain, step one: 1 s after the burst, plays the praise and exit sounds and
        /// slides the card holders back out by reversing their tweens.
        /// </summary>
        private void CurrectEffectWaiting()
        {
            if (isCurrectEffectWaiting)
            {
                currectEffectWaitingTimer += Time.deltaTime;
                if (currectEffectWaitingTimer > currectEffectWaitingTime)
                {
                    SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
                    SingletonMono<SoundMgr>.Instance.PlayClip("T6L4Out", false, 1f);
                    PlayCardBackward();
                    isCurrectSoundWaiting = true;
                    currectEffectWaitingTimer = 0;
                    isCurrectEffectWaiting = false;
                }
            }
        }
        /// <summary>
        /// Correct chain, step two: 1 s later it either reports a win in Pk mode or hides the
        /// board, turns the cards back and advances the round. Past round 3 it arms the end wait;
        /// otherwise it sets IntroduceMgr.IsStart so the next Update calls ShowSubject.
        /// </summary>
        private void CurrectSoundWaiting()
        {
            if (isCurrectSoundWaiting)
            {
                currectSoundWaitingTimer += Time.deltaTime;
                if (currectSoundWaitingTimer > currectSoundWaitingTime)
                {
                    if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                        return;
                    }
                    
                    // Scale zero hides the board until ShowCardUI sets it back to one in the next
                    // round.
                    cardBoard.transform.localScale = Vector3.zero;
                    PlayCardRotateZtF();
                    mSubjectCount++;
                    if (mSubjectCount > 3)
                    {
                        isEndWaiting = true;
                    }
                    else
                    {
                        SingletonMono<IntroduceMgr>.Instance.IsStart = true;
                    }

                    currectSoundWaitingTimer = 0;
                    isCurrectSoundWaiting = false;
                }
            }
        }
        
        /// <summary>
        /// Error chain, step one: 1 s after the error marks appear, plays the error sound and arms
        /// step two.
        /// </summary>
        private void ErrorEffectWaiting()
        {
            if (isErrorEffectWaiting)
            {
                errorEffectWaitingTimer += Time.deltaTime;
                if (errorEffectWaitingTimer > errorEffectWaitingTime)
                {
                    SingletonMono<SoundMgr>.Instance.PlaySoundError();
                    isErrorWaiting = true;
                    errorEffectWaitingTimer = 0;
                    isErrorEffectWaiting = false;
                }
            }
        }
        
        /// <summary>
        /// Error chain, step two: 1.5 s later it either reports a loss in Pk mode or hides the
        /// error_spine overlay and gives input back. The finger returns to the slot the player last
        /// chose, so the same round is tried again.
        /// </summary>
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
                    
                    isKeyControl = true;
                    
                    HideErrorEffect();
                    ShowFingerAnim(userSelect);
                    errorWaitingTimer = 0;
                    isErrorWaiting = false;
                }
            }
        }

        /// <summary>
        /// Plays the burst on the slot holding the right card. It only runs after Enter matched, so
        /// that slot is also the chosen one.
        /// </summary>
        private void PlayCurrectEffect()
        {
            cards_anims[currectSelect - 1].Find("bomb_spine").
                GetComponent<SkeletonGraphic>().AnimationState.
                SetAnimation(0, "baozha", false);
        }

        /// <summary>
        /// Sets isPlay false on every slot animator, the reverse of PlayCardRotateFtZ.
        /// </summary>
        private void PlayCardRotateZtF()
        {
            for (int i = 0; i < cards_anims.Count; i++)
            {
                cards_anims[i].GetComponent<Animator>().SetBool("isPlay", false);
            }
        }

        /// <summary>
        /// Plays the DOTween animations on each holder's parent backwards, undoing ShowCardUI.
        /// </summary>
        private void PlayCardBackward()
        {
            for (int i = 0; i < cards_anims.Count; i++)
            {
                var tweens = cards_anims[i].parent.GetComponents<DOTweenAnimation>();
                foreach (var temp in tweens)
                {
                    temp.DOPlayBackwards();
                }
            }
        }
        
        /// <summary>
        /// Hint: plays an animation on the visible face of the right slot. Because currectCardIndex
        /// equals card_list[currectSelect - 1], the index pair points at that face. Nothing happens
        /// when isTips is false.
        /// </summary>
        private void ShowTips()
        {
            if (!isTips)
            {
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            cards[currectSelect - 1][currectCardIndex - 1].
                GetComponent<SkeletonGraphic>().AnimationState.
                SetAnimation(0, "daantixing", false);
        }

        /// <summary>
        /// Marks the visible face of the chosen slot and shows error_spine at 1.4× scale;
        /// HideErrorEffect scales it back to zero.
        /// </summary>
        private void PlayErrorEffect()
        {
            cards[userSelect - 1][card_list[userSelect - 1] - 1].
                GetComponent<SkeletonGraphic>().AnimationState.
                SetAnimation(0, "huidacuowu", false);
            error_spine.transform.localScale = Vector3.one * 1.4f;
            error_spine.AnimationState.SetAnimation(0, "animation", false);
        }

        private void HideErrorEffect()
        {
            error_spine.transform.localScale = Vector3.zero;
            error_spine.AnimationState.ClearTracks();
        }

        /// <summary>
        /// Plays the in clip and sets isPlay on every slot animator to turn the cards.
        /// </summary>
        private void PlayCardRotateFtZ()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L4In",false, 1f);
            for (int i = 0; i < cards_anims.Count; i++)
            {
                cards_anims[i].GetComponent<Animator>().SetBool("isPlay", true);
            }
        }
        
        /// <summary>
        /// Shows and animates the finger over the 1-based slot index and hides the others. A value
        /// of 0, or any value outside 1..3, hides them all.
        /// </summary>
        private void ShowFingerAnim(int index)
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
        /// Stops the helicopter clip started by PlayPlane, makes the board visible and plays each
        /// holder's tweens forward.
        /// </summary>
        private void ShowCardUI()
        {
            SingletonMono<SoundMgr>.Instance.StopClip("T6L4Helicopter");
            cardBoard.transform.localScale = Vector3.one;
            for (int i = 0; i < cards_anims.Count; i++)
            {
                var tweens = cards_anims[i].parent.GetComponents<DOTweenAnimation>();
                foreach (var temp in tweens)
                {
                    temp.DOPlayForward();
                }
            }
        }

        /// <summary>
        /// Keeps one face per slot at scale one, the face for that slot's card number, and scales
        /// the other eight to zero. Example: card_list[0] = 5 keeps cards[0][4] and hides
        /// cards[0][0..3] and cards[0][5..8].
        /// </summary>
        private void SetCardUI()
        {
            for (int i = 0; i < cards.Count; i++)
            {
                for (int j = 0; j < cards[i].Count; j++)
                {
                    if (j == card_list[i] - 1)
                    {
                        cards[i][card_list[i] - 1].localScale = Vector3.one;
                    }
                    else
                    {
                        cards[i][j].localScale = Vector3.zero;
                    }
                }
            }
        }

        /// <summary>
        /// Maps card numbers 1..9 to plane animations, three names per card group; any other value
        /// uses the first name.
        /// </summary>
        private void PlayPlane(int index)
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L4Helicopter", true, 1f);
            string animName = null;
            switch (index)
            {
                case 1:
                    animName = "lao1";
                    break;
                case 2:
                    animName = "lao2";
                    break;
                case 3:
                    animName = "lao3";
                    break;
                case 4:
                    animName = "nanqing1";
                    break;
                case 5:
                    animName = "nanqing2";
                    break;
                case 6:
                    animName = "nanqing3";
                    break;
                case 7:
                    animName = "zhongnv1";
                    break;
                case 8:
                    animName = "zhongnv2";
                    break;
                case 9:
                    animName = "zhongnv3";
                    break;
                default:
                    animName = "lao1";
                    break;
            }
            plane_spine.AnimationState.SetAnimation(0, animName, false);
        }

        /// <summary>
        /// After the third round, waits 1.5 s and sends the score once.
        /// </summary>
        private void EndWaiting()
        {
            if (isEndWaiting)
            {
                endWaitingTimer += Time.deltaTime;
                if (endWaitingTimer > endWaitingTime)
                {
                    Debuger.Log("6-4结束");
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
        
        /// <summary>
        /// Per-frame driver. While paused it only hides fingerTrans and returns, so every stage
        /// timer, the title and intro updates and timerCount all freeze. Otherwise it starts a
        /// round when IntroduceMgr raises IsStart, clearing the flag so ShowSubject runs once. It
        /// then ticks each stage in chain order, so a stage armed earlier in the same frame already
        /// gets that frame's deltaTime.
        /// </summary>
        private void Update()
        {
            PauseFinger(GetPause());
            if (GetPause())
            {
                return;
            }
            Singleton<StartTitleMgr>.Instance.ShowStartTitleUpdate();
            SingletonMono<IntroduceMgr>.Instance.IntroduceUpdate();
            if (SingletonMono<IntroduceMgr>.Instance.IsStart)
            {
                ShowSubject(mSubjectCount);
                SingletonMono<IntroduceMgr>.Instance.IsStart = false;
            }
            
            PlaneAppearWaiting();
            ShowCardWaiting();
            ShowSubjectSoundWaiting();
            
            KeyControl();
            
            CurrectEffectWaiting();
            CurrectSoundWaiting();
            
            ErrorEffectWaiting();
            ErrorWaiting();
            
            EndWaiting();
            
            timerCount += Time.deltaTime;
        }

        /// <summary>
        /// Removes the ReferenceCollector on teardown, after the base cleanup.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            Debuger.Log("destroy:6-4");
            
            var rc = gameObject.GetComponent<ReferenceCollector>();
            if (null != rc)
            {
                Destroy(rc);
            }
        }
    }
}
