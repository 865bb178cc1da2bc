/// <summary>
/// 平台创建账号返回：code 为 0 时 data 是新账号
/// </summary>
public class PlatformCreateUserResponse
{
    public int code;
    public string text;
    public PlatformUserInfo data;
}
