/// <summary>
/// 当前用户的排名：排行行的字段，加上全国和大区的名次
/// </summary>
public class UserRankInfo : RankInfo
{
    //全国排名
    public int countryNum;
    //大区排名
    public int regionNum;
}
