/*
 * Binds one home-page button to a unit number and a label, and on click decides where that unit
 * leads. The handler first rejects units that are not yet open. It then sends unit 1 and paid or
 * unlocked units to a day task or a review of it, sends unpaid units to the pay panel, and shows a
 * pop-up for units still locked by progress.
 */
using UnityEngine;

namespace ETHotfix
{
    class HomePageButtomItem
    {
        BasePanel pnl;
        UnityEngine.UI.Button btn;
        int unit;
        string btnText;
        bool pay;
        public HomePageButtomItem()
        {

        }

        public HomePageButtomItem(BasePanel pnl, UnityEngine.UI.Button btn, int unit, string btnText, bool pay)
        {
            this.pnl = pnl;
            this.btn = btn;
            this.unit = unit;
            this.btnText = btnText;
            this.pay = pay;
            // The label comes from btnText on the child at text/Text, and the click handler is
            // added only after the label is set.
            UnityEngine.UI.Text text = btn.transform.Find("text/Text").GetComponent<UnityEngine.UI.Text>();
            if (null != text)
            {
                text.text = btnText;
            }

            btn.onClick.AddListener(OnBtnClick);
        }

        private void OnBtnClick()
        {
            Debug.LogFormat("main pnl Buttom unit:{0}, pay:{1}", unit, pay);
            pnl.SetCurrentBtn();
            int openChallengeUnit = Singleton<GradeDataMgr>.Instance.UnitChallenge;
            Debug.LogFormat("Current Unit:{0}, Challenge Unit:{1}", unit, openChallengeUnit);

            #region 判断关卡开放
            // A unit opens only below gameNormal.openUnit: with openUnit 5, units 1 to 4 pass and
            // unit 5 is rejected. The midador channel adds a second cap taken from
            // MidadorConfigJsonMgr.
            if (unit > SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit - 1)
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "关卡暂未开放，敬请期待");
                return;
            }

            if (SingletonMono<GlobalConfig>.Instance.channel.Equals(ChannelEnum.mobile_midador)
                && unit > SingletonMono<MidadorConfigJsonMgr>.Instance.GetOpenUnit())
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "关卡暂未开放，敬请期待");
                return;
            }
            #endregion

            #region 判断1关卡登录则展示
            // Unit 1 skips the payment checks: it starts the day task while it is the challenge
            // unit and is reviewed after that.
            if (unit == 1)
            {
                if (openChallengeUnit == 1)
                {
                    DayTask();
                }
                else
                {
                    DayTaskReview(1);
                }
                return;
            }
            #endregion

            #region 月付费模式:可重复购买，购买后只能看体验关卡1
            // In monthly pay mode any order holder reviews the unit and everyone else goes to
            // payment; no challenge-progress check applies there.
            if (SingletonMono<GlobalConfig>.Instance.payTypeEnum.Equals(PayTypeEnum.MONTH_PAY))
            {
                if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
                {
                    DayTaskReview(unit);
                }
                else
                {
                    PushPay(unit);
                }
            }
            #endregion
            else
            {
                #region 非月付模式:购买后可以查看体验与已购买阶段关卡
                //是否购买过
                if (!GetContainStage(unit))
                {
                    PushPay(unit);
                    return;
                }
                #endregion

                #region 逐关完成模式进入当前关数
                // When GetIsFinishDayTask is true, units before the challenge unit are reviewed,
                // later units ask for the earlier tasks first, and the challenge unit itself only
                // shows the come-back-tomorrow pop-up.
                if (SingletonMono<DataMgr>.Instance.GetIsFinishDayTask())
                {
                    if (unit < openChallengeUnit)
                    {
                        DayTaskReview(unit);
                    }
                    else if ((unit - openChallengeUnit) > 0)
                    {
                        PopWindow("抱歉，您需要先完成前面的关卡任务!", "SoundXGFinishPrevious");
                    }
                    else
                    {
                        PopWindow("今天的课程已完成，小朋友请明天再继续下一课程的学习吧！", "SoundXGTipsNextDay");
                    }
                }
                #endregion
                else
                {
                    //******不可逐关完成模式，进入已通关关卡
                    if (unit < openChallengeUnit)
                    {
                        DayTaskReview(unit);
                    }
                    else if (unit == openChallengeUnit)
                    {
                        DayTask();
                    }
                    else
                    {
                        PopWindow("抱歉，您需要先完成前面的关卡任务!", "SoundXGFinishPrevious");
                    }
                }
            }
        }

        bool GetContainStage(int unit)
        {
            // Units are grouped twelve to a stage: units 1 to 12 give stage 1, unit 13 gives stage
            // 2, and unit 25 gives stage 3.
            int stage = (unit - 1) / 12 + 1;
            return Singleton<OrderDataMgr>.Instance.ContainStage(stage);
        }

        void PopWindow(string info, string sound)
        {
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, info, sound);
        }
        void DayTask()
        {
            Debug.Log("^^^^^ DayTask");
            // DayTask pushes the panel asynchronously in DayTask mode, while DayTaskReview first
            // records the unit with SetClgUnit and then pushes synchronously in DayTaskClg mode;
            // both set isUnitReview to true.
            DataMgr.isUnitReview = true;
            SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.DayTask;
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.DayTask, false, GamePlayModeEnum.DayTask);
        }

        void DayTaskReview(int unit)
        {
            Debug.Log("^^^^^ DayTaskClg");
            DataMgr.isUnitReview = true;
            SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.DayTaskClg;
            Singleton<GradeDataMgr>.Instance.SetClgUnit(unit);
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.DayTask, false, GamePlayModeEnum.DayTaskClg);
        }

        void PushPay(int unit)
        {
            Debug.Log("PushPay");
            SingletonMono<LoginModule>.Instance.payPanel.PushPayPanel(false, LogPnlName.order_source_home,unit);
        }
    }
}
