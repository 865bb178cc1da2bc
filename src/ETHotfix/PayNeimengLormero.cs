/*
 * Adapts the `Pay.Instance` SDK's Neimenggu entry points to the game's `IPaySdk` and `IPayPanel`
 * interfaces. `Init` starts the SDK, then after two seconds registers a success and a failure
 * handler for the user-info request. Both handlers set `ID.usrId` from `GlobalConfig.userId`,
 * falling back to the device identifier, and then run the caller's callback. Auth and pay requests
 * go to the SDK, and their JSON results return through `PayCallBack`. `PayCallBack` marks a month
 * order on success and raises the caller's events, and `AuthCallBackEnd`, `PayCallBackEnd` and
 * `PayExit` finish each flow. `orderType` starts as "month" and is mirrored into
 * `AppConfig.orderStatus`.
 */
using LitJson;
using PaySdk.Lormero;
using System;
using UnityEngine;
using Solraro;

namespace ETHotfix
{
	class PayNeimengLormero: IPaySdk, IPayPanel
    {
        #region 泛型

        #region IPaySdk
        private UserInfo userInfo;
        #region 回调
        /// <summary>
        /// Set by `RegisterAuthCallback`, then invoked once and cleared by `AuthCallBackEnd`.
        /// </summary>
        private Action<int, bool> authCallback;
        #endregion
        /// <summary>
        /// Starts as "month" here, and `SetOrderType` only ever sets "month" in this class, so
        /// `GetOrderType` reports "month" throughout.
        /// </summary>
        string orderType = "month";
        #region SdkApi

        public PayNeimengLormero()
        {
            orderType = "month";
        }

        public string GetOrderType()
        {
            return orderType;
        }

        /// <summary>
        /// Writes the same value to the field and to `AppConfig.orderStatus` so both readers agree.
        /// </summary>
        void SetOrderType(string type = "month")
        {
            orderType = type;
            AppConfig.orderStatus = orderType;
            
        }

        /// <summary>
        /// `callBack` is deferred: `OnGetInfo` runs two seconds later on a newly created
        /// `GameObject`, and the callback fires only when one of the SDK handlers runs.
        /// </summary>
        public void Init(Action callBack)
        {
            Debug.Log("init step 1");
            Pay.Instance.Init();

            GameObject go = new GameObject();
            DelayPlayer.NewDelayDo(go, () => { OnGetInfo(callBack); }, 2f);
        }

        /// <summary>
        /// Both handlers are assigned before `TryGetUserInfoNeimenggu` so that a success or a
        /// failure reply is caught; each assignment replaces any earlier handler.
        /// </summary>
        void OnGetInfo(Action callBack)
        {
            Debug.Log("get info step 2");
            Pay.Instance.onGetUserInfoCallBackNeimenggu = (s) =>
            {
                var tmpS = s;
                Debug.Log("get info callback  3 ");
                Debug.Log("get info callback  3 " + s);
                // The reply text `s` is only logged; the id comes from `GlobalConfig.userId` when
                // it is non-empty, otherwise from `SystemInfo.deviceUniqueIdentifier`. An
                // exception is logged and leaves `ID.usrId` unchanged.
                try
                {
                    var usrId = SingletonMono<GlobalConfig>.Instance.userId;
                    string IMEI;
                    if (string.IsNullOrEmpty(usrId))
                    {
                        IMEI = SystemInfo.deviceUniqueIdentifier;
                    }
                    else
                    {
                        IMEI = usrId; 
                    }
                    ID.usrId = IMEI;
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message);
                }
                // Runs after the try block, so init completes even if reading the id threw.
                if (callBack != null)
                {
                    callBack();
                }
            };
            Debug.Log("get user info step 4");
            // The failure path picks the id the same way as the success path, so `ID.usrId` is set
            // either way before `callBack` runs.
            Pay.Instance.onGetUserInfoCallBackNeimengguFailure = (s) => {
                var usrId = SingletonMono<GlobalConfig>.Instance.userId;
                string IMEI;
                if (string.IsNullOrEmpty(usrId))
                {
                    IMEI = SystemInfo.deviceUniqueIdentifier;
                }
                else
                {
                    IMEI = usrId;
                }
                ID.usrId = IMEI;
                Debug.Log("获取移动咪咕的参数失败");
                if (callBack != null)
                {
                    callBack();
                }
            };
            Pay.Instance.TryGetUserInfoNeimenggu();
        }

