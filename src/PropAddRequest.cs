/// <summary>
/// Request adding num of the prop propCode to a user.
/// </summary>
public class PropAddRequest
{
    public string userid;
    public string propCode;
    public int num;
}
