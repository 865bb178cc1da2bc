/// <summary>
/// Request for a homepage column by code; showExtra asks for the extra fields as well.
/// </summary>
public class HomePageYYConfigResParameter{
	/// <summary>
	/// 应用编码
	/// </summary>
	public string appCode;
	public string code;
	public bool showExtra;
}
