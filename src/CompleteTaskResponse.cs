/// <summary>
/// Reply to CompleteTaskRequest, holding only an integer code and text.
/// </summary>
public class CompleteTaskResponse
{
    public int code;
    public string text;
}
