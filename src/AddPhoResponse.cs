/// <summary>
/// Reply to AddPhoRequest, holding only an integer code and text.
/// </summary>
public class AddPhoResponse
{
    public int code;
    public string text;
}
