/*
 * Shows a one-button notice panel whose only action is to close itself. The back button, and Esc
 * while the canvas group is interactable, both pop it off the UIManager stack. The back button is
 * registered with ButtonEventUtils and takes focus in Start.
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
    public class MidadorActivityNoEnough822Panel : BasePanel
    {
        public Button backBtn;
        public MidadorActivityNoEnough822Panel()
        {

        }

        protected override void Start()
        {
            base.Start();
            ButtonEventUtils.Register(backBtn);
            backBtn.onClick.AddListener(() =>
            {
                Debug.Log("backBtn");
                SingletonMono<UIManager>.Instance.PopPanel();
            });
            backBtn.Select();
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
            // Returning early here keeps the key sound and Esc handling off while the panel is not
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
