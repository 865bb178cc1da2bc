/// <summary>
/// Rank query: user id, query type, page number and size, and a top count.
/// </summary>
public class RankGetRequest
{
    public string userid;
    public string type;//分页排名-page；所有排名-all；并集-union
    public int current;
    public int pageSize;
    public int topNum;
}
