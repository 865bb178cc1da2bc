/*
 * Shows the PK rules with a single confirm button. Pressing confirm or Escape pops the panel off
 * the UI stack. Each frame, pointer, key sound and Enter handling run only while the canvas group
 * is interactable.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class PKRulePanel : BasePanel
    {
        public Transform finger;

        public Button btn_confirm;
        protected override void Start()
        {
            base.Start();
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            btn_confirm.onClick.AddListener(OnBtnConfirmClick);
        }

        private void OnBtnConfirmClick()
        {
            SingletonMono<UIManager>.Instance.PopPanel();
        }
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);

            canvasGroup.alpha = 1;
            // Focuses the confirm button on entry.
            btn_confirm.Select();
        }
        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
        }
        private void Update()
        {
            if (!canvasGroup.interactable)
            {
                return;
            }
            else
            {
                //控制指针
                Singleton<UITool>.Instance.PointerFinger(finger);
                //播放音效
                SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
                SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
                // Escape closes the panel the same way the confirm button does.
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
                {
                    SingletonMono<UIManager>.Instance.PopPanel();
                }
            }
        }
    }
}
