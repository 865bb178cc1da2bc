/*
 * Adapts the shared pay interfaces to a native SDK driven through Pay and AndroidCallBack. Init
 * sets AppConfig, optionally preloads product 0, and calls back at once. AuthAction sends an auth
 * request for Pay.contentids[index]. Each command-101 reply in PayCallBack records the result and
 * calls NextAuth, which chains to the next index up to 1. PayAction turns a numeric string into an
 * index into Pay.productIds and calls Pay.Instance.OnPay. PayCallBack maps the returned productId
 * to an order index from 1 to 4, and orderTypeList drives GetOrderType. authIndex and authCount
 * carry state across these callbacks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
/// <summary>
/// 天津联通SDK
/// </summary>
namespace ETHotfix
{
    class PayTianJin : IPaySdk, IPayPanel
    {
        public PayTianJin()
        {
        
        }

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="callBack"></param>
        public void Init(Action callBack)
        {
            Debug.Log("PayTianJin-Init");
            AppConfig.ip = "203.0.113.10";
            // City is set to null, unlike the other adapter, so readers of AppConfig.city must
            // tolerate null.
            AppConfig.city = null;
            // Product preloading depends on the isPaySDK flag in GlobalConfig.
            if (SingletonMono<GlobalConfig>.Instance.gameNormal.isPaySDK)
            {
                Debug.Log("PayTianJin-Init-isPaySDK:true");
                GetPayItem(0);
            }

            if (callBack != null)
                callBack();

        }

        /// <summary>
        /// 获取商品包
        /// </summary>
        /// <param name="num"></param>
        private void GetPayItem(int num)
        {
            // num indexes Pay.productIds, which slot 0 of is rewritten by each auth reply.
            Pay.Instance.GetPayItem(Pay.productIds[num], "unicom_tianjin");
        }

        private List<int> orderTypeList = new List<int>();
        /// <summary>
        /// 鉴权-这里命名继续沿用“授权”
        /// </summary>
        /// <param name="index"></param>
        public void AuthAction(int index)
        {
            // Starting at index 0 checks indices 0 and 1 through NextAuth. Starting at 1 or above
            // checks only that index.
            this.authIndex = index;
            this.authRequestCount = 1;
            SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(AuthActionCrt(index));
        }
        private string orderType = "free";
        private int authRequestCount = 1;
        /// <summary>
        /// 订购
        /// </summary>
        /// <param name="productName"></param>
        public void PayAction(string productName)
        {      
            // Set before the result is known. PayExit clears it.
            DataMgr.isOrderPnl = true;
            Debug.Log("tianjin-payAction:" + productName);
            int orderIndex = 0;
            try
            {
                // Non-numeric text is caught and becomes 0, and null converts to 0. "2" selects
                // Pay.productIds[2].
                orderIndex = Convert.ToInt32(productName);
                Debug.Log("PayAction:" + orderIndex);
            }
            catch (Exception)
            {
                orderIndex = 0;
            }


            SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(PayActionCrt(orderIndex));

        }

        /// <summary>
        /// 获取账号
        /// </summary>
        /// <param name="getIdCallBack"></param>
        public void GetUserId(Action<string> getIdCallBack)
        {  
            SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(GetUserIdCrt(getIdCallBack));
        }
        /// <summary>
        /// 获取账号携程
        /// </summary>
        /// <param name="getIdCallBack"></param>
        private IEnumerator GetUserIdCrt(Action<string> getIdCallBack)
        {
            string userid = null;
            //成功登录一次的话，直接取缓存ID
            if (!string.IsNullOrEmpty(SingletonMono<GlobalConfig>.Instance.userId))
            {
                userid = SingletonMono<GlobalConfig>.Instance.userId;
            }
            else
            {
                userid = Pay.Instance.GetUserId();
            }

            // Always waits 1 s, then retries twice 1 s apart while the id is null. Only null
            // triggers a retry; an empty string is accepted.
            yield return new WaitForSeconds(1f);
            if (userid == null)
            {
                Debug.Log("获取账号");
                yield return new WaitForSeconds(1f);
                userid = Pay.Instance.GetUserId();
                if (userid == null)
                {
                    yield return new WaitForSeconds(1f);
                    userid = Pay.Instance.GetUserId();
                    if (userid == null)
                    {
                        // After three null results the error panel opens and getIdCallBack is
                        // never invoked.
                        Debug.Log("获取账号出异常！请重新启动应用");
                        //现在弹窗改异步不卡主UI线程
                        SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopUseridError);
                        yield break;
                    }
                }
            }
            // Adds a fixed 3 s wait, so a found id reaches the callback after 4 to 6 s.
            yield return new WaitForSeconds(3f);
            Debug.Log("账号:" + userid);
            if (getIdCallBack != null)
                getIdCallBack(userid);
        }
        /// <summary>
        /// 检验后执行的携程 payAction
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private IEnumerator PayActionCrt(int index)
        {
            PayParamsTianJin pp = new PayParamsTianJin();

            string orderId = Pay.Instance.GetOrderNum();
            yield return null;
            pp.orderId = orderId;

            // index selects the product slot. Slot 0 holds whatever productId the last auth reply
            // supplied.
            pp.orderConfigId = Pay.productIds[index];
            string pparams = JsonUtility.ToJson(pp);
            Debug.Log("Unity OnPay: " + pparams);
            Pay.Instance.OnPay(pparams);

        }

        /// <summary>
        /// 鉴权与订购的回调
        /// </summary>
        /// <param name="jsoninfo"></param>
        public void PayCallBack(string jsoninfo, Action<int, bool> AuthEvent, Action<int, bool, string> PayEvent)
        {
            Debug.Log("PayTianJin - PayCallBack: " + jsoninfo);

            // The reply shape reuses the Ott callback data type and is parsed with LitJson.
            var payCallBackData = JsonMapper.ToObject<PaySdk.Ott.PayCallBackData>(jsoninfo);
            string responseContent = payCallBackData.responseContent;
            int responseCode = payCallBackData.responseCode;
            // Unknown productIds fall through to index 1. The four known ids map to indices 1 to
            // 4, the range AuthCallBackEnd accepts.
            int orderIndex = 1;
            switch (payCallBackData.productId)
            {
                case "ltnldmxby029@201":
                    orderIndex = 1;
                    break;
                case "ltnldmxdj059@201":
                    orderIndex = 2;
                    break;
                case "ltnldmxdj099@201":
                    orderIndex = 3;
                    break;
                case "ltnldmxdj169@201":
                    orderIndex = 4;
                    break;
                default:

                    break;
            }
            Debug.Log(string.Format("PayTianJin - PayCallBack - productId:{0}, productIndex:{1}", payCallBackData.productId, orderIndex));
            switch (payCallBackData.command)
            {
                case 101: //鉴权
                    // Every auth reply overwrites product slot 0 with the productId found in
                    // responseContent, or "none". Later PayAction("0") calls therefore pay for
                    // that product.
                    Pay.productIds[0] = GetProductId(payCallBackData.responseContent);

                    var isSuccess = false;
                    if (responseCode == 0)
                    {
                        Debug.Log("PayTianJin - PayCallBack - 鉴权成功：" + payCallBackData.productId);
                        isSuccess = true;
                        if (!orderTypeList.Contains(orderIndex))
                        {
                            orderTypeList.Add(orderIndex);
                        }
                    }
                    else
                    {
                        Debug.Log("PayTianJin - PayCallBack - 鉴权失败：" + payCallBackData.productId);
                        isSuccess = false;
                    }
                    // AuthEvent runs before NextAuth, so the listener sees this result before the
                    // next auth request starts.
                    if (AuthEvent != null) { AuthEvent(orderIndex, isSuccess); }
                    this.NextAuth();
                    break;
                case 102: //订购
                    if (responseCode == 0)
                    {
                        if (!orderTypeList.Contains(orderIndex))
                        {
                            orderTypeList.Add(orderIndex);
                        }

                        if (PayEvent != null) { PayEvent(orderIndex, true, "success"); }
                        Debug.Log("PayTianJin - PayCallBack - 订购成功：" + payCallBackData.productId);
                    }
                    else
                    {

                        if (PayEvent != null) { PayEvent(orderIndex, false, responseContent); }
                        Debug.Log("PayTianJin - PayCallBack - 订购失败：" + payCallBackData.productId);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Trace from AuthAction(0): the first reply raises authIndex to 1 and authenticates index
        /// 1. The second reply raises it to 2 and stops.
        /// </summary>
        private void NextAuth()
        {
 
            Debug.Log("PayOtt - NextAuth() - start");
            authIndex++;
            if (authIndex <= 1)
            {
                AuthAction(authIndex);
            }
            else
            {
                Debug.Log("PayOtt - NextAuth() - 鉴权完毕！");
            }
        }

        private IEnumerator AuthActionCrt(int index)
        {
            yield return null;
            yield return null;

            // content_id and product_id both take Pay.contentids[index]. The reply returns through
            // PayCallBack as command 101.
            AuthParams authParams = new AuthParams
            {
                content_id = Pay.contentids[index],
                product_id = Pay.contentids[index],
                product_type = "2",
            };
            string json = JsonUtility.ToJson(authParams);
            SingletonMono<AndroidCallBack>.Instance.AuthPermission(json);
        }

        public void PayExit(bool isSuccess, int orderIndex, string responseContent)
        {
            DataMgr.isOrderPnl = false;
            if (isSuccess)
            {
                WebMgr.AddOrderSuccessLog(-1, "column", null, null, null);
            }
            else
            {
                WebMgr.AddOrderFailedLog("free", responseContent, "column", null, null, null);
            }
        }

        /// <summary>
        /// Index of the current auth request, advanced by NextAuth.
        /// </summary>
        private int authIndex = 0;
        /// <summary>
        /// Counts AuthCallBackEnd calls so the registered callback fires on every second one.
        /// </summary>
        private int authCount = 0;
        private Action<int,bool> authCallbackEvent;
        public void BeforeEnterOrderPnl()
        {
            if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, new object[] { "您已经订购课程，无需重复订购！" });
            }
            else
            {
                // No panel is shown; payment starts directly with product slot 0.
                PayAction("0");
            }
        }

        public string GetOrderType()
        {
            if (orderTypeList.Count > 0)
            {
                orderType = "month";
            }
            return orderType;
        }
        public void CancelOrder(params object[] objs) { }

        public void AppQuit() { }

        public void AuthCallBackEnd(int orderIndex, bool isSuccess)
        {
            // With the two-step chain from index 0, the registered callback fires once with the
            // second result's arguments. It is then cleared, so it must be registered again.
            authCount++;
            if (authCount > 1)
            {
                if (authCallbackEvent != null) { authCallbackEvent(orderIndex,isSuccess); }
                this.authCallbackEvent = null;
                this.authCount = 0;
            }
            if(isSuccess == false) { return; }
            // Only successful results for indices 1 to 4 store the month order, and this happens
            // on every qualifying call.
            if (orderIndex < 1 || orderIndex > 4) { return; }

            Singleton<OrderDataMgr>.Instance.BuyMonthOrder();

        }

        public void PayCallBackEnd(int orderIndex, bool isSuccess, string responseContent)
        {
            Debug.Log("PayOverCallBack-" + orderIndex + "," + isSuccess + "," + responseContent);
            if (isSuccess == false)
            {
                PayExit(isSuccess, orderIndex, responseContent);
            }
            else
            {
                Debug.Log("AddLessonId(" + orderIndex + ")");
                Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
                // Re-authenticates the paid product: orderIndex 1 calls AuthAction(0), which also
                // chains to index 1. orderIndex 3 checks only index 2.
                AuthAction(orderIndex-1);
                SingletonMono<GameTool>.Instance.DelaySeconds(0.3f, () =>
                {
                    Debug.Log("LoginModule.Instance.paySdk.PayExit()");
                    // PayExit runs 0.3 s later through GameTool, after the month order is stored.
                    PayExit(isSuccess, orderIndex, responseContent);
                });
            }
        }


        /// <summary>
        /// For "productInfos=[{productId=P1,name=x}" the search skips the 14 characters of
        /// "productInfos=[". It then takes the text after the 10 characters of "productId=" up to
        /// the next comma, giving "P1". With no productId it returns "none". With no comma after
        /// the id, Substring throws.
        /// </summary>
        private string GetProductId(string msg)
        {
            int s = msg.IndexOf("productInfos=[");  //productInfos
            int a = msg.IndexOf("productId=", s + 14);
            if (a < 0)
                return "none";
            int startIndex = a + 10;
            int b = msg.IndexOf(",", startIndex);
            return msg.Substring(startIndex, b - startIndex);
        }

        public void RegisterAuthCallback(Action<int, bool> authCallback)
        {
            this.authCallbackEvent = authCallback;
        }
        private class AuthenData
        {
            public string userId;
            public string productId;
        }

        /// <summary>
        /// Ignores both arguments, starts payment for product slot 0 and returns 0.
        /// </summary>
        public int PushPayPanel(bool isDestroyPre, params object[] info)
        {
            PayAction("0");
            return 0;
        }

        public int PayPanelInit()
        {
            return 0;
        }
    }
}
