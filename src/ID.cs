/// <summary>
/// 当前用户的Id：渠道SDK或平台登录得到，所有服务器请求都带上它
/// </summary>
public static class ID
{
    public static string usrId = string.Empty;
}
