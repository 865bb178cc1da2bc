/// <summary>
/// Reply to a successful-order log request, holding only code and text.
/// </summary>
public class AddOrderSuccessLogResponse
{
	public int code;
	public string text;
}
