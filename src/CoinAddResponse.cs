/// <summary>
/// Reply to CoinAddRequest, holding only an integer code and text.
/// </summary>
public class CoinAddResponse
{
    public int code;
    public string text;
}
