/// <summary>
/// Request pairing a user id with an integer type value.
/// </summary>
public class GansuBlackWhiteRequest
{
	public string userId;
	public int type;
}
