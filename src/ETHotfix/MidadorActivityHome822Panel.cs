/*
 * Acts as the activity's entry panel. The get button first checks a cutoff day, then opens the
 * claim panel for players with an order or the pay panel for players without one. isPay is read
 * from OrderDataMgr in OnEnter and again in OnResume, so an order placed on the pay panel counts
 * on the next press after returning. OnEnter also writes an activity log entry with ID.usrId and
 * the pay SDK's order type. The rule button pushes the rule panel, and Esc or the back button pops
 * this one.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using Debuger = ETModel.Debuger;
using Midador;

namespace ETHotfix
{
    public class MidadorActivityHome822Panel : BasePanel
    {
        public Button getBtn;
        public Button ruleBtn;
        public Button backBtn;

        /// <summary>
        /// Cached order state, false until OnEnter has run.
        /// </summary>
        private bool isPay = false;
        public MidadorActivityHome822Panel()
        {

        }

        protected override void Start()
        {
            base.Start();
            ButtonEventUtils.RegisterBtns(new Button[] { getBtn, ruleBtn, backBtn });

            getBtn.onClick.AddListener(() =>
            {
                Debug.Log("getBtn");
                currentBtn = getBtn;
                bool isEnd = false;
                DateTime dt2 = Convert.ToDateTime("2019-9-6");
                // Compares whole days. On the cutoff day itself, Today equals dt2 and Compare
                // returns 0, so the activity stays open. From the next day on, Compare is positive
                // and only the pop window is shown.
                if (DateTime.Compare(DateTime.Today, dt2) > 0)
                {
                    isEnd = true;
                }
                if (isEnd)
                {
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "活动已经结束");
                    return;
                }

                if (isPay)
                {
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.MidadorActivityGet822);
                }
                else
                {
                    //未订购
                    Debug.Log("进入订购页面");
                    SingletonMono<LoginModule>.Instance.payPanel.PushPayPanel(false, LogPnlName.XRCGYL_activity);
                }
                
            });
            ruleBtn.onClick.AddListener(() =>
            {
                Debug.Log("ruleBtn");
                currentBtn = ruleBtn;
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.MidadorActivityRule822);
            });
            backBtn.onClick.AddListener(() =>
            {
                Debug.Log("backBtn");
                SingletonMono<UIManager>.Instance.PopPanel();
            });
            getBtn.Select();

        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            isPay = Singleton<OrderDataMgr>.Instance.IsOrderPlayer();

            ETHotfix.log.ActivityLog.AddActivityLog(ID.usrId, LogPnlName.XRCGYL_activity, SingletonMono<LoginModule>.Instance.paySdk.GetOrderType());
        }

        public override void OnPause()
        {
            base.OnPause();
        }
        public override void OnResume()
        {
            base.OnResume();
            // Only the get and rule buttons set currentBtn, so focus returns to whichever of them
            // opened the panel above.
            if ( currentBtn != null)
            {
                currentBtn.Select();

            }
            isPay = Singleton<OrderDataMgr>.Instance.IsOrderPlayer();
        }

        public override void OnExit()
        {
            base.OnExit();

        }

        private void Update()
        {
            if (!this.canvasGroup.interactable)
                return;

            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                SingletonMono<UIManager>.Instance.PopPanel();
            }
        }
        private void OnDestroy()
        {
        }
    }
}
