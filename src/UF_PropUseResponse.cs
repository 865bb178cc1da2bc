/// <summary>
/// Request to use one prop by code, with order type and role; the reply adds no fields.
/// </summary>
public class UF_PropUseRequest
{
    public string appCode;
    //道具编号
    public string propCode;
    //用户Id
    public string userId;
    public string orderType;
    public string role;
}

public class UF_PropUseResponse : UF_BaseResponse
{
}
