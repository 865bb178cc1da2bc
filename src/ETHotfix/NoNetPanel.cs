/*
 * Shows a no-network screen that quits the application when the player confirms, presses Escape,
 * or lets a six-second countdown run out. Start halts the asset download thread and OnEnter halts
 * the network check, so neither keeps running behind this panel.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


namespace ETHotfix
{
    public class NoNetPanel : BasePanel
    {
        public Transform finger;
        public Button btnConfirm;
        public Text txt;
        public bool isCount = true;
        /// <summary>
        /// Seconds left before the automatic quit; nothing here resets it, so a second showing
        /// continues from the remaining value.
        /// </summary>
        private float timer = 6;
        protected override void Start()
        {
            base.Start();
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            btnConfirm.onClick.AddListener(OnBtnConfirmCLick);
            SingletonMono<AssetVersionUpdate>.Instance.StopDownThread();
        }

        private void OnBtnConfirmCLick()
        {
            QuitApp();
        }

        private void QuitApp()
        {
            Debug.Log("QuitApp()");
            Debuger.Log("退出应用！！！");
            SingletonMono<GameApplication>.Instance.Quit();
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;
            btnConfirm.Select();
            SingletonMono<NetCheck>.Instance.StopCheck();
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
        }

        void Update()
        {
            // Counting, pointer and input handling all pause while the canvas group is not
            // interactable.
            if (!canvasGroup.interactable) return;
            if (!isCount) return;
            if (timer > 0)
            {
                timer -= Time.deltaTime;
                // The cast truncates toward zero, so 5.4 seconds left shows "5".
                txt.text = (int)timer + string.Empty;
            }
            else
            {
                QuitApp();
                // Clearing isCount makes the timeout quit run once; later frames return at the
                // check above.
                isCount = false;
                return;
            }

            Singleton<UITool>.Instance.PointerFinger(finger);
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                QuitApp();
            }
        }
    }
}
