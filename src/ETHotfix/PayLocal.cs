/*
 * Local-debug shortcuts for the payment flow: each method returns true when GlobalConfig.localEnv
 * is set, meaning it handled the step itself, and false to tell the caller to take the real
 * payment path.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    //本地调试
    public class PayLocal : Singleton<PayLocal>
    {
        public PayLocal() { }

        public bool Init(Action<string> setOrderType,Action callBack)
        {
            // Local Init books a month order only when callBack is non-null; with a null callBack
            // it still returns true but books nothing.
            if (SingletonMono<GlobalConfig>.Instance.localEnv)
            {
                if (callBack != null)
                {
                    if (setOrderType != null)
                    {
                        setOrderType("month");
                    }
                    Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
                    callBack();
                }
                return true;
            }
            return false;
        }

        public bool GetUserId(Action<string> callBack)
        {
            if (SingletonMono<GlobalConfig>.Instance.localEnv)
            {
                string id = SingletonMono<GlobalConfig>.Instance.userId;
                // An empty configured id still returns true, so the caller skips the real lookup
                // and the callback is never called.
                if (string.IsNullOrEmpty(id))
                {
                    Debug.LogError("userid为空，请GlobalConfig.Instance.userId输入账号");
                    return true;
                }
                ID.usrId = id;
                if (callBack != null)
                {
                    callBack(id);
                }
                return true;
            }
            return false;
        }

        public bool PayAction ()
        {
            if(SingletonMono<GlobalConfig>.Instance.localEnv)
            {
                return true;
            }
            return false;
        }
    }
}
