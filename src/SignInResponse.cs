/// <summary>
/// Reply to SignInRequest, holding only an integer code and text.
/// </summary>
public class SignInResponse
{
    public int code;
    public string text;
}
