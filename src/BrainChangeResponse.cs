/// <summary>
/// Reply to BrainChangeRequest, holding only an integer code and text.
/// </summary>
public class BrainChangeResponse
{
    public int code;
    public string text;
}
