/// <summary>
/// Reply with code, text and the integer winningStreak for that user.
/// </summary>
public class GetWinningStreakResponse
{
    public int code;
    public string text;
    public int winningStreak;
}
