/*
 * Runs a three-round matching minigame in which the player picks, from three shuffled items, the
 * one that fits a large picture. StartGame plays an intro that slides four cover panels and fades
 * them out, then GameCoroutine waits and calls RepeatGame to build the round for the current
 * gameIndex. A correct click in OnBtnCicked swaps the picture to its "post" state, plays effects
 * and, through DelayUse, clears the round and either starts the next one or sends the score once
 * gameIndex passes 2. A wrong click shows a cross animation and blocks input through the
 * CanvasGroup until that animation completes; in PK mode it also reports a loss. RepeatGame and
 * OnBtnCicked share state: RepeatGame writes finalAnswer and renames the buttons, and OnBtnCicked
 * compares the clicked button's name with finalAnswer.
 */
using DG.Tweening;
using ETHotfix;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SolmeLia
{
    public class GamePrimaryT10L3 : SolmeLiaCommonBase
    {
        /// <summary>
        /// Assigned in Start, so it refers to the most recently started instance.
        /// </summary>
        public static GamePrimaryT10L3 Instance = null;

        public GameObject partical;
        public GameObject dui;
        public GameObject cuo;
        public SelectClickHandle selectClickHandle;
        public SelectClickHandle deSelectClickHandle;
        public GameObject finger;
        public GameObject[] Buttons;
        public GameObject choice;
        public GameObject picture;
        /// <summary>
        /// Set only when HideFinger hides the finger for a pause, so that unpausing re-shows the
        /// finger only in that case.
        /// </summary>
        private bool hidenState;
        public GameObject mengban;

        /// <summary>
        /// Name of the last wrongly picked item; the shown code uses it only in log messages.
        /// </summary>
        private string wrongName;
        private GamePlayModeEnum currentMode = GamePlayModeEnum.DayTask;
        /// <summary>
        /// Correct item name for the current round. RepeatGame sets it, OnBtnCicked compares
        /// clicked names against it, and DoWrongTip uses it to find the item to highlight.
        /// </summary>
        private string finalAnswer = string.Empty;
        /// <summary>
        /// Each name must match a child under choice/&lt;round index&gt;/, because lookups build
        /// the path "index/name". The answer is index 1 in round 0 and index 2 in rounds 1 and 2.
        /// </summary>
        private string[] stageOneNames = new string[] { "shuzhi", "yugang", "longzi" };
        private string[] stageTwoNames = new string[] { "mianbaoche", "qiche", "kache" };
        private string[] stageThreeNames = new string[] { "tielong", "mujia", "tiesiwang" };

        /// <summary>
        /// Pause callback registered in Start. True hides the finger and sets Time.timeScale to 0,
        /// which also stalls the WaitForSeconds coroutines here. False restores a scale of 1 and
        /// re-shows the finger only if this method hid it and it is still inactive.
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
                if (hidenState && finger.activeSelf == false)
                {
                    hidenState = false;
                    finger.SetActive(true);
                }
            }
        }

        protected override void Start()
        {
            // The base Start runs first. The selection handlers and pause callback are hooked
            // before GetGamePlayInfo.
            base.Start();
            Instance = this;
            selectClickHandle += OnBtnSelected;
            deSelectClickHandle += OnBtnDeSelected;
            RegisterGetPauseEvent(HideFinger);
            GetGamePlayInfo();
        }

        public override void PlayTipVoice()
        {
            SoundMgr.Instance.PlayClip("T10L3FindSuteable");
        }

        public override void DoWrongTip()
        {
            SoundMgr.Instance.PlaySoundTips();
            Debug.Log("回答错误提醒");
            // Plays the "daantixing" animation on the correct item of the current round as a hint;
            // the lookup path is round index plus finalAnswer.
            choice.transform.Find(gameIndex + "/" + finalAnswer).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", false);
        }
        private void OnBtnDeSelected(GameObject go)
        {

        }

        /// <summary>
        /// Moves the finger to the selected button. The world position is copied first, then a
        /// local offset of (50, -50) shifts it down and right of the button's centre.
        /// </summary>
        private void OnBtnSelected(GameObject go)
        {
            Debug.Log("OnBtnSelected: " + go.name);
            finger.transform.position = go.transform.position;
            finger.transform.localPosition += new Vector3(50, -50, 0);
        }

        /// <summary>
        /// After a 4.2 second delay, drops the cover Image's alpha to 0 in 0.001 seconds, which is
        /// effectively at once.
        /// </summary>
        public void FadeMengBanAnim()
        {
            var sequence = DOTween.Sequence();
            var fade2 = mengban.transform.GetComponent<Image>().DOFade(0, 0.001f).SetDelay(4.2f);
            sequence.Append(fade2);
        }

        public override void StartGame(int gameIndex)
        {
            partical.SetActive(false);
            FadeMengBanAnim();
            finger.SetActive(false);
            SoundMgr.Instance.PlayClip("GamePrimaryNameT10L3");

            // The four panels get startDelay 0, 0.4, 0.8, 1.2 and endDelay 2.2, 1.8, 1.4, 1.0.
            // With a startDuration of 2, startDelay + 2 + endDelay comes to 4.2 for every panel,
            // for example 0.4 + 2 + 1.8. That matches the 4.2 second delay in FadeMengBanAnim.
            MengKaiChangAnim(0, 1000, 0, 2, 0.5f, 0, 2.2f);
            MengKaiChangAnim(1, 1000, 0, 2, 0.5f, 0.4f, 1.8f);
            MengKaiChangAnim(2, 1000, 0, 2, 0.5f, 0.8f, 1.4f);
            MengKaiChangAnim(3, 1000, 0, 2, 0.5f, 1.2f, 1.0f);
            // Background music is skipped in PK mode.
            if (!DataMgr.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
            {
                SoundMgr.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            }

            readyCountTime = true;
            // The first round is built 4.6 seconds after the intro begins.
            StartCoroutine(GameCoroutine(4.6f));
        }

        /// <summary>
        /// Shared entry point for every round. StartGame calls it with 4.6 seconds for round 0, and
        /// a correct answer calls it with 2 seconds for later rounds. After the wait it plays the
        /// prompt, resets the two inherited timers and builds the round for the current gameIndex.
        /// </summary>
        IEnumerator GameCoroutine(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            SoundMgr.Instance.PlayClip("T10L3FindSuteable");

            soundTipTime = 15;
            canWrongAnswerTip = 10;

            RepeatGame(gameIndex);
        }

        /// <summary>
        /// Builds one round. It slides the picture back to x = 0, since the previous round moved it
        /// to -1000. It hides every grandchild of choice and picture, so only the objects this
        /// round turns on are visible. It strips all button handlers before adding new ones, so
        /// clicks from an earlier round cannot fire.
        /// </summary>
        public void RepeatGame(int gameIndex)
        {
            dui.SetActive(false);
            cuo.SetActive(false);

            picture.transform.DOLocalMoveX(0, 1, false);
            SoundMgr.Instance.PlayClip("ShowBigPic");

            for (int i = 0; i < choice.transform.childCount; i++)
            {
                for (int j = 0; j < choice.transform.GetChild(i).childCount; j++)
                {
                    choice.transform.GetChild(i).GetChild(j).gameObject.SetActive(false);
                }
            }

            for (int i = 0; i < picture.transform.childCount; i++)
            {
                for (int j = 0; j < picture.transform.GetChild(i).childCount; j++)
                {
                    picture.transform.GetChild(i).GetChild(j).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
            }
            picture.transform.Find(gameIndex + "/pre").gameObject.SetActive(true);

            // The values in sequence pick which name goes to each slot. Slot i sits at posY[i],
            // which is 230, 0 or -230. For example, with sequence {2, 0, 1} in round 0, Buttons[0]
            // is renamed "longzi" and that item is placed at y = 230.
            var sequence = GetRandomRange(3, 0, 3);
            var posY = new int[] { 230, 0, -230 };
            SoundMgr.Instance.PlayClip("ShowSmallPic");

            for (int i = 0; i < sequence.Length; i++)
            {
                switch (gameIndex)
                {
                    case 0:
                        finalAnswer = stageOneNames[1];
                        // The button is renamed to the item it stands for, because OnBtnCicked
                        // decides right or wrong by the name alone.
                        Buttons[i].transform.name = stageOneNames[sequence[i]];
                        choice.transform.Find(gameIndex + "/" + stageOneNames[sequence[i]]).gameObject.SetActive(true);

                        choice.transform.Find(gameIndex + "/" + stageOneNames[sequence[i]]).localPosition = new Vector3(0, posY[i], 0);
                        // "ruchang" is the entry animation on track 0 of the item just placed.
                        choice.transform.Find(gameIndex + "/" + stageOneNames[sequence[i]]).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                        break;
                    case 1:
                        finalAnswer = stageTwoNames[2];
                        Buttons[i].transform.name = stageTwoNames[sequence[i]];
                        choice.transform.Find(gameIndex + "/" + stageTwoNames[sequence[i]]).gameObject.SetActive(true);

                        choice.transform.Find(gameIndex + "/" + stageTwoNames[sequence[i]]).localPosition = new Vector3(0, posY[i], 0);
                        choice.transform.Find(gameIndex + "/" + stageTwoNames[sequence[i]]).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                        break;
                    case 2:
                        finalAnswer = stageThreeNames[2];
                        Buttons[i].transform.name = stageThreeNames[sequence[i]];
                        choice.transform.Find(gameIndex + "/" + stageThreeNames[sequence[i]]).gameObject.SetActive(true);

                        choice.transform.Find(gameIndex + "/" + stageThreeNames[sequence[i]]).localPosition = new Vector3(0, posY[i], 0);
                        choice.transform.Find(gameIndex + "/" + stageThreeNames[sequence[i]]).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                        break;

                    default:
                        break;
                }

                Buttons[sequence[i]].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
            }

            Debug.Log("答案： " + finalAnswer);

            // Input is re-enabled here, after the CanvasGroup may have been left non-interactable
            // by a wrong answer, and focus is put on the first button.
            finger.SetActive(true);
            transform.GetComponent<CanvasGroup>().interactable = true;
            Buttons[0].GetComponent<SelectBtn>().Select();
        }

        private void OnFingerOver()
        {
            finger.SetActive(true);
        }

        /// <summary>
        /// Runs action after delayTime, then action1 after a further delayTimeAdd; either action
        /// may be null. OnBtnCicked passes 1.5 and 1.2, so the round clean-up runs 2.7 seconds
        /// after a correct click.
        /// </summary>
        IEnumerator DelayUse(float delayTime, float delayTimeAdd, Action action, Action action1)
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

        private void OnBtnCicked(GameObject go)
        {
            // A match is decided by CompareTo returning 0 between the clicked button's name and
            // finalAnswer.
            if (go.name.CompareTo(finalAnswer) == 0)
            {
                switch (gameIndex)
                {
                    case 0:
                        SoundMgr.Instance.PlayClip("T10L3Fish");
                        break;
                    case 1:
                        SoundMgr.Instance.PlayClip("T10L3Deer");
                        break;
                    case 2:
                        SoundMgr.Instance.PlayClip("T10L3Snake");
                        break;

                    default:
                        break;
                }

                currectCount++;
                Debug.Log("right");
                SoundMgr.Instance.PlayCorrect();
                dui.SetActive(true);
                dui.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                picture.transform.Find(gameIndex + "/pre").gameObject.SetActive(false);
                picture.transform.Find(gameIndex + "/post").gameObject.SetActive(true);
                var sequence = DOTween.Sequence();
                // Scales the "post" picture to 1 over 0.5 seconds with a bounce ease.
                // SetAutoKill(false) keeps the tween alive after it finishes.
                var scale = picture.transform.Find(gameIndex + "/post").DOScale(1, 0.5f).SetEase(Ease.InOutBounce).SetLoops(1).SetAutoKill(false).SetDelay(0f);
                sequence.Append(scale);
                // Removing every handler makes further clicks do nothing while the transition
                // plays. RepeatGame adds them back for the next round.
                for (int i = 0; i < Buttons.Length; i++)
                {
                    Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
                }
                partical.SetActive(true);
                // The particle effect is moved onto the correct item before its animation plays on
                // track 2.
                partical.transform.position = choice.transform.Find(gameIndex + "/" + finalAnswer).transform.position;
                partical.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(2, "animation", false);


                StartCoroutine(DelayUse(1.5f, 1.2f, () =>
                {
                    // In PK mode, DelayPKGame is started here. The second action still runs
                    // afterwards, but only sends the score outside PK mode.
                    if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        StartCoroutine(DelayPKGame());
                    }
                    dui.SetActive(false);
                    finger.SetActive(false);
                },
                () =>
                {
                    partical.SetActive(false);
                    // Only rounds 0 and 1 play "xiaoshi" on their items and slide the picture out
                    // to x = -1000. After the last round, the final picture stays on screen.
                    if (gameIndex < 2)
                    {
                        switch (gameIndex)
                        {
                            case 0:
                                for (int i = 0; i < stageOneNames.Length; i++)
                                {
                                    choice.transform.Find(gameIndex + "/" + stageOneNames[i]).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                                    // Queues an empty animation on track 0 with a 2 second mix and
                                    // a 2 second delay, so the item leaves the "xiaoshi" pose
                                    // afterwards.
                                    choice.transform.Find(gameIndex + "/" + stageOneNames[i]).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 2f, 2f);
                                }
                                break;
                            case 1:
                                for (int i = 0; i < stageTwoNames.Length; i++)
                                {
                                    choice.transform.Find(gameIndex + "/" + stageTwoNames[i]).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                                    choice.transform.Find(gameIndex + "/" + stageTwoNames[i]).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 2f, 2f);
                                }
                                break;
                            case 2:
                                for (int i = 0; i < stageThreeNames.Length; i++)
                                {
                                    choice.transform.Find(gameIndex + "/" + stageThreeNames[i]).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaoshi", false);
                                    choice.transform.Find(gameIndex + "/" + stageThreeNames[i]).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 2f, 2f);
                                }
                                break;

                            default:
                                break;
                        }
                        SoundMgr.Instance.PlayClip("HidenBigPic");
                        SoundMgr.Instance.PlayClip("HidenSmallPic");

                        picture.transform.Find(gameIndex + "/post").gameObject.SetActive(false);
                        picture.transform.DOLocalMoveX(-1000, 1.2f, false);
                    }

                    //继续游戏
                    gameIndex += 1;
                    // Worked case: a correct answer in round 2 raises gameIndex to 3, which is
                    // above 2, so the score is sent unless in PK mode. Otherwise the next round
                    // starts after 2 seconds.
                    if (gameIndex > 2)
                    {
                        if (DataMgr.Instance.GamePlayMode != GamePlayModeEnum.Pk)
                        {
                            GameOverSendScore();
                        }
                    }
                    else
                    {
                        StartCoroutine(GameCoroutine(2));
                    }
                }));
            }
            else
            {
                wrongName = go.name;
                Debug.Log(wrongName + "   回答错误");
                SoundMgr.Instance.PlayError();
                errorCount++;
                // Input stays blocked until the cross animation fires Complete and
                // WrongCompleteAnim re-enables it.
                transform.GetComponent<CanvasGroup>().interactable = false;
                cuo.SetActive(true);
                cuo.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                // The handler subscribes once per wrong answer and WrongCompleteAnim removes it,
                // so handlers do not pile up across repeated mistakes.
                cuo.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.Complete += WrongCompleteAnim;
                choice.transform.Find(gameIndex + "/" + go.name).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                // Queues an empty animation with a 5 second mix and a 0.5 second delay after
                // "huidacuowu" on the wrongly picked item.
                choice.transform.Find(gameIndex + "/" + go.name).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 5f, 0.5f);
                // Started on every wrong answer; it acts only when the mode is PK.
                StartCoroutine(DelayQuitePKGame());
            }
        }

        /// <summary>
        /// After 1.2 seconds in PK mode, stops all clips and reports the question as lost.
        /// </summary>
        IEnumerator DelayQuitePKGame()
        {
            yield return new WaitForSeconds(1.2F);
            //PK模式结算,回答错误
            if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SoundMgr.Instance.StopAllClip();
                PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }

        /// <summary>
        /// Completion handler for the cross animation. It restores input, hides the cross and
        /// detaches itself so that the next wrong answer re-attaches exactly one handler.
        /// </summary>
        private void WrongCompleteAnim(Spine.TrackEntry obj)
        {
            transform.GetComponent<CanvasGroup>().interactable = true;
            cuo.SetActive(false);
            cuo.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.Complete -= WrongCompleteAnim;
            Debug.Log(wrongName + "   动画结束");

        }

        /// <summary>
        /// Animates the cover panel named whichOne under mengban. It moves the panel to local y =
        /// end over startDuration with an elastic ease, then, appended in the same sequence, fades
        /// its Image to alpha 0 in 0.001 seconds after endDelay. The times argument sets the loop
        /// count of both tweens, and both keep SetAutoKill(false).
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration, float startDelay = 0, float endDelay = 4, int times = 1)
        {
            var sequence = DOTween.Sequence();
            var movingStart = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration, false).SetEase(Ease.InOutElastic).SetLoops(times).SetAutoKill(false).SetDelay(startDelay);
            var fade1 = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0, 0.001f).SetEase(Ease.Linear).SetLoops(times).SetAutoKill(false).SetDelay(endDelay);
            sequence.Append(movingStart).Append(fade1);
        }
    }
}
