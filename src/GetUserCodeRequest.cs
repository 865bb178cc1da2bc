/// <summary>
/// Request holding only the user id whose user code is wanted.
/// </summary>
public class GetUserCodeRequest
{
    public string userid;
}
