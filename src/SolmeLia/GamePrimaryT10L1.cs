/*
 * Runs a three-stage counting quiz. Each stage shows one scene picture, picks one of four
 * questions at random, speaks the prompt and fills four answer buttons with the correct count and
 * three distractors. A click, or a confirm key read in Update, compares the button's name with
 * finalAnswer. A right answer counts the items aloud with markers, plays a success animation and
 * moves gameIndex on until all three stages are done. A wrong answer plays an error animation and
 * leaves the same options open, or ends the game as a loss in Pk mode. StartGame must run first,
 * and gameIndex, currentQuestion, soundTempName and the CanvasGroup's interactable flag are shared
 * by the methods and coroutines.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using LitJson;
using System.Linq;
using System.Collections;
using System;

namespace SolmeLia
{
    public class GamePrimaryT10L1: SolmeLiaCommonBase
    {
        /// <summary>
        /// Set to this component in Start and stays null until then.
        /// </summary>
        public static GamePrimaryT10L1 Instance = null;
        /// <summary>
        /// 对
        /// </summary>
        public GameObject duiSign;
        /// <summary>
        /// 错
        /// </summary>
        public GameObject cuoSign;

        ETHotfix.GamePlayModeEnum currentMode = ETHotfix.GamePlayModeEnum.DayTask;
        /// <summary>
        /// Index 0..3 of the question in the current stage: chosen in AnswerQuestion, raised by one
        /// on a correct answer before DelayUse reads it, and reset to 0 in DelayHidenDui.
        /// </summary>
        int currentQuestion = 0;
        /// <summary>
        /// Seconds left before Update may replay the spoken prompt; Update rewinds it to 10 only
        /// once it sees the prompt playing.
        /// </summary>
        public float tipSoundTime = 10;
        public GameObject CorrectEffect;
        public GameObject WrongEffect;

        /// <summary>
        /// //选中事件
        /// </summary>
        public SelectClickHandle selectClickHandle;
        /// <summary>
        /// //取消选择啊事件
        /// </summary>
        public SelectClickHandle deSelectClickHandle;

        /// <summary>
        /// 手指
        /// </summary>
        public GameObject finger;
        /// <summary>
        /// Answer buttons; AnswerQuestion writes each button's name as its answer value, so the
        /// name is what OnBtnCicked compares.
        /// </summary>
        public GameObject[] Buttons;
        /// <summary>
        /// Options panel; it slides in and out on local x, and its children named "0", "1", ...
        /// hold the Text labels matching Buttons by index.
        /// </summary>
        public GameObject choice;
        public GameObject picture;

        /// <summary>
        /// 第一种排序
        /// </summary>
        public GameObject[] Stage0Set0Items;
        /// <summary>
        /// 第二种排序
        /// </summary>
        public GameObject[] Stage0Set1Items;
        /// <summary>
        /// 第三种排序
        /// </summary>
        public GameObject[] Stage0Set2Items;
        /// <summary>
        /// 第四种排序
        /// </summary>
        public GameObject[] Stage0Set3Items;

        /// <summary>
        /// Stage1 and Stage2 arrays follow the Stage0 pattern: SetN holds the objects marked and
        /// counted after a correct answer to question N of that stage.
        /// </summary>
        public GameObject[] Stage1Set0Items;
        public GameObject[] Stage1Set1Items;
        public GameObject[] Stage1Set2Items;
        public GameObject[] Stage1Set3Items;

        public GameObject[] Stage2Set0Items;
        public GameObject[] Stage2Set1Items;
        public GameObject[] Stage2Set2Items;
        public GameObject[] Stage2Set3Items;

        /// <summary>
        /// Correct count per [stage, question], read as setAnsweres[gameIndex, currentQuestion];
        /// for example stage 1, question 3 gives 10. With every entry at least 2, the lower
        /// distractor in AnswerQuestion stays at 1 or more.
        /// </summary>
        int[,] setAnsweres = new int[3, 4] { { 3, 2, 7, 8 }, { 3, 4, 4, 10 }, { 3, 4, 7, 14 } };
        /// <summary>
        /// Correct count as a string, compared with the clicked button's name.
        /// </summary>
        string finalAnswer = string.Empty;

        /// <summary>
        /// 绿色遮罩
        /// </summary>
        public GameObject mengban;

        /// <summary>
        /// True once a pause has hidden the finger, so resuming can show it again.
        /// </summary>
        private bool hidenState = false;
        /// <summary>
        /// 当前提示音频名称
        /// </summary>
        private string soundTempName;
        protected override void Start()
        {
            base.Start();
            Instance = this;
            // These delegates are subscribed here; the handler moves the finger to whichever
            // button is reported as selected.
            selectClickHandle += OnBtnSelected;
            deSelectClickHandle += OnBtnDeSelected;
            GetGamePlayInfo();
            

        }

        private void OnBtnDeSelected(GameObject go)
        {

        }
        /// <summary>
        /// Looping background clip per stage, indexed by gameIndex in RepeatGame, which stops any
        /// entry still playing before starting the new one, so only one loops at a time.
        /// </summary>
        string[] backSound = { "T10L1Scene0BackSound", "T10L1Scene1BackSound", "T10L1Scene2BackSound" };
        /// <summary>
        /// //选中事件
        /// </summary>
        /// <param name="go"></param>
        private void OnBtnSelected(GameObject go)
        {
            Debug.Log("OnBtnSelected: " + go.name);
            // Snaps the finger to the button's world position, then shifts it by (50, -50) in
            // local units so it sits beside the button.
            finger.transform.position = go.transform.position;
            finger.transform.localPosition += new Vector3(50, -50, 0);
        }
        public void FadeMengBanAnim()
        {
            // Hides the green overlay by fading its alpha to 0 almost instantly after a 4.2 s
            // delay, the same total time the opening strips take in StartGame.
            Sequence seq = DOTween.Sequence();
            seq.Append(mengban.transform.GetComponent<Image>().DOFade(0, 0.001f).SetDelay(4.2f));
        }
        private void HideFinger(bool isHide)
        {
            // Pause callback registered in StartGame. Setting Time.timeScale to 0 also halts
            // WaitForSeconds waits and scaled-time tweens, so the quiz freezes with it. On resume,
            // time is restored and the finger is shown again only if a pause hid it and it is
            // still inactive.
            if (isHide)
            {
                hidenState = true;
                finger.SetActive(false);
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
                if (hidenState && !finger.activeSelf)
                {
                    hidenState = false;
                    finger.SetActive(true);
                }
            }

        }
        public override void StartGame(int gameIndex)
        {
            RegisterGetPauseEvent(HideFinger);
            // Hides every scene picture and shows only the child named after gameIndex, e.g. "0"
            // for the first stage.
            for (int i = 0; i < picture.transform.childCount; i++)
            {
                picture.transform.GetChild(i).gameObject.SetActive(false);
            }
            picture.transform.Find(gameIndex + string.Empty).gameObject.SetActive(true);
            FadeMengBanAnim();
            finger.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT10L1");
            // Four overlay strips drop to local y 0 with start delays of 0, 0.4, 0.8 and 1.2 s and
            // fade delays of 2.2, 1.8, 1.4 and 1 s; for each strip startDelay + 2 s move +
            // endDelay comes to 4.2 s, matching FadeMengBanAnim.
            MengKaiChangAnim(0, 1000, 0, 2, 0.5f, 0, 2.2f, 1);
            MengKaiChangAnim(1, 1000, 0, 2, 0.5f, 0.4f, 1.8f, 1);
            MengKaiChangAnim(2, 1000, 0, 2, 0.5f, 0.8f, 1.4f, 1);
            MengKaiChangAnim(3, 1000, 0, 2, 0.5f, 1.2f, 1f, 1);
            // Background music plays only outside Pk mode.
            if (!SingletonMono<ETHotfix.DataMgr>.Instance.GamePlayMode.Equals(ETHotfix.GamePlayModeEnum.Pk))
            {
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            }
            readyCountTime = true;
            // GameCoroutine waits 4.6 - 1.5 = 3.1 s before building the first question.
            StartCoroutine(GameCoroutine(4.6f));
        }
        IEnumerator GameCoroutine(float delayTime)
        {
            // Clears leftover effects and the finger, waits delayTime minus 1.5 s, then sets up
            // the stage held in the gameIndex field.
            CorrectEffect.SetActive(false);
            WrongEffect.SetActive(false);
            finger.SetActive(false);
            yield return new WaitForSeconds(delayTime - 1.5f);
            RepeatGame(gameIndex);
        }

        private void PlayLevelStageSound()
        {
            // Maps (gameIndex, currentQuestion) to its spoken prompt. The name goes into
            // soundTempName, where Update's repeat timer and OnBtnCicked find it, and the clip
            // plays unless it is already playing. Question 3 uses the same clip in all stages; an
            // index outside these cases leaves soundTempName unchanged.
            switch (gameIndex)
            {
                case 0:
                    switch (currentQuestion)
                    {
                        case 0:
                            soundTempName = "T10L1HowMangSheap";
                            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T10L1HowMangSheap"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1HowMangSheap");
                            }
                            break;
                        case 1:
                            soundTempName = "T10L1HowMangRoo";
                            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T10L1HowMangRoo"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1HowMangRoo");
                            }

                            break;
                        case 2:
                            soundTempName = "T10L1HowMangFourLegsAnimal";
                            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T10L1HowMangFourLegsAnimal"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1HowMangFourLegsAnimal");
                            }
                            break;
                        case 3:
                            soundTempName = "T10L1HowMangAnimal";
                            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T10L1HowMangAnimal"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1HowMangAnimal");
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case 1:
                    switch (currentQuestion)
                    {
                        case 0:
                            soundTempName = "T10L1HowMangMonkey";
                            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T10L1HowMangMonkey"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1HowMangMonkey");
                            }
                            break;
                        case 1:
                            soundTempName = "T10L1HowManyRabbitAndFox";
                            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T10L1HowManyRabbitAndFox"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1HowManyRabbitAndFox");
                            }
                            break;
                        case 2:
                            soundTempName = "T10L1HowManyAnimalOnTheTree";
                            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T10L1HowManyAnimalOnTheTree"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1HowManyAnimalOnTheTree");
                            }
                            break;
                        case 3:
                            soundTempName = "T10L1HowMangAnimal";
                            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T10L1HowMangAnimal"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1HowMangAnimal");
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                case 2:
                    switch (currentQuestion)
                    {
                        case 0:
                            soundTempName = "T10L1HowManyFrog";
                            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T10L1HowManyFrog"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1HowManyFrog");
                            }
                            break;
                        case 1:
                            soundTempName = "T10L1HowManyAnimlIntheWater";
                            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T10L1HowManyAnimlIntheWater"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1HowManyAnimlIntheWater");
                            }
                            break;
                        case 2:
                            soundTempName = "T10L1HowManyAnimlOntheLand";
                            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T10L1HowManyAnimlOntheLand"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1HowManyAnimlOntheLand");
                            }
                            break;
                        case 3:
                            soundTempName = "T10L1HowMangAnimal";
                            if (!SingletonMono<SoundMgr>.Instance.isPlaying("T10L1HowMangAnimal"))
                            {
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1HowMangAnimal");
                            }
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }
        }
        public void AnswerQuestion()
        {
            // Integer Random.Range excludes the upper bound, so this picks question 0..3.
            currentQuestion = UnityEngine.Random.Range(0, 4);
            PlayLevelStageSound();
            // Example: gameIndex 0 and currentQuestion 2 give 7.
            int correctAnswer = setAnsweres[gameIndex, currentQuestion];
            int[] answers = new[] { correctAnswer, 1, 2, 5 };
            // answers[1] lies below the answer: 1 less when it is 2 or less, 1 or 2 less when it
            // is 3, and 1 to 3 less otherwise.
            if (correctAnswer <= 2)
            {
                answers[1] = correctAnswer - 1;
            }
            else if (correctAnswer == 3)
            {
                answers[1] = correctAnswer - UnityEngine.Random.Range(1, 3);
            }
            else
            {
                answers[1] = correctAnswer - UnityEngine.Random.Range(1, 4);
            }

            // answers[2] is 1 or 2 above and answers[3] is 3 or 4 above, so the four values never
            // collide; for 7 the options are one of 4..6, 7, one of 8..9 and one of 10..11.
            // Distinct values matter because buttons are matched by name.
            answers[2] = correctAnswer + UnityEngine.Random.Range(1, 3);

            answers[3] = correctAnswer + UnityEngine.Random.Range(3, 5);
            var index = UnityEngine.Random.Range(0, 1);
            // s[i] picks which entry of answers button i shows; the correct option is found by its
            // value, not its position.
            int[] s = GetRandomRange(4, 0, 4);

            finalAnswer = correctAnswer.ToString();
            for (int i = 0; i < s.Length; i++)
            {
                // The button's name and the label under choice child i get the same value, so what
                // the player sees is what OnBtnCicked compares.
                Buttons[i].transform.name = answers[s[i]].ToString();
                choice.transform.Find(i + string.Empty).GetComponent<Text>().text = answers[s[i]].ToString();
                // Handlers are added once per question; RepeatGame and a correct click clear them
                // with RemoveAllEventHandle, so a button does not collect handlers across
                // questions.
                Buttons[i].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
            }
            Debug.Log("答案： " + finalAnswer);
            // Slides the options in to local x 510 over 1 s, then OnChoiceInScene unlocks input.
            choice.transform.DOLocalMoveX(510, 1f).OnComplete(OnChoiceInScene);
        }

        public void RepeatGame(int gameIndex)
        {
            // The gameIndex parameter picks the background clip and picture, while AnswerQuestion
            // reads the gameIndex field; GameCoroutine passes the field, so both agree.
            for (int i = 0; i < backSound.Length; i++)
            {
                if (SingletonMono<SoundMgr>.Instance.isPlaying(backSound[i]))
                {
                    SingletonMono<SoundMgr>.Instance.StopClip(backSound[i]);
                }
            }
            SingletonMono<SoundMgr>.Instance.PlayClip(backSound[gameIndex], true);
            CorrectEffect.SetActive(false);
            WrongEffect.SetActive(false);
            for (int i = 0; i < picture.transform.childCount; i++)
            {
                picture.transform.GetChild(i).gameObject.SetActive(false);
            }
            for (int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
            }

            picture.transform.Find(gameIndex + string.Empty).gameObject.SetActive(true);

            AnswerQuestion();
        }
        /// <summary>
        /// 题目有显示完了
        /// </summary>
        private void OnChoiceInScene()
        {
            // Shows the finger, unlocks the CanvasGroup and selects the first button, giving
            // confirm keys a target.
            finger.SetActive(true);
            transform.GetComponent<CanvasGroup>().interactable = true;
            Buttons[0].GetComponent<SelectBtn>().Select();
        }
        /// <summary>
        /// 逐个标记并数出答对题目中的动物
        /// </summary>
        /// <param name="delayTime"></param>
        /// <returns></returns>
        IEnumerator DelayUse(float delayTime, float delayTimeAdd, Action action, Action action1)
        {
            // OnBtnCicked raises currentQuestion before starting this, so the cases are 1..4:
            // question 0 arrives as 1 and marks StageNSet0Items, and so on. For each item the
            // duiSign child named by its index is moved onto it and shown, and the number clip for
            // index + 1 plays, half a second apart; duiSign needs one child per item index.
            switch (gameIndex)
            {
                case 0:
                    switch (currentQuestion)
                    {
                        case 1:
                            for (int i = 0; i < Stage0Set0Items.Length; i++)
                            {
                                // Example: a three-item array puts markers "0", "1", "2" on the
                                // items and plays T10L1num1 to T10L1num3.
                                duiSign.transform.Find(i + string.Empty).position = Stage0Set0Items[i].transform.position;
                                duiSign.transform.Find(i + string.Empty).gameObject.SetActive(true);
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1num" + (i + 1));
                                yield return new WaitForSeconds(0.5f);
                            }
                            break;
                        case 2:
                            for (int i = 0; i < Stage0Set1Items.Length; i++)
                            {
                                duiSign.transform.Find(i + string.Empty).position = Stage0Set1Items[i].transform.position;
                                duiSign.transform.Find(i + string.Empty).gameObject.SetActive(true);
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1num" + (i + 1));
                                yield return new WaitForSeconds(0.5f);

                            }
                            break;
                        case 3:
                            for (int i = 0; i < Stage0Set2Items.Length; i++)
                            {
                                duiSign.transform.Find(i + string.Empty).position = Stage0Set2Items[i].transform.position;
                                duiSign.transform.Find(i + string.Empty).gameObject.SetActive(true);
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1num" + (i + 1));
                                yield return new WaitForSeconds(0.5f);

                            }
                            break;
                        case 4:
                            for (int i = 0; i < Stage0Set3Items.Length; i++)
                            {
                                duiSign.transform.Find(i + string.Empty).position = Stage0Set3Items[i].transform.position;
                                duiSign.transform.Find(i + string.Empty).gameObject.SetActive(true);
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1num" + (i + 1));
                                yield return new WaitForSeconds(0.5f);

                            }
                            break;
                    }
                    break;
                case 1:
                    switch (currentQuestion)
                    {
                        case 1:
                            for (int i = 0; i < Stage1Set0Items.Length; i++)
                            {
                                duiSign.transform.Find(i + string.Empty).position = Stage1Set0Items[i].transform.position;
                                duiSign.transform.Find(i + string.Empty).gameObject.SetActive(true);
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1num" + (i + 1));
                                yield return new WaitForSeconds(0.5f);
                            }
                            break;
                        case 2:
                            for (int i = 0; i < Stage1Set1Items.Length; i++)
                            {
                                duiSign.transform.Find(i + string.Empty).position = Stage1Set1Items[i].transform.position;
                                duiSign.transform.Find(i + string.Empty).gameObject.SetActive(true);
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1num" + (i + 1));
                                yield return new WaitForSeconds(0.5f);

                            }
                            break;
                        case 3:
                            for (int i = 0; i < Stage1Set2Items.Length; i++)
                            {
                                duiSign.transform.Find(i + string.Empty).position = Stage1Set2Items[i].transform.position;
                                duiSign.transform.Find(i + string.Empty).gameObject.SetActive(true);
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1num" + (i + 1));
                                yield return new WaitForSeconds(0.5f);

                            }
                            break;
                        case 4:
                            for (int i = 0; i < Stage1Set3Items.Length; i++)
                            {
                                duiSign.transform.Find(i + string.Empty).position = Stage1Set3Items[i].transform.position;
                                duiSign.transform.Find(i + string.Empty).gameObject.SetActive(true);
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1num" + (i + 1));
                                yield return new WaitForSeconds(0.5f);

                            }
                            break;
                    }
                    break;
                case 2:
                    switch (currentQuestion)
                    {
                        case 1:
                            for (int i = 0; i < Stage2Set0Items.Length; i++)
                            {
                                duiSign.transform.Find(i + string.Empty).position = Stage2Set0Items[i].transform.position;
                                duiSign.transform.Find(i + string.Empty).gameObject.SetActive(true);
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1num" + (i + 1));
                                yield return new WaitForSeconds(0.5f);
                            }
                            break;
                        case 2:
                            for (int i = 0; i < Stage2Set1Items.Length; i++)
                            {
                                duiSign.transform.Find(i + string.Empty).position = Stage2Set1Items[i].transform.position;
                                duiSign.transform.Find(i + string.Empty).gameObject.SetActive(true);
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1num" + (i + 1));
                                yield return new WaitForSeconds(0.5f);

                            }
                            break;
                        case 3:
                            for (int i = 0; i < Stage2Set2Items.Length; i++)
                            {
                                duiSign.transform.Find(i + string.Empty).position = Stage2Set2Items[i].transform.position;
                                duiSign.transform.Find(i + string.Empty).gameObject.SetActive(true);
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1num" + (i + 1));
                                yield return new WaitForSeconds(0.5f);

                            }
                            break;
                        case 4:
                            for (int i = 0; i < Stage2Set3Items.Length; i++)
                            {
                                duiSign.transform.Find(i + string.Empty).position = Stage2Set3Items[i].transform.position;
                                duiSign.transform.Find(i + string.Empty).gameObject.SetActive(true);
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L1num" + (i + 1));
                                yield return new WaitForSeconds(0.5f);

                            }
                            break;
                    }
                    break;
                default:
                    break;
            }

            // After counting, the two callbacks run in turn with their own waits; OnBtnCicked
            // passes 1.5 s and 1.2 s.
            yield return new WaitForSeconds(delayTime);
            action?.Invoke();
            yield return new WaitForSeconds(delayTimeAdd);
            action1?.Invoke();
        }

        /// <summary>
        /// Click handler for every answer button; the button's name holds its value.
        /// </summary>
        private void OnBtnCicked(GameObject go)
        {
            //点击了选项
            if (go.name.CompareTo(finalAnswer) == 0)
            {
                // Stopping the prompt and clearing soundTempName ends Update's repeats for this
                // stage.
                if (SingletonMono<SoundMgr>.Instance.isPlaying(soundTempName))
                {
                    SingletonMono<SoundMgr>.Instance.StopClip(soundTempName);
                }
                soundTempName = null;
                soundTipTime = 20;
                currectCount++;
                Debug.Log("right");
                finger.SetActive(false);
                // Raising currentQuestion here is what shifts DelayUse's cases to 1..4;
                // DelayHidenDui later resets it to 0.
                currentQuestion++;
                
                // Dropping the handlers blocks further clicks while the counting runs.
                for (int i = 0; i < Buttons.Length; i++)
                {
                    Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
                }
                
                StartCoroutine(DelayUse(1.5f, 1.2f, () =>
                {
                    // First callback: hides all markers, locks input and slides the options out to
                    // x 1510; OnChoiceOutScene unlocks input 1.2 s after they leave.
                    for (int i = 0; i < duiSign.transform.childCount; i++)
                    {
                        duiSign.transform.GetChild(i).gameObject.SetActive(false);
                    }
                    transform.GetComponent<CanvasGroup>().interactable = false;
                    choice.transform.DOLocalMoveX(1510, 1).OnComplete(OnChoiceOutScene);
                }, () =>
                {
                    if (currentQuestion > 0)
                    {
                        // In Pk mode DelayPKGame is also started; the success effect and stage
                        // change run in every mode.
                        if (SingletonMono<ETHotfix.DataMgr>.Instance.GamePlayMode == ETHotfix.GamePlayModeEnum.Pk)
                        {
                            StartCoroutine(DelayPKGame());
                        }
                        SingletonMono<SoundMgr>.Instance.PlayCorrect();
                        Debug.Log("播放对的动画");
                        Debug.Log(CorrectEffect.activeSelf);
                        CorrectEffect.SetActive(true);
                        Debug.Log(CorrectEffect.activeSelf);
                        // Plays the non-looping "O" animation on track 0; DelayHidenDui hides the
                        // effect 1.5 s later and moves on.
                        CorrectEffect.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                        StartCoroutine(DelayHidenDui(1.5f));
                    }
                }));
            }
            else
            {
                // The prompt is stopped but soundTempName is kept, so Update plays it again once
                // the timer runs out.
                if (SingletonMono<SoundMgr>.Instance.isPlaying(soundTempName))
                {
                    SingletonMono<SoundMgr>.Instance.StopClip(soundTempName);
                }
                SingletonMono<SoundMgr>.Instance.PlayError();
                errorCount++;
                // Input stays locked until WrongCompleteAnim runs at the end of the "X" animation;
                // it unsubscribes itself, so each subscription lasts for one animation.
                transform.GetComponent<CanvasGroup>().interactable = false;
                WrongEffect.SetActive(true);
                WrongEffect.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                WrongEffect.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.Complete += WrongCompleteAnim;
                StartCoroutine(DelayQuitePKGame());
            }
        }

        IEnumerator DelayQuitePKGame()
        {
            // After 1.2 s, and only in Pk mode, stops all clips and reports this game as lost; in
            // other modes nothing happens.
            yield return new WaitForSeconds(1.2f);
            if (SingletonMono<ETHotfix.DataMgr>.Instance.GamePlayMode == ETHotfix.GamePlayModeEnum.Pk)
            {
                SingletonMono<SoundMgr>.Instance.StopAllClip();
                SingletonMono<ETHotfix.PkQuestionMgr>.Instance.NextGame(ETHotfix.PkResultTypeEnum.Lose);
            }
        }

        IEnumerator DelayHidenDui(float time)
        {
            // Ends a stage: gameIndex goes 0, 1, 2 with GameCoroutine starting each next stage, so
            // each stage asks one question. Once it passes 2, the score is sent after 0.8 s,
            // except in Pk mode.
            yield return new WaitForSeconds(time);
            if (CorrectEffect.activeSelf)
            {
                CorrectEffect.SetActive(false);
            }
            currentQuestion = 0;
            gameIndex++;
            if (gameIndex > 2)
            {
                yield return new WaitForSeconds(0.8f);
                if (SingletonMono<ETHotfix.DataMgr>.Instance.GamePlayMode != ETHotfix.GamePlayModeEnum.Pk)
                {
                    GameOverSendScore();
                }
            }
            else
            {
                StartCoroutine(GameCoroutine(0.1f));
            }
        }
        /// <summary>
        /// 下一题
        /// </summary>
        /// <param name="time"></param>
        /// <returns></returns>
        IEnumerator DelayShowFinger(float time)
        {
            // Waits, then unlocks input and selects the first button; it does not touch the
            // finger.
            yield return new WaitForSeconds(time);
            transform.GetComponent<CanvasGroup>().interactable = true;
            Buttons[0].GetComponent<SelectBtn>().Select();
        }

        private void OnChoiceOutScene()
        {
            StartCoroutine(DelayShowFinger(1.2f));
        }

        private void WrongCompleteAnim(Spine.TrackEntry obj)
        {
            // Spine Complete callback for the wrong-answer animation: unlocks input, hides the
            // effect and detaches itself.
            transform.GetComponent<CanvasGroup>().interactable = true;
            WrongEffect.SetActive(false);
            WrongEffect.transform.GetComponent<Spine.Unity.SkeletonGraphic>().AnimationState.Complete -= WrongCompleteAnim;
        }

        /// <summary>
        /// 任务开场动画
        /// </summary>
        /// <param name="whichOne"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="startDuration"></param>
        /// <param name="endDuration"></param>
        /// <param name="startDelay"></param>
        /// <param name="endDelay"></param>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration, float startDelay = 0, float endDelay = 4, int times = 1)
        {
            // Drives mengban's child named whichOne: an elastic move to local y end over
            // startDuration after startDelay, then a near-instant fade to transparent after
            // endDelay, appended to one sequence. Both tweens use SetAutoKill(false) and run times
            // loops.
            Sequence seq = DOTween.Sequence();
            var moveTween = mengban.transform.Find(whichOne + string.Empty).DOLocalMoveY(end, startDuration).SetEase(Ease.InOutElastic).SetLoops(times).SetAutoKill(false).SetDelay(startDelay);
            var fadeTween = mengban.transform.Find(whichOne + string.Empty).GetComponent<Image>().DOFade(0, 0.001f).SetEase(Ease.Linear).SetLoops(times).SetAutoKill(false).SetDelay(endDelay);
            seq.Append(moveTween).Append(fadeTween);
        }

        /// <summary>
        /// 当前游戏，需要的提示类型，开始游戏直接调用
        /// </summary>

        public override void PlayTipVoice()
        {

        }
        /// <summary>
        /// 答案错误播放的提示
        /// </summary>
        public override void DoWrongTip()
        {
        }

        private void Update()
        {
            // While paused, none of the timers advance and no input is taken.
            if (GetPause())
            {
                return;
            }
            tipSoundTime -= Time.deltaTime;
            // Once the timer expires the prompt plays whenever it is silent, and the timer is
            // rewound to 10 only after the clip is seen playing, so an unanswered prompt repeats
            // about every ten seconds after it plays.
            if (tipSoundTime <= 0 && soundTempName != null)
            {
                if (!SingletonMono<SoundMgr>.Instance.isPlaying(soundTempName))
                {
                    SingletonMono<SoundMgr>.Instance.PlayClip(soundTempName);
                }
                else
                {
                    tipSoundTime = 10;
                }
            }
            if (isTips)
            {

                // Every 10 s while isTips is set, DoWrongTip is called; it is empty here.
                canWrongAnswerTip -= Time.deltaTime;
                if (canWrongAnswerTip <= 0)
                {
                    canWrongAnswerTip = 10;
                    DoWrongTip();
                }
            }

            if (readyCountTime)
            {
                timerCount += Time.deltaTime;



            }
            // The listed confirm keys click the EventSystem's selected object, but only while the
            // CanvasGroup is interactable and that object has a SelectBtn.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown((KeyCode)10) || Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                var currentSelectedGameObject = EventSystem.current.currentSelectedGameObject;
                if (currentSelectedGameObject != null)
                {
                    if (!GetComponent<CanvasGroup>().interactable)
                    {
                        return;
                    }
                    var selectBtn = currentSelectedGameObject.GetComponent<SelectBtn>();
                    if (selectBtn != null)
                    {
                        // Any confirm delays the next wrong-answer tip by a full 10 s.
                        canWrongAnswerTip = 10;
                        selectBtn.OnClick();
                    }
                }

            }


        }
    }


}
