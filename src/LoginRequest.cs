using System;

/// <summary>
/// Marked Serializable; version, apkVersion and appVersion are three separate strings.
/// </summary>
[Serializable]
public class LoginRequest
{
    public string version;

    /// <summary>
    /// 本地应用版本
    /// </summary>
    public string apkVersion;
    public string city;
    public string channel;//渠道
    public string appVersion;//内部版本
    public string platform;//平台
    public string userid;//用户账号id
    public string orderStatus;
    public string ip;
}
