using System;

namespace ETHotfix
{
    /// <summary>
    /// 运营商：移动、联通、电信（日志里的 carrier 取它的名字）
    /// </summary>
    public enum ChannelOperatorEnum
    {
        cm,
        cu,
        ct,
    }

    /// <summary>
    /// 日志来源类型（WebMgr.AddOrderSuccessLog/AddOrderFailedLog 的 sourceType）
    /// </summary>
    public static class LogType
    {
        public const string column = "column";
    }

    /// <summary>
    /// 电信（telecom_zenbeno）支付参数：转成json交给 Pay.OnPay
    /// </summary>
    [Serializable]
    public class PayParamsAlvoFen
    {
        public string backClass;
        public string backPackage;
        public string userToken;
        public string productID;
        public string productName;
        public string price;
        public string notifyUrl;
    }

    /// <summary>
    /// 天津联通支付参数：订单号和计费点
    /// </summary>
    [Serializable]
    public class PayParamsTianJin
    {
        public string orderId;
        public string orderConfigId;
    }

    /// <summary>
    /// 天津联通鉴权参数
    /// </summary>
    [Serializable]
    public class AuthParams
    {
        public string content_id;
        public string product_id;
        public string product_type;
    }
}
