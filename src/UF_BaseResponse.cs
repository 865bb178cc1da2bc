/// <summary>
/// Base of most replies; code 0 means success and text holds the detail.
/// </summary>
public class UF_BaseResponse
{
    /// <summary>
    /// 0代表成功
    /// </summary>
    public int code;
    /// <summary>
    /// 成功或失败的详细信息
    /// </summary>
    public string text;
}
