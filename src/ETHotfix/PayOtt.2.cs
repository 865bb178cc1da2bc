/*
 * Adds PayOtt's WeChat-login pieces: a replaceable re-authentication callback that switches the
 * current user id and refreshes order state, and a synchronous read of the user id from before
 * login.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// PayOtt 的其余部分：微信登录（WeixingOperation）用到的实例、鉴权回调和旧用户Id
    /// </summary>
    partial class PayOtt
    {
        /// <summary>
        /// 最近创建的 PayOtt（由构造函数设置）
        /// </summary>
        public static PayOtt instance;

        /// <summary>
        /// 微信登录换号完成后的鉴权：WeixingOperation.StartJianquan 得到新的用户Id后调用
        /// </summary>
        public Action<string> jianquanAction = JianquanUser;

        /// <summary>
        /// 以新的用户Id重新鉴权订购：清掉旧账号的订购状态，结果记入 OrderDataMgr
        /// </summary>
        static void JianquanUser(string userId)
        {
            Debug.Log("PayOtt - jianquanAction:" + userId);
            if (string.IsNullOrEmpty(userId))
            {
                return;
            }
            // The id is switched only after the empty check, so a login that yields no id leaves
            // ID.usrId untouched; the old account's order state is cleared before Authen runs.
            ID.usrId = userId;
            Singleton<OrderDataMgr>.Instance.ClearOrder();
            Singleton<OrderDataMgr>.Instance.Authen(isOrder =>
            {
                Debug.Log("PayOtt - jianquanAction - 鉴权完毕:" + userId + "," + isOrder);
            });
        }

        /// <summary>
        /// 微信登录前本机的用户Id（与 GetUserId 相同），账户拷贝时作为来源账号
        /// </summary>
        public string GetOldUserID_WX()
        {
            string oldUserId = string.Empty;
            // The result is whatever the callback wrote before GetUserId returned; if the callback
            // runs later, this method returns string.Empty.
            GetUserId(id =>
            {
                oldUserId = id;
            });
            return oldUserId;
        }
    }
}
