/*
 * A quit-confirmation panel that works with clicks and with keys. Start shows the normal group,
 * hides the henan group, wires cancel and confirm, and selects cancel. Cancel pops this panel off
 * the UIManager stack, and confirm hands off to HomeQuit.QuitApp. The panel shows or hides itself
 * through the canvasGroup alpha as it moves through its lifecycle. Update runs the pointer,
 * key-sound and Enter handling only while the canvas group is interactable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class QuitAppPanel : BasePanel
    {
        public Transform normal;
        public Transform henan;
        public Button henan_btn_contin;
        public Button henan_btn_more;
        public Button henan_btn_refuse;

        public Button btn_cancel;
        public Button btn_confirm;
        public Transform finger;

        protected override void Start()
        {
            base.Start();
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            normal.gameObject.SetActive(true);
            henan.gameObject.SetActive(false);
            btn_cancel.onClick.AddListener(OnBtnCancelClick);
            btn_confirm.onClick.AddListener(OnBtnConfirmClick);
            // Cancel starts selected, so focus begins on the option that keeps the app open.
            btn_cancel.Select();
        }

        void OnBtnHenanContinClick()
        {
            Cancel();
        }

        void OnBtnHenanMoreClick()
        {
            SingletonMono<LoginModule>.Instance.paySdk.AppQuit();
        }

        void OnBtnHenanRefuseClick()
        {
            Debug.Log("OnBtnHenanRefuseClick()");
            SingletonMono<GameApplication>.Instance.Quit();
        }

        void OnBtnCancelClick()
        {
            SingletonMono<UIManager>.Instance.PopPanel();
        }

        void OnBtnConfirmClick()
        {
            Debug.Log("OnBtnConfirmClick()");
            SingletonMono<HomeQuit>.Instance.QuitApp();
        }

        /// <summary>
        /// Esc in Update reaches this method and closes the panel the same way the cancel button
        /// does.
        /// </summary>
        void Cancel()
        {
            SingletonMono<UIManager>.Instance.PopPanel();
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            // Pause and exit set alpha back to 0.
            canvasGroup.alpha = 1f;
        }

        public override void OnPause()
        {
            base.OnPause();
            canvasGroup.alpha = 0f;
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0f;
        }

        /// <summary>
        /// Adds up Time.deltaTime only on frames where the panel is interactable.
        /// </summary>
        float timer;
        void Update()
        {
            if (!canvasGroup.interactable)
                return;
            UITool.Instance.PointerFinger(finger);
            SoundMgr.Instance.PlayKeySoundUpdate();
            InputMgr.Instance.KeyCodeEnterClick();
            timer += Time.deltaTime;
            // Esc closes the panel only after more than one second of interactive frames, which is
            // about 60 frames at 60 fps.
            if (timer > 1f)
            {
                if (InputMgr.Instance.GetKeyDown(KeyCodeInput.Esc))
                {
                    Cancel();
                }
            }
        }
    }
}
