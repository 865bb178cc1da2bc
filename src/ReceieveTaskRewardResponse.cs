/// <summary>
/// Reply to ReceieveTaskRewardRequest, holding only an integer code and text.
/// </summary>
public class ReceieveTaskRewardResponse
{
    public int code;
    public string text;
}
