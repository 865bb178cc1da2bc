/*
 * This is a dismissible tip panel. Its close button is wired to OnBackHandler, and that pops the
 * current panel from UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ETHotfix
{
    public class ServiceTipPanel : BasePanel
    {
        public Button closeBtn;

        public ServiceTipPanel() : base()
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
