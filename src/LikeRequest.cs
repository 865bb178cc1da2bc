/// <summary>
/// Request holding a user id and a popularyId string for liking.
/// </summary>
public class LikeRequest
{
    public string userid;
    public string popularyId;
}
