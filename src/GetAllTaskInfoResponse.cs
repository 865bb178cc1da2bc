/*
 * Reply with code, text and a list of UserTask entries.
 */
using System.Collections.Generic;

public class GetAllTaskInfoResponse
{
    public int code;
    public string text;
    public List<UserTask> taskList;
}
