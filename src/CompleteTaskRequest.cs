/// <summary>
/// Request naming a user and the task id being completed.
/// </summary>
public class CompleteTaskRequest
{
    public string userid;
    public string taskid;//任务Id
}
