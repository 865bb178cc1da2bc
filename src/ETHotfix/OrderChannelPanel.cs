/*
 * Lets the player choose a payment channel. The caller passes an Action<int> as the first OnEnter
 * parameter. Each channel button pops the panel and then calls it with 1 for WeChat, 2 for Alipay
 * or 3 for Xiaomi. Cancel only pops the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix {

    /// <summary>
    /// 支付渠道选择
    /// </summary>
    public class OrderChannelPanel : BasePanel
    {

        public Button wxBtn;
        public Button aliBtn;
        public Button xiaoMiBtn;
        public Button cancelBtn;

        // 完成回调
        private Action<int> completeHandler;

        protected override void Start()
        {
            base.Start();

            wxBtn.onClick.AddListener(()=> {
                SingletonMono<UIManager>.Instance.PopPanel();
                completeHandler?.Invoke(1);
            });

            aliBtn.onClick.AddListener(()=> {
                SingletonMono<UIManager>.Instance.PopPanel();
                completeHandler?.Invoke(2);
            });

            xiaoMiBtn.onClick.AddListener(()=> {
                SingletonMono<UIManager>.Instance.PopPanel();
                completeHandler?.Invoke(3);
            });

            cancelBtn.onClick.AddListener(()=> {
                SingletonMono<UIManager>.Instance.PopPanel();
            });

            // The Xiaomi button is shown only when the configured channel is xiaomi_mobile.
            xiaoMiBtn.gameObject.SetActive(SingletonMono<GlobalConfig>.Instance.channel == ChannelEnum.xiaomi_mobile);
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);

            // With no parameter, the handler from an earlier entry stays in place and is called
            // again on the next choice.
            if (prams.Length > 0) {
                Action<int> action = (Action<int>)prams[0];
                completeHandler = action;
            }
        }
    }
}
