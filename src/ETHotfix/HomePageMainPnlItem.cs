/*
 * Turns one home-page button into a launcher that reads its function link when clicked. The link
 * is split on underscores: two parts open a challenge unit through DayTask, three parts open a
 * review through Game, and anything else is treated as a panel name. Paid entries are checked
 * first. Under monthly pay, ordering players pass. Otherwise the unit's stage must already be
 * owned. Entries that fail the check go to PushPay instead. Every click first tells the owning
 * panel through SetCurrentBtn, and the choices made here are handed to other screens through
 * shared singleton state on DataMgr and GradeDataMgr.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// 首页主界面项
    /// </summary>
    public class HomePageMainPnlItem
    {
        /// <summary>
        /// Owning panel; OnBtnClick calls it before doing anything else, so a null value here would
        /// fail on the first click.
        /// </summary>
        private BasePanel pnl;
        private Button btn;

        /// <summary>
        /// 位置索引
        /// </summary>
        private int locationIndex;

        /// <summary>
        /// 按钮文本
        /// </summary>
        private string btnText;

        /// <summary>
        /// 功能链接
        /// </summary>
        private string functionLink;
        
        /// <summary>
        /// 是否付费
        /// </summary>
        private bool pay;

        /// <summary>
        /// Leaves every field at its default and adds no click listener, so an item built this way
        /// never reacts to its button.
        /// </summary>
        public HomePageMainPnlItem() { }

        public HomePageMainPnlItem(BasePanel pnl, Button btn, int locationIndex,
            string btnText, string functionLink, bool pay)
        {
            this.pnl = pnl;
            this.btn = btn;
            this.locationIndex = locationIndex;
            this.btnText = btnText;
            this.functionLink = functionLink;
            this.pay = pay;
            // The listener is bound here, so clicks are handled as soon as the item is built.
            btn.onClick.AddListener(OnBtnClick);
        }

        /// <summary>
        /// 按钮点击回调
        /// </summary>
        private void OnBtnClick()
        {
            // Runs before the empty-link check, so a button with no link still updates the panel's
            // current button.
            pnl.SetCurrentBtn();
            if (string.IsNullOrEmpty(functionLink))
            {
                return;
            }
            Debug.LogFormat("main btn click,locationIndex:{0}, functionLink:{1},",
                locationIndex, functionLink);
            // For example, "a_5" gives two parts and "a_5_2" gives three. RemoveEmptyEntries means
            // "a__5" still counts as two parts.
            string[] split = functionLink.Split(new[] { '_' },
                StringSplitOptions.RemoveEmptyEntries);
            if (split.Length == 2)
            {
                /*进入闯关*/
                Debug.LogFormat("game unit:{0}", split[1]);
                // Convert.ToInt32 throws a FormatException when the second part is not numeric,
                // and nothing here catches it.
                int unit = Convert.ToInt32(split[1]);
                if (SingletonMono<GlobalConfig>.Instance.payTypeEnum.
                    Equals(PayTypeEnum.MONTH_PAY))
                {
                    /*月付*/
                    if (!pay || Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
                    {
                        // Under monthly pay, a free entry or any ordering player goes straight in;
                        // only a paid entry for a non-ordering player is sent to payment.
                        DayTask(unit);
                    }
                    else
                    {
                        PushPay(unit);
                    }
                }
                else
                {
                    /*全量或按阶段付费*/
                    if (pay)
                    {
                        // Twelve units per stage: units 1–12 give stage 1 and unit 13 gives
                        // (12/12)+1 = 2. Integer division truncates, so unit 0 gives stage 1.
                        int stage = (unit - 1) / 12 + 1;
                        if (Singleton<OrderDataMgr>.Instance.
                            ContainStage(stage))
                        {
                            DayTask(unit);
                        }
                        else
                        {
                            PushPay(unit);
                        }
                    }
                    else
                    {
                        /*免费开放*/
                        DayTask(unit);
                    }
                }
            }
            else if (split.Length == 3)
            {
                /*进入复习*/
                Debug.LogFormat("game unit:{0}, lv:{1}",
                    split[1], split[2]);
                int unit = Convert.ToInt32(split[1]);
                // The review unit and level are stored before the payment check, so they stay set
                // even when the pay panel is shown instead.
                SingletonMono<DataMgr>.Instance.reviewUnit = unit;
                SingletonMono<DataMgr>.Instance.reviewLevel =
                    Convert.ToInt32(split[2]);
                if (SingletonMono<GlobalConfig>.Instance.payTypeEnum.
                    Equals(PayTypeEnum.MONTH_PAY))
                {
                    /*月付*/
                    if (!pay || Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
                    {
                        Game();
                    }
                    else
                    {
                        PushPay(unit);
                    }
                }
                else
                {
                    /*全量或按阶段付费*/
                    if (pay)
                    {
                        int stage = (unit - 1) / 12 + 1;
                        if (Singleton<OrderDataMgr>.Instance.
                            ContainStage(stage))
                        {
                            Game();
                        }
                        else
                        {
                            PushPay(unit);
                        }
                    }
                    else
                    {
                        /*免费开放*/
                        Game();
                    }
                }
            }
            else
            {
                /*打开其它面板*/
                if (pay && !Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
                {
                    // No unit applies to a plain panel, so -1 is passed as the unit.
                    PushPay(-1);
                }
                else
                {
                    // MapPrimary is the fallback: if Enum.Parse throws because the link is not a
                    // UIPanelType name, the catch leaves this value and the click goes to
                    // ShowNextPanel.
                    UIPanelType panelType = UIPanelType.MapPrimary;
                    try
                    {
                        panelType =
                            (UIPanelType) Enum.Parse(typeof(UIPanelType),
                                functionLink);
                    }
                    catch (System.Exception)
                    {
                        /*异常忽略*/
                    }

                    if (UIPanelType.MapPrimary.Equals(panelType))
                    {
                        SingletonMono<LoginModule>.Instance.ShowNextPanel();
                    }
                    else if (UIPanelType.PKHome.Equals(panelType) ||
                            UIPanelType.PKHomeMonth.Equals(panelType))
                    {
                        // The static isPkHome flag is set before the push and is cleared again on
                        // the generic branch, so it reflects the panel opened last.
                        DataMgr.isPkHome = true;
                        SingletonMono<UIManager>.Instance.
                            PushPkHome(false);
                    }
                    else
                    {
                        DataMgr.isPkHome = false;
                        SingletonMono<UIManager>.Instance.PushPanelAsync(
                            panelType, false,
                            new object[] { });
                    }
                }
            }
        }

        /// <summary>
        /// 闯关
        /// </summary>
        private void Game()
        {
            // The play mode is set before LoadingGame is pushed, so the loading panel sees Home
            // mode.
            SingletonMono<DataMgr>.Instance.GamePlayMode =
                GamePlayModeEnum.Home;
            SingletonMono<UIManager>.Instance.PushPanel(
                UIPanelType.LoadingGame, false,
                new object[] { });
        }

        /// <summary>
        /// Day任务
        /// </summary>
        private void DayTask(int unit)
        {
            // If the "DayTaskPanel" bundle is not present locally, the method returns without
            // changing any state or showing anything.
            if (!SingletonMono<ResMgr>.Instance.
                LocalBundleExist("DayTaskPanel"))
            {
                return;
            }

            // These flags and the challenge unit must be set before the DayTask panel is pushed,
            // because that panel reads them from the shared managers.
            DataMgr.isUnitReview = true;
            SingletonMono<DataMgr>.Instance.GamePlayMode =
                GamePlayModeEnum.DayTaskClg;
            Singleton<GradeDataMgr>.Instance.SetClgUnit(unit);
            SingletonMono<UIManager>.Instance.PushPanel(
                UIPanelType.DayTask, false,
                new object[] {GamePlayModeEnum.DayTaskClg});
        }
        
        /// <summary>
        /// 支付
        /// </summary>
        private void PushPay(int unit)
        {
            // Passes the home-page order source together with the unit, or -1, to the pay panel.
            SingletonMono<LoginModule>.Instance.payPanel.PushPayPanel(
                false,
                new object[]
                {LogPnlName.order_source_home, unit});
        }
    }
}
