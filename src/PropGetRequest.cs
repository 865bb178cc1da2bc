/// <summary>
/// Request holding only the user id whose props are wanted.
/// </summary>
public class PropGetRequest
{
    public string userid;
}
