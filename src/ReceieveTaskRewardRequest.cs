/// <summary>
/// Request naming a user and the task id whose reward is claimed.
/// </summary>
public class ReceieveTaskRewardRequest
{
    public string userid;
    public string taskid;//任务Id
}
