/// <summary>
/// 平台登录请求：有 userId 时按账号登录；否则按 loginType 与 thirdId 找第三方账号，
/// 游客按 deviceCode 找设备绑定的账号；找不到时平台新建账号
/// </summary>
public class PlatformLoginRequest
{
    public string userId;
    public string deviceCode;
    public string channel;//渠道
    public string platform;//平台
    public string loginType;//guest、wechat、apple、xiaomi
    public string thirdId;//第三方账号Id
    public string nickname;
    public string headImage;
}
