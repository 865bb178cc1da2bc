/*
 * Payment adapter for a channel where access is free. Init records the month order and runs its
 * callback at once, the order type is always "free", and most pay actions do nothing. AuthAction
 * reports failure for index 1 to the registered callback, and GetUserId delivers an id after a
 * one-second delay.
 */
using UnityEngine;

namespace ETHotfix
{
    public class PayLiaoNingGL : IPaySdk, IPayPanel
    {
        System.Action<int, bool> authCallback;

        public PayLiaoNingGL()
        {

        }
        public void AppQuit()
        {
        }

        /// <summary>
        /// index is ignored. It reports (1, false) once to the registered callback and clears it,
        /// so a second call without re-registering does nothing.
        /// </summary>
        public void AuthAction(int index)
        {
            if (authCallback != null)
            {
                authCallback(1, false);
            }
            authCallback = null;
        }

        public void AuthCallBackEnd(int index, bool isSuccess)
        {
           
        }

        public void CancelOrder(params object[] objs)
        {
        }

        public string GetOrderType()
        {
            return "free";
        }

        /// <summary>
        /// The id is read at once, from GlobalConfig.userId or, when that is empty, from the SDK,
        /// but it is delivered one second later through GameTool.DelaySeconds.
        /// </summary>
        public void GetUserId(System.Action<string> getIdCallBack)
        {
            string id;
            if (string.IsNullOrEmpty(SingletonMono<GlobalConfig>.Instance.userId))
            {
                id = Pay.Instance.GetLiaoningUserID();
            }
            else
            {
                id = SingletonMono<GlobalConfig>.Instance.userId;
            }

            SingletonMono<GameTool>.Instance.DelaySeconds(1f, () =>
             {
                 if (getIdCallBack != null)
                 {
                     getIdCallBack(id);
                 }
             });
        }

        #region 初始化
        /// <summary>
        /// Records the month order before running callBack, and callBack runs synchronously.
        /// </summary>
        public void Init(System.Action callBack)
        {
            AppConfig.ip = "203.0.113.4";

            Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
            if (callBack != null)
            {
                callBack();
            }
        }
        #endregion

        public void BeforeEnterOrderPnl()
        {
        }

        public void PayAction(string productName)
        {
        }

        public void PayCallBack(string json, System.Action<int, bool> AuthEvent, System.Action<int, bool, string> PayEvent)
        {

        }

        public void PayExit(bool isSuccess, int orderIndex, string responseContent)
        {
        }
        #region 日志

        public void PayCallBackEnd(int index, bool isSuccess, string info)
        {
        }
        #endregion



        #region 注册回调
        public void RegisterAuthCallback(System.Action<int, bool> authCallback)
        {
            this.authCallback = authCallback;
        }
        #endregion

        /// <summary>
        /// Pushes the order panel with the given info and always returns 0.
        /// </summary>
        public int PushPayPanel(bool isDestroyPre, params object[] info)
        {
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIType.GetUIType(UIPanelType.Order), isDestroyPre, info);
            return 0;
        }

        public int PayPanelInit()
        {
            return 0;
        }

    }
}
