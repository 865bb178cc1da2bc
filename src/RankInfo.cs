/// <summary>
/// One ranking row: user, head image, nickname, sex, brain score, likes and isLikesed.
/// </summary>
public class RankInfo
{
	public string userid;
	public string headImage;
	public string nickname;
	public int sex;
	public int brainScore;
	public int likes;
	public int isLikesed;
}
