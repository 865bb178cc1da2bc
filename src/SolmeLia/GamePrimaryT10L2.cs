/*
 * Runs a three-round "which animal is hiding" game. Each round shows four animal pictures in
 * shuffled slots, and one name, finalAnswer, is drawn at random and made to peek in and out of the
 * choice panel. StartGame plays the curtain tweens and then GameCoroutine, which starts RepeatGame
 * for the current gameIndex; RepeatGame resets the panels, wires the button handlers and loops the
 * peek animation. OnBtnCicked judges each click: a match queues the reveal, advances gameIndex and
 * either starts the next round or sends the score, while a miss locks input until the cross
 * animation ends. Coroutines coordinate through the shared fields gameIndex, finalAnswer,
 * answerRIght and repeatAnim.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;
using UnityEngine.UI;
using ETHotfix;
using System.Collections;

namespace SolmeLia
{
    public class GamePrimaryT10L2 : SolmeLiaCommonBase
    {
        public GameObject partical;
        /// <summary>
        /// Check-mark feedback, shown with the "O" animation after a correct answer and hidden
        /// again at the start of each round.
        /// </summary>
        public GameObject dui;
        /// <summary>
        /// Cross feedback, shown with the "X" animation on a wrong click and hidden when that
        /// animation completes.
        /// </summary>
        public GameObject cuo;

        public SelectClickHandle selectClickHandle;
        public SelectClickHandle deSelectClickHandle;

        /// <summary>
        /// Pointer that follows the selected button; it is hidden by pause and after a solved
        /// round, and shown again by RepeatGame.
        /// </summary>
        public GameObject finger;
        /// <summary>
        /// Answer buttons indexed in step with picForBtnPos: RepeatGame renames button i after the
        /// animal placed in slot i, so OnBtnCicked can compare a button's name with finalAnswer.
        /// </summary>
        public GameObject[] Buttons;
        public GameObject choice;
        GamePlayModeEnum currentMode = GamePlayModeEnum.DayTask;

        /// <summary>
        /// Name of the animal the player must find this round; it is set in RepeatGame and read by
        /// the peek loop, DelayChoiceAnim and OnBtnCicked.
        /// </summary>
        string finalAnswer = string.Empty;
        /// <summary>
        /// Animal names for rounds 0, 1 and 2. Each name must match a child under
        /// choice/&lt;round&gt; and picture/&lt;round&gt;, because every lookup uses Find with a
        /// "&lt;round&gt;/&lt;name&gt;" path.
        /// </summary>
        string[] stageOneNames = new string[] { "baituzi", "huituzi", "huli", "mao" };
        string[] stageTwoNames = new string[] { "houzi", "huli", "laohu", "songshu" };
        string[] stageThreeNames = new string[] { "banma", "daishu", "laohu", "shizi" };
        /// <summary>
        /// Holds children named "0", "1" and "2", one per round, and each of these holds the animal
        /// pictures for that round.
        /// </summary>
        public GameObject picture;

        /// <summary>
        /// Records that the finger was hidden by a pause, so resuming only brings it back when the
        /// pause hid it.
        /// </summary>
        private bool hidenState = false;
        /// <summary>
        /// Pause callback registered in Start. Hiding sets timeScale to 0, which also freezes every
        /// WaitForSeconds coroutine in this class, since those waits use scaled time. Resuming
        /// restores timeScale to 1 and reshows the finger only if it was hidden by the pause and is
        /// still inactive.
        /// </summary>
        private void HideFinger(bool isHide)
        {
            if (isHide)
            {
                hidenState = true;
                finger.SetActive(false);
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
                if (hidenState)
                {
                    if (!finger.activeSelf)
                    {
                        hidenState = false;
                        finger.SetActive(true);
                        finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
                    }

                }

            }
        }
        public GameObject mengban;

        /// <summary>
        /// Set by DelayChoiceAnim to stop RepeatGame's peek loop, so the loop cannot hide the
        /// answer once the reveal animation has taken over.
        /// </summary>
        bool repeatAnim = false;
        protected override void Start()
        {
            base.Start();
            Instance = this;

            selectClickHandle += OnBtnSelected;
            deSelectClickHandle += OnBtnDeSelected;

            RegisterGetPauseEvent(HideFinger);
            GetGamePlayInfo();

        }

        private void OnBtnDeSelected(GameObject go)
        {
        }

        /// <summary>
        /// Moves the finger onto the newly selected button, then shifts it by (50, -50) in local
        /// units so it sits at the button's lower right.
        /// </summary>
        private void OnBtnSelected(GameObject go)
        {
            Debug.Log("OnBtnSelected: " + go.name);
            finger.transform.position = go.transform.position;
            finger.transform.localPosition += new Vector3(50, -50, 0);
        }

        /// <summary>
        /// After 4.2 s, drops the curtain Image's alpha to 0 almost instantly (0.001 s). The 4.2 s
        /// matches the per-panel timing in StartGame: startDelay + 2 s move + endDelay = 4.2 s.
        /// </summary>
        public void FadeMengBanAnim()
        {
            Sequence seq = DOTween.Sequence();
            Tweener tween1 = mengban.transform.GetComponent<Image>().DOFade(0, 0.001f).SetDelay(4.2f);
            seq.Append(tween1);
        }

        public override void StartGame(int gameIndex)
        {
            partical.SetActive(false);
            FadeMengBanAnim();

            finger.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT10L2");

            // Four curtain panels each slide to Y 0 over 2 s, with start delays stepped by 0.4 s.
            // Each endDelay shrinks by the same 0.4 s, so startDelay + endDelay stays at 2.2 for
            // every panel, e.g. 0.4 + 1.8.
            MengKaiChangAnim(0, 1000, 0, 2, 0.5f, 0.0f, 2.2f);
            MengKaiChangAnim(1, 1000, 0, 2, 0.5f, 0.4f, 1.8f);
            MengKaiChangAnim(2, 1000, 0, 2, 0.5f, 0.8f, 1.4f);
            MengKaiChangAnim(3, 1000, 0, 2, 0.5f, 1.2f, 1.0f);

            if (!DataMgr.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
            {
                // Background music plays only outside Pk mode.
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            }
            // Lets Update start adding frame time to timerCount.
            readyCountTime = true;

            // The first round starts 4.6 s in, 0.4 s after the 4.2 s curtain fade.
            StartCoroutine(GameCoroutine(4.6f));
        }

        /// <summary>
        /// Shared entry for every round. It waits, plays the question prompt, then starts
        /// RepeatGame for whatever gameIndex holds at that moment, so gameIndex must already be
        /// advanced before this is called.
        /// </summary>
        private IEnumerator GameCoroutine(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            SingletonMono<SoundMgr>.Instance.PlayClip("T10L2WhichOneHiden", false);

            StartCoroutine(RepeatGame(gameIndex));
        }

        /// <summary>
        /// Sets up one round and then loops the peek animation until answerRIght is true or
        /// repeatAnim is set. The gameIndex parameter is the round index used for every Find path
        /// in here.
        /// </summary>
        public IEnumerator RepeatGame(int gameIndex)
        {
            // Cleared here so that a repeatAnim left over from the previous round's reveal does
            // not end this round's loop at once.
            repeatAnim = false;
            yield return null;
            dui.SetActive(false);
            cuo.SetActive(false);
            // Slides the choice panel back from -1000, where the end of the previous round left
            // it.
            choice.transform.DOLocalMoveX(0, 0.6f);
            SingletonMono<SoundMgr>.Instance.PlayClip("ShowBigPic");
            // Hides every stage child of choice and the four named animals inside it, so only the
            // current round's panel and answer are shown later.
            for (int i = 0; i < choice.transform.childCount; i++)
            {
                choice.transform.GetChild(i).gameObject.SetActive(false);
                for (int j = 0; j < 4; j++)
                {
                    switch (i)
                    {
                        case 0:
                            choice.transform.GetChild(i).Find(stageOneNames[j]).gameObject.SetActive(false);
                            break;
                        case 1:
                            choice.transform.GetChild(i).Find(stageTwoNames[j]).gameObject.SetActive(false);
                            break;
                        case 2:
                            choice.transform.GetChild(i).Find(stageThreeNames[j]).gameObject.SetActive(false);
                            break;
                        default:
                            break;
                    }
                }
            }
            // Hides every animal picture in every round before the current four are placed.
            for (int i = 0; i < picture.transform.childCount; i++)
            {
                for (int j = 0; j < picture.transform.GetChild(i).childCount; j++)
                {
                    picture.transform.GetChild(i).GetChild(j).gameObject.SetActive(false);
                }
            }
            // Clears handlers from earlier rounds before new ones are added below, so one click
            // cannot run OnBtnCicked twice.
            for (int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
            }
            // nums indexes the round's name array, so the slot order of the animals changes each
            // round.
            int[] nums = GetRandomRange(4, 0, 4);
            // Slot positions in a 2x2 grid (x ±152, y ±143), in button order.
            Vector3[] picForBtnPos = new Vector3[4] {
                    new Vector3(-152, 143, 0),
                    new Vector3(-152, -143, 0),
                    new Vector3(152, 143, 0),
                    new Vector3(152, -143, 0)
            };
            choice.transform.Find(gameIndex + string.Empty).gameObject.SetActive(true);
            SingletonMono<SoundMgr>.Instance.PlayClip("ShowSmallPic");
            for (int i = 0; i < nums.Length; i++)
            {
                switch (gameIndex)
                {
                    case 0:
                        // finalAnswer is drawn again on each pass of this loop, so the name drawn
                        // on the last pass is the one used. It comes from the full name list of
                        // the round.
                        finalAnswer = stageOneNames[Random.Range(0, 4)];
                        Buttons[i].transform.name = stageOneNames[nums[i]];
                        picture.transform.Find(gameIndex + "/" + stageOneNames[nums[i]]).gameObject.SetActive(true);
                        picture.transform.Find(gameIndex + "/" + stageOneNames[nums[i]]).localPosition = picForBtnPos[i]; ;
                        picture.transform.Find(gameIndex + "/" + stageOneNames[nums[i]]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                        break;
                    case 1:
                        finalAnswer = stageTwoNames[Random.Range(0, 4)];
                        Buttons[i].transform.name = stageTwoNames[nums[i]];
                        picture.transform.Find(gameIndex + "/" + stageTwoNames[nums[i]]).gameObject.SetActive(true);
                        picture.transform.Find(gameIndex + "/" + stageTwoNames[nums[i]]).localPosition = picForBtnPos[i]; ;
                        picture.transform.Find(gameIndex + "/" + stageTwoNames[nums[i]]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                        break;
                    case 2:
                        finalAnswer = stageThreeNames[Random.Range(0, 4)];
                        Buttons[i].transform.name = stageThreeNames[nums[i]];
                        picture.transform.Find(gameIndex + "/" + stageThreeNames[nums[i]]).gameObject.SetActive(true);
                        picture.transform.Find(gameIndex + "/" + stageThreeNames[nums[i]]).localPosition = picForBtnPos[i]; ;
                        picture.transform.Find(gameIndex + "/" + stageThreeNames[nums[i]]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                        break;
                    default:
                        break;
                }
                // Attaches OnBtnCicked to the button indexed by nums[i]. The handler reads the
                // button's name, so the result depends on the name given to that button above.
                Buttons[nums[i]].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
            }

            finger.SetActive(true);
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            // Re-enables input, which a wrong click in an earlier round may have left disabled.
            transform.GetComponent<CanvasGroup>().interactable = true;
            Buttons[0].GetComponent<SelectBtn>().Select();

            Debug.Log("答案： " + finalAnswer);
            // Reset before the loop, because OnBtnCicked sets it to true when the round is solved.
            answerRIght = false;

            // answerRIght is checked only at the top of each pass, so after a correct click the
            // current wait still finishes. repeatAnim is checked after each wait so the loop
            // yields to DelayChoiceAnim's reveal.
            while (!answerRIght)
            {
                if (repeatAnim)
                {
                    yield break;
                }
                else
                {
                    // Peek in: shows the answer animal, clears track 8 with a 0.1 s mix, and
                    // queues "daiji" 0.2 s later. It stays up for 0.5–2.1 s.
                    choice.transform.Find(gameIndex + "/" + finalAnswer).gameObject.SetActive(true);
                    choice.transform.Find(gameIndex + "/" + finalAnswer).GetComponent<SkeletonGraphic>().AnimationState.SetEmptyAnimation(8, 0.1f);
                    choice.transform.Find(gameIndex + "/" + finalAnswer).GetComponent<SkeletonGraphic>().AnimationState.AddAnimation(8, "daiji", false, 0.2f);
                    yield return new WaitForSeconds(UnityEngine.Random.Range(0.5f, 2.1f));

                    if (repeatAnim)
                    {
                        yield break;
                    }
                    else
                    {
                        // Peek out: clears track 9 and hides the animal for 0.9–2.1 s before the
                        // next pass.
                        choice.transform.Find(gameIndex + "/" + finalAnswer).GetComponent<SkeletonGraphic>().AnimationState.SetEmptyAnimation(9, 0.1f);
                        choice.transform.Find(gameIndex + "/" + finalAnswer).gameObject.SetActive(false);
                        yield return new WaitForSeconds(UnityEngine.Random.Range(0.9f, 2.1f));
                    }
                }
            }
        }

        /// <summary>
        /// Runs two callbacks in sequence: action after delayTime, then action1 after a further
        /// delayTimeAdd. A null callback is skipped, but its wait still happens.
        /// </summary>
        private IEnumerator DelayUse(float delayTime, float delayTimeAdd, System.Action action, System.Action action1)
        {
            yield return new WaitForSeconds(delayTime);
            if (action != null)
            {
                action();
            }

            yield return new WaitForSeconds(delayTimeAdd);
            if (action1 != null)
            {
                action1();
            }

        }

        /// <summary>
        /// Reveal after a correct answer. One second in, it sets repeatAnim to end the peek loop,
        /// shows the answer and plays "huidazhengque" on track 9. At 2.5 s it shows the check mark
        /// and plays the correct-answer effect.
        /// </summary>
        IEnumerator DelayChoiceAnim()
        {
            yield return new WaitForSeconds(1);
            repeatAnim = true;
            choice.transform.Find(gameIndex + "/" + finalAnswer).gameObject.SetActive(true);
            choice.transform.Find(gameIndex + "/" + finalAnswer).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(9, "huidazhengque", false);

            yield return new WaitForSeconds(1.5f);
            dui.SetActive(true);
            dui.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
            SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
        }

        #region 回答正确
        /// <summary>
        /// Click handler for the answer buttons; go is the clicked button, and its name was set in
        /// RepeatGame.
        /// </summary>
        private void OnBtnCicked(GameObject go)
        {
            // CompareTo returns 0 only when the button name and finalAnswer are equal, which is
            // the correct-answer case.
            if (go.name.CompareTo(finalAnswer) == 0)
            {
                currectCount++;
                answerRIght = true;
                Debug.Log("right");
                SingletonMono<SoundMgr>.Instance.PlaySoundCorrect();
                // Plays the animal's own clip, chosen by round and name. Both rabbit names share
                // one clip, and "huli" and "laohu" appear in two rounds with the same clip.
                switch (gameIndex)
                {
                    case 0:
                        if (finalAnswer == "baituzi" || finalAnswer == "huituzi")
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T10L2rabbit");
                        }
                        else if (finalAnswer == "huli")
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T10L2fox");
                        }
                        else if (finalAnswer == "mao")
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T10L2cat");
                        }
                        break;
                    case 1:
                        if (finalAnswer == "houzi")
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T10L2monkey");
                        }
                        else if (finalAnswer == "huli")
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T10L2fox");
                        }
                        else if (finalAnswer == "songshu")
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T10L2squirrel");
                        }
                        else if (finalAnswer == "laohu")
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T10L2tiger");
                        }
                        break;
                    case 2:
                        if (finalAnswer == "banma")
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T10L2Horse");
                        }
                        else if (finalAnswer == "daishu")
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T10L2roo");
                        }
                        else if (finalAnswer == "laohu")
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T10L2tiger");
                        }
                        else if (finalAnswer == "shizi")
                        {
                            SingletonMono<SoundMgr>.Instance.PlayClip("T10L2lion");
                        }
                        break;
                    default:
                        break;
                }
                SingletonMono<SoundMgr>.Instance.PlayClip(string.Empty);


                StartCoroutine(DelayChoiceAnim());
                // All handlers are removed so no further clicks count until the next round re-adds
                // them.
                for (int i = 0; i < Buttons.Length; i++)
                {
                    Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
                }
                // The burst effect is placed on the picture of the correct animal.
                partical.SetActive(true);
                partical.transform.position = picture.transform.Find(gameIndex + "/" + finalAnswer).transform.position;
                partical.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(2, "animation", false);

                // At 4.5 s: in Pk mode, start DelayPKGame, then hide the check mark and the
                // finger. At 5.7 s: clean up and move on. For example, solving round 0 sets
                // gameIndex to 1 at 5.7 s and starts round 1 through GameCoroutine 2 s later.
                StartCoroutine(DelayUse(4.5f, 1.2f, () =>
                {
                    if (DataMgr.Instance.GamePlayMode == ETHotfix.GamePlayModeEnum.Pk)
                        StartCoroutine(DelayPKGame());
                    dui.SetActive(false);
                    finger.SetActive(false);
                }, () =>
                {
                    partical.SetActive(false);
                    // Exit animations run only after rounds 0 and 1. After round 2 the pictures
                    // stay on screen.
                    if (gameIndex < 2)
                    {
                        switch (gameIndex)
                        {
                            case 0:
                                for (int i = 0; i < stageOneNames.Length; i++)
                                {
                                    // Plays "xiaoshi" on every picture of the round, not only the
                                    // four shown, then queues an empty animation on track 0 with a
                                    // 2 s mix after a 2 s delay.
                                    picture.transform.Find(gameIndex + "/" + stageOneNames[i]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                                    picture.transform.Find(gameIndex + "/" + stageOneNames[i]).GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 2, 2);
                                }
                                break;
                            case 1:
                                for (int i = 0; i < stageTwoNames.Length; i++)
                                {
                                    picture.transform.Find(gameIndex + "/" + stageTwoNames[i]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                                    picture.transform.Find(gameIndex + "/" + stageTwoNames[i]).GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 2, 2);
                                }
                                break;
                            case 2:
                                for (int i = 0; i < stageThreeNames.Length; i++)
                                {
                                    picture.transform.Find(gameIndex + "/" + stageThreeNames[i]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                                    picture.transform.Find(gameIndex + "/" + stageThreeNames[i]).GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 2, 2);
                                }
                                break;
                            default:
                                break;
                        }

                        SingletonMono<SoundMgr>.Instance.PlayClip("HidenBigPic");
                        SingletonMono<SoundMgr>.Instance.PlayClip("HidenSmallPic");
                        // Slides the choice panel off to -1000 over 1.2 s; RepeatGame brings it
                        // back to 0.
                        choice.transform.DOLocalMoveX(-1000, 1.2f);
                    }


                    // Rounds run 0, 1, 2. Incrementing past 2 ends the game, and the score is sent
                    // only outside Pk mode.
                    gameIndex++;
                    if (gameIndex > 2)
                    {
                        if (DataMgr.Instance.GamePlayMode != GamePlayModeEnum.Pk)
                        {
                            GameOverSendScore();
                        }
                    }
                    else
                    {
                        StartCoroutine(GameCoroutine(2f));
                    }
                }));
            }
            else
            {
                // Wrong answer: the button handlers stay attached, so the player can try again
                // once input is unlocked.
                errorCount++;
                string wrongNameString = go.name;
                wrongName = wrongNameString;
                Debug.Log(wrongName + "   回答错误");
                SingletonMono<SoundMgr>.Instance.PlayError();
                // Shakes the clicked animal's picture for 1.2 s with strength 12, vibrato 6,
                // randomness 90 and fade-out.
                picture.transform.Find(gameIndex + "/" + go.name).DOShakeRotation(1.2f, 12f, 6, 90, true);
                // Blocks clicks and, through the check in Update, keyboard confirmation until
                // WrongCompleteAnim runs.
                transform.GetComponent<CanvasGroup>().interactable = false;

                cuo.SetActive(true);
                cuo.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                // Subscribes before the "X" animation can finish; WrongCompleteAnim unsubscribes
                // itself, so each wrong click gets exactly one unlock.
                cuo.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete += WrongCompleteAnim;
                StartCoroutine(DelayQuitePKGame());
            }
        }

        /// <summary>
        /// In Pk mode, a wrong answer ends the question 1.2 s later: all clips stop and a Lose
        /// result is reported. Outside Pk mode this does nothing.
        /// </summary>
        IEnumerator DelayQuitePKGame()
        {
            yield return new WaitForSeconds(1.2f);
            if (DataMgr.Instance.GamePlayMode == ETHotfix.GamePlayModeEnum.Pk)
            {
                SingletonMono<SoundMgr>.Instance.StopAllClip();
                PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Lose);
            }

        }
        string wrongName;
        /// <summary>
        /// Runs when the cross's "X" animation completes. It restores input, hides the cross and
        /// removes itself from the Complete event.
        /// </summary>
        private void WrongCompleteAnim(Spine.TrackEntry obj)
        {
            transform.GetComponent<CanvasGroup>().interactable = true;
            cuo.SetActive(false);
            cuo.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete -= WrongCompleteAnim;
            Debug.Log(wrongName + "   动画结束");
        }
        #endregion

        /// <summary>
        /// Tweens the curtain child named by whichOne: it moves Y to end over startDuration with an
        /// InOutElastic ease, then fades its Image alpha to 0 in 0.001 s after endDelay.
        /// SetAutoKill(false) keeps both tweens alive after they finish.
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration, float startDelay = 0, float endDelay = 4, int times = 1)
        {
            Sequence seq = DOTween.Sequence();
            Tweener move = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration).SetEase(Ease.InOutElastic).SetLoops(times).SetAutoKill(false).SetDelay(startDelay);
            Tweener move1 = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0, 0.001f).SetEase(Ease.Linear).SetLoops(times).SetAutoKill(false).SetDelay(endDelay);
            seq.Append(move);
            seq.Append(move1);
        }

        /// <summary>
        /// Repeats the round's question prompt; Update calls this on its 15-second timer.
        /// </summary>
        public override void PlayTipVoice()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T10L2WhichOneHiden");
        }

        public override void DoWrongTip()
        {
        }
        /// <summary>
        /// Skipped entirely while paused, so neither timer advances and no key input is handled.
        /// </summary>
        void Update()
        {
            //暂停时
            if (GetPause()) return;
            soundTipTime -= Time.deltaTime;
            // Replays the prompt whenever soundTipTime runs out, then resets it to 15 s.
            if (soundTipTime <= 0)
            {
                PlayTipVoice();
                soundTipTime = 15f;
            }
            // Counts down by 10 s while isTips is set and calls DoWrongTip, which is empty in this
            // class.
            if (isTips)
            {
                canWrongAnswerTip -= Time.deltaTime;
                if (canWrongAnswerTip <= 0)
                {
                    canWrongAnswerTip = 10f;
                    DoWrongTip();
                }
            }

            if (readyCountTime)
            {
                timerCount += Time.deltaTime;
            }
            // Space, keypad Enter, Return or joystick button 0 click the selected SelectBtn, but
            // only while the CanvasGroup is interactable. The click also restarts the 10 s
            // wrong-tip countdown.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                var currentSelectedGameObject = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                if (currentSelectedGameObject != null)
                {
                    if (!GetComponent<CanvasGroup>().interactable)
                        return;
                    var btn = currentSelectedGameObject.GetComponent<SelectBtn>();
                    if (btn != null)
                    {
                        canWrongAnswerTip = 10f;
                        btn.OnClick();
                    }
                }
            }
        }
        /// <summary>
        /// Set in Start to the running instance.
        /// </summary>
        public static GamePrimaryT10L2 Instance = null;
        /// <summary>
        /// Set by a correct click; RepeatGame resets it and reads it as its loop condition.
        /// </summary>
        private bool answerRIght;

    }
}
