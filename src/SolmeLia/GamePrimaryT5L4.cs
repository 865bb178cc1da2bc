/*
 * Runs a three-stage ordering game: five numbered dishes are scattered over five fixed spots, and
 * the player must click them in a set order, each right click washing the dish and moving it onto
 * the next rack slot. StartGame plays the opening mask animation, and after a delay GameCoroutine
 * calls RepeatGame, which shuffles dish positions, lays a button over each dish and fills in the
 * numbers for the current stage. Clicks go to OnBtnCicked, which checks the button's number
 * against the head of daan, then chains Spine completion events and DOTween moves through
 * OnShuiOver to either OnMoveDishOver or the break sequence of OnMoveErrDishOver and OnErrorOver.
 * The CanvasGroup's interactable flag gates input while these run, and params1 and currentQuestion
 * carry the clicked dish and the progress between the callbacks. After five right answers
 * DelayHidenDui advances gameIndex and lays out a new round until all three stages are done.
 */
using DG.Tweening;
using ETHotfix;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Spine.Unity;
using Spine;


namespace SolmeLia
{
    public class GamePrimaryT5L4 : SolmeLiaCommonBase
    { 
        /// <summary>
        /// Rack slots, filled in answer order: a washed dish lands on DishRacks[currentQuestion -
        /// 1], and a wrong dish breaks on DishRacks[currentQuestion], so a stage uses indexes 0 to
        /// 4.
        /// </summary>
        public GameObject[] DishRacks;

        /// <summary>
        /// Right answers in the current stage; reaching 5 ends the stage, and DelayHidenDui sets it
        /// back to 0.
        /// </summary>
        private int currentQuestion;
        public GameObject CorrectEffect;
        public GameObject WrongEffect;


        /// <summary>
        /// Child names looked up in every rack; RepeatGame hides each one it finds, so the racks
        /// start empty each round.
        /// </summary>
        private string[] dishColores = { "lan", "lv", "zi", "hong", "huang" };
        /// <summary>
        /// Five layout spots in local coordinates; dish i and the button carrying its number both
        /// go to dishPos[randomPos[i]].
        /// </summary>
        private Vector3[] dishPos = new Vector3[] { new Vector3() { x = -82.0f, y = 278f }, new Vector3() { x = 564f, y = 278f }, new Vector3() { x = -82, y = -273f }, new Vector3() { x = 564, y = -273f }, new Vector3() { x = 242, y = 3 } };

        /// <summary>
        /// Set in Start to the latest instance.
        /// </summary>
        public static GamePrimaryT5L4 Instance = null;
        //--------------------------------------分割线------------------------------
        [HideInInspector]


        public SelectClickHandle selectClickHandle;
        public SelectClickHandle deSelectClickHandle;

        /// <summary>
        /// Pointer that follows the selected button; it is shown once a round is laid out and
        /// hidden during pause.
        /// </summary>
        public GameObject finger;

        /// <summary>
        /// Clickable overlays; during a round each one's name is "number&amp;dishName", which
        /// OnBtnCicked splits.
        /// </summary>
        public SelectBtn[] Buttons;
        /// <summary>
        /// Parent of the dishes; each child is reached by paths such as name/pan, name/shui and
        /// name/Text.
        /// </summary>
        public GameObject panzi;

        /// <summary>
        /// Opening mask; its children named 0 to 3 are animated by MengKaiChangAnim, and its own
        /// Image is faded by FadeMengBanAnim.
        /// </summary>
        public GameObject mengban;

        /// <summary>
        /// True only while the finger is hidden by a pause, so resuming shows it again only in that
        /// case.
        /// </summary>
        private bool hidenState;

