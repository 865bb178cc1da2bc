/*
 * Passes the game's Android requests for WeChat, Alipay and Xiaomi login and pay, APK install,
 * sharing, and the stored user id and device code straight to NativePlatform, and takes the native
 * answers through the On*Result methods. Login and pay results go to one public callback field per
 * kind, which the caller assigns before starting the request. GetUID and GetDC instead queue one
 * callback per request, and the matching result method dequeues them in order, so the native layer
 * has to answer in the order it was asked.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// AndroidCallBack 的其余部分：微信、支付宝、小米账号与支付、安装包，原生层保存的用户id（UID）与设备码（DC）。
/// 调用交给安卓原生层（NativePlatform），原生层的结果以消息回到下面的 On*Result 方法
/// </summary>
public partial class AndroidCallBack
{
    //微信登录结果：微信返回的授权code，失败或取消时为空字符串
    public Action<string> WXLoginCallback;
    //小米登录结果：失败时为 null
    public Action<XiaoMiResponse> XiaoMiLoginCallback;
    //第三方支付结果json
    public Action<string> ThirdPayCallback;
    //等待原生层回答的 GetUID / GetDC 回调，按请求顺序回答
    private readonly Queue<Action<string>> getUIDCallbacks = new Queue<Action<string>>();
    private readonly Queue<Action<string>> getDCCallbacks = new Queue<Action<string>>();

    public void SetWXAppId(string appId)
    {
        NativePlatform.SetWXAppId(appId);
    }

    public bool IsWechatInstalled()
    {
        return NativePlatform.IsWechatInstalled();
    }

    public void InstallAPK(string path)
    {
        NativePlatform.InstallAPK(path);
    }

    public void WXLogin()
    {
        NativePlatform.WXLogin();
    }

    public void WXAccountLogin(string templateId)
    {
        NativePlatform.WXAccountLogin(templateId);
    }

    public void ShareToWX(int type, string path)
    {
        NativePlatform.ShareToWX(type, path);
    }

    /// <param name="auto">true 时静默登录上次的小米账号</param>
    public void XiaoMiLogin(bool auto)
    {
        NativePlatform.XiaoMiLogin(auto);
    }

    public void WXPay(string userId, string paramStr)
    {
        NativePlatform.WXPay(userId, paramStr);
    }

    public void AliPay(string userId, string paramStr)
    {
        NativePlatform.AliPay(userId, paramStr);
    }

    public void XiaoMiPay(string userId, string paramStr)
    {
        NativePlatform.XiaoMiPay(userId, paramStr);
    }

    /// <summary>
    /// 把用户id保存到原生层
    /// </summary>
    public void SetUID(string uid)
    {
        NativePlatform.SetUID(uid);
    }

    /// <summary>
    /// 向原生层取保存的用户id，结果（没有时为空字符串）交给 callback
    /// </summary>
    public void GetUID(Action<string> callback)
    {
        // The callback is queued before the native call so that a result arriving during
        // NativePlatform.GetUID still finds it waiting.
        getUIDCallbacks.Enqueue(callback);
        NativePlatform.GetUID();
    }

    /// <summary>
    /// 把设备码保存到原生层
    /// </summary>
    public void SetDC(string deviceCode)
    {
        NativePlatform.SetDC(deviceCode);
    }

    /// <summary>
    /// 向原生层取保存的设备码，结果交给 callback
    /// </summary>
    public void GetDC(Action<string> callback)
    {
        getDCCallbacks.Enqueue(callback);
        NativePlatform.GetDC();
    }

    #region 原生层回调
    /// <summary>
    /// GetUID 的结果：保存的用户id，空字符串表示没有
    /// </summary>
    public void OnGetUIDResult(string uid)
    {
        Debug.Log("AndroidCallBack-OnGetUIDResult:" + uid);
        // A result with no waiting request is only logged. A null callback still uses up its queue
        // slot, so later results stay paired with their own requests.
        if (getUIDCallbacks.Count > 0)
        {
            Action<string> callback = getUIDCallbacks.Dequeue();
            if (callback != null)
            {
                // A null from the native layer becomes an empty string, so callers only need to
                // test for empty.
                callback(uid ?? string.Empty);
            }
        }
    }

    /// <summary>
    /// GetDC 的结果：保存的设备码
    /// </summary>
    public void OnGetDCResult(string deviceCode)
    {
        Debug.Log("AndroidCallBack-OnGetDCResult:" + deviceCode);
        if (getDCCallbacks.Count > 0)
        {
            Action<string> callback = getDCCallbacks.Dequeue();
            if (callback != null)
            {
                callback(deviceCode ?? string.Empty);
            }
        }
    }

    /// <summary>
    /// 微信登录结果：授权code，空字符串表示失败
    /// </summary>
    public void OnWXLoginResult(string code)
    {
        Debug.Log("AndroidCallBack-OnWXLoginResult:" + code);
        if (WXLoginCallback != null)
        {
            // The field is never cleared, so whichever callback was assigned last also receives
            // every later WeChat login result.
            WXLoginCallback(code ?? string.Empty);
        }
    }

    /// <summary>
    /// 小米登录结果：XiaoMiResponse 的json，空字符串表示失败（回调得到 null）
    /// </summary>
    public void OnXiaoMiLoginResult(string json)
    {
        Debug.Log("AndroidCallBack-OnXiaoMiLoginResult:" + json);
        XiaoMiResponse response = null;
        // Both empty JSON and JSON that fails to parse leave response null, so the callback always
        // runs and gets null on failure.
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                response = JsonMapper.ToObject<XiaoMiResponse>(json);
            }
            catch (Exception e)
            {
                Debug.LogError("小米登录结果解析失败:" + e.Message);
            }
        }
        if (XiaoMiLoginCallback != null)
        {
            XiaoMiLoginCallback(response);
        }
    }

    /// <summary>
    /// 第三方支付结果：{"code":0,...} 为支付成功
    /// </summary>
    public void OnThirdPayResult(string json)
    {
        Debug.Log("AndroidCallBack-OnThirdPayResult:" + json);
        if (ThirdPayCallback != null)
        {
            // The JSON is passed on unparsed, and it may be null; the receiver decides whether the
            // code means success.
            ThirdPayCallback(json);
        }
    }
    #endregion
}
