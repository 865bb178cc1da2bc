/// <summary>
/// 平台获取账号信息返回：code 为 0 时 data 是账号信息
/// </summary>
public class PlatformGetUsrInfoResponse
{
    public int code;
    public string text;
    public PlatformUserInfo data;
}
