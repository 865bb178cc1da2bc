/*
 * Implements the payment SDK and pay-panel interfaces for one order flow: Init fetches the pay
 * items, GetUserId reads the user id and phone number, AuthAction and PayAction hand off to Pay,
 * and results come back later as JSON through PayCallBack. Command 101 settles authorization
 * through the callback from RegisterAuthCallback; command 102 settles a purchase through PayExit
 * and payResultEvent. Success in either path records a monthly order in orderType,
 * AppConfig.orderStatus and OrderDataMgr. With GlobalConfig.localEnv set, the Pay calls are
 * skipped and local values are used.
 */
using System;
using UnityEngine;
using LitJson;

namespace ETHotfix
{
    /// <summary>
    /// 河南、山东基类
    /// </summary>
    public class PayHeNanBase : IPaySdk, IPayPanel
    {
        /// <summary>
        /// Starts as free until a successful authorization or payment switches it to month.
        /// </summary>
        private string orderType = "free";
        public string phoneNum;

        /// <summary>
        /// Raised by PayExit with the purchase outcome; when null, nobody is told.
        /// </summary>
        public Action<bool> payResultEvent;
        //订购初始化完成响应
        private Action<int, bool> authCallback;

        public PayHeNanBase()
        {
        }

        /// <summary>
        /// Keeps the local field and the global AppConfig.orderStatus in step so both readers see
        /// the same value.
        /// </summary>
        private void SetOrderType(string type = "month")
        {
            Debug.Log("SetOrderType:" + type);
            orderType = type;
            AppConfig.orderStatus = orderType;
        }

        public void AppQuit()
        {
        }

        public void AuthAction(int index)
        {
            // Locally, authorization is granted at once: the month order is booked and the
            // registered callback gets (1, true) before being cleared.
            if (SingletonMono<GlobalConfig>.Instance.localEnv)
            {
                SetOrderType("month");
                Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
                if (authCallback != null)
                {
                    authCallback(1, true);
                }
                // Clearing makes the callback one-shot; a later authorization needs
                // RegisterAuthCallback again.
                authCallback = null;
                return;
            }
            // Outside localEnv the result arrives asynchronously as command 101 in PayCallBack.
            Pay.Instance.OnAuthPermission(string.Empty);
        }


        public void AuthCallBackEnd(int index, bool isSuccess)
        {
        }

