/// <summary>
/// Reply to AddSkinRequest, holding only an integer code and text.
/// </summary>
public class AddSkinResponse
{
    public int code;
    public string text;
}
