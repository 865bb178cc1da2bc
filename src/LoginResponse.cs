/// <summary>
/// Login reply: code and text, the user's id, channel and app version, WeChat binding values, head
/// image, nickname, birthday and sex, brain score, grade, learning, task and PK counters, coins,
/// likes, city code, and current and owned skins.
/// </summary>
public class LoginResponse
{
    public int code;
    public string text;
    public string appVersion;
    public string channel;//渠道
    public int id;//id
    public string wxId;//微信Id  绑定了微信才有
    public int bindWx;//是否绑定了微信
    public int grade;
    public string headImage;//客户端展示的头像  可以更改成微信头像
    public string nickname;
    public string birthday;
    public int sex;
    public int brainScore;
    public int wxHeadImg;//是否关联了微信头像
    public string ownHeads;//拥有的头像Id
    public int learnDay;//学习天数
    public int isFinishFirstLogin;
    public int isFinishDayTask;
    public int pkWinCount;
    public int pkCount;
    public int coins;
    public int like;
    public string cityCode;
    public string skin;//当前换肤Id
    public string ownSkins;//拥有的换肤
}
