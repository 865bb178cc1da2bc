/*
 * Contract for a payment SDK wrapper. It covers initialization, user id lookup, subscription
 * (auth) and purchase (pay) requests, their result handlers, order cancellation and app exit.
 * Delegates passed to Init, GetUserId and RegisterAuthCallback receive, in turn, completion, the
 * id, and an (int, bool) auth result.
 */
using System;

namespace ETHotfix
{
    public interface IPaySdk
    {
        
        void Init(System.Action callBack);
        void GetUserId(Action<string> getIdCallBack);

        void RegisterAuthCallback(System.Action<int,bool> authCallback);

        //订购（auth）service—auth
        void AuthAction(int index);
        //购买（pay）service—pay|extensionInfo={"sysTime":2014-01-01T22:00:00.00Z}
        void PayAction(string productName);

        void AuthCallBackEnd(int index, bool isSuccess);

        void PayCallBackEnd(int orderIndex, bool isSuccess, string info);
        /// <summary>
        /// Takes a raw JSON result plus two delegates. They are shaped like AuthCallBackEnd (index,
        /// success) and PayCallBackEnd (order index, success, info).
        /// </summary>
        void PayCallBack(string json,Action<int, bool> AuthEvent, Action<int, bool, string> PayEvent);

        void PayExit(bool isSuccess, int orderIndex, string responseContent);

        void BeforeEnterOrderPnl();

        string GetOrderType();

        void CancelOrder(params object[] objs);

        void AppQuit();
    }
}
