/*
 * Runs an order screen in which the numbered buttons start a purchase for a product code and the
 * back button leaves the panel. Each click is ignored while IsLoading is true. A purchase first
 * refuses players who already hold an order. It then goes to the payment SDK when the global
 * config enables it, or else records the lesson locally through OrderDataMgr. While on screen the
 * panel hands itself to a PayAlvoFen SDK through SetOrderPnl and withdraws on exit or destroy.
 * Update polls input every frame while the canvas group is interactable, and regaining focus
 * re-checks authorization when DataMgr.isOrderPnl is set.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace ETHotfix {
    /// <summary>
    /// Zenbeno Telecom order screen. Buttons 1 to 4 buy products "0" to "3", and button 5 goes back.
    /// </summary>
    public class OrderAlvofenPanel : BasePanel
    {
        /// <summary>
        /// Root of the order view; Start activates it and makes its CanvasGroup interactable.
        /// </summary>
        public Transform alvofenPnl;
        public Button btn1_zenbeno;
        public Button btn2_zenbeno;
        public Button btn3_zenbeno;
        public Button btn4_zenbeno;
        public Button btn5_back;
        /// <summary>
        /// Highlight images indexed 0 to 4 to match the selected button names btn1 to btn5; may be
        /// null, in which case highlighting does nothing.
        /// </summary>
        public Image[] lights;
        protected override void Start()
        {
            base.Start();
            // Every click handler and QuitOrderPnl return early while IsLoading is true, so input
            // is ignored for the first 0.5 s after Start.
            IsLoading = true;
            SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () =>
            {
                IsLoading = false;
            });
            this.alvofenPnl.gameObject.SetActive(true);
            this.alvofenPnl.GetComponent<CanvasGroup>().interactable = true;
            this.btn1_zenbeno.onClick.AddListener(OnBtn1ZenbenoClick);
            this.btn2_zenbeno.onClick.AddListener(OnBtn2ZenbenoClick);
            this.btn3_zenbeno.onClick.AddListener(OnBtn3ZenbenoClick);
            this.btn4_zenbeno.onClick.AddListener(OnBtn4ZenbenoClick);
            this.btn5_back.onClick.AddListener(OnBtn5ZenbenoBackClick);
            // Initial focus goes to the second button, and the highlight follows it on the next
            // Update through the selected GameObject's name.
            this.btn2_zenbeno.Select();
        }
        void OnBtn1ZenbenoClick() {
            if (IsLoading)
            {
                return;
            }
            Debug.Log("湖南电信订购-1");
            // currentBtn is remembered so OnResume can give focus back to this button after a
            // popup or payment screen closes.
            currentBtn = btn1_zenbeno;
            PayAlvoFen("0");
        }
        void OnBtn2ZenbenoClick()
        {
            if (IsLoading)
            {
                return;
            }
            Debug.Log("湖南电信订购-2");
            currentBtn = btn2_zenbeno;
            PayAlvoFen("1");
        }
        void OnBtn3ZenbenoClick()
        {
            if (IsLoading)
            {
                return;
            }
            Debug.Log("湖南电信订购-3");
            currentBtn = btn3_zenbeno;
            PayAlvoFen("2");
        }
        void OnBtn4ZenbenoClick()
        {
            if (IsLoading)
            {
                return;
            }
            Debug.Log("湖南电信订购-4");
            currentBtn = btn4_zenbeno;
            PayAlvoFen("3");
        }
        void OnBtn5ZenbenoBackClick() {
            if (IsLoading)
            {
                return;
            }
            Debug.Log("返回！");
            currentBtn = btn5_back;
            QuitOrderPnl();
        }

        /// <summary>
        /// Maps the selected GameObject name btn1 to btn5 onto light index 0 to 4; any other name,
        /// including no selection, leaves the lights as they are.
        /// </summary>
        private void ShowZenbeNoPriceImageUpdate()
        {
            switch (Singleton<UITool>.Instance.GetCurrentSelectedBtnName())
            {
                case "btn1":
                    ShowZenbeNoPriceImage(0);
                    break;
                case "btn2":
                    ShowZenbeNoPriceImage(1);
                    break;
                case "btn3":
                    ShowZenbeNoPriceImage(2);
                    break;
                case "btn4":
                    ShowZenbeNoPriceImage(3);
                    break;
                case "btn5":
                    ShowZenbeNoPriceImage(4);
                    break;
                default:
                    break;
            }
        }
        private void ShowZenbeNoPriceImage(int index)
        {
            if (lights == null)
            {
                return;
            }
            // Exactly one light is shown and the rest hidden; an index past the array end hides
            // them all, e.g. index 4 with four lights hides all four.
            for (int i = 0; i < lights.Length; i++)
            {
                if (index == i)
                {
                    if (lights != null)
                    {
                        lights[i].gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (lights != null)
                    {
                        lights[i].gameObject.SetActive(false);
                    }
                   
                }
            }
        }
        void PayAlvoFen(string productName)
        {
            // Any product code is refused once IsOrderPlayer is true: a message window is pushed
            // and nothing is bought.
            if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "您已经订购该课程，无需重复订购！");
                return;
            }

            // isPaySDK chooses between the external payment SDK and recording the purchase locally
            // with no payment.
            if (SingletonMono<GlobalConfig>.Instance.gameNormal.isPaySDK)
            {
                PayOrder(productName);
            }
            else
            {
                LocalPay(productName);
            }
        }

        /// <summary>
        /// Code "0" buys Primary. Code "1" buys Medium, but when Primary isn't owned it first calls
        /// UpdateGrade(60, ...), and the Medium purchase and panel pop run only in its callback.
        /// Other codes record nothing and just pop the panel.
        /// </summary>
        void LocalPay(string productName)
        {
            if ("0".Equals(productName))
            {
                Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Primary);
            }
            else if ("1".Equals(productName))
            {
                if (!Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Primary))
                {
                    Singleton<GradeDataMgr>.Instance.UpdateGrade(60, () => {
                        Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Medium);
                        SingletonMono<UIManager>.Instance.PopPanel();
                    });
                    // Returning here keeps the panel from being popped now and then again in the
                    // UpdateGrade callback.
                    return;
                }
                else
                {
                    Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Medium);
                }
            }
             // Reached for "0", for "1" when Primary is already owned, and for every other code.
             SingletonMono<UIManager>.Instance.PopPanel();
        }

        void PayOrder(string productName)
        {
            Debuger.Log("PayOrder:" + productName);
            // The product code string is passed to the SDK unchanged.
            SingletonMono<LoginModule>.Instance.paySdk.PayAction(productName);
        }

     
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            //在view动画的开始就设置透明度，结束用DoFade;
            this.canvasGroup.alpha = 1;
            // Clears the shared flag that OnApplicationFocus reads, so focus changes right after
            // entering don't trigger CheckAuthPay.
            DataMgr.isOrderPnl = false;
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            // Registers this panel with a PayAlvoFen SDK; OnExit and OnDestroy undo it by passing
            // null.
            SetZenbeNoPnl(this);

            if (prams != null && prams.Length > 0)
            {
                Debuger.Log("add OrderSourcePnl log:" + prams[0]);
                // The first parameter is stored as the source panel name; a non-string value
                // becomes null through the as cast.
                DataMgr.orderSourcePnlName = prams[0] as string;
            }
            WebMgr.AddAccessLog(LogPnlName.briskorder_column, "column");

            // The order sound starts 0.2 s after StopAllClip instead of right away.
            StartCoroutine(SoundPlayPatHelp());
        }

        IEnumerator SoundPlayPatHelp()
        {
            yield return new WaitForSeconds(0.2f);
            SingletonMono<SoundMgr>.Instance.PlaySoundOrderPanel();
        }

        public override void OnPause()
        {
            base.OnPause();
        }
        public override void OnResume()
        {
            base.OnResume();
            // Resuming also clears the flag and restores focus before restarting the order sound
            // after the same 0.2 s delay.
            DataMgr.isOrderPnl = false;
            if (currentBtn != null)
            {
                currentBtn.Select();
            }
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            StartCoroutine(SoundPlayPatHelp());
        }
        public override void OnExit()
        {
            base.OnExit();
            //在view动画的开始就设置透明度，结束用DoFade;
            this.canvasGroup.alpha = 0;
            DataMgr.isOrderPnl = false;
            // Withdraws the panel from the SDK so it no longer holds a reference to a panel that
            // has left the stack.
            SetZenbeNoPnl(null);
        }

        private void SetZenbeNoPnl(BasePanel pnl)
        {
            // Does nothing unless the SDK is a PayAlvoFen; other SDK types are ignored.
            PayAlvoFen pay = SingletonMono<LoginModule>.Instance.paySdk as PayAlvoFen;
            if (pay != null)
            {
                pay.SetOrderPnl(pnl);
            }
        }

        private void BtnLightUpdate()
        {
            ShowZenbeNoPriceImageUpdate();
        }
        /// <summary>
        /// 判断是否正在加载
        /// </summary>
        private bool IsLoading { get; set; }
        void Update()
        {
            // No sounds, key handling, highlights or Esc while the panel's CanvasGroup is not
            // interactable, e.g. while another panel covers it.
            if (!this.canvasGroup.interactable)
            {
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            // Enter key handling runs before the highlight update, so the highlight reflects the
            // selection after any click this frame.
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
            BtnLightUpdate();
            // Esc goes through QuitOrderPnl, so the loading guard applies to it as well.
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                QuitOrderPnl();
            }

        }

        private void OnApplicationFocus(bool focus)
        {
            // With the home key enabled, focus changes are ignored entirely.
            if (SingletonMono<InputMgr>.Instance.enableHomeKey)
            {
                return;
            }
            Debug.Log("OrderPanel OnApplicationFocus(bool focus):" + focus);
            if (focus)
            {
                Debug.Log("orderPnl是否在订购页:" + DataMgr.isOrderPnl);
                // Authorization is re-checked only on regaining focus while DataMgr.isOrderPnl is
                // true.
                if (DataMgr.isOrderPnl)
                {
                    Debug.Log("OnFocus CheckAuthPay()");
                    StartCoroutine(CheckAuthPay());
                }
            }
        }

        /// <summary>
        /// 短时间进出订购界面
        /// </summary>
        /// <returns></returns>
        IEnumerator CheckAuthPay()
        {
            // Blocks clicks for 0.5 s while AuthAction(0) is started, so a key press landing on
            // return can't start another order or quit.
            Debug.Log("回到orderpnl，不能交互");
            this.IsLoading = true;
            SingletonMono<LoginModule>.Instance.paySdk.AuthAction(0);
            yield return new WaitForSeconds(0.5f);
            this.IsLoading = false;
        }

        private void QuitOrderPnl()
        {
            // Shared by the back button and Esc; it does nothing while IsLoading is true.
            if (IsLoading)
            {
                return;
            }
            SingletonMono<UIManager>.Instance.PopPanel();
        }

        private void OnDestroy()
        {
            // Also withdraws from the SDK when the panel is destroyed without passing through
            // OnExit.
            SetZenbeNoPnl(null);
        }
    }
}
