/*
 * Serializable request and response shapes for an APK upgrade check. The request carries the app's
 * version name, numeric version code, device MAC, appCode and update type. The response wraps a
 * status code, text and the update details as plain strings.
 */
using System;

[Serializable]
public class PlatformAPKUpgradeRequest
{

    /// <summary>
    /// APP应用版本
    /// </summary>
    public string apkVersion;
    /// <summary>
    /// mac地址
    /// </summary>
    public string mac;
    /// <summary>
    /// apk的唯一标识
    /// </summary>
    public string appCode;
    /// <summary>
    /// APP应用版本号
    /// </summary>
    public int apkVersionCode;
    /// <summary>
    /// 链接类型
    /// </summary>
    public string updateType;

}

[Serializable]
public class PlatformAPKUpgradeResponse
{
    public int code;
    public PlatformAPKUpgradeResponseData data;
    public string text;
}

[Serializable]
public class PlatformAPKUpgradeResponseData
{
    public string apkUrl;
    public string apkVersion;
    public string description;
    public string jumpUrl;
    public string updateMode;
    public string updateStrategy;
    public string updateType;
}
