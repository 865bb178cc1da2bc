/*
 * Adapts the game's `IPaySdk` and `IPayPanel` interfaces to server authentication through `WebMgr`
 * and to Android payment calls through `AndroidCallBack`. `AuthAction` checks five product ids one
 * after another and records each granted entitlement in `OrderDataMgr` and `orderTypeList`. After
 * the last check it reports the overall order state to the registered callback. `PayAction`
 * remembers the chosen product and drives a coroutine that prepares and then starts the Android
 * payment. `PayCallBack` maps that remembered product to a product id and index and handles auth
 * (101, with retries) and purchase (102) replies. `PayCallBackEnd` then grants lessons,
 * re-authenticates, may update the grade, and calls `PayExit` after a short delay.
 */
using LitJson;
using PaySdk.Ott;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
namespace ETHotfix
{
    partial class PayOtt :IPaySdk, IPayPanel
    {
        #region 泛型

        #region IPaySdk
        /// <summary>
        /// Static, so it survives across instances. It holds the last `productName` given to
        /// `PayAction`, and `PayCallBack` derives the product id from it rather than from the
        /// payload.
        /// </summary>
        private static string huanwangByID = string.Empty;
        #region 变量
        /// <summary>
        /// Starts at 0 and is advanced by `NextAuth`, which re-runs `AuthAction` while it is at
        /// most 1.
        /// </summary>
        private int authIndex = 0;//当前鉴权的订单角标
        #endregion
        #region 回调
        private Action<int, bool> authCallback;
        #endregion

        #region 字段
        /// <summary>
        /// Product indices the player owns, kept free of duplicates by `Contains` checks;
        /// `GetOrderType` builds its string from this list in insertion order.
        /// </summary>
        List<int> orderTypeList = new List<int>();//订单类型列表
        string orderType = "free";
        /// <summary>
        /// Incremented on each 110009 reply; a retry happens while it is at most 3. Starting from
        /// 1, the first two such replies retry (2 and 3), and the third (4) moves on via
        /// `NextAuth`.
        /// </summary>
        int authRequestCount = 1;
        #endregion

        #region 结构
        /// <summary>
        /// Serialized by `AuthActionCrt` into the JSON passed to `AndroidCallBack.AuthPermission`.
        /// </summary>
        class AuthenData
        {
            public string userId;
            public string productId;
        }
        #endregion

        #region SdkApi
        public PayOtt()
        {
            // Stores this object in `instance`.
            instance = this;
        }


