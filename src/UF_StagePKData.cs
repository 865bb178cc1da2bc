/// <summary>
/// Sends the user's brain score after a PK stage.
/// </summary>
public class UF_StagePKRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 用戶id
    /// </summary>
    public string userId;
    /// <summary>
    /// 智力分数
    /// </summary>
    public int brainScore;
}

public class UF_StagePKResponse : UF_BaseResponse
{
}
