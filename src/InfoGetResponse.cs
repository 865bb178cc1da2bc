/// <summary>
/// Profile reply: code and text plus head image, nickname, birthday, sex, brain score, level,
/// WeChat binding values, owned heads, learning and PK counts, and current skin.
/// </summary>
public class InfoGetResponse
{
    public int code;
    public string text;
    public string headImage;
    public string nickname;
    public string birthday;
    public int sex;
    public int brainScore;
    public string level;
    public string wxId;//微信Id  绑定了微信才有
    public int bindWx;//是否绑定了微信
    public int wxHeadImg;//是否关联了微信头像
    public string ownHeads;//拥有的头像Id
    public int learnDay;
    public string lessonLevel;
    public int pkWinCount;
    public int pkCount;
    public string skin;//当前换肤Id
}
