/// <summary>
/// Reply to PropAddRequest, holding only an integer code and text.
/// </summary>
public class PropAddResponse
{
    public int code;
    public string text;
}
