using System;

namespace ETHotfix
{
    /// <summary>
    /// 天津联通支付参数，JsonUtility 序列化后传给支付接口
    /// </summary>
    [Serializable]
    public class PayParamsTianJin
    {
        //订单号
        public string orderId;
        //计费点Id
        public string orderConfigId;
    }

    /// <summary>
    /// 天津联通鉴权参数，JsonUtility 序列化后传给 AndroidCallBack.AuthPermission
    /// </summary>
    [Serializable]
    public class AuthParams
    {
        public string content_id;
        public string product_id;
        public string product_type;
    }
}
