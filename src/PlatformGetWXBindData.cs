/*
 * Request sending a userid, and response returning a code and one string value.
 */
using System;

[Serializable]
public class PlatformGetWXBindRequest
{
    /// <summary>
    /// 用户ID
    /// </summary>
    public string userid;
}

[Serializable]
public class PlatformGetWXBindResponse
{
    public int code;
    public string value;
}
