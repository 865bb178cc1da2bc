/// <summary>
/// Request holding only the user id whose stage info is wanted.
/// </summary>
public class GetAllSatageInfoRequest
{
    public string userid;
}
