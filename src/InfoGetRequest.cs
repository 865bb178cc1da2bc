/// <summary>
/// Request holding only the user id whose profile info is wanted.
/// </summary>
public class InfoGetRequest
{
    public string userid;
}
