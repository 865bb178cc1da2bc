/// <summary>
/// Request pairing a user id with an integer coin change amount.
/// </summary>
public class CoinAddRequest
{
    public string userid;
    public int change;
}