        /// <summary>
        /// dishIndex[i] holds the name of panzi child i, filled in RepeatGame and used to build
        /// lookup paths.
        /// </summary>
        private string[] dishIndex;
        /// <summary>
        /// Expected answers in click order; a right click removes the head, so daan[0] is always
        /// the number that must be picked next.
        /// </summary>
        private List<int> daan;
        private int[] randomPos;
        /// <summary>
        /// Intro clip of the current stage, replayed by PlayTipVoice and stopped when a button is
        /// clicked.
        /// </summary>
        private string soundNameTemp;

        /// <summary>
        /// Name of the last clicked dish, taken from the button name; the later animation and tween
        /// callbacks use it to find that dish.
        /// </summary>
        private string params1;

        /// <summary>
        /// Where a wrongly picked dish stood before it flew to the rack, so OnErrorOver can put it
        /// back.
        /// </summary>
        private Vector3 oldPosDish;

        /// <summary>
        /// Rack copy of the wrong dish; OnErrorOver waits for its break animation.
        /// </summary>
        private Transform errDish;

        /// <summary>
        /// Hooks the selection callbacks, starts background music except in Pk mode, then calls
        /// GetGamePlayInfo.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            Instance = this;


            selectClickHandle += OnBtnSelected;
            deSelectClickHandle += OnBtnDeSelected;


            if (!DataMgr.Instance.GamePlayMode.Equals(GamePlayModeEnum.Pk))
            {
                SoundMgr.Instance.PlayBGM("BGMGame1/BGMGame2");
            }
            
            GetGamePlayInfo();

            Debug.Log("------------------------------");
        }

        private ETHotfix.GamePlayModeEnum currentMode = ETHotfix.GamePlayModeEnum.DayTask;

        private void OnBtnDeSelected(GameObject go)
        {

        }

        private void OnBtnSelected(GameObject go)
        {
            Debug.Log("OnBtnSelected: " + go.name);
            // Snaps the finger onto the selected button, then shifts it 50 units right and 50 down
            // in local space.
            finger.transform.position = go.transform.position;
            finger.transform.localPosition += new Vector3(50f, -50f, 0f);
        }

        /// <summary>
        /// 遮罩动画
        /// </summary>
        public void FadeMengBanAnim()
        {
            Sequence sequence = DOTween.Sequence();

            // After 4.2 s the mask's Image drops to alpha 0 in 0.001 s, so in effect it vanishes
            // at once.
            Tweener alphaAnim = mengban.transform.GetComponent<Image>().DOFade(0, 0.001f).SetDelay(4.2f);

         

            sequence.Append(alphaAnim);
        }

