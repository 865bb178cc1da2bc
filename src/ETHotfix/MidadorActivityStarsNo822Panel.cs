/*
 * Shows a panel with a go button that forces a jump to MapPrimary and a back button that pops this
 * panel. Both are registered with ButtonEventUtils, and the go button takes focus in Start. Esc
 * pops the panel while its canvas group is interactable.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using Debuger = ETModel.Debuger;
using Midador;

namespace ETHotfix
{
    public class MidadorActivityStarsNo822Panel : BasePanel
    {
        public Button goBtn;
        public Button backBtn;

        public MidadorActivityStarsNo822Panel()
        {

        }

        protected override void Start()
        {
            base.Start();
            ButtonEventUtils.RegisterBtns(new Button[] { goBtn, backBtn });

            goBtn.onClick.AddListener(() =>
            {
                Debug.Log("goBtn");
                // Makes the same kind of PushPnlForce call as the rule panel's go button, but this
                // list names HomePage first, then the activity home panel, then this panel.
                SingletonMono<UIManager>.Instance.PushPnlForce(UIPanelType.MapPrimary, new UIPanelType[] { UIPanelType.HomePage, UIPanelType.MidadorActivityHome822, UIPanelType.MidadorActivityStarsNo822 }, null);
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
        public override void OnResume()
        {
            base.OnResume();
        }
        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnExit()
        {
            base.OnExit();

        }

        private void Update()
        {
            // Returning early keeps the key sound and Esc pop from running while the panel is not
            // interactable.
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
