/*
 * Runs the order panel for one course product: it lights the marker of whichever of its two
 * buttons is selected, starts a purchase when the order button is pressed, and opens or closes a
 * details view. Purchases go either to the payment SDK or to a local path that records the lesson
 * in OrderDataMgr and closes the panel, chosen by the isPaySDK flag in GlobalConfig. Update reads
 * keyboard input each frame while the panel's CanvasGroup is interactable, and Esc first closes
 * the details view, then leaves through Quit. For half a second after Start, isFirstLoading makes
 * Quit do nothing.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using System;

namespace ETHotfix
{
    public class OrderMidanexPanel : BasePanel
    {
        /// <summary>
        /// Root of the main view; its CanvasGroup is switched off while the details background is
        /// shown.
        /// </summary>
        public Transform midanex;
        public Button btn_midanex_order;
        public Button btn_midanex_detail;
        /// <summary>
        /// Highlight markers indexed as ShowMIDANEXBtnLightImage uses them: 0 for the order button,
        /// 1 for the details button.
        /// </summary>
        public Transform[] lights_midanex;

        public Transform bg_midanex_detail;

        /// <summary>
        /// True while the details background is shown; Update reads it to decide whether Esc closes
        /// the details or leaves the panel.
        /// </summary>
        private bool isMidanexDetailBg = false;

        protected override void Start()
        {
            base.Start();

            //防止开启后按键直接关闭
            isFirstLoading = true;
            SingletonMono<GameTool>.Instance.DelaySeconds(0.50f, () =>
            {
                isFirstLoading = false;
            });

            // Interactable is set here because ShowMidanexDetailBg turns it off while the details
            // view is open.
            midanex.gameObject.SetActive(true);
            midanex.GetComponent<CanvasGroup>().interactable = true;

            btn_midanex_order.onClick.AddListener(OnBtnMidanexOrderClick);
            btn_midanex_detail.onClick.AddListener(OnBtnMidanexDetailClick);

            btn_midanex_order.Select();
        }


        /// <summary>
        /// Maps the selected button's name to a highlight index; any other selected name leaves the
        /// lights as they were.
        /// </summary>
        private void ShowMIDANEXBtnLightUpdate()
        {
            var itemName = Singleton<UITool>.Instance.GetCurrentSelectedBtnName();
            switch (itemName)
            {
                case "btnOrder":
                    ShowMIDANEXBtnLightImage(0);
                    break;
                case "btnDetail":
                    ShowMIDANEXBtnLightImage(1);
                    break;
                default:
                    break;
            }
        }


        private void OnBtnMidanexOrderClick()
        {
            // A player who already has an order gets a popup saying the course is owned, and no
            // payment starts.
            if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "您已经订购该课程，无需重复订购！");
                return;
            }

            currentBtn = btn_midanex_order;

            // Product "0" is the only product this panel sends, on both payment paths.
            if (SingletonMono<GlobalConfig>.Instance.gameNormal.isPaySDK)
            {
                PayOrder("0");
            }
            else
            {
                LocalPay("0");
            }
        }

        private void OnBtnMidanexDetailClick()
        {
            currentBtn = btn_midanex_detail;
            ShowMidanexDetailBg(true);
        }

        private void ShowMidanexDetailBg(bool isShow)
        {
            isMidanexDetailBg = isShow;
            bg_midanex_detail.gameObject.SetActive(isShow);
            midanex.GetComponent<CanvasGroup>().interactable = !isShow;
        }

        private void ShowMIDANEXBtnLightImage(int index)
        {
            for (int i = 0; i < lights_midanex.Length; i++)
            {
                if (index == i)
                {
                    lights_midanex[i].gameObject.SetActive(true);
                }
                else
                {
                    lights_midanex[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Product "0" buys the Primary stage; "1" buys Medium, but if Primary is not owned it
        /// first raises the grade to 60 and buys Medium inside that callback. Any other name buys
        /// nothing and just closes the panel.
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
                    {
                        Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Medium);
                        SingletonMono<UIManager>.Instance.PopPanel(true);
                    });
                    // Returns so that the panel is closed only by the callback, not also right
                    // away.
                    return;
                }

                Singleton<OrderDataMgr>.Instance.BuyLesson(StageTypeEnum.Medium);
            }

            SingletonMono<UIManager>.Instance.PopPanel(true);
        }


        private void PayOrder(string productName)
        {
            Debuger.Log("PayOrder:" + productName);
            SingletonMono<LoginModule>.Instance.paySdk.PayAction(productName);
        }


        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);

            canvasGroup.alpha = 1;
            DataMgr.isOrderPnl = false;

            SingletonMono<SoundMgr>.Instance.StopAllClip();

            // The first parameter names the panel the player came from; a value that is not a
            // string becomes null through the as cast.
            if (prams != null && prams.Length > 0)
            {
                Debuger.Log("add OrderSourcePnl log:" + prams[0]);
                DataMgr.orderSourcePnlName = prams[0] as string;
            }

            WebMgr.AddAccessLog(LogPnlName.briskorder_column, "column");

            // Plays the order-panel sound 0.2 s after StopAllClip has silenced earlier sounds.
            StartCoroutine(SoundPlayPayHelp());
        }

        private IEnumerator SoundPlayPayHelp()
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

            DataMgr.isOrderPnl = false;

            // Puts focus back on the order button each time a panel on top of this one is removed.
            if (null != btn_midanex_order)
            {
                btn_midanex_order.Select();
            }

            SingletonMono<SoundMgr>.Instance.StopAllClip();

            StartCoroutine(SoundPlayPayHelp());
        }

        public override void OnExit()
        {
            base.OnExit();

            canvasGroup.alpha = 0;
            DataMgr.isOrderPnl = false;
        }


        private void BtnLightUpdate()
        {
            ShowMIDANEXBtnLightUpdate();
        }

        bool isFirstLoading = true;

        private bool IsLoading
        {
            get
            {
                if (isFirstLoading)
                {
                    return true;
                }

                return false;
            }
        }

        private void Update()
        {
            if (!canvasGroup.interactable)
            {
                return;
            }

            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();

            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();

            BtnLightUpdate();

            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                // Esc steps back one level: the details view first, then the panel itself.
                if (isMidanexDetailBg)
                {
                    ShowMidanexDetailBg(false);
                }
                else
                {
                    Quit();
                }
            }
        }


        private void Quit()
        {
            if (isFirstLoading)
            {
                return;
            }

            // Under monthly payment the panel just closes; otherwise a player without an order
            // gets the OrderOut panel on top, with the selected button stored in currentBtn, and a
            // player with an order closes the panel.
            if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
            {
                SingletonMono<UIManager>.Instance.PopPanel(true);
            }
            else if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                currentBtn = Singleton<UITool>.Instance.GetCurrentSelectedGameObject().GetComponent<Button>();
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.OrderOut, false);
            }
            else
            {
                SingletonMono<UIManager>.Instance.PopPanel(true);
            }
        }

        private void OnDestroy()
        {
        }
    }
}
