/*
 * Runs a three-stage matching game on a UI canvas: each stage shows one food, places two
 * Spine-animated animals in random order, and the player picks the animal that eats that food.
 * StartGame plays staggered curtain tweens on mengban, then GameCoroutine calls RepeatGame.
 * RepeatGame picks the answer, lays out the animals, renames the buttons and wires them to
 * OnBtnCicked. A correct click plays a food-fly animation and a timed sequence that either
 * advances gameIndex and loops back through GameCoroutine, or ends the game after the third stage.
 * A wrong click shows an "X" and blocks input until that animation completes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ETHotfix;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace SolmeLia
{
    /// <summary>
    /// Stage scenes are found by path: each of animals, showPic and movePic has one child per stage
    /// named "0", "1" or "2", and under it one child per animal or food name.
    /// </summary>
    public class GamePrimaryT10L5 : SolmeLiaCommonBase
    {
        /// <summary>
        /// Holds the flying-food Spine objects; under each stage child they are named by the food
        /// prefix of moveAnimName, such as "zhuzi".
        /// </summary>
        public GameObject movePic;
        public GameObject partical;
        public GameObject duicuo;
        public SelectClickHandle selectClickHandle;
        public SelectClickHandle deSelectClickHandle;
        public GameObject finger;
        public GameObject[] Buttons;
        public GameObject animals;
        public GameObject showPic;
        /// <summary>
        /// Set only when the pause handler hid the finger, so unpausing shows the finger again only
        /// if the pause was what hid it.
        /// </summary>
        private bool hidenState;
        public GameObject mengban;
        private GamePlayModeEnum currentMode = GamePlayModeEnum.DayTask;
        /// <summary>
        /// Name of the correct animal for the current stage, picked at random in RepeatGame; every
        /// scene path and button comparison is keyed on it.
        /// </summary>
        private string finalAnswer = string.Empty;
        /// <summary>
        /// Slot of the correct animal as a string: "0" for the left offset and "1" for the right.
        /// OnBtnCicked turns it into "fei1" or "fei2".
        /// </summary>
        private string buttonPosNum = string.Empty;
        /// <summary>
        /// The two animal names per stage; they double as child names in the scene and as button
        /// names.
        /// </summary>
        private string[] stageOneNames = new string[] {"xiongmao","qie"};
        private string[] stageTwoNames = new string[] {"laohu","lu"};
        private string[] stageThreeNames = new string[] {"houzi","ma"};
        /// <summary>
        /// Kept only so the wrong-answer completion log can name the clicked animal.
        /// </summary>
        private string wrongName;
        /// <summary>
        /// Entry animation name of the current food, in the form "&lt;food&gt;_ruchang"; the text
        /// before '_' picks the movePic child.
        /// </summary>
        private string moveAnimName = string.Empty;

        /// <summary>
        /// Set in Start; RepeatGame writes soundTipTime through it.
        /// </summary>
        public static GamePrimaryT10L5 Instance = null;
        /// <summary>
        /// Maps the stage and answer to the food's entry animation. "lu" and "ma" share the grass
        /// animation, and a stage or answer outside the table returns null.
        /// </summary>
        public string GetPlayInAnimName()
        {
            switch (gameIndex)
            {
                case 0:
                    if (finalAnswer.Equals("xiongmao"))
                    {
                        return "zhuzi_ruchang";
                    }
                    else if (finalAnswer.Equals("qie"))
                    {
                        return "yu_ruchang";
                    }
                    break;
                case 1:
                    if (finalAnswer.Equals("laohu"))
                    {
                        return "rou_ruchang";
                    }
                    else if (finalAnswer.Equals("lu"))
                    {
                        return "cao_ruchang";
                    }
                    break;
                case 2:
                    if(finalAnswer.Equals("houzi"))
                    {
                        return "xiangjiao_ruchang";
                    }
                    else if(finalAnswer.Equals("ma"))
                    {
                        return "cao_ruchang";
                    }
                    break;
            }

            return null;
        }
        /// <summary>
        /// Same mapping as GetPlayInAnimName, but returns the matching "_xiaoshi" exit animation,
        /// or null when nothing matches.
        /// </summary>
        public string GetPlayOutAnimName()
        {
            switch (gameIndex)
            {
                case 0:
                    if (finalAnswer.Equals("xiongmao"))
                    {
                        return "zhuzi_xiaoshi";
                    }
                    else if (finalAnswer.Equals("qie"))
                    {
                        return "yu_xiaoshi";
                    }
                    break;
                case 1:
                    if (finalAnswer.Equals("laohu"))
                    {
                        return "rou_xiaoshi";
                    }
                    else if (finalAnswer.Equals("lu"))
                    {
                        return "cao_xiaoshi";
                    }
                    break;
                case 2:
                    if(finalAnswer.Equals("houzi"))
                    {
                        return "xiangjiao_xiaoshi";
                    }
                    else if(finalAnswer.Equals("ma"))
                    {
                        return "cao_xiaoshi";
                    }
                    break;
            }
            return null;
        }
        public override void PlayTipVoice()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T10L5FindAnimalLoveFood");
        }
        /// <summary>
        /// Hint after a wrong answer: plays the tip sound and the "daantixing" animation on the
        /// correct animal of the current stage.
        /// </summary>
        public override void DoWrongTip()
        {
            SingletonMono<SoundMgr>.Instance.PlayClip("T10L5TipSound");
            animals.transform.Find(gameIndex + "/" + finalAnswer).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daantixing", false);
        }
        /// <summary>
        /// Pause callback. Setting Time.timeScale to 0 also freezes the WaitForSeconds coroutines
        /// and the DOTween tweens that use scaled time, so the timed sequences resume where they
        /// stopped.
        /// </summary>
        private void HideFinger(bool isHide)
        {
            if(isHide == true)
            {
                hidenState = true;
                finger.SetActive(false);
                Time.timeScale = 0;
            }
            else if(isHide == false)
            {
                Time.timeScale = 1f;
                // If the finger was already hidden before the pause, hidenState stays false and
                // the finger stays hidden.
                if(hidenState == true && !finger.activeSelf)
                {
                    hidenState = false;
                    finger.SetActive(true);
                }
            }
        }
        protected override void Start()
        {
            base.Start();
            Instance = this;
            // selectClickHandle and deSelectClickHandle are public fields, so these handlers are
            // added to whatever delegate is already assigned to them.
            selectClickHandle += OnBtnSelected;
            deSelectClickHandle += OnBtnDeSelected;
            RegisterGetPauseEvent(HideFinger);
            GetGamePlayInfo();
        }
        void OnBtnDeSelected(GameObject go)
        {
        }
        /// <summary>
        /// Moves the finger to the selected button, offset down and to the right in local space. It
        /// also starts the idle loop on the animal with the button's name, so the button name must
        /// match an animal child of the current stage.
        /// </summary>
        void OnBtnSelected(GameObject go)
        {
            Debug.Log("OnBtnSelected: " + go.name);
            
            finger.transform.position = go.transform.position;
            finger.transform.localPosition += new Vector3(50, -50, 0);
            animals.transform.Find(gameIndex + "/" + go.name).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
        }
        /// <summary>
        /// Waits 4.2 s, then hides the whole mengban image in a near-instant fade. This matches the
        /// moment the four curtain tweens below finish.
        /// </summary>
        public void FadeMengBanAnim()
        {
            Sequence mengBanFade = DOTween.Sequence();
            Tweener mengBanFadeAnim = mengban.transform.GetComponent<Image>().DOFade(0, 0.001f).SetDelay(4.2f);
            mengBanFade.Append(mengBanFadeAnim);
        }
        /// <summary>
        /// The gameIndex parameter is not read; the stage comes from the inherited field.
        /// </summary>
        public override void StartGame(int gameIndex)
        {
            partical.SetActive(false);
            FadeMengBanAnim();
            finger.SetActive(false);
            SingletonMono<SoundMgr>.Instance.PlayClip("GamePrimaryNameT10L5");
            // Each curtain's total time is startDelay + 2 s move + endDelay. For example 0 + 2 +
            // 2.2 and 1.2 + 2 + 1 both give 4.2 s, so the curtains drop one after another but all
            // disappear together.
            MengKaiChangAnim(0, 1000, 0, 2, 0.5f, 0, 2.2f,1);
            MengKaiChangAnim(1, 1000, 0, 2, 0.5f, 0.4f, 1.8f,1);
            MengKaiChangAnim(2, 1000, 0, 2, 0.5f, 0.8f, 1.4f,1);
            MengKaiChangAnim(3, 1000, 0, 2, 0.5f, 1.2f, 1f,1);
            if (!SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
            {
                SingletonMono<SoundMgr>.Instance.PlayBGM("BGMGame1/BGMGame2", true, 0.48f);
            }
            readyCountTime = true;
            // Starts the first stage at 4.6 s, after the curtains and the mengban fade at 4.2 s
            // have finished.
            StartCoroutine(GameCoroutine(4.6f));
        }
        /// <summary>
        /// Shared entry into each stage, both the first and the later ones. It waits, replays the
        /// instruction clip, resets the inherited tip timers, then builds the stage from the
        /// current gameIndex.
        /// </summary>
        IEnumerator GameCoroutine(float delayTime)
        {
            yield return new WaitForSeconds(delayTime);
            SingletonMono<SoundMgr>.Instance.PlayClip("T10L5FindAnimalLoveFood");
            soundTipTime = 15;
            canWrongAnswerTip = 10;
            RepeatGame(gameIndex);
        }

        /// <summary>
        /// Builds one stage. It hides every animal and food from all stages, clears the previous
        /// handlers, picks the answer, shows its food, then places both animals and arms the
        /// buttons. The parameter shadows the field but carries the same value when called from
        /// GameCoroutine.
        /// </summary>
        public void RepeatGame(int gameIndex)
        {
            duicuo.SetActive(false);
            for (int i = 0; i < animals.transform.childCount; i++)
            {
                for (int j = 0; j < animals.transform.GetChild(i).childCount; j++)
                {
                    animals.transform.GetChild(i).GetChild(j).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < showPic.transform.childCount; i++)
            {
                for (int j = 0; j < showPic.transform.GetChild(i).childCount; j++)
                {
                    showPic.transform.GetChild(i).GetChild(j).gameObject.SetActive(false);
                }
            }
            for (int i = 0; i < Buttons.Length; i++)
            {
                // Clearing handlers first keeps OnBtnCicked from being added again on every stage.
                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
            }
            switch (gameIndex)
            {
                case 0:
                    // Random.Range with int bounds excludes the upper bound, so this picks index 0
                    // or 1.
                    finalAnswer = stageOneNames[Random.Range(0, 2)];
                    break;
                case 1:
                    finalAnswer = stageTwoNames[Random.Range(0, 2)];
                    break;
                case 2:
                    finalAnswer = stageThreeNames[Random.Range(0, 2)];
                    break;
            }
            Debug.Log("答案： " + finalAnswer);

            SingletonMono<SoundMgr>.Instance.PlayClip("T10L5ShowFood");
            moveAnimName = GetPlayInAnimName();
                   Debug.Log("moveAnimName: " + moveAnimName);
            showPic.transform.Find(gameIndex + "/" + finalAnswer).gameObject.SetActive(true);
            // Clears track 0 before playing the entry animation, so the food shown for a repeated
            // stage starts its entry again.
            showPic.transform.Find(gameIndex + "/" + finalAnswer).GetComponent<SkeletonGraphic>().AnimationState.SetEmptyAnimation(0, 0.1f);
            showPic.transform.Find(gameIndex + "/" + finalAnswer).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, moveAnimName, false);
            Debug.Log("----------------");
            // basicOffect holds the two horizontal slots, left at -32 and right at 376; slot i
            // receives the animal stageNames[randoms[i]].
            int[] randoms = GetRandomRange(2, 0, 2);
            int[] basicOffect = {-32, 376};
            
            for (int i = 0; i < randoms.Length; i++)
            {
                switch (gameIndex)
                {
                    case 0:
                        // Records which slot the correct animal landed in, for the food-fly
                        // animation later.
                        if(finalAnswer == stageOneNames[randoms[i]])
                        {
                            buttonPosNum = i.ToString();
                            Debug.Log("buttonPosNum: " + buttonPosNum);
                        }
                        // Button randoms[i] is named stageNames[i]. If randoms is {1,0},
                        // Buttons[1] becomes names[0] and Buttons[0] becomes names[1], while
                        // names[1] sits at -32. If randoms is {0,1}, Buttons[0] is names[0], also
                        // at -32. Either way Buttons[0] carries the name of the animal in the left
                        // slot.
                        Buttons[randoms[i]].transform.name = stageOneNames[i];
                        animals.transform.Find(gameIndex + "/" + stageOneNames[randoms[i]]).localPosition = Vector3.right * basicOffect[i];
                        SingletonMono<SoundMgr>.Instance.PlayClip("T10L5ShowBigPic");
                        animals.transform.Find(gameIndex + "/" + stageOneNames[randoms[i]]).gameObject.SetActive(true);
                        animals.transform.Find(gameIndex + "/" + stageOneNames[randoms[i]]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        break;
                    case 1:
                        if(finalAnswer == stageTwoNames[randoms[i]])
                        {
                            buttonPosNum = i.ToString();
                            Debug.Log("buttonPosNum: " + buttonPosNum);
                        }
                        Buttons[randoms[i]].transform.name = stageTwoNames[i];
                        animals.transform.Find(gameIndex + "/" + stageTwoNames[randoms[i]]).localPosition = Vector3.right * basicOffect[i];
                        SingletonMono<SoundMgr>.Instance.PlayClip("T10L5ShowBigPic");
                        animals.transform.Find(gameIndex + "/" + stageTwoNames[randoms[i]]).gameObject.SetActive(true);
                        animals.transform.Find(gameIndex + "/" + stageTwoNames[randoms[i]]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        break;
                    case 2:
                        if(finalAnswer == stageThreeNames[randoms[i]])
                        {
                            buttonPosNum = i.ToString();
                            Debug.Log("buttonPosNum: " + buttonPosNum);
                        }
                        Buttons[randoms[i]].transform.name = stageThreeNames[i];
                        animals.transform.Find(gameIndex + "/" + stageThreeNames[randoms[i]]).localPosition = Vector3.right * basicOffect[i];
                        SingletonMono<SoundMgr>.Instance.PlayClip("T10L5ShowBigPic");
                        animals.transform.Find(gameIndex + "/" + stageThreeNames[randoms[i]]).gameObject.SetActive(true);
                        animals.transform.Find(gameIndex + "/" + stageThreeNames[randoms[i]]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "daiji", true);
                        break;
                }
                // Buttons are armed in the same loop, so only the buttons indexed by randoms get
                // the click handler.
                Buttons[randoms[i]].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);
            }
            // Slides the animal group back to x = 0; after a finished stage it sits at 1000. The
            // finger appears only once the slide completes.
            Tweener moveAnim = animals.transform.DOLocalMoveX(0, 1.2f);
            moveAnim.OnComplete(OnFingerOver);
            // Re-enables input, which a wrong answer may have left off.
            transform.GetComponent<CanvasGroup>().interactable = true;
            Instance.soundTipTime = 15;
            // Pre-selects the first button, which through the selection handler puts the finger on
            // it.
            Buttons[0].GetComponent<SelectBtn>().Select();
        }
        void OnFingerOver()
        {
            finger.SetActive(true);
        }
        /// <summary>
        /// Runs three optional actions at cumulative times. With the values in OnBtnCicked they
        /// fire at 2.0 s, 3.5 s and 5.0 s. A null action is skipped, but its wait still happens.
        /// </summary>
        IEnumerator DelayUse(float delayTime, float delayTimeAdd, float delayTimeAddTwo, Action action, Action action2, Action action3)
        {
            yield return new WaitForSeconds(delayTime);
            if (action != null)
            {
                action();
            }
            yield return new WaitForSeconds(delayTimeAdd);
            if (action2 != null)
            {
                action2();
            }
            yield return new WaitForSeconds(delayTimeAddTwo);
            if (action3 != null)
            {
                action3();
            }
        }
        void OnBtnCicked(GameObject go)
        {
            // Buttons were renamed to animal names in RepeatGame, so a name match with finalAnswer
            // means the correct animal was clicked.
            if (go.name.CompareTo(finalAnswer) == 0)
            {
                Debug.Log("right");
                currectCount = currectCount + 1;
                for (int i = 0; i < Buttons.Length; i++)
                {
                    // Removing all handlers at once blocks further clicks during the roughly
                    // 5-second success sequence.
                    Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
                }
                // For example "xiangjiao_ruchang" gives "xiangjiao", the movePic child for that
                // food. buttonPosNum "1" gives animation "fei2".
                string[] foodNames = moveAnimName.Split('_');
                string foodAnimPos = "fei" + (int.Parse(buttonPosNum) + 1);
                Debug.Log("moveFoodAnimPos : " +  foodAnimPos);
                movePic.transform.Find(gameIndex.ToString() + string.Empty).Find(foodNames[0]).gameObject.SetActive(true);
                
                // The food-fly animation runs on track 9, and DoEatFood reacts only to completions
                // on that track.
                movePic.transform.Find(gameIndex.ToString() + string.Empty).Find(foodNames[0]).GetComponent<SkeletonGraphic>().AnimationState.Complete += DoEatFood;
                movePic.transform.Find(gameIndex.ToString() + string.Empty).Find(foodNames[0]).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(9, foodAnimPos, false);
               
                SingletonMono<SoundMgr>.Instance.PlayClip("T10L5FoodFly");
                StartCoroutine(DelayUse(2.0f, 1.5f, 1.5f, () =>
                {
                movePic.transform.Find(gameIndex.ToString() + string.Empty).Find(foodNames[0]).gameObject.SetActive(false);
                partical.SetActive(true);
                partical.transform.position = animals.transform.Find(gameIndex + "/" + finalAnswer).transform.position;
                partical.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(2, "animation", false);
                animals.transform.Find(gameIndex + "/" + go.name).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidazhengque", false);
                // Queues an empty animation on track 0 after a 2 s delay, mixing out over 2 s, so
                // the celebration fades back to the setup pose.
                animals.transform.Find(gameIndex + "/" + go.name).GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 2, 2);
                SingletonMono<SoundMgr>.Instance.PlayCorrect();
                duicuo.SetActive(true);
                duicuo.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
                },() => {
                    if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        StartCoroutine(DelayPKGame());
                        StartCoroutine(DelayPKGame());
                    }
                },() => {
                partical.SetActive(false);
                duicuo.SetActive(false);
                finger.SetActive(false);
                // Only stages 0 and 1 move the scene out. The gameIndex++ inside the 1.1 s
                // callback has not happened yet when the check below runs, so both checks see the
                // old stage number.
                if (gameIndex < 2)
                {
                    animals.transform.DOLocalMoveX(1000, 1.2f);
                    SingletonMono<SoundMgr>.Instance.PlayClip("T10L5HidenFood");
                    showPic.transform.Find(gameIndex + "/" + finalAnswer).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, GetPlayOutAnimName(), false);
                    // The stage counter goes up 1.1 s from now, before GameCoroutine(2f) calls
                    // RepeatGame. For example, on stage 0 the next RepeatGame builds stage 1.
                    StartCoroutine(MoveShowPic(1.1f,()=>{
                                    Debug.Log("脚底板移出屏幕");
                                    showPic.transform.Find(gameIndex + "/" + finalAnswer).gameObject.SetActive(false);
                                    gameIndex++;
                                }));
                }
                    Debug.Log("阶段加一");
                // Reached right after a correct answer on stage 2, whose exit block was skipped.
                // The game ends here, and the score is sent only outside PK mode.
                if (gameIndex >= 2)
                {
                    if(SingletonMono<DataMgr>.Instance.GamePlayMode != GamePlayModeEnum.Pk)
                    {
                        GameOverSendScore();
                    }
                    return;
                }
                StartCoroutine(GameCoroutine(2f));
                }));
            }
            else
            {
                wrongName = go.name;
                Debug.Log(wrongName + "   回答错误");
                SingletonMono<SoundMgr>.Instance.PlayError();
                errorCount = errorCount + 1;
                // The clip is chosen from the correct answer, not from go.name. It names the other
                // animal of the pair, the one a wrong click hits when a stage has only two
                // animals.
                switch (gameIndex)
                {
                    case 0:
                        switch(finalAnswer)
                        {
                            case "xiongmao":
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L5Penguin");
                                Debug.Log("qie");
                                break;
                            case "qie":
                                Debug.Log("xiongmao");
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L5Panda");
                                break;
                        }
                        break;
                    case 1:
                        switch(finalAnswer)
                        {
                            case "laohu":
                                Debug.Log("lu");
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L5Deer");
                                break;
                            case "lu":
                                Debug.Log("laohu");
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L5Trigger");
                                break;
                        }
                        break;
                    case 2:
                        switch(finalAnswer)
                        {
                            case "ma":
                                Debug.Log("houzi");
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L5Monkey");
                                break;
                            case "houzi":
                                Debug.Log("ma");
                                SingletonMono<SoundMgr>.Instance.PlayClip("T10L5Horse");
                                break;
                        }
                        break;
                }
                // Input stays off until the "X" animation finishes and WrongCompleteAnim turns it
                // back on.
                transform.GetComponent<CanvasGroup>().interactable = false;
                duicuo.SetActive(true);
                duicuo.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
                // Added on each wrong click; WrongCompleteAnim removes itself after the first
                // completion, so it runs once per click.
                duicuo.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete += WrongCompleteAnim;
                animals.transform.Find(gameIndex + "/" + go.name).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "huidacuowu", false);
                // Lets the wrong-answer animation play, then after 0.2 s mixes to empty over 2 s.
                animals.transform.Find(gameIndex + "/" + go.name).GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(0, 2, 0.2f);
                StartCoroutine(DelayQuitePKGame());
            }
        }
        /// <summary>
        /// Called for every completion on this food's AnimationState; the track check limits the
        /// eating sound to the fly animation on track 9.
        /// </summary>
        void DoEatFood(Spine.TrackEntry trackEntry)
        {
            if (trackEntry.trackIndex == 9)
            {
                SingletonMono<SoundMgr>.Instance.PlayClip("T10L5EatFood");
            }
        }
        /// <summary>
        /// In PK mode a single wrong answer ends this game as a loss 1.2 s after the click;
        /// otherwise the coroutine does nothing.
        /// </summary>
        IEnumerator DelayQuitePKGame()
        {
            yield return new WaitForSeconds(1.2f);
            if (SingletonMono<DataMgr>.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                SingletonMono<SoundMgr>.Instance.StopAllClip();
                SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }
        /// <summary>
        /// Runs one optional action after a scaled-time delay; used to hide the food and advance
        /// the stage once its exit animation has played.
        /// </summary>
        IEnumerator MoveShowPic(float time, Action action)
        {
            yield return new WaitForSeconds(time);
            if (action != null)
            {
                action();
            }
        }
        /// <summary>
        /// Complete fires for any finished track on duicuo, so the first completion after a wrong
        /// click re-enables input and hides the marker.
        /// </summary>
        void WrongCompleteAnim(Spine.TrackEntry obj)
        {
            transform.GetComponent<CanvasGroup>().interactable = true;
            duicuo.SetActive(false);
            duicuo.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete -= WrongCompleteAnim;
            Debug.Log(wrongName + "   动画结束");
        }
        /// <summary>
        /// Drops curtain child whichOne to local Y = end with an elastic ease, then hides it with a
        /// near-instant fade after endDelay. The start argument is not read, and the two tweens
        /// play in sequence, so the hide comes startDelay + startDuration + endDelay after the
        /// call.
        /// </summary>
        public void MengKaiChangAnim(int whichOne, float start, float end, float startDuration, float endDuration, float startDelay = 0, float endDelay = 4,int times = 1)
        {
            Sequence mengKaiChang = DOTween.Sequence();
            Tweener mengKaiChangStart = mengban.transform.Find(whichOne.ToString()).DOLocalMoveY(end, startDuration);
            mengKaiChangStart.SetEase(Ease.InOutElastic);
            mengKaiChangStart.SetLoops(times);
            // Turning off auto-kill keeps the tweens alive after they finish, so they can be
            // reused.
            mengKaiChangStart.SetAutoKill(false);
            mengKaiChangStart.SetDelay(startDelay);
            Tweener mengKaiChangFadeAnim = mengban.transform.Find(whichOne.ToString()).GetComponent<Image>().DOFade(0, 0.001f);
            mengKaiChangFadeAnim.SetEase(Ease.Linear);
            mengKaiChangFadeAnim.SetLoops(times);
            mengKaiChangFadeAnim.SetAutoKill(false);
            mengKaiChangFadeAnim.SetDelay(endDelay);
            mengKaiChang.Append(mengKaiChangStart);
            mengKaiChang.Append(mengKaiChangFadeAnim);
        }
    }
}
