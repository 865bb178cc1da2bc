/// <summary>
/// Reply to an access-log request, holding only a code and message text.
/// </summary>
public class AddAccessLogResponse
{
    public int code;
    public string text;
}
