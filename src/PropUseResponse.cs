/// <summary>
/// Reply to PropUseRequest, holding only an integer code and text.
/// </summary>
public class PropUseResponse
{
    public int code;
    public string text;
}
