/*
 * Carries one order's payment fields as strings; JsonUtility serialises only the public fields of
 * [Serializable] types, so both the attribute and public fields are needed.
 */
using System;

namespace ETHotfix
{
    /// <summary>
    /// 电信湖南支付参数，JsonUtility 序列化后传给 Pay.OnPay
    /// </summary>
    [Serializable]
    public class PayParamsAlvoFen
    {
        public string backClass;
        public string backPackage;
        public string userToken;
        //商品Id
        public string productID;
        public string productName;
        //价格，以分为单位
        public string price;
        //订购结果通知地址
        public string notifyUrl;
    }
}