        /// <summary>
        /// Pause callback registered in StartGame: true hides the finger and sets timeScale to 0,
        /// which also stalls the WaitForSeconds coroutines here; false restores timeScale, and the
        /// finger comes back only if the pause hid it.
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
                if (hidenState && !finger.activeSelf)
                {
                    hidenState = false;
                    finger.SetActive(true);
                    // Sets isPlay so the finger's animator plays again after the object is
                    // reactivated.
                    finger.GetComponentInChildren<Animator>().SetBool("isPlay",true);
                }
            }
        }

        public override void StartGame(int gameIndex)
        {
            // Fresh answer list; each stage setup appends to it, so it must be empty when a stage
            // is built.
            daan = new List<int>();
            dishIndex = new string[5];

            for (int i = 0; i < panzi.transform.childCount; i++)
            {
                panzi.transform.GetChild(i).gameObject.SetActive(false);
            }
            // HideFinger now runs whenever the base pause event fires.
            RegisterGetPauseEvent(HideFinger);
            FadeMengBanAnim();
            finger.SetActive(false);

            SoundMgr.Instance.PlayClip("GamePrimaryNameT5L4");
            // For pieces 0 to 3, start delay plus the 2 s move plus fade delay comes to 0+2+2.2,
            // 0.4+2+1.8, 0.8+2+1.4 and 1.2+2+1, each 4.2 s, the same delay FadeMengBanAnim uses;
            // the first round follows at 4.6 s.
            MengKaiChangAnim(0, 1000f, 0, 2f, 0.5f, 0,2.2f);
            MengKaiChangAnim(1, 1000f, 0, 2f, 0.5f, 0.4f,1.8f);
            MengKaiChangAnim(2, 1000f, 0, 2f, 0.5f, 0.8f, 1.4f);
            MengKaiChangAnim(3, 1000f, 0, 2f, 0.5f, 1.2f, 1f);

            // Lets Update start adding to timerCount.
            readyCountTime = true;
           
            StartCoroutine(GameCoroutine(4.6f));

        }

        /// <summary>
        /// Hides the effects and the finger, waits, then lays out the round for the class's
        /// gameIndex field, which DelayHidenDui increments between stages.
        /// </summary>
        private IEnumerator GameCoroutine(float delayTime)
        {
            CorrectEffect.SetActive(false);
            WrongEffect.SetActive(false);
            finger.SetActive(false);
            yield return new WaitForSeconds(delayTime);
            RepeatGame(gameIndex);

        }

        /// <summary>
        /// Clears the dishes and the rack copies, shuffles positions, plays each dish's ruchang
        /// entry animation, then fills in numbers for the stage picked by gameIndex; an index other
        /// than 0, 1 or 2 leaves the numbers and buttons unchanged.
        /// </summary>
        public void RepeatGame(int gameIndex)
        {
          
            CorrectEffect.SetActive(false);
            WrongEffect.SetActive(false);
           
            for (int i = 0; i < panzi.transform.childCount; i++)
            {
                panzi.transform.GetChild(i).gameObject.SetActive(false);
            }

            for (int i = 0; i < DishRacks.Length; i++)
            {
                for (int j = 0; j < dishColores.Length; j++)
                {
                    Transform tran =DishRacks[i].transform.Find(dishColores[j]);
                    if (tran != null)
                    {
                        tran.gameObject.SetActive(false);
                    }
                }
            }

            // The same randomPos entry places a dish and later its button, which keeps each button
            // over the dish whose number it carries.
            randomPos = GetRandomRange(dishPos.Length, 0, dishPos.Length);

            for (int i = 0; i < panzi.transform.childCount; i++)
            {
                panzi.transform.GetChild(i).gameObject.SetActive(true);
                panzi.transform.GetChild(i).Find("pan").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "ruchang", false);
                panzi.transform.GetChild(i).transform.localPosition = dishPos[randomPos[i]];
                // Records the dish name so stage setup can reach its Text and the button can carry
                // it.
                dishIndex[i] = panzi.transform.GetChild(i).name;
            }

            switch (gameIndex)
            {
                case 0:
                    SetStageOneInfo();
                    break;
                case 1:
                    SetStageTwoInfo();
                    break;

                case 2:
                    SetStageThreeInfo();
                    break;

            }

            finger.SetActive(true);

            // Gives focus to the first button; Update's confirm keys act on whatever is selected.
            Buttons[0].GetComponent<SelectBtn>().Select();
         
        }

        private void SetStageOneInfo()
        {
            soundNameTemp = "PrimaryIntroduceT5L4_1";
            SoundMgr.Instance.PlayClip("PrimaryIntroduceT5L4_1");
          
            // Random.Range(1, 10) gives 1 to 9 and is redrawn until at most 6, so the run fits in
            // 1 to 10; for example index 4 yields 4, 5, 6, 7, 8 in ascending order.
            int index = UnityEngine.Random.Range(1, 10);

            while (true)
            {
                if (index > 6)
                {
                    index = UnityEngine.Random.Range(1, 10);
                }
                else
                {
                    break;
                }
            }

            for (int i = 0; i < 5; i++)
            {
                daan.Add(index + i);
            }

            // Each pass resets Buttons[i] but renames and moves Buttons[randomPos[i]], so every
            // button is set only if randomPos holds each of 0 to 4 once; Buttons is read with the
            // same index as the five-entry daan and dishIndex.
            for (int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].interactable = true;
                panzi.transform.Find(dishIndex[i] + "/Text").GetComponent<Text>().text = daan[i] + "";
                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
                Buttons[i].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);

                Buttons[randomPos[i]].transform.name = daan[i] + "&" + dishIndex[i];
                Buttons[randomPos[i]].transform.localPosition = dishPos[randomPos[i]];
            }
        }

        private void SetStageTwoInfo()
        {
            soundNameTemp = "PrimaryIntroduceT5L4";
            SoundMgr.Instance.PlayClip("PrimaryIntroduceT5L4");
           
            // Evens 2 to 10, each lowered by 1 or 2, then reversed into a descending run: 1, 2, 5,
            // 6, 9 becomes 9, 6, 5, 2, 1; neighbours start 2 apart and end 1 to 3 apart, so no
            // value repeats.
            daan.AddRange(new int[] { 2, 4, 6, 8, 10 });

            for (int i = 0; i < daan.Count; i++)
            {
                daan[i] -= UnityEngine.Random.Range(1, 3);

            }

            daan.Reverse();

            for (int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].interactable = true;
                panzi.transform.Find(dishIndex[i] + "/Text").GetComponent<Text>().text = daan[i] + "";

                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
                Buttons[i].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);

                Buttons[randomPos[i]].transform.name = daan[i] + "&" + dishIndex[i];

                Buttons[randomPos[i]].transform.localPosition = dishPos[randomPos[i]];


            }
        }

        private void SetStageThreeInfo()
        {
            soundNameTemp = "PrimaryIntroduceT5L4";
          
            SoundMgr.Instance.PlayClip("PrimaryIntroduceT5L4");

            // Odds 1 to 9, each lowered by 0 or 1, then reversed: 0, 3, 5, 6, 9 becomes 9, 6, 5,
            // 3, 0; neighbours end 1 to 3 apart, so the run strictly descends.
            daan.AddRange(new int[] { 1, 3, 5, 7, 9 });

            for (int i = 0; i < daan.Count; i++)
            {
                daan[i] -= UnityEngine.Random.Range(0, 2);
            }

            daan.Reverse();

            for (int i = 0; i < Buttons.Length; i++)
            {
                Buttons[i].interactable = true;
                panzi.transform.Find(dishIndex[i] + "/Text").GetComponent<Text>().text = daan[i] + "";

                Buttons[i].GetComponent<SelectBtn>().RemoveAllEventHandle();
                Buttons[i].GetComponent<SelectBtn>().AddClickEvent(OnBtnCicked);

                Buttons[randomPos[i]].transform.name = daan[i] + "&" + dishIndex[i];
                Buttons[randomPos[i]].transform.localPosition = dishPos[randomPos[i]];

            }
        }

        //点击按钮 
        private void OnBtnCicked(GameObject go)
        {
            if (soundNameTemp != null && SoundMgr.Instance.isPlaying(soundNameTemp))
            {
                SoundMgr.Instance.StopClip(soundNameTemp);
            }
            // Blocks input until the outcome is known; the right branch lifts the block at once,
            // the wrong branch only after the break animation, through DelayToShowAnimSelect.
            transform.GetComponent<CanvasGroup>().interactable = false;
            Debug.Log(go.name);

            params1 = null;

            // info[0] is the button's number and info[1] the dish name; a name without '&' would
            // fail here.
            string[] info = go.name.Split('&');
            params1 = info[1];

            
            SoundMgr.Instance.PlayClip("T5L4WashDish");

            int daanTemp = daan[0];
            // Only the head of daan counts, so clicks must follow daan's order: ascending in stage
            // one, descending in the other two.
            if (Int32.Parse(info[0]) == daanTemp)
            {
                Debug.Log("答对了");
                daan.RemoveAt(0);

                Debug.Log("item: " + daanTemp + "go Name: " + go.name);

                currectCount++;

                Debug.Log("right");

                Transform shui = panzi.transform.Find(info[1] + "/shui");
                shui.gameObject.SetActive(true);
                shui.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shui", false);

                panzi.transform.Find(info[1] + "/pan").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "xipanzi", false);
                // Playing on track 0 marks the right path for OnShuiOver.
                panzi.transform.Find(info[1] + "/pan").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnShuiOver;
                currentQuestion++;

                transform.GetComponent<CanvasGroup>().interactable = true;

                // A used button can't be picked again, and OnMoveDishOver skips it when choosing
                // the next selection.
                go.GetComponent<SelectBtn>().interactable = false;

                // After the fifth right answer; in Pk mode DelayPKGame also starts, and
                // DelayHidenDui shows the success effect and moves to the next stage.
                if (currentQuestion >= 5)
                {
                    if(DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
                    {
                        StartCoroutine(DelayPKGame());
                    }
                    
                    StartCoroutine(DelayHidenDui());
                    
                }

            }
            else//答错了
            {
                Debug.Log("答错了");

                Debug.Log("item: " + daanTemp + "go Name: " + go.name);

                // Wrong answer: daan and currentQuestion stay as they are, so the same number is
                // still expected.
                errorCount++;
                Transform shui = panzi.transform.Find(info[1] + "/shui");
                shui.gameObject.SetActive(true);

                shui.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "shui", false);

                // Track 1 marks the wrong path for OnShuiOver; the empty animation queued after it
                // starts after a 3 s delay and mixes out over 3 s.
                panzi.transform.Find(info[1] + "/pan").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(1, "xipanzi", false);
                panzi.transform.Find(info[1] + "/pan").GetComponent<SkeletonGraphic>().AnimationState.AddEmptyAnimation(1, 3, 3);

                panzi.transform.Find(info[1] + "/pan").GetComponent<SkeletonGraphic>().AnimationState.Complete += OnShuiOver;


                // In Pk mode a wrong answer reports a loss after 1.2 s.
                StartCoroutine(DelayQuitePKGame());
            }
        }

        private void OnShuiOver(TrackEntry trackEntry)
        {
            // Unsubscribes on the first completion so later completions on the same dish don't
            // start another move.
            panzi.transform.Find(params1 + "/pan").GetComponent<SkeletonGraphic>().AnimationState.Complete -= OnShuiOver;

            if (trackEntry.trackIndex == 1)
            {
                //移动盘子到盘架上
                Debug.Log("OnShuiOver 移动盘子");
                oldPosDish = panzi.transform.Find(params1).position;

                // Wrong path: the dish flies to rack slot currentQuestion, the empty slot the next
                // right answer would fill.
                Tweener tweener = panzi.transform.Find(params1).DOMove(DishRacks[currentQuestion].transform.position, 1.2f).OnComplete<Tweener>(OnMoveErrDishOver);

            }
            else if (trackEntry.trackIndex == 0)
            {
                // Right path: currentQuestion was already incremented, so currentQuestion - 1 is
                // the slot this answer earned; for example, the first right answer goes to rack 0.
                Tweener tweener = panzi.transform.Find(params1).transform.DOMove(DishRacks[currentQuestion - 1].transform.position, 1.2f).OnComplete<Tweener>(OnMoveDishOver);
            }

        }

        /// <summary>
        /// Swaps the flying dish for its rack copy, plays the polie break on track 3 and waits for
        /// OnErrorOver, while DoWrngAnim shows the X mark for 1.2 s.
        /// </summary>
        private void OnMoveErrDishOver()
        {
            Debug.Log("OnMoveErrDishOver 结束移动盘子");
            SoundMgr.Instance.PlayError();
            SoundMgr.Instance.PlayClip("T5L4BreakDish");

            panzi.transform.Find(params1).gameObject.SetActive(false);
            DishRacks[currentQuestion].transform.Find(params1).gameObject.SetActive(true);
            errDish = DishRacks[currentQuestion].transform.Find(params1 + "/pan_spine");

            errDish.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(3, "polie", false);
            errDish.GetComponent<SkeletonGraphic>().AnimationState.Complete += OnErrorOver;
            StartCoroutine(DoWrngAnim());
        }

        IEnumerator DoWrngAnim()
        {
            Debug.Log("播放错误动画");
            WrongEffect.SetActive(true);
            WrongEffect.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "X", false);
            yield return new WaitForSeconds(1.2f);
            WrongEffect.SetActive(false);
           
        }


        //播放破裂动画
        private void OnErrorOver(TrackEntry trackEntry)
        {
            // Only the break on track 3 counts; the dish goes back to oldPosDish, the rack copy
            // and the water are hidden, and ruchang replays before input returns 1.2 s later.
            if (trackEntry.trackIndex == 3)
            {
                if (errDish != null)
                {
                    Debug.Log("破裂结束");
                    panzi.transform.Find(params1).position = oldPosDish;
                    panzi.transform.Find(params1).gameObject.SetActive(true);
                    errDish.GetComponent<SkeletonGraphic>().AnimationState.Complete -= OnErrorOver;
                    DishRacks[currentQuestion].transform.Find(params1).gameObject.SetActive(false);
                    panzi.transform.Find(params1 + "/pan").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(4, "ruchang", false);
                    panzi.transform.Find(params1 + "/shui").gameObject.SetActive(false);

                    StartCoroutine(DelayToShowAnimSelect());
                }
            }
        }


        

        IEnumerator DelayToShowAnimSelect()
        {
          
            yield return new WaitForSeconds(1.2f);
           
            transform.GetComponent<CanvasGroup>().interactable = true;
           
        }

        /// <summary>
        /// Leaves the washed dish on its rack slot, then selects a random button that is still
        /// interactable.
        /// </summary>
        private void OnMoveDishOver()
        {
            Debug.Log("OnMoveDishOver");
            panzi.transform.Find(params1).gameObject.SetActive(false);
            DishRacks[currentQuestion - 1].transform.Find(params1).gameObject.SetActive(true);
            DishRacks[currentQuestion - 1].transform.Find(params1 + "/pan_spine").GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(4, "wu_wudian", false);


            List<Selectable> btns = new List<Selectable>();
            for (int i = 0; i < Buttons.Length; i++)
            {
                if (Buttons[i].interactable)
                {
                    btns.Add(Buttons[i]);
                }
            }

            // With no buttons left, as after the fifth answer, Random.Range(0, 0) returns 0, and
            // the check below skips Select.
            int index = UnityEngine.Random.Range(0, btns.Count);

            if (index < btns.Count)
            {
                btns[index].Select();
            }
            
        }


      

        IEnumerator DelayQuitePKGame()
        {
            yield return new WaitForSeconds(1.2f);
            if (DataMgr.Instance.GamePlayMode == GamePlayModeEnum.Pk)
            {
                PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Lose);
            }
        }

        /// <summary>
        /// Waits 4.5 s, shows the O effect with the correct sound for 2 s, then resets
        /// currentQuestion and advances gameIndex.
        /// </summary>
        private IEnumerator DelayHidenDui()
        {
           
            yield return new WaitForSeconds(4.5f);
            CorrectEffect.SetActive(true);

            CorrectEffect.transform.GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "O", false);
            SoundMgr.Instance.PlayCorrect();

            yield return new WaitForSeconds(2f);

            if (CorrectEffect.activeSelf)
            {
                CorrectEffect.SetActive(false);
            }

            currentQuestion = 0;

            gameIndex++;


            // Past stage 2 the game ends: after 0.8 s the score is sent outside Pk mode; otherwise
            // the next stage is laid out 0.1 s later.
            if (gameIndex > 2)
            {
                yield return new WaitForSeconds(0.8f);
                if (DataMgr.Instance.GamePlayMode != GamePlayModeEnum.Pk)
                {
                    GameOverSendScore();
                }
                yield break;
            }

            StartCoroutine(GameCoroutine(0.1f));
        }


        /// <summary>
        /// After the delay, re-enables input and selects the first button.
        /// </summary>
        IEnumerator DelayShowFinger(float time)
        {
            yield return new WaitForSeconds(time);
            transform.GetComponent<CanvasGroup>().interactable = true;
            Buttons[0].GetComponent<SelectBtn>().Select();
        }

        private void OnChoiceOutScene()
        {
            StartCoroutine(DelayShowFinger(1.2f));
        }

        /// <summary>
        /// Completion handler for the X effect: re-enables input, hides the effect and unsubscribes
        /// itself.
        /// </summary>
        private void WrongCompleteAnim(TrackEntry obj)
        {
            transform.GetComponent<CanvasGroup>().interactable = true;
            WrongEffect.SetActive(false);
            WrongEffect.transform.GetComponent<SkeletonGraphic>().AnimationState.Complete -= WrongCompleteAnim;
        }

        /// <summary>
        /// 盟开场动画
        /// </summary>
        /// <param name="start"></param>
        /// <param name="end"></param>
        public void MengKaiChangAnim(int whichOne,float start,float end, float startDuration,float endDuration, float startDelay = 0f, float endDelay = 4f, int times = 1)
        {
            // Moves the mask child named by whichOne to local y = end over startDuration with an
            // elastic ease after startDelay, then fades its Image to 0 in 0.001 s after endDelay;
            // both tweens loop times times and aren't auto-killed.
            Sequence sequence = DOTween.Sequence();
            var move = mengban.transform.Find(whichOne+"").DOLocalMoveY(end, startDuration)
                 .SetEase(Ease.InOutElastic)
                 .SetLoops(times)
                 .SetAutoKill(false)
                 .SetDelay(startDelay);

            var alphaAnim = mengban.transform.Find(whichOne + "").GetComponent<Image>().DOFade(0, 0.001f)
                 .SetEase(Ease.Linear)
                 .SetLoops(times)
                 .SetAutoKill(false)
                     .SetDelay(endDelay);
           
            sequence.Append(move);

            sequence.Append(alphaAnim);
        }

        public override void PlayTipVoice()
        {
            // Replays the stage intro unless it is already playing; Update calls this every 10 s.
            if (soundNameTemp != null && !SoundMgr.Instance.isPlaying(soundNameTemp))
            {
                SoundMgr.Instance.PlayClip(soundNameTemp);
            }
        }

        public override void DoWrongTip()
        {
        }

        private void Update()
        {
            // While paused nothing below runs, so the tip timers and timerCount stop.
            if (GetPause())
            {
                return;
            }

            soundTipTime -= Time.deltaTime;
            if (soundTipTime <= 0)
            {
                PlayTipVoice();
                soundTipTime = 10f;
            }

            // Wrong-answer tip timer that fires every 10 s; DoWrongTip has an empty body in this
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

            ///计时器
            if (readyCountTime)
            {
                timerCount += Time.deltaTime;
            }

            // Confirm keys click the selected SelectBtn only while the CanvasGroup allows input,
            // and they reset the wrong-answer tip timer.
            if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown((KeyCode)10) || Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                GameObject selectGo;
                selectGo = EventSystem.current.currentSelectedGameObject;
                if (selectGo != null)
                {
                    if (!GetComponent<CanvasGroup>().interactable)
                    {
                        return;
                    }


                    SelectBtn btn = selectGo.GetComponent<SelectBtn>();
                    if (btn != null)
                    {
                        canWrongAnswerTip = 10f;
                        btn.OnClick();
                    }

                }
            }
        }
    }
}
