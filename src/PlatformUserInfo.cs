/// <summary>
/// 平台账号信息（平台接口 /user/create、/user/login、/user/get-user-info 返回的 data）
/// </summary>
public class PlatformUserInfo
{
    //平台用户Id，即游戏里的 ID.usrId
    public string userId;
    public string nickname;
    public string headImage;
    //登录方式：guest（设备游客）、wechat、apple、xiaomi
    public string loginType;
    //第三方账号Id（微信code换取的Id、苹果Id、小米uid）
    public string thirdId;
    //创建账号的设备码
    public string deviceCode;
    public string createTime;
}