        /// <summary>
        /// `index` is not used; the auth result returns through `PayCallBack` with id 2.
        /// </summary>
        public void AuthAction(int index)
        {
            Debug.Log("PayNeimenggu - AuthAction()");
            Pay.Instance.TryCheckIsPayUserNiemenggu();
        }

        /// <summary>
        /// Sets the order-panel flag before billing so that it stays set until `PayExit` clears it.
        /// The SDK receives an empty product code and request code 100 regardless of `productName`.
        /// </summary>
        public void PayAction(string productName)
        {
            var productCode = string.Empty;
            var payReqCode = 100;
            DataMgr.isOrderPnl = true;
            Pay.Instance.TryPayNeimenggu(productCode, payReqCode);
        }

        /// <summary>
        /// Gives back `ID.usrId`, or an empty string when unset; a null callback does nothing.
        /// </summary>
        public void GetUserId(Action<string> getIdCallBack)
        {
            if (getIdCallBack != null)
            {
                if (!string.IsNullOrEmpty(ID.usrId))
                {

                    getIdCallBack(ID.usrId);
                }
                else
                {
                    getIdCallBack(string.Empty);
                }
            }
        }

        /// <summary>
        /// Routes on the JSON "id": 2 is auth, succeeding when `responseCode` is 0, and 1 is
        /// payment, succeeding only when `responseCode` is 110031. Other ids are ignored, and
        /// events always carry order index 1.
        /// </summary>
        public void PayCallBack(string jsoninfo, Action<int, bool> AuthPermissionEvent, Action<int, bool, string> PayEvent)
        {
            Debug.Log("PayMidaDor PayCallBack: " + jsoninfo);
            JsonData jsonData = JsonMapper.ToObject(jsoninfo);
            var id = (int)jsonData["id"];
            switch (id)
            {
                case 2://鉴权回调
                    {
                        PayCallBackData resultCallBackData = JsonMapper.ToObject<PayCallBackData>(jsoninfo);
                        int resultCommand = resultCallBackData.command;
                        int resultResponseCode = resultCallBackData.responseCode;
                        var isSuccess = false;
                        // Order state is updated before `AuthPermissionEvent` fires, so listeners
                        // already see the month order.
                        if (resultResponseCode == 0)
                        {
                            //鉴权成功操作
                            isSuccess = true;
                            SetOrderType("month");
                            Singleton<OrderDataMgr>.Instance.BuyMonthOrder();


                        }
                        //否则鉴权失败
                        if (AuthPermissionEvent != null)
                        {
                            Debug.LogFormat("鉴权：AuthPermissionEvent({0}, {1})", 1, isSuccess);
                            AuthPermissionEvent(1, isSuccess);
                        }
                        break;
                    }
                case 1:
                    {

                        PayCallBackData resultCallBackData = JsonMapper.ToObject<PayCallBackData>(jsoninfo);
                        int resultCommand = resultCallBackData.command;
                        int resultResponseCode = resultCallBackData.responseCode;
                        var isSuccess = false;

                        // Default text for any non-matching code; it reaches `PayExit` through
                        // `PayCallBackEnd` and is written to the failure log.
                        var responseContent = "failure";
                        if (resultResponseCode == 110031)
                        {
                            isSuccess = true;
                            responseContent = "success";
                            SetOrderType("month");
                            Singleton<OrderDataMgr>.Instance.BuyMonthOrder();

                        }
                        if (PayEvent != null)
                        {
                            Debug.LogFormat("支付：PayEvent({0},{1},{2}", 1, isSuccess, responseContent);
                            PayEvent(1, isSuccess, responseContent);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Clears the order-panel flag set by `PayAction`. Success logs with index -1 and shows a
        /// popup; failure logs under "free" with the response text.
        /// </summary>
        public void PayExit(bool isSuccess, int orderIndex, string responseContent)
        {
            DataMgr.isOrderPnl = false;
            Debug.Log("支付离开");
            if (isSuccess)
            {
                WebMgr.AddOrderSuccessLog(-1, "column");
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, new object[] { "订购成功！" });
            }
            else
            {
                WebMgr.AddOrderFailedLog("free", responseContent, "column");
            }
        }

        /// <summary>
        /// Blocks players who already have an order with a popup; otherwise it records the source
        /// and opens the Neimenggu order panel.
        /// </summary>
        public void BeforeEnterOrderPnl()
        {
            Debug.Log("BeforeEnterOrderPnl");
            if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                Debug.Log("已经订购，无需重复订购！");
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, new object[] { "已经订购，无需重复订购！" });
                return;
            }
            Debug.Log("订购");
            //进入订购流程
            DataMgr.orderSourcePnlName = LogPnlName.order_source_order;
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.OrderNeimengguLormero);
        }