        public void BeforeEnterOrderPnl()
        {
            Debug.Log("BeforeEnterOrderPnl");
            // Already-ordered users get a pop-up instead of the order panel, and no order source
            // is logged.
            if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                Debug.Log("已经订购，无需重复订购！");
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "您已经订购该课程，无需重复订购！");
                return;
            }
            Singleton<PayLog>.Instance.LogDefaultOrderSrc();
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIType.GetUIType(UIPanelType.Order), false, LogPnlName.order_source_order);
        }

        public void CancelOrder(params object[] objs)
        {
        }

        public string GetOrderType()
        {
            return orderType;
        }

        public void GetUserId(Action<string> getIdCallBack)
        {
            Debug.Log("GetUserId");
            // Locally, an empty configured userId means the callback is never invoked, so the
            // caller waits silently.
            if (SingletonMono<GlobalConfig>.Instance.localEnv)
            {
                if (!string.IsNullOrEmpty(SingletonMono<GlobalConfig>.Instance.userId))
                {
                    ID.usrId = SingletonMono<GlobalConfig>.Instance.userId;
                    if (getIdCallBack != null)
                    {
                        getIdCallBack(ID.usrId);
                    }
                }
                return;
            }
            string id = Pay.Instance.GetUserId();
            // On device, with no id, ID.usrId and phoneNum keep their old values and the callback
            // is skipped.
            if (string.IsNullOrEmpty(id))
            {
                Debug.LogError("userid为null");
                return;
            }
            ID.usrId = id;
            phoneNum = Pay.Instance.GetPhoneNum();
            Debug.Log("phoneNum:" + phoneNum);
            if (getIdCallBack != null)
            {
                getIdCallBack(ID.usrId);
            }
        }

        public void Init(Action callBack)
        {
            Debug.Log("Init");
            if (SingletonMono<GlobalConfig>.Instance.localEnv)
            {
                if (callBack != null)
                {
                    callBack();
                }
                return;
            }
            // Runs on the DoCoroutine host because this class is not a MonoBehaviour and cannot
            // start coroutines itself.
            DoCoroutine.Instance.DoStartCoroutine(GetPayItem(callBack));

        }
        System.Collections.IEnumerator GetPayItem(System.Action callback)
        {
            Debug.Log("GetPayItem");
            // The yields put the Pay call and the callback in separate frames, so Init's callback
            // runs at least two frames after Init.
            yield return null;
            Pay.Instance.GetPayItem("nldmx", SingletonMono<GlobalConfig>.Instance.channel.ToString());
            yield return null;
            if (callback != null)
            {
                callback();
            }
        }

        public void PayAction(string productName)
        {
            Debug.Log("PayAction");
            if (SingletonMono<GlobalConfig>.Instance.localEnv)
            {
                return;
            }
            Pay.Instance.OnPay();
        }

        public void PayCallBack(string json, Action<int, bool> AuthEvent, Action<int, bool, string> PayEvent)
        {
            Debug.Log("PayCallBack:" + json);
            JsonData jd = JsonMapper.ToObject(json);
            // The JSON must contain integer command and resultCode fields; resultCode 0 means
            // success for both handled commands, and any other command is ignored.
            int command = (int)jd["command"];
            int result = (int)jd["resultCode"];
            switch (command)
            {
                //打开订购界面结束
                case 101:
                    bool authResult = false;                   
                    if (result == 0)
                    {
                        authResult = true;
                        SetOrderType("month");
                        Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
                    }
                    if (authCallback != null)
                    {
                        // The 1 passed here and to PayExit is the fixed order index this class
                        // uses.
                        authCallback(1, authResult);
                    }
                    authCallback = null;
                    break;
                //确认订购信息结束
                case 102:
                    bool isSuccess = false;
                    string responseContent = "failure";
                    if (result == 0)
                    {
                        isSuccess = true;
                        responseContent = "success";
                        SetOrderType("month");
                        Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
                    }
                    PayExit(isSuccess, 1, responseContent);
                    break;
                default:
                    break;
            }
        }

        public void PayCallBackEnd(int orderIndex, bool isSuccess, string info)
        {
        }

        public void PayExit(bool isSuccess, int orderIndex, string responseContent)
        {
            Debug.Log("PayExit");
            // Success and failure both clear DataMgr.isOrderPnl and send a log through WebMgr
            // before notifying payResultEvent.
            if (isSuccess)
            {
                WebMgr.AddOrderSuccessLog(-1, "column", null, null, null);
                DataMgr.isOrderPnl = false;
                if (payResultEvent != null)
                {
                    payResultEvent(true);
                }
            }
            else
            {
                WebMgr.AddOrderFailedLog("free", responseContent, "column", null, null, null);
                DataMgr.isOrderPnl = false;
                if (payResultEvent != null)
                {
                    payResultEvent(false);
                }
            }
        }

        public int PayPanelInit()
        {
            return 0;
        }

        public int PushPayPanel(bool isDestroyPre, params object[] info)
        {
            Debug.Log("PushPayPanel");
            // Returns -1 when the user already has an order and 0 when the order panel is pushed,
            // with info forwarded as the panel arguments.
            if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                Debug.Log("已经订购，无需重复订购！");
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "已经订购，无需重复订购！");
                return -1;
            }
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIType.GetUIType(UIPanelType.Order), false, info);
            return 0;
        }

        public void RegisterAuthCallback(Action<int, bool> authCallback)
        {
            // Replaces any earlier callback; only one authorization waiter is kept at a time.
            this.authCallback = authCallback;
        }
    }
}
