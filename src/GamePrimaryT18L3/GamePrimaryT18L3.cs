/*
 * Runs a number-sequence quiz. The question panels show an arithmetic run with one number hidden,
 * and the answer panels offer numbers from 0–15, one of which fills the gap. The flow goes Start,
 * then OnStart, which closes input and shows the title. After the title, RefreshLevel deals the
 * question and answers three seconds later, and Selected(0) opens input. Clicks arrive through
 * AnswerOnClick and are passed to the player with the hidden panel's index. Update runs a
 * 15-second hint timer while input is open, and keeps the canvas interactable only when unpaused
 * and DragMask is off. OpenCtrl and CloseCtrl switch input, mask, hints and answer visibility
 * together.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;//UnityEvent模块
using UnityEngine.EventSystems;//事件系统命名空间
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ETHotfix;
namespace GamePrimaryT18L3
{
    public class GamePrimaryT18L3 : GameBasePanel
    {
        public GameObject game;
        public QuestionPanel[] questionPanels;
        public AnswerPanel[] answerPanels;
        /// <summary>
        /// anserNumber is the hidden number a correct click must match. questionIndex is the index
        /// field of the panel that hides it.
        /// </summary>
        private int anserNumber;
        private int questionIndex;

        public int currentLevel;

        public QuestionParticle particle;
        /// <summary>
        /// NotiTimer counts seconds toward NotiTime. isNoti starts true, so no hint runs until
        /// InitNoti clears it.
        /// </summary>
        private float NotiTimer;
        private float NotiTime = 15;
        private bool isNoti=true;
        private bool isCanNoti;

        public Sprite[] questionNumber;
        public Sprite[] answerGreenNumber;
        public Sprite[] answerYellowNymber;
        public Player player;

        public GameObject DragMask;
        public Animator BG;

        public static GamePrimaryT18L3 Instance;

        public Transform title;
        public GameObject oxSpine;
        public Image blink;
        /// <summary>
        /// Set in OnStart. Until then Update treats the game as paused and keeps the buttons
        /// disabled.
        /// </summary>
        private bool isStartPause;
        private bool isHideButton;

        void OnStart()
        {
            game.SetActive(true);

            // Closes input first so nothing is clickable while the title plays.
            CloseCtrl();

            SoundMgr.Instance.PlayClip(SoundEnum.gameBgm);

            player.PlayNPCSpine(Player.SpineName.daiji);

            // currentLevel sets the sequence step in InitQuestion; a value of 4 or more ends the
            // game.
            currentLevel = GetSubjectIndex();
            isStartPause = true;

            // The callback runs after the title's 5 s. Selected waits 3 s, the same delay
            // RefreshLevel uses before dealing.
            ShowTitle(18, 3, delegate {
                RefreshLevel();
                Delay(3, delegate
                {
                    Selected(0);
                });
            });

            // Pausing sets Time.timeScale to 0. This also holds every WaitForSeconds delay started
            // through Delay.
            RegisterGetPauseEvent(PauseGame);
        }

        void PauseGame(bool isPause)
        {
            if (isPause)
            {
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }
        }

        /// <summary>
        /// pos must be a valid index into answerPanels.
        /// </summary>
        public void Selected(int pos = 0)
        {
            OpenCtrl();

            answerPanels[pos].Select();
        }

        /// <summary>
        /// Restarts the hint countdown. Update only counts while isCanNoti is true.
        /// </summary>
        void InitNoti()
        {
            isNoti = false;
            this.NotiTimer = 0;
        }

        private void Noti()
        {
            foreach (var item in answerPanels)
            {
                item.Noti(anserNumber);
            }
        }

        /// <summary>
        /// From level 4 on the game ends. Below that, particles play, the round is dealt after 3 s,
        /// and the hint timer is reset.
        /// </summary>
        public void RefreshLevel()
        {
            if (currentLevel >= 4)
            {
                GameSuccess();
            }
            else
            {
                SoundMgr.Instance.PlayClip("PrimaryIntroduceT18L3_2");
                this.particle.Show();
                Delay(3, delegate
                {
                    InitQuestion(currentLevel);
                    InitAnswer();
                });
                InitNoti();
            }
        }

        void GameSuccess()
        {
            // After 2 s, navigation events are re-enabled, the score is sent and timeScale goes
            // back to 1.
            Delay(2, delegate
            {
                EventSystem.current.sendNavigationEvents = true;

                GameOverSendScore();

                Time.timeScale = 1;
            });
        }

        /// <summary>
        /// In Pk mode, reopens the controls, advances PkQuestionMgr with a win or loss result and
        /// returns true. In any other mode it does nothing and returns false.
        /// </summary>
        public bool JudgePK(bool isWin)
        {
            if (GamePlayModeEnum.Pk.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
            {
                OpenCtrl();
                if (isWin)
                {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Win);
                }
                else
                {
                    SingletonMono<PkQuestionMgr>.Instance.NextGame(PkResultTypeEnum.Lose);
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// interval is 1 or 2 at level 1, 3 at level 2, 4 or 5 at level 3, and 0 otherwise. Int
        /// Random.Range excludes its maximum.
        /// </summary>
        private void InitQuestion(int level)
        {
            int interval = 0;

            switch (level)
            {
                case 1:
                    interval = UnityEngine.Random.Range(1, 3);
                    break;
                case 2:
                    interval = 3;
                    break;
                case 3:
                    interval = UnityEngine.Random.Range(4, 6);
                    break;
            }

            bool add = UnityEngine.Random.value > 0.5f;

            int first = 0;

            // Ascending picks first below 16−3·interval, and descending picks it from 3·interval
            // up, so four terms stay within 0–15. Example: level 2, ascending, first=4 gives
            // 4,7,10,13.
            if (add)
            {
                first = UnityEngine.Random.Range(0, 16 - (interval * 3));
            }
            else
            {
                first = UnityEngine.Random.Range(interval * 3, 16);
            }

            for (int i = 0; i < questionPanels.Length; i++)
            {
                if (add)
                {
                    questionPanels[i].number = first + i * interval;
                }
                else
                {
                    questionPanels[i].number = first - i * interval;
                }

                questionPanels[i].ShowNumber();
            }
            // The hidden number is chosen among the first four panels. Its value becomes the
            // answer, and its index field is remembered.
            int index = UnityEngine.Random.Range(0, 4);

            anserNumber = questionPanels[index].number;
            questionIndex = questionPanels[index].index;
            questionPanels[index].HideNumber();

        }

        /// <summary>
        /// These parameterless versions change score counts inherited from the base class. The
        /// private overloads that take an index report to the player instead.
        /// </summary>
        public void AnswerRight()
        {
            currectCount++;
        }

        public void AnswerError()
        {
            errorCount--;
        }

        /// <summary>
        /// questionIndex is used as an array position, so each panel's index field must equal its
        /// place in questionPanels.
        /// </summary>
        public void ShowQuestionIndexNumber()
        {
            questionPanels[questionIndex].ShowNumber();
        }

        /// <summary>
        /// Each answer panel gets a distinct number drawn from 0–15, which needs at most 16 panels.
        /// If the correct number was never drawn, it overwrites a random panel's number. Because
        /// the correct number was absent, the numbers all stay distinct.
        /// </summary>
        private void InitAnswer()
        {
            List<int> list = new List<int>();

            bool has = false;

            for (int i = 0; i < 16; i++)
            {
                list.Add(i);
            }
            for (int i = 0; i < answerPanels.Length; i++)
            {
                int index = UnityEngine.Random.Range(0, list.Count);
                answerPanels[i].number = list[index];
                if (list[index] == anserNumber)
                {
                    has = true;
                }
                list.RemoveAt(index);
            }
            if (has == false)
            {
                int index = UnityEngine.Random.Range(0, answerPanels.Length);
                answerPanels[index].number = anserNumber;
            }
        }

        public void ShowAnswer()
        {
            foreach (var item in answerPanels)
            {
                item.ShowNumberNormal();
            }
        }

        /// <summary>
        /// Closes input and hides every answer before judging, and stops any running hint pulse.
        /// </summary>
        public void AnswerOnClick(int number, int index)
        {
            CloseCtrl();

            foreach (var item in answerPanels)
            {
                item.CancleNoti();
            }

            if (number == anserNumber)
            {
                AnswerRight(index);
            }
            else
            {
                AnswerError(index);
            }
        }

        private void AnswerRight(int index)
        {
            player.AnswerRight(index,questionIndex);
        }

        private void AnswerError(int index)
        {
            player.AnswerError(index,questionIndex);
            // The hint countdown restarts after a wrong answer and resumes once OpenCtrl runs
            // again.
            InitNoti();
        }

        public void SetPlayerPos(Vector3 position)
        {
            // The player is parented under ObstacleMgr's anqiParent[1], placed at the answer's
            // world position with unit scale, and reset to daiji.
            player.transform.SetParent(ObstacleMgr.Instance.anqiParent[1]);
            player.transform.position = position;
            player.transform.localScale = Vector3.one;
            player.PlayNPCSpine(Player.SpineName.daiji);
        }

        private void Awake()
        {
            Instance = this;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            Instance = null;
        }

        /// <summary>
        /// canvasGroup is assigned before OnStart, because CloseCtrl writes to it through
        /// HideButton.
        /// </summary>
        protected override void Start()
        {
            canvasGroup = GetComponent<CanvasGroup>();
            base.Start();

            // Gives the dui and cuo images their shaders, found by name, and keeps oxSpine hidden
            // until PlayOXSpine runs.
            oxSpine.transform.Find("dui").GetComponent<Image>().material.shader =  Shader.Find("UI/drawDui");
            oxSpine.transform.Find("cuo").GetComponent<Image>().material.shader =  Shader.Find("UI/drawCuo");
            oxSpine.gameObject.SetActive( false);
            OnStart();
        }

        /// <summary>
        /// The name clip is built from unit and lv, so (18,3) plays "GamePrimaryNameT18L3" after
        /// 1.5 s. Every DOTweenAnimation under title restarts. After time seconds the title hides
        /// and callBack runs.
        /// </summary>
        public void ShowTitle(int unit, int lv, Action callBack, float time = 5)
        {
            Delay(1.5f, delegate
            {
                SoundMgr.Instance.PlayClip("GamePrimaryNameT" + unit + "L" + lv);
            });
            title.gameObject.SetActive(true);

            DOTweenAnimation[] list = this.title.GetComponentsInChildren<DOTweenAnimation>();
            for (int i = 0; i < list.Length; i++)
            {
                list[i].DORestart();
            }

            GameTool.Instance.DelaySeconds(time, delegate
            {
                // Unity's overloaded == treats a destroyed object as null, so the callback is
                // skipped if this panel has been destroyed.
                if(null == this)
                {
                    return;
                }
                title.gameObject.SetActive(false);
                if (callBack != null) callBack();
            });
        }

        /// <summary>
        /// blink fades in over 0.8 s, and one second later it fades out over 1 s.
        /// </summary>
        public void PlayBlink()
        {
            if (null != blink)
            {
                blink.DOFade(1,0.8f);
                GameTool.Instance.DelaySeconds(1, delegate
                {
                    blink.DOFade(0, 1);
                });
            }
        }

        /// <summary>
        /// Type 0 plays "dui"; any other value plays "cuo".
        /// </summary>
        public void PlayOXSpine(int type)
        {
            oxSpine.gameObject.SetActive(true);
            string name = type==0? "dui" : "cuo";
            oxSpine.GetComponent<Animator>().Play(name);

        }

        void Update()
        {
            // The hint fires once, after 15 s of open input with no hint pending. Setting isNoti
            // stops further counting until InitNoti runs again.
            if (!isNoti && isCanNoti)
            {
                NotiTimer += Time.deltaTime;

                if (NotiTimer >= NotiTime)
                {
                    isNoti = true;
                    Noti();
                }
            }

            // While running, time is added to timerCount and the canvas's interactable flag
            // follows DragMask. While paused, or before OnStart, the buttons are forced off.
            // isHideButton skips redundant writes.
            if(!GetPause() && isStartPause)
            {
                this.timerCount += Time.deltaTime;

                if (DragMask.gameObject.activeSelf)
                {
                    if (!isHideButton)
                    {
                        HideButton();
                    }
                }
                else
                {
                    if (isHideButton)
                    {
                        ShowButton();
                    }
                }
            }
            else
            {
                if (!isHideButton)
                {
                    HideButton();
                }
            }
        }

        /// <summary>
        /// WaitForSeconds runs on scaled time, so these delays freeze while timeScale is 0. They
        /// are also stopped if this object is disabled.
        /// </summary>
        void Delay(float time, Action action)
        {
            StartCoroutine(IeDelay(time, action));
        }

        IEnumerator IeDelay(float time, Action action)
        {
            yield return new WaitForSeconds(time);
            if (action != null) action();
        }

        /// <summary>
        /// Returns true only on the frame the mapped key goes down. Values not listed return false.
        /// </summary>
        public bool GetKeyDown(KeyCodeInput inputCode)
        {
            bool isInput = false;

            switch (inputCode)
            {
                case KeyCodeInput.Enter:
                    if (Input.GetKeyDown((KeyCode)10))
                        isInput = true;
                    break;
                case KeyCodeInput.Left:
                    if (Input.GetKeyDown(KeyCode.LeftArrow))
                        isInput = true;
                    break;
                case KeyCodeInput.Right:
                    if (Input.GetKeyDown(KeyCode.RightArrow))
                        isInput = true;
                    break;
                case KeyCodeInput.Up:
                    if (Input.GetKeyDown(KeyCode.UpArrow))
                        isInput = true;
                    break;
                case KeyCodeInput.Down:
                    if (Input.GetKeyDown(KeyCode.DownArrow))
                        isInput = true;
                    break;
                case KeyCodeInput.Esc:
                    if (Input.GetKeyDown(KeyCode.Escape))
                        isInput = true;
                    break;
                case KeyCodeInput.Home:
                    if (Input.GetKeyDown(KeyCode.Home))
                        isInput = true;
                    break;
            }

            return isInput;
        }

        /// <summary>
        /// ShowNumberNormal also makes each answer button interactable. isCanNoti lets the hint
        /// timer run.
        /// </summary>
        private void OpenCtrl()
        {
            InputMgr.Instance.enableEnterKey = true;
            DragMask.gameObject.SetActive(false);
            ShowButton();

            isCanNoti = true;

            foreach (var item in answerPanels)
            {
                item.ShowNumberNormal();
            }
        }

        /// <summary>
        /// Undoes everything OpenCtrl sets, and hides every answer so none can be clicked.
        /// </summary>
        private void CloseCtrl()
        {
            InputMgr.Instance.enableEnterKey = false;
            DragMask.gameObject.SetActive(true);
            HideButton();

            isCanNoti = false;

            foreach (var item in answerPanels)
            {
                item.HideNumber();
            }
        }

        private void HideButton()
        {
            isHideButton = true;
            canvasGroup.interactable = false;
        }

        private void ShowButton()
        {
            isHideButton = false;
            canvasGroup.interactable = true;
        }
    }
}
