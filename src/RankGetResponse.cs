/// <summary>
/// Reply with code, text, a PaginationBean page and the user's own rank.
/// </summary>
public class RankGetResponse
{
    public int code;
    public string text;
    public PaginationBean pb;
    public UserRankInfo userRank;//用户的排名
}
