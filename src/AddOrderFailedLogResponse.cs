/// <summary>
/// Reply to a failed-order log request, holding only code and text.
/// </summary>
public class AddOrderFailedLogResponse
{
	public int code;
	public string text;
}