        /// <summary>
        /// 初始化支付
        /// </summary>
        public void Init(Action callBack)
        {
            // No setup is needed, so the callback runs immediately and synchronously.
            if (callBack != null)
            {
                callBack();
            }
        }
        /// <summary>
        /// 鉴权订单
        /// </summary>
        /// <param name="index"></param>
        public void AuthAction(int index)
        {
            // `index` is not used. Each request is issued inside the previous reply's handler, so
            // the five checks run strictly in order, and a failed check (code other than 0) does
            // not stop the chain. The first three grant lessons and order entries 1, 2 and 3.
            WebMgr.Authen(new AuthenRequest() { productId = "nldmx-bas", userId = ID.usrId, channelId = "tvhuan"}, authenResponse1 =>
            {
                if (authenResponse1.code == 0)
                {
                    Singleton<OrderDataMgr>.Instance.AddLessonId(1);
                    if (!orderTypeList.Contains(1)) {
                        orderTypeList.Add(1);
                    }
                    Singleton<OrderDataMgr>.Instance.AddOrderList(1);
                }
                WebMgr.Authen(new AuthenRequest() { productId = "nldmx-inc", userId = ID.usrId, channelId = "tvhuan"}, authenResponse2 =>
                {
                    if (authenResponse2.code == 0)
                    {
                        Singleton<OrderDataMgr>.Instance.AddLessonId(2);
                        if (!orderTypeList.Contains(2)) {
                            orderTypeList.Add(2);
                        }
                        Singleton<OrderDataMgr>.Instance.AddOrderList(2);
                    }
                    WebMgr.Authen(new AuthenRequest() { productId = "nldmx-adv", userId = ID.usrId, channelId = "tvhuan"}, authenResponse3 =>
                    {
                        if (authenResponse3.code == 0)
                        {
                            Singleton<OrderDataMgr>.Instance.AddLessonId(3);
                            if (!orderTypeList.Contains(3)) {
                                orderTypeList.Add(3);
                            }
                            Singleton<OrderDataMgr>.Instance.AddOrderList(3);
                        }
                        // A grant here adds lesson ids 1, 2, 3 and 7 and order entry 7.
                        WebMgr.Authen(new AuthenRequest() { productId = "nldmx-all", userId = ID.usrId, channelId = "tvhuan"}, authenResponse4 =>
                        {
                            if (authenResponse4.code == 0)
                            {
                                Singleton<OrderDataMgr>.Instance.AddLessonId(1);
                                Singleton<OrderDataMgr>.Instance.AddLessonId(2);
                                Singleton<OrderDataMgr>.Instance.AddLessonId(3);
                                Singleton<OrderDataMgr>.Instance.AddLessonId(7);
                                if (!orderTypeList.Contains(1)) {
                                    orderTypeList.Add(1);
                                }
                                if (!orderTypeList.Contains(2)) {
                                    orderTypeList.Add(2);
                                }
                                if (!orderTypeList.Contains(3)) {
                                    orderTypeList.Add(3);
                                }
                                if (!orderTypeList.Contains(4)) {
                                    orderTypeList.Add(7);
                                }
                                Singleton<OrderDataMgr>.Instance.AddOrderList(7);
                            }
                            // A grant here adds lesson ids 1 and 2 and order entry 5.
                            WebMgr.Authen(new AuthenRequest() { productId = "nldmx-dis", userId = ID.usrId, channelId = "tvhuan"}, authenResponse5 =>
                            {
                                if (authenResponse5.code == 0)
                                {
                                    Singleton<OrderDataMgr>.Instance.AddLessonId(1);
                                    Singleton<OrderDataMgr>.Instance.AddLessonId(2);
                                    if (!orderTypeList.Contains(1)) {
                                        orderTypeList.Add(1);
                                    }
                                    if (!orderTypeList.Contains(2)) {
                                        orderTypeList.Add(2);
                                    }
                                    Singleton<OrderDataMgr>.Instance.AddOrderList(5);
                                }

                                // Runs after the fifth reply whatever its result. It reports index
                                // 1 with `IsOrderPlayer()` and clears the callback, so only one
                                // result per registration is delivered.
                                if (authCallback != null)
                                {
                                    authCallback(1, Singleton<OrderDataMgr>.Instance.IsOrderPlayer());
                                }
                                authCallback = null;
                            });
                        });
                    });
                });
            });
        }

        /// <summary>
        /// 订购
        /// </summary>
        /// <param name="productName"></param>
        public void PayAction(string productName)
        {
            // Set before payment starts and cleared by `PayExit`.
            DataMgr.isOrderPnl = true;
            Debug.Log("PayOtt - payAction():" + productName);
            huanwangByID = productName;
            var productIndex = 0;
            // Non-numeric names fall back to index 0: "2" gives 2, while "abc" throws a
            // `FormatException` that is caught and becomes 0.
            try
            {
                productIndex = Convert.ToInt32(productName);
                Debug.Log("PayAction:" + productIndex);
            }
            catch (Exception)
            {
                productIndex = 0;
            }

            // Run as a coroutine so the Android calls can be spaced out over frames.
            SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(PayActionCrt(productIndex));
        }

        /// <summary>
        /// Uses `GlobalConfig.userId` when set. Otherwise it MD5-hashes the device identifier's
        /// bytes and formats 8 bytes starting at offset 4 as "AA-BB-...", which becomes 16 hex
        /// characters once the hyphens are removed. `ID.usrId` is not changed here.
        /// </summary>
        public void GetUserId(Action<string> getIdCallBack)
        {
            string result;
            if (string.IsNullOrEmpty(SingletonMono<GlobalConfig>.Instance.userId))
            {
                var IMEI = SystemInfo.deviceUniqueIdentifier;
                MD5 md5 = new MD5CryptoServiceProvider();
                string id = BitConverter.ToString(md5.ComputeHash(Encoding.Default.GetBytes(IMEI)), 4, 8);
                id = id.Replace("-", "");
                result = id;
            }
            else
            {
                result = SingletonMono<GlobalConfig>.Instance.userId;
            }
            if (getIdCallBack != null)
            {
                getIdCallBack(result);
            }
        }

