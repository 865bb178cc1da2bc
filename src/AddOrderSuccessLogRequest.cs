/// <summary>
/// Successful-order log request: the failed-order fields without a description string.
/// </summary>
public class AddOrderSuccessLogRequest
{
	public string userid;
	public string appVersion;
	public string platform;
    public string orderType;
	public string source;
	public string sourceType;

    public string carrier;
    public string city;
    public string role;
}
