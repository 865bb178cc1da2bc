/// <summary>
/// 获取用户拥有的勋章、成就、礼物
/// </summary>
public class AchievementRequest
{
    public string userid;
}
