/// <summary>
/// Reply to AuthenRequest, holding only an integer code and text.
/// </summary>
public class AuthenResponse
{
    public int code;
    public string text;
}
