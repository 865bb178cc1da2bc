/// <summary>
/// Request setting a user's headImage along with an integer wxHeadImg value.
/// </summary>
public class HeadUpdateRequest
{
    public string userid;
    public string headImage;
    public int wxHeadImg;
}
