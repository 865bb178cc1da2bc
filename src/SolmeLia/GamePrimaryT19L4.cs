/*
 * Runs a three-round picture quiz set as a chase between two Spine characters, xiongguo and xiniu.
 * StartGame plays an intro over a cover panel, then GameCoroutine starts the running animations
 * and the scrolling background, and RepeatGame builds each round through getRandomValue. A click
 * goes through OnBtnCicked, which compares the button's name with finalAnswer. A right answer
 * leads to DoAnswerRightAnim, which advances gameIndex and either starts the next round or ends
 * the game. A wrong answer leads to DoWrongAnswerAnim, which in PK mode reports a loss. Update
 * counts down the voice replay and answer-tip timers and turns confirm keys into clicks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SolmeLia;
using ETHotfix;
using System;
using UnityEngine.SceneManagement;

namespace SolmeLia
{

    public class GamePrimaryT19L4 : SolmeLiaCommonBase
    {
        /// <summary>
        /// Scrolling background; GameCoroutine stores its endless move in t1, and the answer
        /// coroutines pause and resume that move.
        /// </summary>
        public GameObject BG;
        /// <summary>
        /// Holds the "dui" and "cuo" images and an Animator whose states of the same names give
        /// right and wrong feedback.
        /// </summary>
        public GameObject duicuo;

        /// <summary>
        /// Delegate fields; Start adds the handlers below to them.
        /// </summary>
        public SelectClickHandle selectClickHandle;  //选中
        public SelectClickHandle deSelectClickHandle;  //未选中
        public GameObject finger;

        GamePlayModeEnum currentMode = GamePlayModeEnum.DayTask;

        /// <summary>
        /// Index-aligned with the children of timu: button i answers tile i. getRandomValue renames
        /// the buttons every round, and those names are the answer key.
        /// </summary>
        public GameObject[] Buttons;

        public GameObject xiniu;
        public GameObject xiongguo;

        /// <summary>
        /// Question panel whose children are the four answer tiles; each tile shows its sprite on
        /// its first child and slides between y 518 and 223.
        /// </summary>
        public GameObject timu;
        /// <summary>
        /// Each stage container has children named after the kind strings below, and each kind
        /// child has at least four item children carrying sprites.
        /// </summary>
        public GameObject stageOneGO;
        public GameObject stageTwoGO;
        public GameObject stageThreeGO;

        /// <summary>
        /// Kind names must match child names under the matching stage container; getRandomValue
        /// indexes these arrays with values from GetRandomRange(2, 0, 3).
        /// </summary>
        private string[] stageOneKinds = { "food", "fruit", "shucai" };
        private string[] stageTwoKinds = { "gongju", "wenju", "chufang" };
        private string[] stageThreeKinds = { "feiqin", "twofeetAnim", "threefeetAnim" };

        /// <summary>
        /// Intro cover with children named "0" to "3", animated by MengKaiChangAnim and faded by
        /// FadeMengBanAnim.
        /// </summary>
        public GameObject mengban;

        /// <summary>
        /// Remembers whether the finger was showing when the pause began, so unpausing restores
        /// only what pausing hid.
        /// </summary>
        private bool fingerState;

        /// <summary>
        /// Looping hint pulse from DOMyScaleTip, kept so a right answer can kill it.
        /// </summary>
        Sequence s;

        /// <summary>
        /// Name of the correct item for the current round; it stays empty until the first round is
        /// built, and DoWrongTip relies on that.
        /// </summary>
        private string finalAnswer = string.Empty;

        /// <summary>
        /// Click lock: OnBtnCicked clears both flags, and the completion callback of DOMyScale or
        /// DOMyScaleTip sets them again.
        /// </summary>
        protected bool canAnim = true;
        protected bool doingAnim = true;
        /// <summary>
        /// Slot index (0 to 3) of the correct tile, chosen in getRandomValue and used by
        /// DoWrongTip.
        /// </summary>
        private int tempfinalAnswer = -1;

        public static GamePrimaryT19L4 Instance = null;

        Tweener tXiNiu;
        Tweener tXiongGuo;
        /// <summary>
        /// Endless background scroll; TogglePause flips it, so pauses and resumes must come in
        /// pairs.
        /// </summary>
        Tweener t1;

        /// <summary>
        /// Clip that Update replays while the player is idle; it stays null until RepeatGame sets
        /// it.
        /// </summary>
        string soundTempName;

        /// <summary>
        /// The dui and cuo shaders are swapped before base.Start runs, and GetGamePlayInfo runs
        /// last, after both delegates are wired.
        /// </summary>
        protected override void Start()
        {
            duicuo.transform.Find("dui").GetComponent<UnityEngine.UI.Image>().material.shader = Shader.Find("UI/drawDui");
            duicuo.transform.Find("cuo").GetComponent<UnityEngine.UI.Image>().material.shader = Shader.Find("UI/drawCuo");

            base.Start();
            Instance = this;
            selectClickHandle += new SelectClickHandle(OnBtnSelected);
            deSelectClickHandle += new SelectClickHandle(OnBtnDeSelected);
            GetGamePlayInfo();
        }

        private void OnBtnDeSelected(GameObject go)
        {
        }

        /// <summary>
        /// Puts the finger on the selected button, then shifts it 50 units right and 50 down in
        /// local space so it points at the button instead of covering it.
        /// </summary>
        private void OnBtnSelected(GameObject go)
        {
            finger.transform.position = go.transform.position;
            finger.transform.localPosition += new Vector3(50f, -50f, 0f);
        }

        /// <summary>
        /// Pulses a tile 0.2 larger on each axis for 0.1 s and back for 0.1 s; the sequence's
        /// completion reopens the click lock after about 0.2 s.
        /// </summary>
        public virtual void DOMyScale(Transform trans)
        {
            Debug.Log("SelectBtn DOMyScale");
            Sequence repeatSeq = DOTween.Sequence();
            Vector3 orginScale = trans.localScale;

            Vector3 bigSacle = new Vector3(orginScale.x + 0.2f, orginScale.y + 0.2f, orginScale.z + 0.2f);

            Tweener t1 = trans.DOScale(bigSacle, 0.1f).SetEase(Ease.Linear).SetLoops(1).SetAutoKill(false);
            Tweener t2 = trans.DOScale(orginScale, 0.1f).SetEase(Ease.Linear).SetLoops(1).SetAutoKill(false);
            repeatSeq.OnComplete(delegate { doingAnim = true; canAnim = true; });
            repeatSeq.Append(t1).Append(t2);

        }

        /// <summary>
        /// The fade lasts 0.001 s after a 4.2 s delay, so the cover disappears at once, at the
        /// moment every intro piece has finished.
        /// </summary>
        public void FadeMengBanAnim()
        {
            Sequence seq = DOTween.Sequence();

            Tweener t11 = mengban.transform.GetComponent<Image>().DOFade(0, 0.001f).SetDelay(4.2f);
            seq.Append(t11);
        }


        /// <summary>
        /// Pause callback registered in StartGame: true freezes time and hides the finger, false
        /// restores time and shows the finger again only if it was visible before.
        /// </summary>
        private void HideFinger(bool isHide)
        {
            if (isHide)
            {
                fingerState = finger.activeSelf;
                if (fingerState)
                {
                    finger.SetActive(false);
                }
                Time.timeScale = 0f;
            }
            else
            {
                Time.timeScale = 1f;

                // Needs both checks so a finger that was already hidden at pause time, or shown
                // again in the meantime, is left alone.
                if (fingerState && finger.activeSelf == false)
                {
                    fingerState = false; 
                    finger.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Sequence: cover fade timer, pause hook, hidden finger, title voice, staggered intro
        /// drops, background music outside PK mode, then the game coroutine after 4.6 s.
        /// </summary>
        public override void StartGame(int gameIndex)
        {
            FadeMengBanAnim();
            RegisterGetPauseEvent(HideFinger);
            finger.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT19L4");
            // For each piece, start delay plus the 2 s drop plus end delay sums to 4.2 s: 0+2+2.2,
            // 0.4+2+1.8, 0.8+2+1.4 and 1.2+2+1.
            MengKaiChangAnim(0, 1000, 0, 2, 0.5f, 0f, 2.2f, 1);
            MengKaiChangAnim(1, 1000, 0, 2, 0.5f, 0.4f, 1.8f, 1);
            MengKaiChangAnim(2, 1000, 0, 2, 0.5f, 0.8f, 1.4f, 1);
            MengKaiChangAnim(3, 1000, 0, 2, 0.5f, 1.2f, 1f, 1);
            if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            // From here Update adds frame time to timerCount.
            readyCountTime = true;
            StartCoroutine(GameCoroutine(4.6f));
        }

        IEnumerator GameCoroutine(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            yield return null;
            SingletonMono<SoundMgr>.Instance.PlayClip("T19L4Run", true);

            tXiNiu = xiniu.transform.DOLocalMoveX(-360, 5);
            tXiongGuo = xiongguo.transform.DOLocalMoveX(366, 5);

           xiniu.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pao", true);
           xiongguo.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pao", true);

            yield return new WaitForSeconds(1f);

            // 7.5 / 0.5 gives one 15 s pass to x 1280, restarted without end.
            t1 = BG.transform.DOLocalMoveX(1280, 7.5f / 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Restart);

            // Three seconds later RepeatGame slides in the first question, using the gameIndex
            // member.
            StartCoroutine(RepeatGame(gameIndex));
        }

        /// <summary>
        /// Invoked by Update after the tip countdown; the empty check skips it before any round has
        /// been built.
        /// </summary>
        public override void DoWrongTip()
        {
            if (string.IsNullOrEmpty(finalAnswer))
            {
                return;
            }
            Debug.Log("finalAnswer:" + finalAnswer);

            // The correct tile sits at timu child tempfinalAnswer, because getRandomValue placed
            // it there.
            DOMyScaleTip(timu.transform.GetChild(tempfinalAnswer));
        }

        /// <summary>
        /// Same pulse as DOMyScale, but with 0.5 s steps and endless looping. It is stored in s so
        /// OnBtnCicked can kill it on a right answer.
        /// </summary>
        public virtual void DOMyScaleTip(Transform trans)
        {
            SingletonMono<SoundMgr>.Instance.PlaySoundTips();
            SingletonMono<SoundMgr>.Instance.PlayClip("T6L2TipAnswer");

            Debug.Log("SelectBtn DOMyScale");
            s = DOTween.Sequence();
            Vector3 orginScale = trans.localScale;

            Vector3 bigSacle = new Vector3(orginScale.x + 0.2f, orginScale.y + 0.2f, orginScale.z + 0.2f);

            Tweener t1 = trans.DOScale(bigSacle, 0.5f).SetEase(Ease.Linear).SetLoops(1).SetAutoKill(false);
            Tweener t2 = trans.DOScale(orginScale, 0.5f).SetEase(Ease.Linear).SetLoops(1).SetAutoKill(false);
            s.OnComplete(delegate { doingAnim = true; canAnim = true; });
            s.Append(t1).Append(t2);
            s.SetLoops(-1);

        }

        public override void PlayTipVoice()
        {
        }

        /// <summary>
        /// Drops mengban child whichOne to local y end over startDuration after startDelay, then
        /// fades its image after endDelay; start and times pass through as given.
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration, float startDelay = 0, float endDelay = 4, int times = 1)
        {
            Sequence seq = DOTween.Sequence();

            Tweener t1 = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration).SetEase(Ease.InOutElastic).SetLoops(times).SetAutoKill(false).SetDelay(startDelay);
            Tweener t3 = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0, 0.001f).SetEase(Ease.Linear).SetLoops(times).SetAutoKill(false).SetDelay(endDelay);

            seq.Append(t1);
            seq.Append(t3);
        }

        /// <summary>
        /// Each round: after 3 s the tiles slide to y 223, the intro voice plays and becomes the
        /// idle replay clip, new content is built, then clicks are wired and the first button is
        /// selected.
        /// </summary>
        IEnumerator RepeatGame(int gameIndex)
        {
            yield return new WaitForSeconds(3);
            timu.transform.DOLocalMoveY(223, 1);
            SingletonMono<SoundMgr>.Instance.PlayClip("T19L4TitleDown");
            SingletonMono<SoundMgr>.Instance.PlayClip("PrimaryIntroduceT19L4");
            soundTempName = "PrimaryIntroduceT19L4";

            getRandomValue(gameIndex);

            finger.SetActive(true);
            // Handlers are added every round; DoAnswerRightAnim removes them all first, so a
            // button never holds two.
            for (int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
            }

            Buttons[0].GetComponent<SelectBtn>().Select();

            // Restarts both idle timers: voice replay after 8.5 s and the answer hint after 12.5
            // s.
            tipSoundTime = 8.5f;
            canWrongAnswerTip = 12.5f;

        }

        private float rightAnswerTip = 15f;

        /// <summary>
        /// Plays the hit on xiniu and advances gameIndex. After the third right answer it plays the
        /// win; otherwise it resumes the chase and starts the next round, or hands over to
        /// DelayPKGame in PK mode.
        /// </summary>
        IEnumerator DoAnswerRightAnim()
        {
            currectCount++;
            finger.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayCorrect();
            for (int i = 0; i < Buttons.Length; i++)
            {
                // Removing all handlers stops further answers until RepeatGame wires the buttons
                // again.
                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
            }
            // gameIndex is the count of rounds cleared: 0 to 1 to 2 moves through stages two and
            // three, and 3 (> 2) ends the game.
            gameIndex++;
            xiongguo.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "kaiqiang", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T19L4Gun");
            yield return new WaitForSeconds(0.4f);

            SingletonMono<SoundMgr>.Instance.PlayClip("T19L4TitleDown");
            if (gameIndex > 2)
            {
                xiongguo.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pao", true);

                xiniu.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pudao", false);
                SingletonMono<SoundMgr>.Instance.StopClip("T19L4Run");
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L4XiNiuLose");

                xiongguo.transform.DOLocalMoveX(-300, 2);
            }
            else
            {
                SingletonMono<SoundMgr>.Instance.StopClip("T19L4Run");
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L4XiNiuHeart");
                xiniu.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "beigongji", false);
            }

            // Pauses the scroll. The non-final branch resumes it after 0.5 s, and the final branch
            // leaves it paused.
            t1.TogglePause();

            if (gameIndex > 2)
            {
                yield return new WaitForSeconds(2.0f);
                xiongguo.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "huanhu", true);
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L4Sucess");
                SingletonMono<SoundMgr>.Instance.PlaySoundWin();
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
            }
            else if (gameIndex <= 2)
            {
                duicuo.GetComponent<Animator>().Play("dui");
                SingletonMono<SoundMgr>.Instance.PlayEffectCurrect();
                yield return new WaitForSeconds(0.5f);
                t1.TogglePause();
                xiongguo.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pao", true);
                xiniu.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pao", true);
                SingletonMono<SoundMgr>.Instance.PlayClip("T19L4Run", true);

            }
            // Sends the tiles back up to y 518 before the next round or the ending.
            timu.transform.DOLocalMoveY(518, 1);
            if (gameIndex <= 2)
            {
                if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                {
                    StartCoroutine(DelayPKGame());
                }
                else
                {
                    StartCoroutine(RepeatGame(gameIndex));
                }
            }
            else if (gameIndex > 2)
            {
                duicuo.GetComponent<Animator>().Play("dui");
                if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                {
                    StartCoroutine(DelayPKGame());
                }
                else
                {

                    // Outside PK mode the score is sent after a 2 s pause for the win animation.
                    yield return new WaitForSeconds(2f);
                    GameOverSendScore();
                }
            }
        }

        /// <summary>
        /// Blocks input through the CanvasGroup while xiniu's bomb hits xiongguo and the scroll
        /// pauses for 0.5 s, then resumes. The same question stays up for another try unless PK
        /// mode ends it.
        /// </summary>
        IEnumerator DoWrongAnswerAnim()
        {
            // Update also checks this flag, so confirm keys are blocked as well as pointer clicks.
            this.GetComponent<CanvasGroup>().interactable = false;
            errorCount++;
            SingletonMono<SoundMgr>.Instance.PlayError();
            xiniu.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "rengzhadan", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T19L4XiNiuBomb");
            yield return new WaitForSeconds(0.6f);
            xiongguo.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "baozha", false);
            SingletonMono<SoundMgr>.Instance.PlayClip("T19L4XiongGuoHeart");
            // Paired with the toggle below, so the background scroll ends in the same running
            // state it had before.
            t1.TogglePause();

            duicuo.GetComponent<Animator>().Play("cuo");

            yield return new WaitForSeconds(0.5f);

            this.GetComponent<CanvasGroup>().interactable = true;

            t1.TogglePause();
            xiongguo.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pao", true);
            xiniu.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "pao", true);

            StartCoroutine(DelayQuitePKGame());
        }
        /// <summary>
        /// In PK mode, a wrong answer ends the question as a loss after 1.2 s; in other modes
        /// nothing happens.
        /// </summary>
        IEnumerator DelayQuitePKGame()
        {
            yield return new WaitForSeconds(1.2f);
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<SoundMgr>.Instance.StopAllClip();
                SingletonMono<PkQuestionMgr>.Instance.NextGame(ETHotfix.PkResultTypeEnum.Lose);
            }
        }

        /// <summary>
        /// The scale pulse is guarded by the click lock, but the answer check below runs on every
        /// click. The slot index comes from matching names against Buttons.
        /// </summary>
        private void OnBtnCicked(GameObject go)
        {
            Debug.Log(go.name);
            if (canAnim && doingAnim)
            {
                canAnim = false;
                doingAnim = false;
                int tempNum = -1;
                // Matches by name because getRandomValue wrote the item names onto the buttons;
                // the last match wins.
                for (int i = 0; i < Buttons.Length; i++)
                {
                    if (Buttons[i].name.Equals(go.name))
                    {
                        tempNum = i;
                    }
                }
                Debug.Log("tempNum: " + tempNum);

                DOMyScale(timu.transform.GetChild(tempNum));

            }

            // A right answer is a button name equal to finalAnswer.
            if (go.name.CompareTo(finalAnswer) == 0)
            {
                // Setting both timers to int.MaxValue stops the hint and replay for the rest of
                // the round; RepeatGame resets them.
                canWrongAnswerTip = int.MaxValue;
                if (s != null)
                {
                    s.Kill(false);
                    s = null;
                }
                Debug.Log("回答正确");
                tipSoundTime = int.MaxValue;
                SingletonMono<SoundMgr>.Instance.StopClip(soundTempName);
                StartCoroutine(DoAnswerRightAnim());
            }
            else
            {
                Debug.Log("回答错误");
                StartCoroutine(DoWrongAnswerAnim());
            }
        }

        /// <summary>
        /// Builds one round for stage currGameIndex (0, 1 or 2) and always returns null; any other
        /// index leaves the tiles unchanged.
        /// </summary>
        Dictionary<string, string> getRandomValue(int currGameIndex)
        {
            // The first index gives the correct item's kind and the second gives the kind of the
            // three distractors.
            int[] randomSelectKinds = GetRandomRange(2, 0, 3);

            string questionTypeOne = null;
            string questionTypeTwo = null;

            List<int> indexList = new List<int> { 0, 1, 2, 3 };  //正确答案此次一个index，剩下3个是错误答案的index

            // The int overload excludes the maximum, so the slot is 0 to 3.
            tempfinalAnswer = UnityEngine.Random.Range(0, 4);

            switch (currGameIndex)
            {
                case 0:
                    questionTypeOne = stageOneKinds[randomSelectKinds[0]];
                    questionTypeTwo = stageOneKinds[randomSelectKinds[1]];

                    // Example: a slot of 2 leaves indexList as {0, 1, 3}, which receive the three
                    // distractors.
                    indexList.Remove(tempfinalAnswer);

                    int[] correctAnswer = GetRandomRange(1, 0, 4);
                    // Copies the item's sprite onto the tile and resizes it, then stores the item
                    // name both as finalAnswer and as the button name, which is how clicks are
                    // judged.
                    timu.transform.GetChild(tempfinalAnswer).transform.GetChild(0).GetComponent<Image>().sprite = stageOneGO.transform.Find(questionTypeOne).GetChild(correctAnswer[0]).GetComponent<Image>().sprite;
                    timu.transform.GetChild(tempfinalAnswer).transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                    finalAnswer = stageOneGO.transform.Find(questionTypeOne).GetChild(correctAnswer[0]).name;
                    Buttons[tempfinalAnswer].transform.name = stageOneGO.transform.Find(questionTypeOne).GetChild(correctAnswer[0]).name;

                    // Three item indices from 0 to 3 in the distractor kind, placed in order into
                    // the slots left in indexList.
                    int[] wrongAnswer = GetRandomRange(3, 0, 4);
                    for (int i = 0; i < 3; i++)
                    {
                        timu.transform.GetChild(indexList[i]).transform.GetChild(0).GetComponent<Image>().sprite = stageOneGO.transform.Find(questionTypeTwo).GetChild(wrongAnswer[i]).GetComponent<Image>().sprite;
                        timu.transform.GetChild(indexList[i]).transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                        Buttons[indexList[i]].transform.name = stageOneGO.transform.Find(questionTypeTwo).GetChild(wrongAnswer[i]).name;
                    }

                    break;
                // Same steps as stage one, using stageTwoGO and stageTwoKinds.
                case 1:
                    questionTypeOne = stageTwoKinds[randomSelectKinds[0]];
                    questionTypeTwo = stageTwoKinds[randomSelectKinds[1]];
                    indexList.Remove(tempfinalAnswer);

                    int[] correctAnswer2 = GetRandomRange(1, 0, 4);
                    timu.transform.GetChild(tempfinalAnswer).transform.GetChild(0).GetComponent<Image>().sprite = stageTwoGO.transform.Find(questionTypeOne).GetChild(correctAnswer2[0]).GetComponent<Image>().sprite;
                    timu.transform.GetChild(tempfinalAnswer).transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                    finalAnswer = stageTwoGO.transform.Find(questionTypeOne).GetChild(correctAnswer2[0]).name;
                    Buttons[tempfinalAnswer].transform.name = stageTwoGO.transform.Find(questionTypeOne).GetChild(correctAnswer2[0]).name;

                    int[] wrongAnswer2 = GetRandomRange(3, 0, 4);
                    for (int i = 0; i < 3; i++)
                    {
                        timu.transform.GetChild(indexList[i]).transform.GetChild(0).GetComponent<Image>().sprite = stageTwoGO.transform.Find(questionTypeTwo).GetChild(wrongAnswer2[i]).GetComponent<Image>().sprite;
                        timu.transform.GetChild(indexList[i]).transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                        Buttons[indexList[i]].transform.name = stageTwoGO.transform.Find(questionTypeTwo).GetChild(wrongAnswer2[i]).name;
                    }
                    break;
                // Same steps, using stageThreeGO and stageThreeKinds.
                case 2:
                    questionTypeOne = stageThreeKinds[randomSelectKinds[0]];
                    questionTypeTwo = stageThreeKinds[randomSelectKinds[1]];
                    indexList.Remove(tempfinalAnswer);

                    int[] correctAnswer3 = GetRandomRange(1, 0, 4);
                    timu.transform.GetChild(tempfinalAnswer).transform.GetChild(0).GetComponent<Image>().sprite = stageThreeGO.transform.Find(questionTypeOne).GetChild(correctAnswer3[0]).GetComponent<Image>().sprite;
                    timu.transform.GetChild(tempfinalAnswer).transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                    finalAnswer = stageThreeGO.transform.Find(questionTypeOne).GetChild(correctAnswer3[0]).name;
                    Buttons[tempfinalAnswer].transform.name = stageThreeGO.transform.Find(questionTypeOne).GetChild(correctAnswer3[0]).name;

                    int[] wrongAnswer3 = GetRandomRange(3, 0, 4);
                    for (int i = 0; i < 3; i++)
                    {
                        timu.transform.GetChild(indexList[i]).transform.GetChild(0).GetComponent<Image>().sprite = stageThreeGO.transform.Find(questionTypeTwo).GetChild(wrongAnswer3[i]).GetComponent<Image>().sprite;
                        timu.transform.GetChild(indexList[i]).transform.GetChild(0).GetComponent<Image>().SetNativeSize();
                        Buttons[indexList[i]].transform.name = stageThreeGO.transform.Find(questionTypeTwo).GetChild(wrongAnswer3[i]).name;
                    }
                    break;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Countdown until the idle voice replays; RepeatGame sets it to 8.5 and a right answer
        /// sets it to int.MaxValue.
        /// </summary>
        public float tipSoundTime = 8.5f;

        /// <summary>
        /// Does nothing while paused. Otherwise it runs the voice replay, the one-shot answer hint,
        /// the game timer and the keyboard or joystick confirm.
        /// </summary>
        void Update()
        {
            if (GetPause())
                return;
            tipSoundTime -= Time.deltaTime;
            // After a replay the timer stays at or below zero; once the clip reports that it is
            // playing, the timer goes back to 8.5 s.
            if (tipSoundTime <= 0 && soundTempName != null)
            {
                if (!(SingletonMono<SoundMgr>.Instance.isPlaying(soundTempName)))
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip(soundTempName);
                }
                else
                {
                    tipSoundTime = 8.5f;
                }
            }

            // The hint fires once: the timer jumps to int.MaxValue before DoWrongTip runs.
            if (isTips)
            {
                canWrongAnswerTip -= Time.deltaTime;
                if (canWrongAnswerTip <= 0)
                {
                    canWrongAnswerTip = int.MaxValue;
                    DoWrongTip();
                }

            }
            if (readyCountTime)
            {
                timerCount += Time.deltaTime;
            }

            // Confirm keys click the selected object only if it has a SelectBtnT19L4 and the
            // canvas is interactable.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                GameObject select = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                if (select != null)
                {
                    if(this.GetComponent<CanvasGroup>().interactable == false)
                    {
                        return;
                    }
                    SelectBtnT19L4 t = select.GetComponent<SelectBtnT19L4>();
                    if (t != null)
                    {
                        t.OnClick();
                    }
                }
            }
        }
    }

}
