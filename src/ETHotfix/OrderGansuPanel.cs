/*
 * Shows an order entry screen with order and back buttons plus success and failure overlays. The
 * order button pushes the OrderGansuSub panel asynchronously. The payment result arrives through a
 * PayGanSu SDK callback, registered in Start and removed in OnDestroy, and shows the matching
 * overlay. Selection events scale each button's child "img" to show or hide its highlight.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class OrderGansuPanel : BasePanel
    {
        public Button orderBtn;
        public Button backBtn;
        public Button successBtn;
        public Button faileBtn;
        public Transform success;
        public Transform faile;
        /// <summary>
        /// Cached in Start; null when the active SDK is not a PayGanSu, and then no result is ever
        /// shown.
        /// </summary>
        private PayGanSu paySdk;
        public Text resultdespTxt;
        public Text useridTxt;
        protected override void Start()
        {
            base.Start();
            orderBtn.onClick.AddListener(() =>
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.OrderGansuSub);
            });
            backBtn.onClick.AddListener(() =>
            {
                SingletonMono<UIManager>.Instance.PopPanel();
            });
            // Both main buttons get select and deselect callbacks that toggle their "img"
            // highlight.
            orderBtn.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnSelectEvent, OnBtnDeselectEvent);
            backBtn.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnSelectEvent, OnBtnDeselectEvent);
            successBtn.onClick.AddListener(() =>
            {
                SingletonMono<UIManager>.Instance.PopPanel();
            });
            faileBtn.onClick.AddListener(() =>
            {
                // Dismissing the failure overlay hides both overlays and puts focus back on the
                // order button.
                success.gameObject.SetActive(false);
                faile.gameObject.SetActive(false);
                orderBtn.Select();
            });
            paySdk = SingletonMono<LoginModule>.Instance.paySdk as PayGanSu;
            if (paySdk != null)
            {
                // The same event is also subscribed by OrderGansuSubPanel, so one result reaches
                // both panels.
                paySdk.RegisterPayResultEvent(ShowResult);
            }
            orderBtn.Select();
        }
        private void ShowResult(bool isSuccess, string resultdesp)
        {
            // Both main buttons are disabled once any result arrives.
            this.orderBtn.interactable = false;
            this.backBtn.interactable = false;
            if (isSuccess)
            {
                this.success.gameObject.SetActive(true);
                this.faile.gameObject.SetActive(false);
                this.successBtn.Select();
            }
            else
            {
                this.success.gameObject.SetActive(false);
                this.faile.gameObject.SetActive(true);
                this.faileBtn.Select();
                // On failure the user id and the SDK's description text are filled in for display.
                useridTxt.text = "我的账号：" + ID.usrId;
                resultdespTxt.text = resultdesp;
            }
        }

        private void OnBtnSelectEvent(ButtonMonoBehavior btn)
        {
            // Scale one shows the highlight and scale zero hides it; a button without a child
            // named "img" fails here.
            btn.transform.Find("img").localScale= Vector3.one;
        }
        private void OnBtnDeselectEvent(ButtonMonoBehavior btn)
        {
            btn.transform.Find("img").localScale = Vector3.zero;
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
        }
        public override void OnResume()
        {
            base.OnResume();
            if (currentBtn != null)
            {
                currentBtn.Select();
            }

        }
        public override void OnPause()
        {
            base.OnPause();
            // Pausing always stores orderBtn, so focus returns to it when the sub panel or a popup
            // is popped.
            currentBtn = orderBtn;
        }
        public override void OnExit()
        {
            base.OnExit();
        }
        void Update()
        {
            // Input is read only while this panel's CanvasGroup is interactable.
            if (!this.canvasGroup.interactable)
            {
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            //判断返回按钮
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                SingletonMono<UIManager>.Instance.PopPanel();
            }
        }
        private void OnDestroy()
        {
            if (paySdk != null)
            {
                // Removes the same delegate added in Start so the SDK stops calling into a
                // destroyed panel.
                paySdk.UnRegisterPayResultEvent(ShowResult);
            }
        }
    }
}
