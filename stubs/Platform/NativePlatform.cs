// Stand-in for the Android native side that AndroidCallBack talks to besides the billing SDK:
// the WeChat SDK (login, account login, share, pay), Alipay, the Xiaomi account and pay SDK, and
// the package installer. None of them is installed here: WeChat reports "not installed", logins
// come back without a code, pays come back unpaid, and installs do nothing. Answers go to the
// GameObject "AndroidCallBack" one frame later, as UnitySendMessage would deliver them. The native
// side also keeps the account user id and device code the game stores (SetUID/SetDC, kept in
// PlatformStub) and answers GetUID/GetDC with them (an empty user id when none was stored).
using UnityEngine;

public static class NativePlatform
{
    public const string CallbackObject = "AndroidCallBack";

    /// <summary>Message names of the answers (methods of AndroidCallBack).</summary>
    public const string WXLoginResult = "OnWXLoginResult";
    public const string XiaoMiLoginResult = "OnXiaoMiLoginResult";
    public const string ThirdPayResult = "OnThirdPayResult";
    public const string GetUIDResult = "OnGetUIDResult";
    public const string GetDCResult = "OnGetDCResult";

    private static string wxAppId = string.Empty;

    /// <summary>App id the WeChat SDK was registered with last.</summary>
    public static string WXAppId
    {
        get { return wxAppId; }
    }

    public static void SetWXAppId(string appId)
    {
        wxAppId = appId ?? string.Empty;
    }

    public static bool IsWechatInstalled()
    {
        return PlatformStub.WechatInstalled;
    }

    /// <summary>WeChat login: not installed, so the answer carries no auth code (empty string).</summary>
    public static void WXLogin()
    {
        PlatformStub.UnitySendMessage(CallbackObject, WXLoginResult, string.Empty);
    }

    /// <summary>WeChat official-account login (subscribe message): not installed, empty answer.</summary>
    public static void WXAccountLogin(string templateId)
    {
        PlatformStub.UnitySendMessage(CallbackObject, WXLoginResult, string.Empty);
    }

    /// <summary>Share to WeChat: not installed, nothing is shared.</summary>
    public static void ShareToWX(int type, string path)
    {
        Debug.Log("NativePlatform: WeChat not installed, share dropped: " + path);
    }

    /// <summary>Xiaomi account login: no account on this device, so the answer is empty.</summary>
    public static void XiaoMiLogin(bool auto)
    {
        PlatformStub.UnitySendMessage(CallbackObject, XiaoMiLoginResult, string.Empty);
    }

    public static void WXPay(string userId, string paramStr)
    {
        SendPayResult("wechat");
    }

    public static void AliPay(string userId, string paramStr)
    {
        SendPayResult("alipay");
    }

    public static void XiaoMiPay(string userId, string paramStr)
    {
        SendPayResult("xiaomi");
    }

    /// <summary>Stores the account user id on the device.</summary>
    public static void SetUID(string uid)
    {
        PlatformStub.KeptUserId = uid;
    }

    /// <summary>Answers the stored account user id (empty string when none).</summary>
    public static void GetUID()
    {
        PlatformStub.UnitySendMessage(CallbackObject, GetUIDResult, PlatformStub.KeptUserId);
    }

    /// <summary>Stores the device code on the device.</summary>
    public static void SetDC(string deviceCode)
    {
        PlatformStub.KeptDeviceCode = deviceCode;
    }

    /// <summary>Answers the stored device code (the device's own one until another was stored).</summary>
    public static void GetDC()
    {
        PlatformStub.UnitySendMessage(CallbackObject, GetDCResult, PlatformStub.KeptDeviceCode);
    }

    /// <summary>No package installer here.</summary>
    public static void InstallAPK(string path)
    {
        Debug.Log("NativePlatform: no installer, not installed: " + path);
    }

    /// <summary>
    /// Third-party pay answer: {"code":0,"text":"success","payType":..} only when a test set paid,
    /// otherwise {"code":1,"text":"未支付",..}.
    /// </summary>
    private static void SendPayResult(string payType)
    {
        string json = PlatformStub.IsPaid
            ? "{\"code\":0,\"text\":\"success\",\"payType\":\"" + payType + "\"}"
            : "{\"code\":1,\"text\":\"未支付\",\"payType\":\"" + payType + "\"}";
        PlatformStub.UnitySendMessage(CallbackObject, ThirdPayResult, json);
    }
}