        public void CancelOrder(params object[] objs)
        {
        }

        public void AppQuit()
        {
        }

        #endregion

        #region Callback
        /// <summary>
        /// The callback is cleared after one use, so a second result without a new registration
        /// reaches no one; the order type changes only on success.
        /// </summary>
        public void AuthCallBackEnd(int orderIndex, bool isSuccess)
        {
            Debug.Log("AuthOverCallBack");
            if (authCallback != null)
            {
                authCallback(orderIndex, isSuccess);
            }
            authCallback = null;
            if (!isSuccess)
            {
                return;
            }
            SetOrderType("month");
        }
        /// <summary>
        /// Success sets "month" immediately and delays `PayExit` by 0.2 seconds; failure calls
        /// `PayExit` straight away.
        /// </summary>
        public void PayCallBackEnd(int orderIndex, bool isSuccess, string info)
        {
            Debug.LogFormat("PayMidaDor - PayOverCallBack({0},{1},{2})", orderIndex, isSuccess, info);
            if (!isSuccess)
            {
                Debug.Log("订购失败离开");
                PayExit(isSuccess, orderIndex, info);
            }
            else
            {
                Debug.Log("订购成功");
                SetOrderType("month");
                SingletonMono<GameTool>.Instance.DelaySeconds(0.2f, () =>
                {
                    Debug.Log("订购成功离开");
                    PayExit(isSuccess, orderIndex, info);
                });
            }
        }

        #endregion

        #region ~~~~ExitApp~~~~
        public void ExitApp()
        {
            SingletonMono<AndroidCallBack>.Instance.ExitGame();
        }
        #endregion

        #region ~~~~~~playStart~~~
        public void PlayStart()
        {
            SingletonMono<AndroidCallBack>.Instance.playStart();
        }
        #endregion

        #region ~~~~~~playEnd~~~
        public void PlayEnd()
        {
            SingletonMono<AndroidCallBack>.Instance.playEnd();
        }
        #endregion

        #endregion

        #region IPayPanel

        /// <summary>
        /// Overwrites any earlier callback.
        /// </summary>
        public void RegisterAuthCallback(Action<int, bool> authCallback)
        {
            this.authCallback = authCallback;
        }

        /// <summary>
        /// Records `info[0]` as the source panel name when present; a non-string value stores null.
        /// Always returns 0.
        /// </summary>
        public int PushPayPanel(bool isDestroyPre, params object[] info)
        {
            if (info != null && info.Length > 0)
            {
                var sourcePnlName = info[0] as string;
                DataMgr.orderSourcePnlName = sourcePnlName;
            }
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.OrderNeimengguLormero);
            return 0;
        }

        public int PayPanelInit()
        {
            return 0;
        }
        #endregion
        #region JsonData

        /// <summary>
        /// Plain field holders whose public fields match JSON keys for LitJson mapping.
        /// </summary>
        public class UserInfoCallBackData
        {
            public int code;
            public string message;
            public string data;
        }
        public class UserData
        {
            public string userInfo;
            public string phoneNum;
        }
        public class UserInfo
        {
            public string key;
            public string result;
        }
        public class BuyResult
        {
            public string result;
        }
        #endregion

        #endregion
    }
}
