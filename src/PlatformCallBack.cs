/*
 * Gives the game one set of login, payment, sharing and install calls, forwarding most of them to
 * the AndroidCallBack singleton and leaving the Apple and order calls empty. The callback
 * properties can only be set, and they store the handler on AndroidCallBack, which invokes it
 * later. The WeChat app id is shared state on AndroidCallBack: account login switches it to the
 * account id, so calls that need the normal id set it again first.
 */
using System;
using UnityEngine;
using LitJson;

public class PlatformCallBack : SingletonMono<PlatformCallBack>
{
    public bool CanAppleLogin()
    {
        return false;
    }
    public bool CanXiaoMiLogin()
    {
        // Xiaomi login is offered only when the configured channel is xiaomi_mobile.
        return GlobalConfig.Instance.channel == ChannelEnum.xiaomi_mobile;
    }
    public bool IsWechatInstalled()
    {
        AndroidCallBack.Instance.SetWXAppId(GlobalConfig.Instance.wx.AppId);
        return AndroidCallBack.Instance.IsWechatInstalled();
    }
    public void RegisteOrderHandler(string userId)
    {

    }
    public void RegisteOrderInfo(string deviceCode, string appCode, string sourceCode, string apkVersion, string failUrl)
    {

    }
    public void SetWXAppId(string appId)
    {
        AndroidCallBack.Instance.SetWXAppId(appId);
    }
    public void InstallAPK(string path)
    {
        AndroidCallBack.Instance.InstallAPK(path);
    }
    public Action<XiaoMiResponse> XiaoMiLoginCallback
    {
        set { AndroidCallBack.Instance.XiaoMiLoginCallback = value; }
    }
    public void XiaoMiLogin(bool auto)
    {
        AndroidCallBack.Instance.XiaoMiLogin(auto);
    }
    public Action<string> WXLoginCallback
    {
        set { AndroidCallBack.Instance.WXLoginCallback = value; }
    }
    public void WXLogin()
    {
        AndroidCallBack.Instance.WXLogin();
    }
    /// <summary>
    /// The handler passed here is dropped, in line with AppleLogin doing nothing and CanAppleLogin
    /// returning false.
    /// </summary>
    public Action<string> AppleLoginCallback
    {
        set { }
    }
    public void AppleLogin()
    {
    }
    /// <summary>
    /// Switches to the account app id before the call. Later WeChat calls must restore the normal
    /// id, as IsWechatInstalled and ShareToWX do.
    /// </summary>
    public void WXAccountLogin(string templateId)
    {
        Debug.Log("WXAccountLogin  " + templateId);
        AndroidCallBack.Instance.SetWXAppId(GlobalConfig.Instance.wx.AccountAppId);
        AndroidCallBack.Instance.WXAccountLogin(templateId);
    }

    public void WXPay(string userId, string paramStr)
    {
        AndroidCallBack.Instance.WXPay(userId, paramStr);
    }
    public void AliPay(string userId, string paramStr)
    {
        AndroidCallBack.Instance.AliPay(userId, paramStr);
    }
    public void XiaoMiPay(string userId, string paramStr)
    {
        AndroidCallBack.Instance.XiaoMiPay(userId, paramStr);
    }
    public void ApplePay(string productId, string orderId)
    {

    }
    public Action<string> ThirdPayCallback
    {
        set { AndroidCallBack.Instance.ThirdPayCallback = value; }
    }
    public void ShareToWX(int type, string path)
    {
        SetWXAppId(GlobalConfig.Instance.wx.AppId);
        AndroidCallBack.Instance.ShareToWX(type, path);
    }
}
