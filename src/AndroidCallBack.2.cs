using System;
using LitJson;
using UnityEngine;

/// <summary>
/// AndroidCallBack 的其余部分：微信、支付宝、小米账号与支付、安装包。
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

    #region 原生层回调
    /// <summary>
    /// 微信登录结果：授权code，空字符串表示失败
    /// </summary>
    public void OnWXLoginResult(string code)
    {
        Debug.Log("AndroidCallBack-OnWXLoginResult:" + code);
        if (WXLoginCallback != null)
        {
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
            ThirdPayCallback(json);
        }
    }
    #endregion
}
