/// <summary>
/// Reply with code, text and headPics packed into one string.
/// </summary>
public class HeadImgsGetResponse
{
    public int code;
    public string text;
    public string headPics;
}
