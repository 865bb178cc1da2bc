/// <summary>
/// Nickname request carrying only an integer sex value as input.
/// </summary>
public class GetNickRequest
{
    public int sex;
}
