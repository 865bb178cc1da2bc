/*
 * Serializable request and response for binding a device. The request sends deviceCode and
 * product. The response returns a code, a guest value and a userMap of bind records keyed by
 * string, each with its own string-to-string thridIds map.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlatformDeviceBindRequest
{
    /// <summary>
    /// 设备code
    /// </summary>
    public string deviceCode;

    /// <summary>
    /// apk唯一标识
    /// </summary>
    public string product;
}

[Serializable]
public class PlatformDeviceBindResponse
{
    public int code;
    public string guest;
    public Dictionary<string, PlatformDeviceBindResponseData> userMap;
}

[Serializable]
public class PlatformDeviceBindResponseData
{
    public string uid;
    public string product;
    public string deviceCode;
    public Dictionary<string, string> thridIds;
}
