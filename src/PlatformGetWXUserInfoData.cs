using System;

/// <summary>
/// Fetches WeChat profile data; lang defaults to zh_CN.
/// </summary>
[Serializable]
public class PlatformGetWXUserInfoRequest
{
    /// <summary>
    /// 微信接口返回的AccessToken
    /// </summary>
    public string accessToken;

    /// <summary>
    /// 用户唯一标识
    /// </summary>
    public string openId;
    /// <summary>
    /// 国家地区语言版本，zh_CN 简体，zh_TW 繁体，en 英语，默认为zh-CN
    /// </summary>
    public string lang = "zh_CN";
}

[Serializable]
public class PlatformGetWXUserInfoResponse
{
    public int code;
    public string value;
    public PlatformGetWXUserInfoResponseData data;
}

/// <summary>
/// sex is 1 for male and 2 for female, sent as a string; headImgUrl is empty when the user has no
/// avatar.
/// </summary>
[Serializable]
public class PlatformGetWXUserInfoResponseData
{
    //以下是微信规定的字段
    //普通用户城市
    public string city;
    //普通用户昵称
    public string nickName;
    public string openId;
    public string country;
    public string province;
    //用户头像，最后一个数值代表正方形头像大小（有 0、46、64、96、132 数值可选，0 代表 640*640 正方形头像），用户没有头像时该项为空
    public string headImgUrl;
    //普通用户性别，1 为男性，2 为女性
    public string sex;
    //普通用户的标识，对当前开发者帐号唯一
    public string unionId;

    //自定义字段
    public int code;
    /// <summary>
    /// Error fields are set instead of the profile fields on failure.
    /// </summary>
    public int errCode;
    public string errMsg;
    public string text;
}
