using System;

/// <summary>
/// 计费点支付参数（AndroidCallBack.OnPay 转成json交给支付SDK）
/// </summary>
[Serializable]
public class PayParams
{
    //签名：md5(userid + secretKey + ds + secretKey)
    public string sign;
    //计费点代码
    public string ds;
    //商品Id
    public string productId;
}
