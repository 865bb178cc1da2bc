/*
 * Runs a three-round find-the-thief game in which the player picks Left, Center or Right. After an
 * intro of sliding and fading mask panels, each round shows a map, plays the thief running off
 * with a camera flash, and reveals the thief at one of three random positions. StartGame starts
 * GameCoroutine, which calls RepeatGame for the current gameIndex; RepeatGame connects the buttons
 * to OnBtnCicked, which leads to rightAnswer or HidenMyAnim. RepeatGame sets finalAnswer and
 * randomNum each round, and the answer handlers read them. rightAnswer advances gameIndex and
 * restarts GameCoroutine until three rounds are done.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ETHotfix;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace SolmeLia
{
    /// <summary>
    /// Reads and writes members of SolmeLiaCommonBase such as gameIndex, soundTipTime,
    /// canWrongAnswerTip, readyCountTime, currectCount and errorCount alongside its own fields.
    /// </summary>
    public class FindThiefLevel4Game : SolmeLiaCommonBase
    {
        /// <summary>
        /// T0, T1 and T2 hold the thief figures for rounds 0, 1 and 2, indexed by randomNum in
        /// BtnNames order. T00, T11 and T22 hold each round's photo objects, which are looked up by
        /// object name (Left, Center or Right), not by index.
        /// </summary>
        public GameObject[] T0;
        public GameObject[] T00;
        public GameObject[] T1;
        public GameObject[] T11;
        public GameObject[] T2;
        public GameObject[] T22;

        /// <summary>
        /// RepeatGame hides every child of this map and shows only the one named after the round
        /// number.
        /// </summary>
        public GameObject ditu;
        /// <summary>
        /// cepao, thief and cepao2 play the run-off for Left, Center and Right respectively once a
        /// choice is made.
        /// </summary>
        public GameObject cepao;
        public GameObject cepao2;
        public GameObject thief;
        public GameObject cameraLight;
        /// <summary>
        /// The children of this arrow container must have the same names as the buttons, because
        /// the selection handlers find them by go.name.
        /// </summary>
        public GameObject jiantou;
        /// <summary>
        /// dui is shown after a right answer and cuo after a wrong one.
        /// </summary>
        public GameObject dui;
        public GameObject cuo;

        /// <summary>
        /// This index order defines the mapping everywhere: Buttons[i] is renamed BtnNames[i], and
        /// randomNum picks both the answer string and the thief figure in T0, T1 or T2.
        /// </summary>
        private string[] BtnNames = { "Left", "Center", "Right" };
        /// <summary>
        /// OnBtnCicked compares the clicked button's name against this value to judge the answer.
        /// </summary>
        private string finalAnswer = string.Empty;
        private int randomNum;

        /// <summary>
        /// Start adds OnBtnSelected and OnBtnDeSelected to these delegates, so invoking them runs
        /// those handlers.
        /// </summary>
        public SelectClickHandle selectClickHandle;
        public SelectClickHandle deSelectClickHandle;

        
        public GameObject finger;
        public GameObject[] Buttons;

        public GameObject mengban;

        /// <summary>
        /// Assigned in Start, so it stays null until this component has started.
        /// </summary>
        public static FindThiefLevel4Game Instance = null;

        /// <summary>
        /// Set when a pause hides the finger, so that resuming knows to show it again.
        /// </summary>
        bool hidenState;

        protected override void Start()
        {
            base.Start();
            Instance = this;
            selectClickHandle += OnBtnSelected;
            deSelectClickHandle += OnBtnDeSelected;
            GetGamePlayInfo();
        }

        /// <summary>
        /// Replays the same instruction clip that GameCoroutine plays at the start of each round.
        /// </summary>
        public override void PlayTipVoice()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T11L4FindThief", false, 1);
        }

        /// <summary>
        /// Only logs; no extra feedback is given here.
        /// </summary>
        public override void DoWrongTip()
        {
            Debug.Log("回答错误提醒");
        }

        /// <summary>
        /// Blends track 0 of the arrow named after the deselected button to empty over 0.1 s, which
        /// stops its flashing. It does nothing until RepeatGame sets canBeSelected.
        /// </summary>
        private void OnBtnDeSelected(GameObject go)
        {
            if (!canBeSelected)
                return;
            Debug.Log("OnBtnDeSelected: " + go.name);
            jiantou.transform.Find(go.name).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetEmptyAnimation(0, 0.1f);
        }

        /// <summary>
        /// Moves the finger onto the selected button, offsets it by (50, -50) in local space, and
        /// loops the flashing animation on the matching arrow. The log runs before the
        /// canBeSelected check, so selections made before the round is ready are still logged.
        /// </summary>
        private void OnBtnSelected(GameObject go)
        {
            Debug.Log("OnBtnSelected: " + go.name);
            if (!canBeSelected)
                return;
            finger.transform.position = go.transform.position;
            finger.transform.localPosition += new Vector3(50, -50, 0);
            jiantou.transform.Find(go.name).GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "fangxiangshansuo", true);
        }

        /// <summary>
        /// Fades the mask image to transparent almost instantly after a 4.2 s delay, shortly before
        /// the 4.6 s wait in GameCoroutine ends.
        /// </summary>
        public void FadeMengBanAnim()
        {
            Sequence OpenBoxMoveSeqance = DOTween.Sequence();
            var open = mengban.transform.GetComponent<Image>().DOFade(0, 0.001f).SetDelay(4.2f);

            OpenBoxMoveSeqance.Append(open);
        }

        /// <summary>
        /// StartGame registers this as the pause callback. Pausing hides the finger and sets
        /// Time.timeScale to 0. This also freezes every WaitForSeconds in the round coroutines,
        /// since they count scaled time. Resuming restores a scale of 1 and shows the finger again
        /// only when hidenState is set and the finger is inactive.
        /// </summary>
        void HideFinger(bool isHide)
        {
            if (isHide)
            {
                hidenState = true;
                finger.SetActive(false);
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;
                if (hidenState && !finger.activeSelf)
                {
                    hidenState = false;
                    finger.SetActive(true);
                }
            }
        }
        #region 运行游戏逻辑

        /// <summary>
        /// Hides the arrows and finger for the intro, starts the mask animations and music, and
        /// schedules the first round 4.6 s later.
        /// </summary>
        public override void StartGame(int gameIndex)
        {
            FadeMengBanAnim();
            jiantou.SetActive(false);
            finger.SetActive(false);
            RegisterGetPauseEvent(HideFinger);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT11L4", false, 1);
            // Each of the five mask panels starts 0.4 s after the previous one (0 to 1.6 s). Every
            // start and end delay pair sums to 2.6 s, so a panel that starts later waits less
            // before it fades.
            MengKaiChangAnim(0, 1000, 0, 2f, 0.5f, 0.0f, 2.6f);
            MengKaiChangAnim(1, 1000, 0, 2f, 0.5f, 0.4f, 2.2f);
            MengKaiChangAnim(2, 1000, 0, 2f, 0.5f, 0.8f, 1.8f);
            MengKaiChangAnim(3, 1000, 0, 2f, 0.5f, 1.2f, 1.4f);
            MengKaiChangAnim(4, 1000, 0, 2f, 0.5f, 1.6f, 1);
            // Background music plays only outside PK mode.
            if (!DataMgr.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
            {
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            }

            readyCountTime = true;
            StartCoroutine(GameCoroutine(4.6f));
        }

        /// <summary>
        /// Waits delayTime (4.6 s after the intro, 1 s between rounds), plays the instruction clip,
        /// then starts RepeatGame with the value the gameIndex field holds at that moment.
        /// </summary>
        IEnumerator GameCoroutine(float delayTime)
        {
            
            yield return new WaitForSeconds(delayTime);
            SingletonMono<SoundMgr>.Instance.PlayClip("T11L4FindThief", false, 1);
            StartCoroutine(RepeatGame(gameIndex));
        }

        /// <summary>
        /// Sets up one round; gameIndex here is a copy of the field taken when the coroutine
        /// starts. The waits are 0.8 s, 0.5 s, 1.8 s and 1.2 s, so input opens about 4.3 s after
        /// the round begins.
        /// </summary>
        public IEnumerator RepeatGame(int gameIndex)
        {
            soundTipTime = 15;
            canWrongAnswerTip = 10;
            jiantou.SetActive(false);
            dui.SetActive(false);
            cuo.SetActive(false);
            // Only the map child named after the round stays visible; for example, round 1 shows
            // the child named "1".
            for (int i = 0; i < ditu.transform.childCount; i++)
            {
                ditu.transform.GetChild(i).gameObject.SetActive(false);
            }
            ditu.transform.Find(gameIndex+string.Empty).gameObject.SetActive(true);
            thief.SetActive(true);
            cepao.SetActive(false);
            cepao2.SetActive(false);
            Debug.Log("显示 thief ");
            // Clearing the tracks restarts the run from its first frame. The run plays on track 1
            // so that OnZhiPaoOver can tell its completion apart from track 0 events.
            thief.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.ClearTracks();
            SingletonMono<SoundMgr>.Instance.PlayClip("T11L4RunSound", false, 1);
            thief.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(1, "xiaotoupaobu", false);
            // This is subscribed again every round, and OnZhiPaoOver unsubscribes itself when
            // track 1 completes, so handlers do not pile up across rounds.
            thief.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.Complete += OnZhiPaoOver;
            yield return new WaitForSeconds(0.8f);
            cameraLight.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shanguang", false);

            yield return new WaitForSeconds(0.5f);
            SingletonMono<SoundMgr>.Instance.PlayClip("T11L4PhotoSound", false, 1);
            yield return new WaitForSeconds(1.8f);



            // Drops click handlers left over from the previous round, so clicks during the reveal
            // do nothing.
            for (int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
            }


            // The integer overload excludes the upper bound and gives 0, 1 or 2. For example, 2
            // makes the answer "Right" and shows T0[2] in round 0.
            randomNum = Random.Range(0, 3);
            finalAnswer = BtnNames[randomNum];

            // A round number outside 0 to 2 shows no thief figure.
            switch (gameIndex)
            {
                case 0:
                    T0[randomNum].SetActive(true);
                    T0[randomNum].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaotu", false);
                    break;
                case 1:
                    T1[randomNum].SetActive(true);
                    T1[randomNum].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaotu", false);
                    break;
                case 2:
                    T2[randomNum].SetActive(true);
                    T2[randomNum].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "xiaotu", false);
                    break;
            }

            yield return new WaitForSeconds(1.2f);
            jiantou.SetActive(true);

            // Renames the buttons Left, Center and Right. OnBtnCicked compares against these names
            // and the arrow lookups use them. AddClickEvent skips a handler that is already
            // registered.
            for (int i = 0; i < 3; i++)
            {
                Buttons[i].transform.name = BtnNames[i];
                Buttons[i].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
            }
            canBeSelected = true;
            Debug.Log("答案： " + finalAnswer);
            finger.SetActive(true);
            // Input is enabled, then the first button is selected so the highlight starts on Left;
            // canBeSelected is already true, so the selection handler reacts.
            transform.GetComponent<CanvasGroup>().interactable = true;
            Buttons[0].GetComponent<SelectBtn>().Select();
        }

        string wrongName;
        /// <summary>
        /// Acts only when track 1, the run started in RepeatGame, completes. It then unsubscribes,
        /// clears the thief's tracks, blends track 1 to empty and hides the thief, so the Center
        /// answer can reuse the same object later.
        /// </summary>
        private void OnZhiPaoOver(Spine.TrackEntry trackEntry)
        {
            if (trackEntry.trackIndex.Equals(1))
            {
                thief.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.Complete -= OnZhiPaoOver;
                thief.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.ClearTracks();
                thief.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetEmptyAnimation(1, 1.5f);
                thief.SetActive(false);
                Debug.Log("隐藏 thief ");
            }
        }

        private void OnFingerOver()
        {
            finger.SetActive(true);
        }

        /// <summary>
        /// Runs action after delayTime and action1 after a further delayTimeAdd; a null action is
        /// skipped.
        /// </summary>
        IEnumerator DelayUse(float delayTime, float delayTimeAdd, System.Action action, System.Action action1)
        {
            yield return new WaitForSeconds(delayTime);
            action?.Invoke();
            yield return new WaitForSeconds(delayTimeAdd);
            action1?.Invoke();
        }
        /// <summary>
        /// Gates both selection handlers; RepeatGame sets it once a round's buttons are ready.
        /// </summary>
        bool canBeSelected = false;
        /// <summary>
        /// 回答正确
        /// </summary>
        private IEnumerator rightAnswer()
        {
            // Plays the correct-answer sequence: the chosen side runs off, the photo follows 1.8 s
            // later, and after another 1.3 s the photo and thief hide and the tick appears.
            finger.SetActive(false);
            jiantou.SetActive(false);
            string paoName = string.Empty;
            // The side matching finalAnswer runs off with a flash: cepao for Left, thief for
            // Center and cepao2 for Right.
            switch (finalAnswer)
            {
                case "Left":
                    paoName = "xiaotoucepao";
                    cepao.SetActive(true);
                    cepao.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.ClearTracks();
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L4RunSound", false, 1);
                    cepao.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, paoName, false);
                    cameraLight.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shanguang", false);
                    break;
                case "Center":
                    //yizhipao
                    paoName = "yizhipao";
                    thief.SetActive(true);
                    thief.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.ClearTracks();
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L4RunSound", false, 1);
                    thief.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, paoName, false);
                    cameraLight.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shanguang", false);
                    break;
                case "Right":
                    //xiaotoucepao2
                    paoName = "xiaotoucepao2";
                    cepao2.SetActive(true);
                    cepao2.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.ClearTracks();
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L4RunSound", false, 1);
                    cepao2.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, paoName, false);
                    cameraLight.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shanguang", false);
                    break;
            }
            yield return new WaitForSeconds(1.8f);

            // tempNum stays -1 unless the round's photo array contains an object named exactly
            // like finalAnswer, so each array needs one object per answer name. The loop keeps the
            // last match.
            int tempNum = -1;
            switch (gameIndex)
            {
                case 0:
                    for (int i = 0; i < 3; i++)
                    {
                        if (T00[i].name == finalAnswer)
                        {
                            tempNum = i;
                        }
                    }
                    T00[tempNum].SetActive(true);
                    T00[tempNum].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "paizhao", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L4PhotoSound", false, 1);
                    break;
                case 1:
                    for (int i = 0; i < 3; i++)
                    {
                        if (T11[i].name == finalAnswer)
                        {
                            tempNum = i;
                        }
                    }
                    T11[tempNum].SetActive(true);
                    T11[tempNum].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "paizhao", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L4PhotoSound", false, 1);
                    break;
                case 2:
                    for (int i = 0; i < 3; i++)
                    {
                        if (T22[i].name == finalAnswer)
                        {
                            tempNum = i;
                        }
                    }
                    T22[tempNum].SetActive(true);
                    T22[tempNum].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "paizhao", false);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L4PhotoSound", false, 1);
                    break;
            }
            // After 1.3 s, hides both the photo and the thief figure shown at randomNum for this
            // round.
            yield return new WaitForSeconds(1.3f);
            switch (gameIndex)
            {
                case 0:
                    T00[tempNum].SetActive(false);
                    break;
                case 1:
                    T11[tempNum].SetActive(false);
                    break;
                case 2:
                    T22[tempNum].SetActive(false);
                    break;
            }
            switch (gameIndex)
            {
                case 0:
                    T0[randomNum].SetActive(false);
                    break;
                case 1:
                    T1[randomNum].SetActive(false);
                    break;
                case 2:
                    T2[randomNum].SetActive(false);
                    break;
            }
            dui.SetActive(true);
            dui.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
            SingletonMono<SoundMgr>.Instance.PlayCorrect();
            Debug.Log("---------------------");
            // The first action runs 1.5 s later; in PK mode it starts DelayPKGame, and in every
            // mode it hides the tick. The second action runs 0.5 s after that.
            StartCoroutine(DelayUse(1.5f, 0.5f, () => {
                
                if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                {
                    StartCoroutine(DelayPKGame());
                }
                Debug.Log("++++++++++++++++");
                dui.SetActive(false);
            }, () => {
                // Increments the field, not RepeatGame's copy, so the next GameCoroutine plays the
                // next map. For example, after round 2 the value becomes 3, the rounds end and,
                // outside PK mode, the score is sent.
                gameIndex++;
                if (gameIndex > 2)
                {
                    if (DataMgr.Instance.GamePlayMode != GamePlayModeEnum.Pk)
                        GameOverSendScore();
                    return;
                }


                StartCoroutine(GameCoroutine(1));
            }));


        }


        /// <summary>
        /// On a match, counts the correct answer and clears every button's handlers so no further
        /// click is taken, then plays rightAnswer. Otherwise it records the name, plays the
        /// wrong-side animation and counts the error.
        /// </summary>
        private void OnBtnCicked(GameObject go)
        {
            if (go.name.CompareTo(finalAnswer) == 0)
            {

                Debug.Log("right");
                currectCount++;
                for (int i = 0; i < Buttons.Length; i++)
                {
                    Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
                }
                StartCoroutine(rightAnswer());
            }
            else
            {
                wrongName = go.name;
                Debug.Log(wrongName + "   回答错误");
                // Switches off the canvas group's interactable flag until WrongCompleteAnim
                // switches it back on after the cross.
                transform.GetComponent<CanvasGroup>().interactable = false;
                Debug.Log("显示k thief ");
                StartCoroutine(HidenMyAnim(go.name));
                errorCount++;
                // The handlers stay registered, so the player can choose again after the cross. In
                // PK mode, DelayQuitePKGame ends the game as a loss 5 s after this click.
                StartCoroutine(DelayQuitePKGame());



            }



        }

        /// <summary>
        /// The chosen side runs off with a flash. After 2 s, the photo with that name shows for 1.3
        /// s, and 0.5 s later the error sound and the cross play. The thief figure at randomNum
        /// stays visible so the round can continue.
        /// </summary>
        IEnumerator HidenMyAnim(string name)
        {
            finger.SetActive(false);
            jiantou.SetActive(false);
            string paoName = string.Empty;

            switch (name)
            {
                case "Left":
                    paoName = "xiaotoucepao";
                    cepao.SetActive(true);
                    cepao.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.ClearTracks();
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L4RunSound", false, 1);
                    cepao.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, paoName, false);
                    cameraLight.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shanguang", false);
                    break;
                case "Center":
                    //yizhipao
                    paoName = "yizhipao";
                    thief.SetActive(true);
                    thief.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.ClearTracks();
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L4RunSound", false, 1);
                    thief.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, paoName, false);
                    cameraLight.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shanguang", false);
                    break;
                case "Right":
                    //xiaotoucepao2
                    paoName = "xiaotoucepao2";
                    cepao2.SetActive(true);
                    cepao2.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.ClearTracks();
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L4RunSound", false, 1);
                    cepao2.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, paoName, false);
                    cameraLight.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "shanguang", false);
                    break;
            }
            yield return new WaitForSeconds(2);

            // Finds the photo by the wrong button's name, in the same way rightAnswer looks one up
            // by finalAnswer.
            int tempNum = -1;
            switch (gameIndex)
            {
                case 0:
                    for (int i = 0; i < 3; i++)
                    {
                        if (T00[i].name == name)
                        {
                            tempNum = i;
                        }
                    }

                    T00[tempNum].SetActive(true);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L4PhotoSound", false, 1);
                    T00[tempNum].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "paizhao", false);
                    yield return new WaitForSeconds(1.3f);
                    T00[tempNum].GetComponent<Spine.Unity.SkeletonGraphic>().gameObject.SetActive(false);
                    break;
                case 1:
                    for (int i = 0; i < 3; i++)
                    {
                        if (T11[i].name == name)
                        {
                            tempNum = i;
                        }
                    }

                    T11[tempNum].SetActive(true);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L4PhotoSound", false, 1);
                    T11[tempNum].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "paizhao", false);
                    yield return new WaitForSeconds(1.3f);
                    T11[tempNum].GetComponent<Spine.Unity.SkeletonGraphic>().gameObject.SetActive(false);
                    break;
                case 2:
                    for (int i = 0; i < 3; i++)
                    {
                        if (T22[i].name == name)
                        {
                            tempNum = i;
                        }
                    }

                    T22[tempNum].SetActive(true);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T11L4PhotoSound", false, 1);
                    T22[tempNum].GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "paizhao", false);
                    yield return new WaitForSeconds(1.3f);
                    T22[tempNum].GetComponent<Spine.Unity.SkeletonGraphic>().gameObject.SetActive(false);
                    break;
            }
            yield return new WaitForSeconds(0.5f);
            SingletonMono<SoundMgr>.Instance.PlayError();
            cuo.SetActive(true);
            cuo.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
            // Attached on each wrong answer and removed in WrongCompleteAnim, so one handler is
            // active per cross.
            cuo.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.Complete += WrongCompleteAnim;
        }

        /// <summary>
        /// After 5 s in PK mode, stops all clips and reports a loss so PkQuestionMgr moves to the
        /// next game; in other modes it does nothing.
        /// </summary>
        IEnumerator DelayQuitePKGame()
        {
            yield return new WaitForSeconds(5f);
            if (SingletonMono<ETHotfix.DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<SoundMgr>.Instance.StopAllClip();
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }

        }

        /// <summary>
        /// Runs when the cross finishes. It restores interactability, the finger and the arrows,
        /// and detaches itself so later crosses do not call it twice.
        /// </summary>
        private void WrongCompleteAnim(Spine.TrackEntry obj)
        {
            transform.GetComponent<CanvasGroup>().interactable = true;
            cuo.SetActive(false);
            cuo.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.Complete -= WrongCompleteAnim;
            finger.SetActive(true);
            jiantou.SetActive(true);
            Debug.Log(wrongName + "   动画结束");
        }


        /// <summary>
        /// Finds the mengban child whose name is whichOne's number. It moves the child's local Y to
        /// end over startDuration with an elastic ease after startDelay, then fades the child's
        /// Image to transparent almost instantly after endDelay, with both tweens chained in one
        /// sequence. times sets the loop count of both tweens.
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration, float startDelay = 0, float endDelay = 4, int times = 1)
        {
            Sequence OpenBoxMoveSeqance = DOTween.Sequence();
            var open = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration).SetEase(Ease.InOutElastic).SetLoops(times).SetAutoKill(false).SetDelay(startDelay);
            var close = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0, 0.001f).SetEase(Ease.Linear).SetLoops(times).SetAutoKill(false).SetDelay(endDelay);


            OpenBoxMoveSeqance.Append(open).Append(close);


        }



        #endregion
    }
}
