/// <summary>
/// Reply holding a single result string, with no code or text.
/// </summary>
public class GansuBlackWhiteResponse
{
	public string result;
}
