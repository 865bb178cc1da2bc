/// <summary>
/// Coin requests and replies. Adding names a strategyCode rather than an amount, while using sends
/// an int count and a source; only the use reply carries int data.
/// </summary>
public class UF_CoinAddRequest
{
    public string appCode;
    public string userId;
    public string strategyCode;
    public string description;
    public string extra;
}

public class UF_CoinUseRequest
{
    public string appCode;
    public string userId;
    public int count;
    public string source;
    public string description;
    public string extra;
}

public class UF_CoinAddResponse : UF_BaseResponse
{
}

public class UF_CoinUseResponse : UF_BaseResponse
{
    public int data;
}