        /// <summary>
        /// Waits one frame, selects the item with `GetPayItem`, then waits five more frames before
        /// `OnPay`, so that selection happens before payment starts.
        /// </summary>
        IEnumerator PayActionCrt(int index)
        {
            yield return null;
            Debug.Log("PayOtt - GetPayItem:" + index);
            SingletonMono<AndroidCallBack>.Instance.GetPayItem(index);
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            yield return null;
            Debug.Log("PayOtt - OnPay:" + index);
            SingletonMono<AndroidCallBack>.Instance.OnPay(index);
        }
        public void PayCallBack(string jsoninfo, Action<int, bool> AuthEvent, Action<int, bool, string> PayEvent)
        {
            Debug.Log("PayOtt - PayCallBack: " + jsoninfo);
            PayCallBackData httpBackData = JsonMapper.ToObject<PayCallBackData>(jsoninfo);
            var responseContent = httpBackData.responseContent;
            var responseCode = httpBackData.responseCode;
            // Stays 1 if the product id matches none of the cases below.
            var productIndex = 1;
            var productId = httpBackData.productId;
            // The remembered name decides the product: "0" gives the first id, "1" the second, "2"
            // the third, and anything else, including an empty string, gives the "nldmx-all" id.
            switch (huanwangByID)
            {
                case "0":
                    productId = "nldmx-bas";
                    break;
                case "1":
                    productId = "nldmx-inc";
                    break;
                case "2":
                    productId = "nldmx-adv";
                    break;
                default:
                    productId = "nldmx-all";
                    break;
            }
            Debug.Log("huanwang buy id:" + productId);
            httpBackData.productId = productId;
            // Converts the product id to the index used across the order code: 1, 2, 3, 5 or 7.
            switch (productId)
            {
                case "nldmx-bas":
                    productIndex = 1;
                    break;
                case "nldmx-inc":
                    productIndex = 2;
                    break;

                case "nldmx-adv":
                    productIndex = 3;
                    break;
                case "nldmx-dis":
                    productIndex = 5;

                    break;
                case "nldmx-all":
                    productIndex = 7;

                    break;
                default:
                    break;
            }
            Debug.Log(string.Format("PayOtt - PayCallBack - productId:{0}, productIndex:{1}", httpBackData.productId, productIndex));
            #region 处理订购回调
            // Only command 101 (auth) and 102 (purchase) are handled; any other command is
            // ignored.
            switch (httpBackData.command)
            {

                //鉴权
                case 101:
                    #region 鉴权
                    // `responseCode` 0 means the request completed; the inner JSON's own `code`
                    // then decides entitlement, with 0 meaning granted.
                    if (responseCode == 0)
                    {
                        var responseContentObj = JsonMapper.ToObject<ResponseContent>(responseContent);
                        bool isSuccess = false;
                        if (responseContentObj.code == 0)
                        {
                            isSuccess = true;
                            if (!orderTypeList.Contains(productIndex))
                            {
                                orderTypeList.Add(productIndex);
                            }
                        }
                        if (AuthEvent != null)
                        {
                            AuthEvent(productIndex, isSuccess);
                        }

                        Debug.Log("PayOtt - PayCallBack - 鉴权成功：" + httpBackData.productId);
                        NextAuth();
                    }
                    else if (responseCode == 110009)
                    {
                        // Retries the same product: `productIndex` is 1-based while
                        // `AuthActionCrt` indexes `Pay.productIds` from 0, so index 2 retries
                        // `productIds[1]`.
                        Debug.Log(string.Format("PayOtt - PayCallBack - responseCode:{0}, 需要重新鉴权", responseCode));
                        authRequestCount++;
                        if (authRequestCount <= 3)
                        {
                            Debug.Log("重新鉴权httpBackData.productId：" + httpBackData.productId);
                            SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(AuthActionCrt(productIndex - 1)); 
                        }
                        else
                        {
                            Debug.Log(string.Format("鉴权httpBackData.productId：{0},超过{1}次失败,继续鉴权下一个订单orderIndex-{2}", httpBackData.productId, authRequestCount - 1, productIndex));
                            NextAuth();
                        }
                    }
                    else
                    {
                        Debug.Log("PayOtt - PayCallBack - 鉴权失败：" + httpBackData.productId);
                        NextAuth();
                    }
                    break;

                #endregion

                case 102:
                    #region 订购
                    // On success the index is added to both `orderTypeList` and `OrderDataMgr`
                    // before `PayEvent`, so listeners see the new order.
                    if (responseCode == 0)
                    {
                        if (!orderTypeList.Contains(productIndex))
                        {
                            orderTypeList.Add(productIndex);
                        }
                        Singleton<OrderDataMgr>.Instance.AddOrderList(productIndex);

                        if (PayEvent != null)
                        {
                            PayEvent(productIndex, true, "success");
                        }
                        Debug.Log("PayOtt - PayCallBack - 订购成功：" + httpBackData.productId);
                    }
                    else
                    {
                        // On failure the raw response content is passed on and later written to
                        // the failure log by `PayExit`.
                        if (PayEvent != null)
                        {
                            PayEvent(productIndex, false, responseContent);
                        }
                        Debug.Log("PayOtt - PayCallBack - 订购失败：" + httpBackData.productId);
                    }
                    break;
                #endregion
            }
            #endregion
        }
        /// <summary>
        /// The first call raises `authIndex` to 1 and re-runs `AuthAction`; the second raises it to
        /// 2 and reports `IsOrderPlayer()` to the callback, then clears it. Later calls also take
        /// the reporting branch.
        /// </summary>
        void NextAuth()
        {
            authIndex++;
            if (authIndex <= 1)
            {
                AuthAction(authIndex);
            }
            else
            {
                Debug.Log("PayOtt - PayCallBack - 鉴权完毕！");
                if (authCallback != null)
                {
                    authCallback(1, Singleton<OrderDataMgr>.Instance.IsOrderPlayer());
                }
                authCallback = null;
            }
        }

