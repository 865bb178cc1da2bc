using System;

/// <summary>
/// Logs the uid out of a device; the reply gives the guest uid to fall back to.
/// </summary>
[Serializable]
public class PlatformLogoutRequest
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
    /// 与用户账户绑定对应的唯一的ID号
    /// </summary>
    public string uid;

}

[Serializable]
public class PlatformLogoutResponse
{
    public int code;
    public string guestUid;
    public string text;
}
