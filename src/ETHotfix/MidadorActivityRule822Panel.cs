/*
 * Shows the activity rules, with a go button that forces a jump to the MapPrimary panel and a back
 * button that pops this panel. Both buttons are registered with ButtonEventUtils in Start, and the
 * go button takes initial focus. Esc pops the panel while its canvas group is interactable.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using Debuger = ETModel.Debuger;
using Midador;
using ETHotfix.log;

namespace ETHotfix
{
    public class MidadorActivityRule822Panel : BasePanel
    {
        public Button goBtn;
        public Button backBtn;
        public MidadorActivityRule822Panel()
        {

        }

        protected override void Start()
        {
            base.Start();
            ButtonEventUtils.RegisterBtns(new Button[] { goBtn, backBtn });

            goBtn.onClick.AddListener(() =>
            {
                Debug.Log("goBtn");
                // Goes through PushPnlForce instead of PushPanel, passing a list that names the
                // activity home panel, this rule panel and HomePage, with null as the last
                // argument.
                SingletonMono<UIManager>.Instance.PushPnlForce(UIPanelType.MapPrimary, new UIPanelType[] { UIPanelType.MidadorActivityHome822, UIPanelType.MidadorActivityRule822, UIPanelType.HomePage }, null);
            });
            backBtn.onClick.AddListener(() =>
            {
                Debug.Log("backBtn");
                SingletonMono<UIManager>.Instance.PopPanel();
            });
            goBtn.Select();
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
        }
        public override void OnPause()
        {
            base.OnPause();
        }
        public override void OnResume()
        {
            base.OnResume();
        }

        public override void OnExit()
        {
            base.OnExit();

        }

        private void Update()
        {
            // Skips the key sound and Esc while not interactable.
            if (!this.canvasGroup.interactable)
                return;

            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                SingletonMono<UIManager>.Instance.PopPanel();
            }
        }
        private void OnDestroy()
        {
        }
    }
}
