/// <summary>
/// Request holding only the user id whose winning streak is wanted.
/// </summary>
public class GetWinningStreakRequest
{
    public string userid;
}
