/*
 * Runs the Pay SDK flow for another channel. Init polls the SDK for a user id up to five times,
 * 0.3 s apart. On success, if the pay SDK is enabled, it first loads redirect data for leaving to
 * another app, then runs the init callback. Auth and pay coroutines call GetPayItem, wait five
 * frames and half a second, then send LitJson-serialized requests. PayCallBack turns command 101
 * (auth) and 102 (order) results into the supplied events. PayCallBackEnd and AuthCallBackEnd
 * record a monthly order on success, and AppQuit launches the other app with the redirect data.
 */
using System.Collections;
using UnityEngine;
using LitJson;
using PaySdk.VelvoVio;
using System;

namespace ETHotfix
{

    public class PayHeNan : IPaySdk, IPayPanel
    {
        /// <summary>
        /// Starts as "free"; SetOrderType defaults to "month" and every call in this class passes
        /// "month".
        /// </summary>
        private string orderType = "free"; // month(free) or other

        /// <summary>
        /// Holds Init's callback so the user-id lambda can run it after the asynchronous steps
        /// finish.
        /// </summary>
        private Action getPayItemCallBack;
        /// <summary>
        /// myUserId without its last two characters, set in GetUserIdCrt.
        /// </summary>
        public string phoneNum;

        public string myUserId;

        /// <summary>
        /// PayExit calls this with the pay outcome when it is assigned.
        /// </summary>
        public Action<bool> payResultEvent;

        /// <summary>
        /// Pre-filled request data; the coroutines only check that it is non-null before sending.
        /// </summary>
        PayInitClass payInitClass = new PayInitClass()
        { userId = "1234567891001", cityCode = "000", token = "000", epgUrl = "000" };

        /// <summary>
        /// packageName, className and webUrl are the redirect target loaded by InitGoto and used by
        /// GotoAction.
        /// </summary>
        private string packageName;
        private string className;
        private string webUrl;

        private int getUseridCounrIndex;

        private Action<int, bool> authCallback;

        public PayHeNan()
        {

        }

        #region 获取订购类型
        public string GetOrderType()
        {
            return this.orderType;
        }
        private void SetOrderType(string type = "month")
        {
            this.orderType = type;
        }
        #endregion

        /// <summary>
        /// Auth starts only for index 0 with isPaySDK enabled; otherwise nothing happens and no
        /// callback fires.
        /// </summary>
        public void AuthAction(int index)
        {
            if (index != 0)
            {
                return;
            }
            if (SingletonMono<GlobalConfig>.Instance.gameNormal.isPaySDK)
            {
                SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(CoAuthAction());
            }
        }
        /// <summary>
        /// After GetPayItem it waits five frames and half a second, then sends Pay.productIds[0]
        /// with myUserId as JSON. myUserId can still be empty if Init's polling got no id.
        /// </summary>
        private IEnumerator CoAuthAction()
        {
            Debug.Log("CoAuthAction");
            GetPayItem();
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return new WaitForSeconds(0.5f);
            if (payInitClass != null)
            {
                AuthClass authClass = new AuthClass()
                {
                    productId = Pay.productIds[0],
                    userId = this.myUserId
                };
                Debug.LogFormat("authClass.productId:{0}, authClass.userId：{1}", Pay.productIds[0], this.myUserId);
                Debug.Log("LitJson.JsonMapper.ToJson(authClass):" + LitJson.JsonMapper.ToJson(authClass));

                Pay.Instance.OnAuthPermission(LitJson.JsonMapper.ToJson(authClass));
            }
            else
            {
                Debuger.Log("UnityAndroid.Instance.payInitClass : null");
            }
        }

        private void GetPayItem()
        {
            Debug.Log("GetPayItem");
            Pay.Instance.GetPayItem("brariren");
        }


        /// <summary>
        /// 取消订单
        /// </summary>
        public void CancelOrder(params object[] objs)
        {

        }

