using System;

/// <summary>
/// Exchanges a WeChat auth code for a token; grantType is authorization_code, or refresh_token when
/// refreshing.
/// </summary>
[Serializable]
public class PlatformAccessTokenRequest
{
    /// <summary>
    /// 微信授权登录获取到的code
    /// </summary>
    public string code;

    /// <summary>
    /// 如果是authorization_code类型就传 authorization_code
    /// 如果是刷新Token就传refresh_token
    /// </summary>
    public string grantType;
    /// <summary>
    /// 固定传CODE
    /// </summary>
    public string type;
}

[Serializable]
public class PlatformAccessTokenResponse
{
    public int code;
    public string text;
    public PlatformAccessTokenResponseData data;
}

/// <summary>
/// expiresIn is in seconds; refreshToken gets a new accessToken once it runs out.
/// </summary>
[Serializable]
public class PlatformAccessTokenResponseData
{
    //以下是微信的返回的数据
    //获取到的凭证
    public string accessToken;
    //凭证有效时间，单位：秒
    public int expiresIn;
    //用户唯一标识，请注意，在未关注的情况下 openId 对于用户是唯一的。退款、 支付等服务依 赖 openId 的接口，将不生效
    public string openId;
    //刷新拿新的AccessToken用
    public string refreshToken;
    //用户授权的作用域，使用逗号(,)分隔
    public string scope;


    //错误码
    public int code;
    /// <summary>
    /// Error fields are set on failure instead of the token fields.
    /// </summary>
    public int errCode;
    public string errMsg;
    public string text;
}
