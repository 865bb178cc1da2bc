/*
 * Adapts the shared pay interfaces to one channel's HTTP auth service and native Pay bridge. Init
 * sets AppConfig and loads order parameters into oPD. AuthAction fetches a token and asks whether
 * the product is already ordered. PayAction checks the token's service codes against oPD.rmAppCode
 * and either shows cannotOrderReason or sends OrderParams to Pay.Instance.OnPay. The native result
 * arrives in PayCallBack, and PayCallBackEnd records the month order and calls PayExit. Init must
 * finish before PayAction, because the order path reads oPD. AuthAction must also have set token,
 * since both auth coroutines do nothing while it is null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
/// <summary>
/// 珠江数码SDK
/// </summary>
namespace ETHotfix
{
    /// <summary>
    /// PaySDKFactory creates this class for ChannelEnum.gzzjsm.
    /// </summary>
    class PayMIDANEX : IPaySdk, IPayPanel
    {
        public PayMIDANEX()
        {


        }


        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="callBack"></param>
        public void Init(Action callBack)
        {
            // Writes the shared static AppConfig fields, so code reading them after Init sees
            // these values.
            AppConfig.ip = "203.0.113.20";
            AppConfig.city = "440000";
            // callBack runs only after a successful response. On a request error the coroutine
            // logs and exits without invoking it.
            SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(GetOrderPreData(callBack));
        }


        /// <summary>
        /// Parsed from the first successful getOrderParameter response and reused afterwards.
        /// CoAuthActionOrder and CoOnPay dereference it.
        /// </summary>
        OrderPreData oPD;
        /// <summary>
        /// Host and port shared by all three auth.jsp requests built in this class.
        /// </summary>
        private string whiteIP = "192.168.44.38:9090";
        /// <summary>
        /// 获取订购产品参数
        /// </summary>
        /// <param name="callBack"></param>
        private IEnumerator GetOrderPreData(Action callBack)
        {
            var url = "http://" + whiteIP + "/nldmx-auth/auth.jsp?method=getOrderParameter";
            using (WWW www = new WWW(url))
            {
                yield return www;
                if (!string.IsNullOrEmpty(www.error))
                {
                    Debug.LogError("Error!-GetOrderPreData失败！");
                    yield break;
                }

                // Later Init calls still download the data but keep the first parsed oPD. They
                // still invoke callBack.
                if (null == this.oPD)
                {
                    Debug.Log("GetOrderPreData -- www.text:" + www.text);
                    this.oPD = JsonMapper.ToObject<OrderPreData>(www.text);
                }
                if (callBack != null)
                    callBack();
            }

        }

        /// <summary>
        /// 鉴权，命名继续沿用“授权”
        /// </summary>
        /// <param name="index"></param>
        public void AuthAction(int index)
        {
            // index is ignored; the product checked is fixed by GetPayItem.
            SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(CoOnGetToken());
        }

        /// <summary>
        /// 获取token
        /// </summary>
        /// <returns></returns>
        IEnumerator CoOnGetToken()
        {
            // Each pay coroutine here opens with GetPayItem and then waits three frames before
            // querying Pay.Instance.
            GetPayItem();
            yield return null;
            yield return null;
            yield return null;
            // Stored in the field shared with CoAuthActionStart and CoAuthActionOrder. A null
            // value makes both skip their request.
            token = Pay.Instance.GetToken();
            Debug.Log("CoOnGetToken: " + token);
            SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(CoAuthActionStart());
        }

        /// <summary>
        /// 鉴权检则,订购
        /// </summary>
        private int authCount;
        private string token;
        IEnumerator CoAuthActionStart()//这里指授权事件
        {
            authCount++;
            GetPayItem();
            yield return null;
            yield return null;
            yield return null;
            if (token != null)
            {
                var path = "http://" + whiteIP + "/nldmx-auth/auth.jsp?method=authProduct&token=" + token;
                WWW www = new WWW(path);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    Debug.Log("authProduct--------: " + www.text);
                    AuthWebData rd = JsonMapper.ToObject<AuthWebData>(www.text);
                    // On the first attempt, code "-1" refreshes the token, waits two frames and
                    // restarts. The restart has authCount 2, so a second "-1" falls through with
                    // no further retry.
                    if (rd.code == "-1"&&authCount == 1)//如果token失效会返回-1重新获取token then authCountUp 2
                    {
                        Pay.Instance.GetUpdateToken();
                        yield return null;
                        yield return null;
                        token = Pay.Instance.GetToken();
                        SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(CoAuthActionStart());
                    }
                    else if (rd.code == "0" && rd.flag == "0")//鉴权成功，代表已订购
                    {
                        Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
                    }
                    else if (rd.code == "0" && rd.flag == "1")//未鉴权，可以订购状态
                    {
                    }

                    www.Dispose();
                    www = null;
                }
                else
                {
                    Debug.Log("authProduct--------: " + www.error);
                }
            }
        }

        /// <summary>
        /// Field names match the JSON keys of the authProduct response that LitJson maps.
        /// </summary>
        private class AuthWebData
        {
            public string code;
            public string flag;
            public string description;

        }

        /// <summary>
        /// svcCodes is kept as one string and searched with Contains instead of being split.
        /// </summary>
        public class AuthNotOrderData
        {
            public string code;//0表示成功，
            public string svcCodes;
            public string description;//用于对订购关系的描述

        }


        /// <summary>
        /// Takes every order field from oPD and userId from the userID field. If GetUserId has not
        /// run, userId is an empty string. The int price is converted to text, so 3500 becomes
        /// "3500".
        /// </summary>
        IEnumerator CoOnPay()
        {

            GetPayItem();
            yield return null;
            yield return null;
            yield return null;

            var productId =oPD.productId;
            var productName = oPD.productName;
            var productNote = oPD.productNote;
            int price = oPD.price;
            string productTypeValue = oPD.productType;
            int timeFlag = oPD.timeFlag;

            OrderParams orderParams = new OrderParams
            {
                userId = userID,
                productId = productId,
                productName = productName,
                productNote = productNote,
                price =price.ToString(),
                productType = productTypeValue,
                timeFlag = timeFlag.ToString(),
            };
            // Serialized by JsonUtility, which writes public fields. The native result comes back
            // through PayCallBack.
            Pay.Instance.OnPay(JsonUtility.ToJson(orderParams));
        }


        /// <summary>
        /// These defaults are overwritten by CoOnPay, except userId.
        /// </summary>
        public class OrderParams
        {
            public string userId;
            public string productId = "GZ125247";
            public string productName = "果果乐园+脑力大冒险-包月-35元";
            public string productNote = "果果乐园+脑力大冒险-包月-35元";
            public string price = "3500";
            public string productType = "DMG00412";
            public string timeFlag = "0";
        }


        /// <summary>
        /// productName is ignored; the product comes from oPD.
        /// </summary>
        public void PayAction(string productName)
        {
            SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(CoAuthActionOrder());
        }

        IEnumerator CoAuthActionOrder()
        {
            // Like authCount, never reset, so the token retry below applies only to the first
            // order attempt.
            authOrderCount++;
            GetPayItem();
            yield return null;
            yield return null;
            yield return null;

            if (token != null)
            {
                var path = "http://" + whiteIP + "/nldmx-auth/auth.jsp?method=querySvcCodeByToken&token=" + token;
                WWW www = new WWW(path);
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    Debug.Log("querySvcCodeByToken--------: " + www.text);
                    AuthNotOrderData authData = JsonMapper.ToObject<AuthNotOrderData>(www.text);
                    if (authData.code == "0")
                    {
                        // rmAppCode is a comma-separated list of service codes that block
                        // ordering.
                        string[] svcArr = oPD.rmAppCode.Split(',');
                        if (svcArr.Length == 0)
                        {
                            Debug.Log("允许拉起订购");
                            DataMgr.isOrderPnl = true;
                            SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(CoOnPay());
                        }
                        else
                        {
                            bool isFind = false;

                            for (int n = 0; n < svcArr.Length; n++)
                            {
                                // The match is a substring test on the whole svcCodes string: "A1"
                                // matches svcCodes "X,A12". One hit is enough to refuse the order.
                                if (authData.svcCodes.Contains(svcArr[n]))
                                {
                                    isFind = true;
                                    break;
                                }
                            }
                            if (isFind)
                            {
                                Debug.Log("包含这个信息，就不给订购了，告诉用户，不能订购，或者干脆不给处理订购了");
                                DataMgr.isOrderPnl = false;
                                // Shows the server-provided cannotOrderReason instead of starting
                                // payment.
                                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, new object[] { oPD.cannotOrderReason });
                            }
                            else
                            {
                                Debug.Log("允许拉起订购");
                                DataMgr.isOrderPnl = true;
                                SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(CoOnPay());
                            }
                        }
                    }
                    else if (authData.code == "-1" && authOrderCount == 1)// token失效的情况，要重新拿token ，只做1次
                    {
                        Pay.Instance.GetUpdateToken();
                        yield return null;
                        yield return null;
                        token = Pay.Instance.GetToken();
                        // The flag stays false while the retry runs. The retried coroutine sets it
                        // to true again if ordering is allowed.
                        DataMgr.isOrderPnl = false;
                        SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(CoAuthActionOrder());
                    }
                    else
                    {
                        DataMgr.isOrderPnl = false;
                    }
                }
                else
                {
                    Debug.Log("querySvcCodeByToken--------: " + www.error);
                }
            }
        }
        /// <summary>
        /// Every call requests the same fixed item and channel arguments.
        /// </summary>
        private void GetPayItem()
        {
            Debug.Log("TestZhuJiang GetPayItem");
            Pay.Instance.GetPayItem("brariren", "gzzjsm");
        }


        /// <summary>
        /// Cached after the first non-empty lookup, so CoGetUserInfo skips the native query on
        /// later calls.
        /// </summary>
        private string userID = string.Empty;
        IEnumerator CoGetUserInfo(Action<string> getIdCallBack)
        {
            GetPayItem();
            yield return null;
            yield return null;
            yield return null;
            Debug.Log("CoGetUserInfo");
            if (string.IsNullOrEmpty(userID))
            {
                userID = Pay.Instance.getUserId();
                Debug.Log("Unity userID:" + userID);
                int count = 0;
                // Makes up to five more attempts, each refreshing the token and waiting 1 s, so at
                // most about 5 s. If all fail, the empty id is still stored and passed on.
                while (count < 5 && string.IsNullOrEmpty(userID))
                {
                    count++;
                    Pay.Instance.GetUpdateToken();
                    yield return new WaitForSeconds(1f);
                    userID = Pay.Instance.getUserId();
                    Debug.Log("Unity while userID:" + userID);
                }
            }
            // Runs whether or not an id was found, so callers must handle an empty id.
            ID.usrId = userID;
            Debug.Log("CoGetUserInfo usrId:" + ID.usrId);
            if (getIdCallBack != null)
                getIdCallBack(ID.usrId);
        }

        public void GetUserId(Action<string> getIdCallBack)
        {
            SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(CoGetUserInfo(getIdCallBack));
        }


        private int authOrderCount = 0;

        /// <summary>
        /// Only command 102 with responseCode 2 or 5 counts as success. AuthEvent is not used, and
        /// failure calls neither event.
        /// </summary>
        public void PayCallBack(string jsoninfo, Action<int, bool> AuthEvent, Action<int, bool, string> PayEvent)
        {
            Debug.Log("PayCallBack jsoninfo: " + jsoninfo);
            PaySdk.MIDANEX.PayCallBackData data = JsonUtility.FromJson<PaySdk.MIDANEX.PayCallBackData>(jsoninfo);
            if (data.command == 102)
            {
                if ((data.responseCode == 2) || (data.responseCode == 5))
                {
                    Debug.LogError("订购成功");
                    // Records index 1 once, which makes GetOrderType return "month".
                    if (!orderTypeList.Contains(1))
                    {
                        orderTypeList.Add(1);
                    }

                    if (PayEvent != null) { PayEvent(1, true, "success"); }
                }
                else
                {
                    Debug.LogError("订购失败");
                }
            }
            else
            {
                Debug.LogError("订购失败");
            }
        }
        #region OrderPreData
        /// <summary>
        /// LitJson fills these from the getOrderParameter response. productType keeps its default
        /// when the JSON omits it.
        /// </summary>
        private class OrderPreData
        {
            public string productId;
            public string productName;
            public string productNote;
            public int price;
            public string productType = "DMG00412";
            public int timeFlag;
            public string rmAppCode;
            public string cannotOrderReason;
        }
        #endregion


        // 退出
        public void PayExit(bool isSuccess, int orderIndex, string responseContent)
        {
            // Clears the order-panel flag before logging. Only success opens the OrderFinish
            // panel.
            DataMgr.isOrderPnl = false;
            if (isSuccess)
            {
                WebMgr.AddOrderSuccessLog(-1, "column", null, null, null);
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.OrderFinish);
            }
            else
            {
                WebMgr.AddOrderFailedLog("free", responseContent, "column", null, null, null);
            }
        }

        public void BeforeEnterOrderPnl()
        {
            // Already-ordered players get a message instead of the Order panel.
            if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, new object[] { "您已经订购该课程，无需重复订购！" });
            }
            else
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIType.GetUIType(UIPanelType.Order), false, new object[]{LogPnlName.order_source_order});
            }
        }

        /// <summary>
        /// Returns "free" until PayCallBack records a success, then "month" from then on.
        /// </summary>
        public string GetOrderType()
        {
            if (orderTypeList.Count > 0)
            {
                orderType = "month";
            }
            return orderType;
        }
        public void CancelOrder(params object[] objs)
        {
           
        }

        public void AppQuit()
        {
            
        }

        public void AuthCallBackEnd(int orderIndex, bool isSuccess)
        {
            
        }

        /// <summary>
        /// On success the order is stored only if the player is not already ordered. PayExit then
        /// runs 0.3 s later through LoginModule's current paySdk. If an order already exists,
        /// neither step runs and isOrderPnl is not cleared here.
        /// </summary>
        public void PayCallBackEnd(int orderIndex, bool isSuccess, string responseContent)
        {
            if (isSuccess == false)
            {
                Debug.Log("订购失败--离开," + "AddLessonId(" + orderIndex + ")");
                SingletonMono<LoginModule>.Instance.paySdk.PayExit(isSuccess, orderIndex, responseContent);
            }
            else
            {
                Debug.Log("订购成功--离开,"+"AddLessonId(" + orderIndex + ")");
                if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer() == false)
                {
                    Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
                    SingletonMono<GameTool>.Instance.DelaySeconds(0.3f, () =>
                    {
                        SingletonMono<LoginModule>.Instance.paySdk.PayExit(isSuccess, orderIndex, responseContent);
                    });
                }
                else
                {
                    Debug.LogError("已存在订单:" + orderIndex);
                }
            }
        }

        public void RegisterAuthCallback(Action<int, bool> authCallback)
        {
            this.authCallback = authCallback;
        }
        private Action<int, bool> authCallback;
        private List<int> orderTypeList = new List<int>();
        private string orderType = "free";

        /// <summary>
        /// Opens the Order panel with the caller's info and always returns 0.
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
