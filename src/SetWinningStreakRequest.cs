/// <summary>
/// Request storing an integer winningStreak value for the given user id.
/// </summary>
public class SetWinningStreakRequest
{
    public string userid;
    public int winningStreak;
}
