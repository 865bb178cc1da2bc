/// <summary>
/// Failed-order log request: user, app, platform, order type, source, description, carrier, city,
/// role.
/// </summary>
public class AddOrderFailedLogRequest
{
	public string userid;
	public string appVersion;
	public string platform;
	public string orderType;
	public string source;
	public string sourceType;
	public string description;
	public string carrier;
	public string city;
	public string role;
}
