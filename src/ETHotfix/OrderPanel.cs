/*
 * Runs a course-ordering screen. Start wires four purchase buttons plus the description and
 * my-order buttons, fills the price and discount labels from the channel price config, and marks
 * stages already ordered. A purchase click must pass the loading gate, the canHit debounce and an
 * openUnit threshold. PayOtt then refuses products whose stages OrderDataMgr already records as
 * bought. Accepted products go through Pay, either to the pay SDK or to LocalPay, which writes the
 * purchase directly and pops the panel. While the canvas group is interactable, Update handles key
 * sounds, Enter, finger highlighting and Esc.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// Pushed and popped through UIManager; OnEnter, OnPause, OnResume and OnExit override
    /// BasePanel's lifecycle hooks.
    /// </summary>
    public class OrderPanel : BasePanel
    {
        public Transform ottPnl;
        /// <summary>
        /// Start starts its child Animator, OnPause and OnResume shrink it to zero scale, and
        /// BtnLightUpdate hands it to UITool.PointerFinger every interactable frame.
        /// </summary>
        public Transform  finger;
        public Button btn_base;
        public Button btn_enhance;
        public Button btn_advance;
        public Button btn_all;
        public Button btn_describe;
        public Button btn_myOrder;
        /// <summary>
        /// Entries 0 to 2 show stage ids 1 to 3 and entry 3 shows stage id 7, so at least four
        /// entries are required.
        /// </summary>
        public Transform[] orderedIcons;
        public RawImage[] priceImgs;
        /// <summary>
        /// Entry i of the price arrays belongs to config product id i + 1. The fixed four-pass loop
        /// in LoadPriceTxt needs at least four discountImgs and priceOrgs, and the discounts loop
        /// needs discountImgs, priceOrgs, priceNows and qidaiTxt to be at least as long as
        /// discounts.
        /// </summary>
        public Transform[] discountImgs;
        public Text[] discounts;
        public Text[] priceOrgs;
        public Text[] priceNows;
        public Transform[] qidaiTxt;
        public RawImage activityBg;
        /// <summary>
        /// Debounce shared by the four wired purchase buttons: an accepted click clears it and
        /// DelayPlayer sets it back after 2.
        /// </summary>
        bool canHit = true;
        #region 生命周期

        protected override void Start()
        {
            base.Start();
            // The field initializer leaves isLoadingOttPic true, so it is cleared here.
            // isFirstLoading stays true for 0.5 seconds, and during that time IsLoading rejects
            // every click and Quit ignores Esc.
            isLoadingOttPic = false;

            isFirstLoading = true;
            SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () =>
            {
                isFirstLoading = false;
            });
            ottPnl.gameObject.SetActive(true);
            ottPnl.GetComponent<CanvasGroup>().interactable = true;
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            btn_base.onClick.AddListener(OnBaseBtnClick);
            btn_enhance.onClick.AddListener(OnEnhanceBtnClick);
            btn_advance.onClick.AddListener(OnAdvanceBtnClick);
            btn_all.onClick.AddListener(OnAllBtnClick);
            btn_describe.onClick.AddListener(OnBtnDescribeClick);
            btn_myOrder.onClick.AddListener(OnBtnMyOrderCLick);

            // Loads the remote bundle named "activity_order_" plus the channel asynchronously, so
            // the price labels below are filled before the image arrives. The background appears
            // only if a texture came back and the config enables the activity for this player's
            // ordered status.
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<Texture>(
                "activity_order_" + SingletonMono<GlobalConfig>.Instance.channel, (Texture img, string activityName) =>
                {
                    if (null != img && BaseJsonRemote<ChannelPriceJsonMgr, ChannelPriceJson>.Instance.GetActivityEnable(Singleton<OrderDataMgr>.Instance.IsOrderPlayer()))
                    {
                        activityBg.gameObject.SetActive(true);
                        activityBg.texture = img;
                    }
                }
                , -1, false, null, AssetType.REMOTE));
            // Prices are filled before base is selected, so the first highlighted button already
            // has its labels.
            LoadPriceTxt();
            btn_base.Select();
            ShowOrderedIcon();
        }

        /// <summary>
        /// Writes original and current prices for 1-based config ids, then hides discount parts in
        /// two passes. A pass only sets scale to zero on the badge and original price, so the
        /// second pass can hide more but never brings back what the first hid. Example: if id 2 is
        /// not a discount but has a discount string, entry 1 loses its badge and original price and
        /// shows only the discount text and current price.
        /// </summary>
        private void LoadPriceTxt()
        {
            for (int i = 0; i < priceOrgs.Length; i++)
            {
                priceOrgs[i].text = BaseJsonRemote<ChannelPriceJsonMgr, ChannelPriceJson>.Instance.GetPriceOrgStr(i + 1);
            }
            for (int i = 0; i < priceNows.Length; i++)
            {
                priceNows[i].text = BaseJsonRemote<ChannelPriceJsonMgr, ChannelPriceJson>.Instance.GetPriceStr(i + 1);
            }
            // Fixed at four, not tied to any array length.
            for (int i = 0; i < 4; i++)
            {
                if (!BaseJsonRemote<ChannelPriceJsonMgr, ChannelPriceJson>.Instance.IsDiscount(i + 1))
                {
                    discountImgs[i].localScale = Vector3.zero;
                    priceOrgs[i].transform.localScale = Vector3.zero;
                }
            }
            for (int i = 0; i < discounts.Length; i++)
            {
                var discount = BaseJsonRemote<ChannelPriceJsonMgr, ChannelPriceJson>.Instance.GetDiscountStr(i + 1);
                // "none" marks a product with no price yet: all price parts are hidden and the
                // qidaiTxt entry is shown in their place.
                if ("none".Equals(discount))
                {
                    discountImgs[i].localScale = Vector3.zero;
                    priceOrgs[i].transform.localScale = Vector3.zero;
                    priceNows[i].transform.localScale = Vector3.zero;
                    qidaiTxt[i].transform.localScale = Vector3.one;
                }
                else
                {
                    qidaiTxt[i].transform.localScale = Vector3.zero;
                    discounts[i].text = discount;
                }
            }
            // Clears the loading flag a second time, since Start already cleared it before this
            // call.
            isLoadingOttPic = false;
        }

        /// <summary>
        /// Maps product codes "0", "1", "2" and "6" to Primary, Medium, Advance and All. "4" is the
        /// Primary plus Medium combo. Each code is checked against OrderDataMgr before Pay runs,
        /// and a refusal pushes a PopWindow with a message and returns.
        /// </summary>
        private void PayOtt(string productName)
        {
            // The combo is refused if either of its stages is already bought. Each of the three
            // cases shows its own message.
            if ("4".Equals(productName))
            {
                if (Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Primary)
                    && Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Medium))
                {
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, new object[]{
                                    "您已经订购初级和中级课程，无需订购组合包！"});
                    return;
                }
                else if (Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Primary))
                {
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, new object[]{
                                    "您已经订购初级课程，不可订购组合包！"});
                    return;
                }
                else if (Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Medium))
                {
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, new object[]{
                                    "您已经订购中级课程，无需订购组合包！"});
                    return;
                }
                else
                    Pay(productName);
            }
            else
            {
                // Any code not listed keeps this Primary default, so it is checked as if it were
                // the base course.
                StageTypeEnum stageType = StageTypeEnum.Primary;
                if ("0".Equals(productName))
                {
                    stageType = StageTypeEnum.Primary;
                }
                else if ("1".Equals(productName))
                {
                    stageType = StageTypeEnum.Medium;
                }
                else if ("2".Equals(productName))
                {
                    stageType = StageTypeEnum.Advance;
                }
                else if ("6".Equals(productName))
                {
                    stageType = StageTypeEnum.All;
                }
                if (Singleton<OrderDataMgr>.Instance.IsBuyLesson(stageType))
                {
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, new object[]{
                                    "您已经订购该课程，无需重复订购！"});
                    return;
                }
                else
                    Pay(productName);
            }
        }

        /// <summary>
        /// isPaySDK picks the path. On the SDK path this panel stays open, and only LocalPay pops
        /// it here.
        /// </summary>
        private void Pay(string productName)
        {
            if (SingletonMono<GlobalConfig>.Instance.gameNormal.isPaySDK)
            {
                Debug.LogFormat("OrderPanel - Pay(string {0})", productName);
                PayOrder(productName);
            }
            else
            {
                LocalPay(productName);
            }
        }

        /// <summary>
        /// Records the purchase directly. Codes 0, 1, 2 and 6 also add their ProductIDOrder value
        /// to the order list. Example: a fresh player picking "1" gets Medium bought and eEnhance
        /// listed. Neither Advance nor Primary is owned, so UpdateGrade(60, ...) runs and the
        /// method returns early, leaving the pop to the callback, which buys Medium again and then
        /// pops.
        /// </summary>
        private void LocalPay(string productName)
        {
            if ("0".Equals(productName))
            {
                Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Primary);
                Singleton<OrderDataMgr>.Instance.AddOrderList((int)ProductIDOrder.eBase);
            }
            else if ("1".Equals(productName))
            {
                Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Medium);
                Singleton<OrderDataMgr>.Instance.AddOrderList((int)ProductIDOrder.eEnhance);
                if (!Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Advance)
                    && !Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Primary))
                {
                    // The early return keeps the final PopPanel from running twice; the callback
                    // does the pop instead.
                    Singleton<GradeDataMgr>.Instance.UpdateGrade(60, () =>
                     { Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Medium); SingletonMono<UIManager>.Instance.PopPanel(true); });
                    return;
                }
            }
            else if ("2".Equals(productName))
            {
                Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Advance);
                Singleton<OrderDataMgr>.Instance.AddOrderList((int)ProductIDOrder.eAdvanced);
                if (!Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Medium))
                {
                    // Same pattern for Advance with grade 120, taken only when Medium is not
                    // owned.
                    Singleton<GradeDataMgr>.Instance.UpdateGrade(120, () =>
                    { Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Advance); SingletonMono<UIManager>.Instance.PopPanel(true); });
                    return;
                }
            }
            else if ("4".Equals(productName))
            {
                // The combo marks both stages bought but adds no order-list entry.
                Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Primary);
                Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Medium);
            }
            else if ("6".Equals(productName))
            {
                Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Primary);
                Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Medium);
                Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Advance);
                Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.All);
                Singleton<OrderDataMgr>.Instance.AddOrderList((int)ProductIDOrder.eAll);
            }
            // Reached by every branch that did not return early, including codes that match no
            // branch and change nothing.
            SingletonMono<UIManager>.Instance.PopPanel(true);
        }


        private void PayOrder(string productName)
        {
            Debug.Log("OrderPanel - PayOrder():" + productName);
            SingletonMono<LoginModule>.Instance.paySdk.PayAction(productName);
        }

        #region OttPayBtn
        /// <summary>
        /// IsLoading is checked before canHit, so presses during loading do not start the 2-second
        /// debounce. The base course has no openUnit check.
        /// </summary>
        private void OnBaseBtnClick()
        {
            if (IsLoading) { return; }
            if (canHit)
            {
                canHit = false;
                Solraro.DelayPlayer.NewDelayDo(gameObject, () =>
                {
                    canHit = true;
                }, 2);
            }
            else
            {
                return;
            }
            Debuger.Log("ott-基础篇Btn");
            Debug.Log("ott-基础篇Btn");
            // Remembered so OnResume can select this button again after a pushed popup closes.
            currentBtn = btn_base;
            PayOtt("0");
        }

        private void OnEnhanceBtnClick()
        {
            if (IsLoading) { return; }
            if (canHit)
            {
                canHit = false;
                Solraro.DelayPlayer.NewDelayDo(gameObject, () =>
                {
                    canHit = true;
                }, 2);
            }
            else
            {
                return;
            }
            currentBtn = btn_enhance;
            // Medium needs openUnit above 13. Advance and All need it above 25. Example: with
            // openUnit 20, enhance goes on to PayOtt while advance and all show the not-open
            // popup.
            if (SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit <= 13)
            {
                // The second element goes to the PopWindow with the message; its name matches a
                // sound entry.
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, new object[] {
                        "课程暂未开放，敬请期待", "SoundOrderUnopen" });
                return;
            }
            PayOtt("1");
        }

        private void OnAdvanceBtnClick()
        {
            if (IsLoading) { return; }
            if (canHit)
            {
                canHit = false;
                Solraro.DelayPlayer.NewDelayDo(gameObject, () =>
                {
                    canHit = true;
                }, 2);
            }
            else
            {
                return;
            }
            currentBtn = btn_advance;
            if (SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit <= 25)
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, new object[] {
                        "课程暂未开放，敬请期待", "SoundOrderUnopen" });
                return;
            }
            PayOtt("2");
        }

        private void OnAllBtnClick()
        {
            if (IsLoading) { return; }
            if (canHit)
            {
                canHit = false;
                Solraro.DelayPlayer.NewDelayDo(gameObject, () =>
                {
                    canHit = true;
                }, 2);
            }
            else
            {
                return;
            }
            currentBtn = btn_all;
            if (SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit <= 25)
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, new object[] {
                        "课程暂未开放，敬请期待", "SoundOrderUnopen" });
                return;
            }
            PayOtt("6");
        }

        /// <summary>
        /// Goes through the combo product "4" with no canHit debounce and needs openUnit above 13.
        /// currentBtn is set to btn_all.
        /// </summary>
        private void OnZuhe1And2BtnClick()
        {
            if (IsLoading) { return; }
            currentBtn = btn_all;
            if (SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit <= 13)
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, new object[] {
                        "课程暂未开放，敬请期待", "SoundOrderUnopen" });
                return;
            }
            PayOtt("4");
        }
        #endregion

        /// <summary>
        /// Opens the description panel on top; OnResume restores the selection when it closes.
        /// </summary>
        private void OnBtnDescribeClick()
        {
            if (IsLoading) { return; }
            currentBtn = btn_describe;
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.OrderDsc, false, new object[] {});
        }

        private void OnBtnMyOrderCLick()
        {
            if (IsLoading) { return; }
            currentBtn = btn_myOrder;
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.OrderMy, false, new object[] { });
        }

        /// <summary>
        /// Only activates icons and never hides them. Calling it again from OnResume shows
        /// purchases made while another panel was on top.
        /// </summary>
        private void ShowOrderedIcon()
        {
            for (int i = 0; i < 3; i++)
            {
                if (Singleton<OrderDataMgr>.Instance.ContainStage(i + 1))
                    orderedIcons[i].gameObject.SetActive(true);
            }

            if (Singleton<OrderDataMgr>.Instance.ContainStage(7))
                orderedIcons[3].gameObject.SetActive(true);
        }

        /// <summary>
        /// The first optional parameter is stored as the source panel name. The as cast stores null
        /// if the parameter is not a string. The access log and the delayed panel sound follow.
        /// </summary>
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;
            DataMgr.isOrderPnl = false;
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            if (prams != null && prams.Length > 0)
            {
                Debug.Log("add OrderSourcePnl log:" + prams[0]);
                DataMgr.orderSourcePnlName = prams[0] as string;
            }
            WebMgr.AddAccessLog(LogPnlName.briskorder_column, "column", null, null, null);
            StartCoroutine(SoundPlayPatHelp());
        }

        /// <summary>
        /// The 0.2-second wait puts the panel sound after the StopAllClip that its callers run
        /// first.
        /// </summary>
        IEnumerator SoundPlayPatHelp()
        {
            yield return new WaitForSeconds(0.2f);
            SingletonMono<SoundMgr>.Instance.PlaySoundOrderPanel();
        }

        public override void OnPause()
        {
            base.OnPause();
            if (null != finger)
            {
                finger.localScale = Vector3.zero;
            }
        }

        /// <summary>
        /// Reselects the remembered button, replays the panel sound and refreshes the ordered
        /// icons, so a purchase made in a popped child panel shows up at once.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            if (null != finger)
            {
                finger.localScale = Vector3.zero;
            }
            DataMgr.isOrderPnl = false;
            if (currentBtn != null)
            {
                currentBtn.Select();
            }
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            StartCoroutine(SoundPlayPatHelp());
            ShowOrderedIcon();
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
            DataMgr.isOrderPnl = false;
        }
        private void BtnLightUpdate()
        {
            Singleton<UITool>.Instance.PointerFinger(finger);
        }

        bool isFirstLoading = true;
        bool isLoadingOttPic = true;
        /// <summary>
        /// True while either flag is set. Button handlers return early, but Quit checks only
        /// isFirstLoading.
        /// </summary>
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
        /// Does nothing while the canvas group is not interactable, so keys, Enter and highlighting
        /// are all ignored then.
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
        /// Esc is ignored only during the first 0.5 seconds after Start.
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
        }

        /// <summary>
        /// Same steps as the Medium grade callback in LocalPay: buy the stage, then pop the panel.
        /// </summary>
        private static void BuyMediumAndPop()
        {
            Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Medium);
            SingletonMono<UIManager>.Instance.PopPanel(true);
        }
        private static void BuyAdvanceAndPop()
        {
            Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Advance);
            SingletonMono<UIManager>.Instance.PopPanel(true);
        }
        #endregion
    }
}