        /// <summary>
        /// Selects the item, waits two frames, then sends {userId, productId} as JSON to
        /// `AuthPermission`. `index` must be a valid position in `Pay.productIds`.
        /// </summary>
        IEnumerator AuthActionCrt(int index)
        {
            SingletonMono<AndroidCallBack>.Instance.GetPayItem(index);
            yield return null;
            yield return null;
            AuthenData data = new AuthenData {userId = ID.usrId, productId=Pay.productIds[index]};
            var json = JsonMapper.ToJson(data);
            SingletonMono<AndroidCallBack>.Instance.AuthPermission(json);
        }

        /// <summary>
        /// Clears the order-panel flag. Success logs with the real order index and pushes the
        /// finish panel synchronously; failure logs under "free" with the response text.
        /// </summary>
        public void PayExit(bool isSuccess, int orderIndex, string responseContent)
        {
            DataMgr.isOrderPnl = false;

            if (isSuccess)
            {
                WebMgr.AddOrderSuccessLog(orderIndex, "column");
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.OrderFinish);
            }
            else
            {
                WebMgr.AddOrderFailedLog("free", responseContent, "column");
            }
        }

        public void BeforeEnterOrderPnl()
        {
            // Opens the order panel with the order source name; unlike `PushPayPanel`, it never
            // destroys the previous panel.
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIType.GetUIType(UIPanelType.Order), false, LogPnlName.order_source_order);
        }
        /// <summary>
        /// Index 7 short-circuits to "orderedX". Otherwise a non-empty list gives "ordered" plus
        /// its indices in insertion order, so [2,1] becomes "ordered21". Because `orderType` is
        /// rebuilt from "ordered" each time, repeated calls do not pile up; an empty list returns
        /// the current `orderType`, which is initially "free".
        /// </summary>
        public string GetOrderType()
        {
            if (orderTypeList.Contains(7))
            {
                return "orderedX";
            }

            if (orderTypeList.Count > 0)
            {
                orderType = "ordered";
                for (int i = 0; i < orderTypeList.Count; i++)
                {
                    orderType += orderTypeList[i];
                }
            }
            return orderType;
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
        /// Only a success with an index from 1 to 4 adds a lesson id; anything else is ignored.
        /// </summary>
        public void AuthCallBackEnd(int orderIndex, bool isSuccess)
        {
            if (!isSuccess)
            {
                return;
            }
            if (orderIndex < 1 || orderIndex > 4)
            {
                return;
            }
            Singleton<OrderDataMgr>.Instance.AddLessonId(orderIndex);
        }

        /// <summary>
        /// Failure exits immediately. Bundles 5 and 7 grant their lesson sets, rerun auth through
        /// `LoginModule.paySdk`, and exit after 0.3 seconds.
        /// </summary>
        public void PayCallBackEnd(int orderIndex, bool isSuccess, string responseContent)
        {
            Debug.Log("PayOverCallBack-" + orderIndex + "," + isSuccess + "," + responseContent);
            if (!isSuccess)
            {
                Debug.Log("PayExit()");
                PayExit(isSuccess, orderIndex, responseContent);
            }
            else
            {
                if (orderIndex == 5)
                {
                    Singleton<OrderDataMgr>.Instance.AddLessonId(1);
                    Singleton<OrderDataMgr>.Instance.AddLessonId(2);
                    SingletonMono<LoginModule>.Instance.paySdk.AuthAction(0);
                    SingletonMono<GameTool>.Instance.DelaySeconds(0.3f, () =>
                    {
                        Debug.Log("PayExit()-组合包");
                        PayExit(isSuccess, orderIndex, responseContent);
                    });
                    return;
                }

                if (orderIndex == 7)
                {
                    Singleton<OrderDataMgr>.Instance.AddLessonId(1);
                    Singleton<OrderDataMgr>.Instance.AddLessonId(2);
                    Singleton<OrderDataMgr>.Instance.AddLessonId(3);
                    Singleton<OrderDataMgr>.Instance.AddLessonId(7);

                    SingletonMono<LoginModule>.Instance.paySdk.AuthAction(0);
                    SingletonMono<GameTool>.Instance.DelaySeconds(0.3f, () =>
                    {
                        Debug.Log("PayExit()-完整包");
                        PayExit(isSuccess, orderIndex, responseContent);
                    });
                    return;
                }

                // A single package grants its own lesson and reruns auth with the zero-based index
                // (for example, 3 gives `AuthAction(2)`).
                Singleton<OrderDataMgr>.Instance.AddLessonId(orderIndex);
                SingletonMono<LoginModule>.Instance.paySdk.AuthAction(orderIndex - 1);
                // Buying package 2 without Advance and without Primary updates the grade to
                // (2-1)*60 = 60 before the delayed exit. If Primary is owned, control falls
                // through to the plain delayed exit at the end.
                if (orderIndex == 2 && !Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Advance))
                {
                    if (!Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Primary))
                    {
                        //没有初级课程
                        Debug.Log("PayOverCallBack-没有订购基础篇");
                        Singleton<GradeDataMgr>.Instance.UpdateGrade((orderIndex - 1) * 60, () =>
                        {
                            Debug.Log("PayOverCallBack-UpdateGrade");
                            SingletonMono<GameTool>.Instance.DelaySeconds(0.3f, () =>
                            {
                                Debug.Log("PayExit()-单包，包索引：" + orderIndex);
                                PayExit(isSuccess, orderIndex, responseContent);
                            });
                        });
                        return;
                    }

                }
                else if (orderIndex == 3 && !Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Medium))
                {
                    // Buying package 3 without Medium updates the grade to (3-1)*60 = 120 first,
                    // and the exit is scheduled from the grade callback.
                    Debug.Log("PayOverCallBack-没有订购中级篇");
                    //没有中级课程
                    Singleton<GradeDataMgr>.Instance.UpdateGrade((orderIndex - 1) * 60, () =>
                    {
                        Debug.Log("PayOverCallBack-UpdateGrade");
                        SingletonMono<GameTool>.Instance.DelaySeconds(0.3f, () =>
                        {
                            Debug.Log("PayExit()-单包，包索引：" + orderIndex);
                            PayExit(isSuccess, orderIndex, responseContent);
                        });
                    });
                    return;
                }
                // The default single-package path: there is no grade change, only the 0.3-second
                // delay before `PayExit`.
                SingletonMono<GameTool>.Instance.DelaySeconds(0.3f, () =>
                {
                    Debug.Log("PayExit()-单包，包索引：" + orderIndex);
                    PayExit(isSuccess, orderIndex, responseContent);
                });
            }
        }
        #endregion

        #endregion

        #region IPayPanel
        public void RegisterAuthCallback(Action<int, bool> authCallback)
        {
            // Replaces any earlier callback; it is consumed by the end of the `AuthAction` chain
            // or by `NextAuth`.
            this.authCallback = authCallback;
        }

        public int PushPayPanel(bool isDestroyPre, params object[] info)
        {
            // Passes `isDestroyPre` and `info` straight to the UI manager. Always returns 0.
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIType.GetUIType(UIPanelType.Order), isDestroyPre, info);
            return 0;
        }

        public int PayPanelInit()
        {
            return 0;
        }
        #endregion

        #endregion
    }
}
