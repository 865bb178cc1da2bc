/// <summary>
/// Request body for granting a quantity of one prop type to a user; the response carries only the
/// shared code and text.
/// </summary>
public class ProvidePropByTypeRequest
{
    /// <summary>
    /// 用戶ID
    /// </summary>
    public string userId;

    /// <summary>
    /// 道具類型
    /// Integral、Prop、ActivityProp
    /// 积分、道具、活动道具
    /// </summary>
    public string propType;

    /// <summary>
    /// 發放數量
    /// 整数
    /// </summary>
    public int propNumber;

    /// <summary>
    /// 訂單類型
    /// </summary>
    public string orderType;

    /// <summary>
    /// 角色
    /// </summary>
    public string role;

    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
}

public class ProvidePropByTypeResponse : UF_BaseResponse
{

}
