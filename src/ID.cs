/// <summary>
/// 当前登录用户的编号，登录或渠道取到用户ID后写入，所有请求都带上它
/// </summary>
public static class ID
{
    public static string usrId = string.Empty;
}
