/// <summary>
/// 平台获取账号信息请求
/// </summary>
public class PlatformGetUsrInfoRequest
{
    public string userId;
}