        /// <summary>
        /// Answers synchronously with myUserId if set, or else with GlobalConfig.userId. When both
        /// are empty the callback is never called.
        /// </summary>
        public void GetUserId(Action<string> getIdCallBack)
        {
            Debug.Log("GetUserId:" + myUserId);
            if (string.IsNullOrEmpty(myUserId))
            {
                Debug.Log("myUserId IsNullOrEmpty");
                if (!string.IsNullOrEmpty(SingletonMono<GlobalConfig>.Instance.userId))
                {
                    if (getIdCallBack != null)
                    {
                        getIdCallBack(SingletonMono<GlobalConfig>.Instance.userId);
                    }
                }
            }
            else
            {
                if (getIdCallBack != null)
                {
                    getIdCallBack(myUserId);
                }
            }

        }

        #region 初始化
        /// <summary>
        /// callBack runs only after a user id arrives. After five empty reads the failure is only
        /// logged and callBack never runs.
        /// </summary>
        public void Init(Action callBack)
        {
            Debug.Log("Pay Init");
            getPayItemCallBack = callBack;
            Debug.Log("getPayItemCallBack:" + getPayItemCallBack);
            GetPayItem();
            SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(GetUserIdCrt(5, get =>
            {

                if (get == false)
                {

                    Debug.Log("获取userID失败");
                }
                else
                {
                    Debug.Log("获取userID成功");

                    if (SingletonMono<GlobalConfig>.Instance.gameNormal.isPaySDK)
                    {
                        InitGoto(() =>
                        {
                            Debug.Log("InitGoto");
                            if (getPayItemCallBack != null)
                            {
                                getPayItemCallBack();
                            }
                        });
                    }
                    else
                    {
                        if (getPayItemCallBack != null)
                        {
                            getPayItemCallBack();
                        }
                    }
                }
            }));

        }

        /// <summary>
        /// Each attempt waits 0.3 s, reads the SDK id and, if it is empty, starts a fresh coroutine
        /// with count lowered by one. From count 5 that makes five reads, the last about 1.5 s in;
        /// the next call sees count 0 and reports false.
        /// </summary>
        private IEnumerator GetUserIdCrt(int count, Action<bool> callBack)
        {
            if (count <= 0)
            {
                if (callBack != null)
                {
                    callBack(false);
                }
                yield break;
            }
            yield return new WaitForSeconds(0.3f);
            this.myUserId = Pay.Instance.getUserId();
            count -= 1;

            if (string.IsNullOrEmpty(this.myUserId))
            {
                Debug.Log("用户信息 useid:" + myUserId);
                SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(GetUserIdCrt(count, callBack));
            }
            else
            {

                Debug.Log("用户信息 useid:" + myUserId);

                // Drops the last two characters of the id, for example "abcdef" becomes "abcd".
                this.phoneNum = this.myUserId.Substring(0, this.myUserId.Length - 2);
                if (callBack != null)
                {
                    callBack(true);
                }
            }
        }

        #endregion

