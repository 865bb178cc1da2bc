/*
 * Bridges to native iOS code. Public methods forward to functions linked into the app, and results
 * come back as strings through private handlers that pass them to the public Action fields. A
 * login failure is reported through the WeChat login callback with an empty string, not through a
 * separate field. The WeChat and Alipay payment methods only log, while Apple payment logs and
 * then calls the native pay function.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;


public class iOSCallBack : SingletonMono<iOSCallBack>
{
    public Action<string> WXLoginCallback;
    public Action<string> AppleLoginCallback;
    public Action<string> ThirdPayCallback;

    /// <summary>
    /// The __Internal library name binds each extern to a symbol statically linked into the same
    /// executable, so these calls resolve only where those native functions are linked in.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _WXLogin();
    [DllImport("__Internal")]
    private static extern void _appleLogin();
    [DllImport("__Internal")]
    private static extern void _SetWXAppId(string appId);
    [DllImport("__Internal")]
    private static extern void _InstallAPP();
    [DllImport("__Internal")]
    private static extern void _Pay(string productId, string orderId);

    [DllImport("__Internal")]
    private static extern void _RegisteOrderHandler(string userId);
    [DllImport("__Internal")]
    private static extern void _RegisteOrderInfo(string deviceCode, string appCode, string sourceCode, string apkVersion, string failUrl);
    [DllImport("__Internal")]
    private static extern bool _isWechatInstalled();
    [DllImport("__Internal")]
    private static extern bool _canAppleLogin();
    [DllImport("__Internal")]
    private static extern void _shareToWX(int type, string path);

    public bool IsWechatInstalled()
    {
        return _isWechatInstalled();
    }
    public bool CanAppleLogin()
    {
        return _canAppleLogin();
    }
    public void RegisteOrderHandler(string userId)
    {
        _RegisteOrderHandler(userId);
    }
    public void RegisteOrderInfo(string deviceCode, string appCode, string sourceCode, string apkVersion, string failUrl)
    {
        _RegisteOrderInfo(deviceCode, appCode, sourceCode, apkVersion, failUrl);
    }

    public void SetWXAppId(string appId)
    {
        _SetWXAppId(appId);
    }

    /// <summary>
    /// The path parameter is not passed on, because the native install function takes no arguments.
    /// </summary>
    public void InstallAPK(string path)
    {
        _InstallAPP();
    }

    public void WXLogin()
    {
        _WXLogin();
    }

    public void AppleLogin()
    {
        _appleLogin();
    }

    private void AppleLoginCallBack(string code)
    {
        Debug.Log("AppleLoginCallBack  " + code);
        // Each handler checks its delegate for null, so a result that arrives before a callback is
        // assigned is logged and then dropped.
        if (null != AppleLoginCallback)
        {
            AppleLoginCallback(code);
        }
    }
    private void WXLoginCallBack(string code)
    {
        Debug.Log("WXLoginCallBack  " + code);
        if (null != WXLoginCallback)
        {
            WXLoginCallback(code);
        }
    }
    private void LoginFail(string msg)
    {
        Debug.Log("LoginFail  " + msg);
        if (null != WXLoginCallback)
        {
            WXLoginCallback(string.Empty);
        }
    }

    public void WXPay(string userId, string paramStr)
    {
        Debug.Log("WXPay  " + userId + "  " + paramStr);
    }
    public void AliPay(string userId, string paramStr)
    {
        Debug.Log("AliPay  " + userId + "  " + paramStr);
    }
    public void ApplePay(string productId, string orderId)
    {
        Debug.Log("ApplePay  " + productId + "  " + orderId);
        _Pay(productId, orderId);
    }
    /// <summary>
    /// Unlike the login handlers, this one is public. It forwards the payment result JSON unchanged
    /// to ThirdPayCallback.
    /// </summary>
    public void PayCallBack(string jsoninfo)
    {
        Debug.Log("AndroidCallBack-PayCallBack:" + jsoninfo);
        if (null != ThirdPayCallback)
        {
            ThirdPayCallback(jsoninfo);
        }
    }
    public void ShareToWX(int type, string path)
    {
        _shareToWX(type, path);
    }
}
