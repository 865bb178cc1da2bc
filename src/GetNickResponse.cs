/// <summary>
/// Reply with code, text and the returned nickName string.
/// </summary>
public class GetNickResponse
{
    public int code;
    public string text;
    public string nickName;
}
