/// <summary>
/// Reply with code, text and the userCode string for that user.
/// </summary>
public class GetUserCodeResponse
{
    public int code;
    public string text;
    public string userCode;
}
