/*
 * Payment channel codes as static strings that can be reassigned, and a serializable holder for
 * three app and template id strings.
 */
using System;

public class PayDefine
{
    public static string ALIPAY = "alipay.app.v2";
    public static string WXPAY = "weixin.app";
    public static string XIAOMIPAY = "xiaomi.app";
}

[Serializable]
public class WXConfig
{
    public string AppId = "YOUR_WECHAT_APP_ID";
    public string AccountAppId = "YOUR_WECHAT_ACCOUNT_APP_ID";
    public string TemplateId = "YOUR_WECHAT_TEMPLATE_ID";
}
