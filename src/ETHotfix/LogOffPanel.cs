/*
 * Shows a cancel/confirm dialog whose cancel button pops it off the UI stack. OnEnter makes it
 * visible and focuses cancel, OnPause and OnExit hide it. While it is interactable, Update drives
 * the pointer finger, key sounds and Enter-as-click handling.
 */
using ETHotfix;
using UnityEngine;
using UnityEngine.UI;


namespace ETHotfix
{
    public class LogOffPanel : BasePanel
    {
        public Button btn_cancel;
        public Button btn_confirm;

        public Transform finger;
        protected override void Start()
        {

            // Starts the finger's animation once; Update then positions the finger each frame
            // through PointerFinger.
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            btn_cancel.onClick.AddListener(OnBtnCancelClick);
            btn_confirm.onClick.AddListener(OnBtnConfirmClick);

        }

        void OnBtnCancelClick()
        {
            SingletonMono<UIManager>.Instance.PopPanel();
        }

        void OnBtnConfirmClick()
        {
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;

            // Focusing cancel means Enter-as-click handling dismisses the dialog unless the user
            // moves focus.
            btn_cancel.Select();
        }

        public override void OnPause()
        {
            base.OnPause();
            canvasGroup.alpha = 0;
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
        }

        void Update()
        {
            if (!canvasGroup.interactable) return;

            Singleton<UITool>.Instance.PointerFinger(finger);
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
           
        }
    }
}
