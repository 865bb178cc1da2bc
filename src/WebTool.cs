using UnityEngine;

/// <summary>
/// 网络请求用到的本机信息
/// </summary>
public static class WebTool
{
    /// <summary>
    /// 本机IP
    /// </summary>
    public static string Ip
    {
        get { return Network.player.ipAddress; }
    }
}
