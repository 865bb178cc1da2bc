/// <summary>
/// Request for a user's tasks, with the user id and channel.
/// </summary>
public class GetAllTaskInfoRequest
{
    public string userid;
    public string channel;//渠道
}
