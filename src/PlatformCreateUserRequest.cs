/// <summary>
/// 平台创建账号请求：为设备或第三方账号新建一个平台用户
/// </summary>
public class PlatformCreateUserRequest
{
    public string deviceCode;
    public string channel;//渠道
    public string platform;//平台
    public string loginType;//guest、wechat、apple、xiaomi
    public string thirdId;//第三方账号Id
    public string nickname;
    public string headImage;
}
