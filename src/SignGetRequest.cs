/// <summary>
/// Request holding only the user id whose sign-in status is wanted.
/// </summary>
public class SignGetRequest
{
    public string userid;
}