        public void BeforeEnterOrderPnl()
        {
            if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "您已经订购该课程，无需重复订购！");
            }
            else
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIType.GetUIType(UIPanelType.Order), false, LogPnlName.order_source_order);
            }
        }





        #region 支付

        // 调用运营商支付接口
        public void PayAction(string productName)
        {

            Debuger.Log("Pay henan");
            Debug.Log("pay henan");

            // productName is ignored; every order uses the fixed OrderParams defaults.
            SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(CoOnPay());
        }


        /// <summary>
        /// Sends a default OrderParams, so each order carries the same content id, CP code and SMS
        /// tip.
        /// </summary>
        private IEnumerator CoOnPay()
        {
            GetPayItem();
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return new WaitForSeconds(0.5f);
            if (payInitClass != null)
            {
                OrderParams orderParams = new OrderParams();
                Pay.Instance.OnPay(LitJson.JsonMapper.ToJson(orderParams));
            }

            else
            {
                Debug.Log("UnityAndroid.Instance.payInitClass : null");
            }
        }

        /// <summary>
        /// Only text containing ":101," or ":102," is parsed; other results are ignored. Success in
        /// auth or order sets the order type to month. Both events always report index 1, and the
        /// order info is "success" or "failure".
        /// </summary>
        public void PayCallBack(string json, Action<int, bool> AuthPermissionEvent, Action<int, bool, string> PayEvent)
        {
            Debug.Log("PayCallBack:" + json);
            Debug.Log("AuthPermissionEvent:" + AuthPermissionEvent);
            Debug.Log("PayEvent:" + PayEvent);

            if (json.Contains(":101,") || json.Contains(":102,"))
            {
                PayCallBackDataAuthenPay payCallBackData = LitJson.JsonMapper.ToObject<PayCallBackDataAuthenPay>(json);
                if (payCallBackData.command == 101)
                {
                    Debug.Log("鉴权");
                    if (payCallBackData.responseCode == 0)
                    {
                        SetOrderType("month");
                        if (AuthPermissionEvent != null)
                        {
                            Debug.Log("鉴权成功回调");
                            AuthPermissionEvent(1, true);
                        }

                    }
                    else
                    {

                        if (AuthPermissionEvent != null)
                        {
                            Debug.Log("鉴权失败回调");
                            AuthPermissionEvent(1, false);
                        }
                    }
                }
                else if (payCallBackData.command == 102)
                {
                    Debug.Log("订购");
                    bool isSucess = false;
                    string info = "failure";
                    if (payCallBackData.responseCode == 0)
                    {
                        isSucess = true;
                        info = "success";
                        SetOrderType("month");
                    }
                    Debug.Log("PayEvent(1," + isSucess + "," + info + ")");
                    if (PayEvent != null)
                    {
                        Debug.Log("支付回调：PayEvent(" + 1 + "," + isSucess + "," + info + ")");
                        PayEvent(1, isSucess, info);
                    }
                }
            }
        }

        /// <summary>
        /// Logs the order result through WebMgr, success or failure, then passes isSuccess to
        /// payResultEvent.
        /// </summary>
        public void PayExit(bool isSuccess, int orderIndex, string responseContent)
        {
            Debug.Log("PayExit isSuccess:" + isSuccess);
            if (isSuccess)
            {
                WebMgr.AddOrderSuccessLog(-1, "column");
            }
            else
            {
                WebMgr.AddOrderFailedLog("free", responseContent, "column");
            }
            if (payResultEvent != null)
            {
                Debug.Log("PayExit payResultEvent(" + isSuccess + ")");
                payResultEvent(isSuccess);
            }

        }
        #endregion


        /// <summary>
        /// Fetches JSON from a fixed redirect page, trims it and stores the package, class and web
        /// URL. callBack runs only inside the HTTP response handler.
        /// </summary>
        private void InitGoto(System.Action callBack)
        {
            string web_url = "http://203.0.113.1:6060/epg-brariren-ott/nldmx_redirect.jsp";
            SingletonMono<WebConnector>.Instance.HttpGetServer(web_url, www =>
            {
                string json = www.text.Trim();

                StartBRARIRENClass startBRARIRENClass = LitJson.JsonMapper.ToObject<StartBRARIRENClass>(json);
                this.packageName = startBRARIRENClass.packageName;
                this.className = startBRARIRENClass.className;
                this.webUrl = startBRARIRENClass.webUrl;
                if (callBack != null)
                {
                    callBack();
                }
            });

        }

        /// <summary>
        /// Passes the web URL as a one-pair key/value JSON to the Android bridge, which starts the
        /// other app by package and class.
        /// </summary>
        private void GotoAction()
        {
            WebUrlClass webUrlClass = new WebUrlClass()
            {
                key1 = "webUrl",
                value1 = this.webUrl
            };
            string jsonInfo = LitJson.JsonMapper.ToJson(webUrlClass);
            Debug.Log("$$$$$$:" + jsonInfo);
            SingletonMono<AndroidCallBack>.Instance.startBRARIREN(this.packageName, this.className, jsonInfo);
        }
        /// <summary>
        /// Reloads the redirect data when any of the three fields is empty; otherwise it launches
        /// at once.
        /// </summary>
        private void GotoOtherApp()
        {
            if (string.IsNullOrEmpty(this.className) ||
                string.IsNullOrEmpty(this.packageName) ||
                string.IsNullOrEmpty(this.webUrl))
            {
                InitGoto(() =>
                {
                    GotoAction();
                });
            }
            else
            {
                GotoAction();
            }

        }

        public void AppQuit()
        {
            Debug.Log("AppQuit");
            GotoOtherApp();
        }


        #region 生命周期
        /// <summary>
        /// The registered callback always runs and is then cleared. The month order is recorded
        /// only on success with orderIndex from 1 to 4.
        /// </summary>
        public void AuthCallBackEnd(int orderIndex, bool isSuccess)
        {
            if (authCallback != null)
            {
                authCallback(orderIndex, isSuccess);
            }
            authCallback = null;
            if (!isSuccess)
            {
                return;
            }

            if (orderIndex < 1 || orderIndex > 4)
            {
                return;
            }

            SetOrderType("month");
            Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
        }

        /// <summary>
        /// On success it records the month order, then calls AuthAction with orderIndex - 1; since
        /// AuthAction acts only on 0, only orderIndex 1 re-auths. PayExit follows 0.3 s later. On
        /// failure PayExit is called at once.
        /// </summary>
        public void PayCallBackEnd(int orderIndex, bool isSuccess, string info)
        {
            Debug.LogFormat("PayOverCallBack()-PayOrder(orderIndex:{0}, isSuccess:{1}, info:{2}",
                orderIndex, isSuccess, info);

            if (!isSuccess)
            {
                SingletonMono<LoginModule>.Instance.paySdk.PayExit(isSuccess, orderIndex, info);
            }
            else
            {
                Debug.LogFormat("PayOverCallBack()-AddLessonId({0})", orderIndex);
                SetOrderType("month");
                Singleton<OrderDataMgr>.Instance.BuyMonthOrder();

                SingletonMono<LoginModule>.Instance.paySdk.AuthAction(orderIndex - 1);
                //on auth callback
                SingletonMono<GameTool>.Instance.DelaySeconds(0.3f, () =>
                {
                    Debug.Log("LoginModule.Instance.paySdk.PayExit()");
                    SingletonMono<LoginModule>.Instance.paySdk.PayExit(isSuccess, orderIndex, info);
                });
            }
        }
        #endregion

        #region 注册回调
        public void RegisterAuthCallback(System.Action<int, bool> authCallback)
        {
            this.authCallback = authCallback;
        }
        #endregion

        /// <summary>
        /// Starts payment straight away instead of showing an order panel; isDestroyPre and info
        /// are ignored.
        /// </summary>
        public int PushPayPanel(bool isDestroyPre, params object[] info)
        {
            this.PayAction(string.Empty);
            return 0;
        }

        public int PayPanelInit()
        {
            return 0;
        }
        /// <summary>
        /// Shape of the redirect JSON read in InitGoto.
        /// </summary>
        private class StartBRARIRENClass
        {
            public string packageName;
            public string className;
            public string webUrl;
        }

        /// <summary>
        /// Single key/value pair that GotoAction serializes for the bridge.
        /// </summary>
        private class WebUrlClass
        {
            public string key1;
            public string value1;
        }

        /// <summary>
        /// Auth request body sent by CoAuthAction.
        /// </summary>
        public class AuthClass
        {
            public string productId;
            public string userId;
        }

        /// <summary>
        /// Order request body that CoOnPay sends with these defaults unchanged.
        /// </summary>
        public class OrderParams
        {
            public string cid = "program1122200928370";
            public string tid = "-1";
            public string supercid = string.Empty;
            public string playType = "1";
            public string contentType = "0";
            public string businessType = "1";
            public string idflag = "1";
            public string orderCode = string.Empty; 
            public string detailParam = string.Empty; 
            public string cpCode = "YOUR_CP_CODE"; 
            public string contentname = string.Empty; 
            public string orderSmsTip = "请发送短信3565发送到10086完成订购。"; 
        }

    }
}
