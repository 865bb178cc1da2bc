/// <summary>
/// Reply to SkinUpdateRequest, holding only an integer code and text.
/// </summary>
public class SkinUpdateResponse
{
    public int code;
    public string text;
}
