/// <summary>
/// Reply to SetWinningStreakRequest, holding only an integer code and text.
/// </summary>
public class SetWinningStreakResponse
{
    public int code;
    public string text;
}
