/*
 * This is a dismissible tip panel. The close button and the back action both pop the current panel
 * from UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ETHotfix
{
    public class PrivateTipPanel : BasePanel
    {
        public Button closeBtn;

        public PrivateTipPanel() : base()
        {

        }

        protected override void Start()
        {
            base.Start();
            closeBtn.onClick.AddListener(OnBackHandler);
        }

        public override void OnBackHandler()
        {
            SingletonMono<UIManager>.Instance.PopPanel();
        }
    }
}
