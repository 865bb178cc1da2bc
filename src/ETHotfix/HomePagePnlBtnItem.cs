/*
 * Wires one button of a home-page row: the constructor names the button, fills its label, shows a
 * free badge for unpaid items and hooks the click. A click parses the item's function link into a
 * unit and level stored on DataMgr. It then shows a not-yet-open notice, opens the pay panel, or
 * starts the game. Starting the game sets the play mode to Home and pushes the loading panel,
 * which reads the same reviewUnit and reviewLevel back.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// 作用：每个readItem上面的button
/// </summary>

namespace ETHotfix
{
    public class HomePagePnlBtnItem
    {

        BasePanel pnl;
        Button btn;
        int pnlIndex;
        int itemIndex;
        string btnText;
        string functionLink;
        bool pay;


        public HomePagePnlBtnItem()
        {
        }

        public HomePagePnlBtnItem(BasePanel pnl, Button btn, int pnlIndex, int itemIndex, string btnText,string functionLink,bool pay)
        {
            this.pnl= pnl;
            this.btn = btn;
            this.pnlIndex = pnlIndex;//第几行readView
            this.itemIndex = itemIndex;//当前button的下标
            this.btnText = btnText;//text
            this.functionLink = functionLink;//点击进游戏需要的functionlink
            this.pay = pay;//是否需要付费

            // Names are 1-based: itemIndex 0 gives "item_1".
            this.btn.transform.name = "item_" + (itemIndex + 1);

            Text t = btn.transform.Find("text/Text").GetComponent<Text>();
            if (null != t)
            {
                t.text = this.btnText;
            }

            // The free badge is scaled up only for items that need no payment; paid items leave it
            // as it is.
            if (!pay)
            {
                Transform trans= btn.transform.Find("freeIcon");
                if (trans!=null)
                {
                    trans.transform.localScale = Vector3.one;
                }
            }

            this.btn.onClick.AddListener(OnBtnClick);
        }

        public Button GetBtn()
        {
            return btn;
        }


        public void OnBtnClick()
        {
            Debug.LogFormat("pnl:{0},item:{1}", pnlIndex, itemIndex);
            // Runs before the link check, so even a button with an empty link becomes the panel's
            // current button.
            pnl.SetCurrentBtn();
            if (string.IsNullOrEmpty(functionLink))
            {
                return;
            }
            // Empty pieces are dropped, then pieces 1 and 2 are read as unit and level; for
            // example "a_5_2" gives unit 5, level 2. Fewer than three pieces makes the indexing
            // throw.
            string[] functionStrs = functionLink.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
            int readUnit = Convert.ToInt32(functionStrs[1]);
            DataMgr.Instance.reviewUnit = readUnit;
            DataMgr.Instance.reviewLevel = Convert.ToInt32(functionStrs[2]);


            Debug.LogFormat("unit:{0},lv:{1}", readUnit, DataMgr.Instance.reviewLevel);
            // Units at or beyond the configured openUnit get a notice instead of any game or
            // payment.
            if (readUnit >=  GlobalConfig.Instance.gameNormal.openUnit)
            {
                UIManager.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "暂未开放，敬请期待");
                return;
            }
            //判断当前用户包年或月
            if (GlobalConfig.Instance.payTypeEnum.Equals(PayTypeEnum.MONTH_PAY))
            {
                //判断当前用户是否包月
                if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
                {
                    Game();
                }
                else
                {
                    //需要付费
                    if (pay)
                    {
                        PushPay(readUnit);
                    }
                    else
                    {
                        Game();
                    }
                }
            }
            else
            {
                //需要付费
                if (pay)
                {
                    // Groups units twelve to a stage: unit 12 gives stage 1 and unit 13 gives
                    // stage 2, and ContainStage decides whether that stage was bought.
                    int readStage =((readUnit-1)/ 12) + 1;
                    //判断是否包年
                    if (Singleton<OrderDataMgr>.Instance.ContainStage(readStage))
                    {
                        Game();
                    }
                    else
                    {
                        PushPay(readUnit);
                    }

                }
                else
                {
                    Game();
                }
            }

          
        }

        void Game()
        {
            // The Home mode makes LoadingGamePanel take its unit and level from reviewUnit and
            // reviewLevel.
            DataMgr.Instance.GamePlayMode=GamePlayModeEnum.Home;
            UIManager.Instance.PushPanel(UIPanelType.LoadingGame);
        }

        void PushPay(int unit)
        {
            LoginModule.Instance.payPanel.PushPayPanel(false, LogPnlName.order_source_home, unit);
        }

    }

}
