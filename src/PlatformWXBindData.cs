using System;

/// <summary>
/// Binds a WeChat unionid to a uid; thirdType is WECHAT.
/// </summary>
[Serializable]
public class PlatformWXBindRequest
{
    /// <summary>
    /// APP应用版本
    /// </summary>
    public string apkVersion;
    /// <summary>
    /// 设备code
    /// </summary>
    public string deviceCode;
    /// <summary>
    /// 平台功能 code
    /// </summary>
    public string deviceType;
    /// <summary>
    /// EPG系统版本
    /// </summary>
    public string epgVersion;
    /// <summary>
    /// 产品编码
    /// </summary>
    public string product;
    /// <summary>
    /// 应用名
    /// 如果是应用版要传应用的唯一标识
    /// 如果是聚合版要传apk唯一标识
    /// </summary>
    public string thirdId;

    /// <summary>
    /// 第三方平台类型，传WECHAT
    /// </summary>
    public string thirdType;
    /// <summary>
    /// 与用户账户绑定对应的唯一的ID号
    /// </summary>
    public string uid;
    /// <summary>
    /// 微信的unionid
    /// </summary>
    public string unionid;
    //默认传{}
    public string cacheableLog = "{}";
}


[Serializable]
public class PlatformWXBindResponse
{
    public int code;
    public string bindUid;
    public string text;
}
