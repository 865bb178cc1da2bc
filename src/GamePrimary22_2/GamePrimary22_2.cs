/*
 * Runs the box-pushing panel. Start sets up feedback shaders and sounds, reads the subject group
 * and calls OnInit, which picks a random level and initialises Background and Content. When the
 * background switch finishes, OnStartGame enables input and opens the entrance. Content reports
 * success through OnPassLevel, which shows feedback and after 1.8 s moves to the next level, to
 * the PK flow, or to game over. LateUpdate opens the UI popup on confirm keys and closes it on
 * Escape, and IsPause mirrors whether the popup is shown.
 */
using System;
using DG.Tweening;
using ETHotfix;
using Spine.Unity;
using UnityEngine;

namespace GamePrimary22_2
{
    /// <summary>
    /// 手拉盒子
    /// </summary>
    public class GamePrimary22_2 : GameBasePanel
    {
        /// <summary>
        /// The popup opens only while play is enabled and the popup is hidden.
        /// </summary>
        private void LateUpdate()
        {
            timerCount += Time.deltaTime;
            bool popupRequested = false;
            if (isCanCarl && Interactable && !UIPop.gameObject.activeInHierarchy)
            {
                if (Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || 
                    Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown(KeyCode.Joystick1Button0) || Input.GetKeyDown((KeyCode)10) || Input.GetKeyDown(KeyCode.T))
                {
                    // isActive blocks a second request until UI.DelayClose clears it. The early
                    // return skips the Escape check and the IsPause update for that frame.
                    if (isActive)
                    {
                        return;
                    }
                    isActive = true;
                    Invoke("DelayPopup", 0.1f);
                    popupRequested = true;
                }
            }
            // Skipped in the frame a popup was requested, so a close cannot land in that same
            // frame.
            if (!popupRequested && Input.GetKeyDown(KeyCode.Escape))
            {
                UIPop.DelayClose();
                EnableQuitGame = true;
            }
            IsPause = UIPop.gameObject.activeInHierarchy;
        }
        
        /// <summary>
        /// Starts true and is cleared in Start, so confirm keys cannot open the popup before Start
        /// runs.
        /// </summary>
        public bool isActive = true;
        private void DelayPopup()
        {
            UIPop.gameObject.SetActive(true);
            EnableQuitGame = false;
        }
        
        private static GamePrimary22_2 instance;
        public static GamePrimary22_2 Instance => instance;
        private void Awake()
        {
            instance = this;
        }
        private int subjectIndex = 0;

        //游戏组
        public Content Content;
        public BG Background;
        public Transform FeedbackRoot;

        public UI UIPop;
        public bool IsPause = false;

        private int currentIndex;

        protected override void Start()
        {
            isActive = false;
            base.Start();
            FeedbackRoot.Find("dui").GetComponent<UnityEngine.UI.Image>().material.shader = Shader.Find("UI/drawDui");
            FeedbackRoot.Find("cuo").GetComponent<UnityEngine.UI.Image>().material.shader = Shader.Find("UI/drawCuo");

            SoundMgr.Instance.PlayClip(SoundEnum.gameBgm);
            SoundMgr.Instance.PlayClip("GamePrimaryNameT22L2");
            Interactable = false;
            subjectIndex = GetSubjectIndex();
            RegisterGetPauseEvent(GetPauseEvent);
            OnInit();
        }

        /// <summary>
        /// Setting timeScale to 0 makes Time.deltaTime zero, so the box slides and timers stop, and
        /// Invoke delays are held as well.
        /// </summary>
        void GetPauseEvent(bool isPause)
        {
            if (isPause)
            {
                //暂停计时器
                Time.timeScale = 0;
            }
            else
            {
                Time.timeScale = 1;
            }


        }
        private bool isCanCarl = false;
        /// <summary>
        /// Setting this toggles both the canvas group and isCanCarl, which LateUpdate uses to gate
        /// the popup keys.
        /// </summary>
        public bool Interactable
        {
            get {
                return canvasGroup.interactable;
            }
            set {
                canvasGroup.interactable = value;
                isCanCarl = value;
            }
        }

        public void OnInit()
        {
            //初始化东西
            currentIndex = UnityEngine.Random.Range((subjectIndex - 1) * 3, subjectIndex * 3);
            Background.Init(currentIndex);
            Content.Init(currentIndex);
            // Assigning after Init still works, because BG reads the callback only when a switch
            // finishes. The first level raises no callback from BG.
            Background.OnSwitchFinish = OnStartGame;
        }

        public void OnTitleFinish()
        {
            SoundMgr.Instance.PlayClip("PrimaryIntroduceT22L2_1");
            // A named Invoke, so OnResetGame's CancelInvoke also drops this pending start.
            Invoke("OnStartGame", 8);
        }
        
        /// <summary>
        /// 开局动画
        /// </summary>
        private void OnStartGame()
        {
            Interactable = true;
            Content.Play();
            SoundMgr.Instance.PlayClip("PrimaryIntroduceT22L2_2");
        }

        public void OnResetGame() {
            // This cancels this component's pending Invokes and coroutines. Background.Init with
            // the unchanged index takes BG's same-index path, which clears its "down" children and
            // calls OnStartGame again 0.3 s later.
            CancelInvoke();
            StopAllCoroutines();
            Background.Init(currentIndex);
            Content.Init(currentIndex);
        }

        public void OnReturnPreviousStep()
        {
            Content.ReturnPreviousStep();
        }

        /// <summary>
        /// Input is disabled on any report, but only success schedules the next step.
        /// </summary>
        public void OnPassLevel(bool success)
        {
            Interactable = false;
            if (success)
            {
                FeedbackRoot.GetComponent<Animator>().Play("dui");
                SoundMgr.Instance.PlayClip(SoundEnum.effectCurrect);
                SoundMgr.Instance.PlaySoundCorrect();
                Invoke("OnDelaySuccess", 1.8f);
            }
        }

        private void OnDelaySuccess()
        {
            // After the third success subjectIndex reaches 4, and outside PK mode the game-over
            // path runs.
            subjectIndex++;
            currectCount++;
            if (GamePlayModeEnum.Pk.Equals(DataMgr.Instance.GamePlayMode))
            {
                PkQuestionMgr.Instance.NextGame(PkResultTypeEnum.Win);
            }
            else
            {
                if (subjectIndex > 3) {
                    Invoke("GameOverSendScore", 2F);
                } else {
                    OnInit();
                }
            }


            
        }

        protected override void OnDestroy()
        {
            // DOTween.KillAll stops every tween, not only this panel's. The static instance is
            // cleared so a later lookup does not reach a destroyed panel.
            DOTween.KillAll();
            base.OnDestroy();
            instance = null;
        }
    }
}
