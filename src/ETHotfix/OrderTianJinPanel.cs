/*
 * Shows a phone-billing order screen with order, back and course-description buttons and a
 * confirmation sub-panel. Pressing order opens velvovioPushPnl, disables the three main buttons
 * and, if the phone label is empty, fills it from a PayHeNan SDK. Confirming calls PayAction(null)
 * on the current pay SDK and opens velvovioFinshPnl. ShowHeNanOrderResult shows the success or
 * failure text and pops the panel 1.5 seconds later. While the panel is entered, a PayAlvoFen SDK
 * holds it through SetZenbeNoPnl. Clicks and Esc are ignored for 0.5 seconds after Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

namespace ETHotfix
{
    public class OrderTianJinPanel : BasePanel
    {
        #region 生命周期
        public Button btn_henan_order;
        public Button btn_henan_back;
        public Button btn_henan_push_order;
        public Button btn_henan_push_back;
        public Button btn_henan_class;
        /// <summary>
        /// Highlight images indexed 0 to 4 in the order order, back, push-back, push-order and
        /// class, matching ShowHeNanBtnLightUpdate.
        /// </summary>
        public Transform[] btn_henans;
        public Transform velvovioPnl;
        public Transform velvovioPushPnl;
        public Transform velvovioFinshPnl;
        public Text phoneNumTxt;
        public Text henan_finish;
        public Text henan_failure;

        protected override void Start()
        {
            base.Start();
            isLoadingOttPic = false;

            // Blocks clicks through IsLoading and Esc through Quit for the first 0.5 seconds.
            isFirstLoading = true;
            SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () =>
            {
                isFirstLoading = false;
            });
            velvovioPnl.gameObject.SetActive(true);
            velvovioPnl.GetComponent<CanvasGroup>().interactable = true;

            btn_henan_order.onClick.AddListener(OnBtnHenanOrderClick);
            btn_henan_back.onClick.AddListener(OnBtnHenanBackClick);
            btn_henan_push_back.onClick.AddListener(OnBtnHenanPushBackClick);
            btn_henan_push_order.onClick.AddListener(OnBtnHenanPushOrderClick);
            btn_henan_class.onClick.AddListener(OnBtnHenanClassClick);
            // Gives keyboard navigation and the highlight lookup a selected button from the first
            // frame.
            btn_henan_order.Select();
        }

        /// <summary>
        /// The main buttons are disabled so focus stays on the push panel until push-back turns
        /// them on again. The phone number is copied only while the label is empty and only when
        /// the current SDK is a PayHeNan.
        /// </summary>
        private void OnBtnHenanOrderClick()
        {
            if (IsLoading) { return; }
            velvovioPushPnl.gameObject.SetActive(true);
            velvovioPushPnl.GetComponent<CanvasGroup>().interactable = true;
            btn_henan_order.interactable = false;
            btn_henan_back.interactable = false;
            btn_henan_class.interactable = false;
            btn_henan_push_back.Select();
            if (string.IsNullOrEmpty(phoneNumTxt.text))
            {
                PayHeNan payHeNan = SingletonMono<LoginModule>.Instance.paySdk as PayHeNan;
                if (payHeNan != null)
                {
                    phoneNumTxt.text = payHeNan.phoneNum;
                }
            }
        }

        private void OnBtnHenanBackClick()
        {
            if (IsLoading) { return; }
            Quit();
        }

        /// <summary>
        /// Undoes what OnBtnHenanOrderClick did and puts focus back on the order button.
        /// </summary>
        private void OnBtnHenanPushBackClick()
        {
            if (IsLoading) { return; }
            velvovioPushPnl.gameObject.SetActive(false);
            btn_henan_order.interactable = true;
            btn_henan_back.interactable = true;
            btn_henan_class.interactable = true;
            btn_henan_order.Select();
        }

        /// <summary>
        /// Sends no product code, then opens the finish panel and turns the panel's interactivity
        /// off through SetPanelInteractable.
        /// </summary>
        private void OnBtnHenanPushOrderClick()
        {
            if (IsLoading) { return; }
            SingletonMono<LoginModule>.Instance.paySdk.PayAction(null);
            velvovioFinshPnl.gameObject.SetActive(true);
            SetPanelInteractable(false);
        }

        private void OnBtnHenanClassClick()
        {
            if (IsLoading) { return; }
            currentBtn = btn_henan_class;
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.OrderDsc, false, new object[] { });
        }

        /// <summary>
        /// Shows one of the two result texts, then PopToMapHome pops the panel after 1.5 seconds.
        /// </summary>
        public void ShowHeNanOrderResult(bool isSuccess)
        {
            if (isSuccess)
            {
                henan_finish.gameObject.SetActive(true);
            }
            else
            {
                henan_failure.gameObject.SetActive(true);
            }
            StartCoroutine(PopToMapHome());
        }

        IEnumerator PopToMapHome()
        {
            yield return new WaitForSeconds(1.5f);

            Debuger.Log("PopPanel");
            Debug.Log("PopPanel"); 
            SingletonMono<UIManager>.Instance.PopPanel(true);
        }
        /// <summary>
        /// Matches the selected button's name to a highlight index. A name not listed leaves the
        /// current highlight as it is.
        /// </summary>
        private void ShowHeNanBtnLightUpdate()
        {
            switch (Singleton<UITool>.Instance.GetCurrentSelectedBtnName())
            {
                case "btn_order":
                    ShowHeNanBtnLightImage(0);
                    break;
                case "btn_back":
                    ShowHeNanBtnLightImage(1);
                    break;
                case "btn_push_back":
                    ShowHeNanBtnLightImage(2);
                    break;
                case "btn_push_order":
                    ShowHeNanBtnLightImage(3);
                    break;
                case "btn_class":
                    ShowHeNanBtnLightImage(4);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Example: index 2 makes only btn_henans[2] active. An index outside the array hides all
        /// of them.
        /// </summary>
        private void ShowHeNanBtnLightImage(int index)
        {
            for(int i = 0; i < btn_henans.Length; i++)
            {
                if(index == i)
                {
                    btn_henans[i].gameObject.SetActive(true);
                }
                else
                {
                    btn_henans[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// "0" buys Primary. "1" without Primary calls UpdateGrade(60, ...) and leaves buying
        /// Medium and popping to its callback. "1" with Primary buys Medium at once. Every other
        /// code changes nothing and only pops.
        /// </summary>
        private void LocalPay(string productName)
        {
            if ("0".Equals(productName))
            {
                Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Primary);
            }
            else if ("1".Equals(productName))
            {
                if (!Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Primary))
                {
                    Singleton<GradeDataMgr>.Instance.UpdateGrade(60, () =>
                    { Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Medium);SingletonMono<UIManager>.Instance.PopPanel(true); });
                    return;
                }
                Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Medium);
            }

            SingletonMono<UIManager>.Instance.PopPanel(true);
        }
        private static void BuyMediumAndPop()
        {
            Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Medium);
            SingletonMono<UIManager>.Instance.PopPanel(true);
        }

        private void PayOrder(string productName)
        {
            Debuger.Log("PayOrder:" + productName);
            SingletonMono<LoginModule>.Instance.paySdk.PayAction(productName);
        }

        /// <summary>
        /// Unlike OnEnter in OrderPanel, this one also hands the panel to the pay SDK below.
        /// </summary>
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;
            DataMgr.isOrderPnl = false;
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            // Registers this panel with the PayAlvoFen SDK so it can report results back.
            // OnExit and OnDestroy unregister it, so no callback reaches a closed panel.
            SetZenbeNoPnl(this);
            if (prams != null && prams.Length > 0)
            {
                Debuger.Log("add OrderSourcePnl log:" + prams[0]);
                DataMgr.orderSourcePnlName = prams[0] as string;
            }
            WebMgr.AddAccessLog(LogPnlName.briskorder_column, "column", null, null, null);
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
            if (currentBtn != null)
            {
                currentBtn.Select();
            }
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            StartCoroutine(SoundPlayPatHelp());
        }

        /// <summary>
        /// Drops the SDK's reference when the panel leaves the stack.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
            DataMgr.isOrderPnl = false;
            SetZenbeNoPnl(null);
        }

        /// <summary>
        /// Has effect only when the current pay SDK is a PayAlvoFen; for any other SDK the call
        /// does nothing.
        /// </summary>
        private void SetZenbeNoPnl(BasePanel pnl)
        {
            PayAlvoFen payAlvoFen = SingletonMono<LoginModule>.Instance.paySdk as PayAlvoFen;
            if (payAlvoFen != null)
                payAlvoFen.SetOrderPnl(pnl);
        }
        private void BtnLightUpdate()
        {
            ShowHeNanBtnLightUpdate();
        }

        bool isFirstLoading = true;
        bool isLoadingOttPic = true;
        private bool IsLoading
        {
            get
            {
                if (isFirstLoading || isLoadingOttPic)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Skips all key handling and highlighting while the canvas group is not interactable, as
        /// after SetPanelInteractable(false) on confirm.
        /// </summary>
        private void Update()
        {
            if (!canvasGroup.interactable) { return; }
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
            BtnLightUpdate();
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                Quit();
            }

        }

        /// <summary>
        /// Both Esc and the back button come here. Only isFirstLoading blocks the pop.
        /// </summary>
        private void Quit()
        {
            if (isFirstLoading)
            {
                return;
            }
            SingletonMono<UIManager>.Instance.PopPanel(true);
        }

        private void OnDestroy()
        {
            SetZenbeNoPnl(null);
        }
        #endregion
    }
}
