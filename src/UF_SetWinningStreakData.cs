/// <summary>
/// Reports the user's current winning-streak count; the reply's data is an integer.
/// </summary>
public class UF_SetWinningStreakRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 用户ID
    /// </summary>
    public string userId;
    /// <summary>
    /// 胜场连胜的数量
    /// </summary>
    public int winningStreak;
}

public class UF_SetWinningStreakResponse : UF_BaseResponse
{
    public int data;
}
