/// <summary>
/// 平台登录返回：code 为 0 时 data 是登录的账号
/// </summary>
public class PlatformLoginResponse
{
    public int code;
    public string text;
    public PlatformUserInfo data;
}
