/// <summary>
/// Request to add propNumber of one prop for a user, with order type and role; reply data is text.
/// </summary>
public class UF_PropAddRequest
{
    public string appCode;
    public string propCode;
    public string propType;
    public int propNumber;//购买道具数量
    public string userId;
    public string orderType;
    public string role;
}

public class UF_PropAddResponse : UF_BaseResponse
{
    public string data;
}
