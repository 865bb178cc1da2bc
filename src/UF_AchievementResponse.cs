/// <summary>
/// Achievement call keyed by app, user and lesson level; the reply's data holds achievement, gift
/// and medal ids, all as strings.
/// </summary>
public class UF_AchievementRequest
{
    public string appCode;
    public string userId;
    public string lessonLevel;
}

public class UF_AchievementResponse : UF_BaseResponse
{
    public UF_AchievementResponseData data;
}

public class UF_AchievementResponseData
{
    public string achieveId;
    public string giftId;
    public string medalId;
    public string id;
    public string lessonLevel;
    public string siteId;
    public string userId;
}
