/// <summary>
/// Authentication request made of product, user and channel id strings.
/// </summary>
public class AuthenRequest
{
    public string productId;
    public string userId;
    public string channelId;
}
