/*
 * Runs the stage-selection screen, which offers three course tiers (basic, enhanced, advanced)
 * through keyboard-navigated buttons. OnEnter shows lock icons for the current openUnit and plays
 * the "SoundStageP" clip. Update keeps the buttons inert until SoundMgr reports that clip, then
 * focuses the basic button. A tier button opens the MapPrimary panel only if openUnit is above
 * that tier's threshold; otherwise it pops up a notice. Selecting a button swaps its highlight and
 * plays that tier's voice clip. Esc first closes the enlarged TV view if it is shown, then acts
 * according to DataMgr.GamePlayMode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using System;

namespace ETHotfix
{
    public class StagePanel : BasePanel
    {
        public Transform finger;
        public Button btn_base;
        public Button btn_enhance;
        public Button btn_advance;

        public Animator tvAnimator;
        public Transform tvSmallPos;
        public Transform tvLargePos;
        public Transform tvScreenPos;
        public Transform tvPlane;

        /// <summary>
        /// True while the TV plane is enlarged by ShowView(true); Esc then restores the normal view
        /// instead of leaving the panel.
        /// </summary>
        private bool isView;

        /// <summary>
        /// 将层级关卡锁定
        /// </summary>
        public Transform[] lockMiddle;
        /// <summary>
        /// 将高级关卡锁定
        /// </summary>
        public Transform[] lockAdvance;

        //视频播放组件
        public VideoPlayer videoPlayer;
        public Transform tvLoading;
        private List<string> deviceNames;
        /// <summary>
        /// Makes the one-time enabling step in Update happen once: after it runs, isEnable stays
        /// true and btn_base is not re-selected on later frames.
        /// </summary>
        private bool enable;

        public StagePanel() { }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
            // Skipped when no TimeCounter instance exists, so the panel also works without it.
            if (SingletonMono<TimeCounter>.Instance) SingletonMono<TimeCounter>.Instance.SetLoginTime();

            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            btn_base.onClick.AddListener(OnBtnBaseClick);
            btn_enhance.onClick.AddListener(OnBtnEnhanceClick);
            btn_advance.onClick.AddListener(OnBtnAdvanceClick);

            // Select and unselect callbacks drive the highlight swap and the per-tier sound
            // whenever keyboard focus moves between the three buttons.
            btn_base.transform.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnSelect, OnBtnUnSelect);
            btn_enhance.transform.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnSelect, OnBtnUnSelect);
            btn_advance.transform.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnSelect, OnBtnUnSelect);
        }

        private void OnBtnSelect(ButtonMonoBehavior btnMono)
        {
            // currentBtn is remembered so OnResume can give focus back to the same button after a
            // panel pushed on top is popped.
            currentBtn = Singleton<UITool>.Instance.GetCurrentSelectedGameObject().GetComponent<Button>();
            // Stopping every clip first keeps the voices of two tiers from overlapping when focus
            // moves quickly.
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            // Matched against the GameObject names, so renaming a button in the scene silently
            // drops its sound; the default case plays nothing.
            switch (currentBtn.name)
            {
                case "btn_base":
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundStageP", false, 1f);
                    break;
                case "btn_enhance":
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundStageM", false, 1f);
                    break;
                case "btn_advance":
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundStageA", false, 1f);
                    break;
                default:
                    break;
            }
            // The highlighted and plain looks are toggled by scale, not by SetActive, so both
            // child objects stay active.
            btnMono.transform.Find("select").localScale = Vector3.one;
            btnMono.transform.Find("normal").localScale = Vector3.zero;
        }

        private void OnBtnUnSelect(ButtonMonoBehavior btnMono)
        {
            btnMono.transform.Find("select").localScale = Vector3.zero;
            btnMono.transform.Find("normal").localScale = Vector3.one;
        }

        private void OnBtnVideoClick()
        {

        }

        /// <summary>
        /// 切换界面状态
        /// </summary>
        /// <param name="isShowTV">是否显示屏幕</param>
        private void ShowView(bool isShowTV)
        {
            // Moves and rescales tvPlane between two fixed local transforms. While the view is
            // enlarged, all three tier buttons are made non-interactable so input cannot open a
            // map behind it.
            if (isShowTV)
            {
                isView = true;
                Debuger.Log("显示视频");
                tvPlane.localPosition = new Vector3(-458.2f, -257.7f, -10.6f);
                tvPlane.localScale = new Vector3(191.86f, 27.08f, 107.03f);
            }
            else
            {
                isView = false;

                tvPlane.localPosition = new Vector3(1.2f, -6f, 5.1f);
                tvPlane.localScale = new Vector3(61.2f, 27f, 45.8f);
            }
            btn_base.interactable = !isShowTV;
            btn_enhance.interactable = !isShowTV;
            btn_advance.interactable = !isShowTV;
        }

        /// <summary>
        /// 延时执行回调
        /// </summary>
        /// <param name="callBack">延时结束后的回调</param>
        private IEnumerator DelaySetTvScreenPatent(float seconds,Action callBack)
        {
            yield return new WaitForSeconds(seconds);
            if(callBack != null)
                callBack();
        }


        /// <summary>
        /// 打开起始页
        /// </summary>
        void PushMapPnl()
        {
            PlayerPrefs.SetString("stageType", "Primary");
            DataMgr.isStagePnl = true;
            if (SingletonMono<DataMgr>.Instance.StageType == DataTool.ConvertStageType("Primary"))
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.MapPrimary, true);
            }
            else
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.MapPrimary, true, SingletonMono<DataMgr>.Instance.StageType);
            }

        }


        /// <summary>
        /// Gated by isEnable, which Update sets only after the entry sound is found, so clicks
        /// during the intro are ignored.
        /// </summary>
        private void OnBtnBaseClick()
        {
            if (!isEnable)
                return;
            // "stageType" is written to PlayerPrefs and isStagePnl is set before DataMgr.StageType
            // is read and handed to the MapPrimary panel.
            PlayerPrefs.SetString("stageType", "Primary");
            DataMgr.isStagePnl = true;
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.MapPrimary, true, SingletonMono<DataMgr>.Instance.StageType);
        }


        private void OnBtnEnhanceClick()
        {
            if (!isEnable)
                return;
            // The enhanced tier needs openUnit of at least 14: with openUnit 13 the "coming soon"
            // popup is pushed, and with 14 the map opens. This matches the middle locks that
            // ShowLock clears.
            if (SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit > 13)
            {
                PlayerPrefs.SetString("stageType", "Medium");
                DataMgr.isStagePnl = true;
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.MapPrimary, true, SingletonMono<DataMgr>.Instance.StageType);
            }
            else
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "课程即将推出，耐心等候");
            }
        }
        private void OnBtnAdvanceClick()
        {
            if (!isEnable)
                return;
            // The advanced tier needs openUnit of at least 26, the same threshold at which
            // ShowLock clears the advanced locks.
            if (SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit > 25)
            {
                PlayerPrefs.SetString("stageType", "Advance");
                DataMgr.isStagePnl = true;
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.MapPrimary, true, SingletonMono<DataMgr>.Instance.StageType);
            }
            else
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "课程即将推出，耐心等候");
            }

        }

        /// <summary>
        /// Uses the same thresholds as the click handlers. For example, openUnit 20 hides the
        /// middle locks and leaves the advanced locks as they are in the scene; 30 hides both sets.
        /// With 10, the middle locks are shown and the advanced locks are not touched.
        /// </summary>
        void ShowLock(int openUnit)
        {
            if (openUnit<= 13)
            {
                for (int i = 0; i < lockMiddle.Length; i++)
                {
                    lockMiddle[i].gameObject.SetActive(true);
                }

            }
            else if (openUnit<= 25)
            {
                for (int i = 0; i < lockMiddle.Length; i++)
                {
                    lockMiddle[i].gameObject.SetActive(false);
                }
            }
            else 
            {
                for (int i = 0; i < lockMiddle.Length; i++)
                {
                    lockMiddle[i].gameObject.SetActive(false);
                }
                for (int i = 0; i < lockAdvance.Length; i++)
                {
                    lockAdvance[i].gameObject.SetActive(false);
                }
            }

        }
        /// <summary>
        /// Each entry restores visibility, refreshes the locks from the current openUnit and logs
        /// the visit.
        /// </summary>
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;
            finger.localScale = Vector3.one;
            ShowLock(SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit);
            WebMgr.AddAccessLog(LogPnlName.choose_column, "column");
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMNull", false, 0.48f);
            // Playing this clip is what later unlocks the buttons: Update waits until SoundMgr
            // contains "SoundStageP" before enabling input.
            SingletonMono<SoundMgr>.Instance.PlayClip("SoundStageP", false, 1f);
        }
        public override void OnPause()
        {
            base.OnPause();
            // The pointer is hidden by scale while another panel covers this one; OnEnter and
            // OnResume scale it back to one.
            finger.localScale = Vector3.zero;
        }
        public override void OnResume()
        {
            base.OnResume();
            finger.localScale = Vector3.one;
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMStage", false, 0.48f);
            // Null when no button has been selected yet, for example when resuming before any
            // focus change.
            if (null != currentBtn)
                currentBtn.Select();

        }
        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
        }
        /// <summary>
        /// Per-frame input handling. It runs only while the CanvasGroup is interactable, so a
        /// paused panel under another one ignores keys.
        /// </summary>
        private void Update()
        {
            if (!canvasGroup.interactable)
                return;
            Singleton<UITool>.Instance.PointerFinger(finger);
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
            // Runs once per panel instance: the enable flag keeps btn_base from being re-selected
            // on every frame.
            if (!enable && SingletonMono<SoundMgr>.Instance.ContainClip("SoundStageP"))
            {
                btn_base.Select();
                isEnable = true;
                enable = true;
            }
            // Esc behaves differently by play mode: Null asks to quit the app, Home pushes the
            // home page, and Map pops back to the previous panel. In every mode an open TV view is
            // closed first and the frame ends there.
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Null:
                    if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
                    {
                        if (isView)
                        {
                            ShowView(false);
                            return;
                        }
                        SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.QuitApp, false);
                    }
                    break;
                case GamePlayModeEnum.Home:
                    if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
                    {
                        if (isView)
                        {
                            ShowView(false);
                            return;
                        }

                        SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.HomePage, true);
                    }
                    break;
                case GamePlayModeEnum.Map:
                    if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
                    {
                        if (isView)
                        {
                            ShowView(false);
                            return;
                        }
                        SingletonMono<UIManager>.Instance.PopPanel(true);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Stops this panel's coroutines, and also all coroutines on the SoundMgr and
        /// SoundComponent singletons when they still exist.
        /// </summary>
        void OnDestroy()
        {
            StopAllCoroutines();
            if (SingletonMono<SoundMgr>.Instance)
                SingletonMono<SoundMgr>.Instance.StopAllCoroutines();
            if (SingletonMono<SoundComponent>.Instance)
                SingletonMono<SoundComponent>.Instance.StopAllCoroutines();
        }
    }

}
