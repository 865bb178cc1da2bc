/// <summary>
/// Request sending a user's ownHeads as one string, with a string reply.
/// </summary>
public class UF_AddPhoRequest
{
    public string appCode;
    public string userId;
    public string ownHeads;
}

public class UF_AddPhoResponse : UF_BaseResponse
{
    public string data;
}

public class ExchangeRequest
{
    public string appCode;
    public string userId;
    public string propCode;
    public string propType;
    /// <summary>
    /// isFree is a string, not a bool.
    /// </summary>
    public string isFree;
}
public class ExchangeResponse : UF_BaseResponse
{
    public string data;
}
