/// <summary>
/// Asks for sign-in status; an empty or absent code returns the current month, otherwise the month
/// that code names.
/// </summary>
public class UF_SignGetRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 用户ID
    /// </summary>
    public string userId;
    /// <summary>
    /// 日志签到配置编码
    /// 如果为空或没有传该字段，返回当前月的签到情况
    /// 否则返回查询的月份签到情况
    /// </summary>
    public string code;
}

public class UF_SignGetResponse : UF_BaseResponse
{
    public UF_SignGetResponseData data;
}

/// <summary>
/// signRecord is a JSON object string keyed by yyyyMMdd date and must be parsed again; isSign is 0
/// for not signed, 1 for signed.
/// </summary>
public class UF_SignGetResponseData
{
    /// <summary>
    /// 签到情况
    /// {"20181201":"signed" , "20181202":"unSigned"}
    /// </summary>
    public string signRecord;
    /// <summary>
    /// 签到次数
    /// </summary>
    public int signCount;
    /// <summary>
    /// 0未签到
    /// 1签到过
    /// </summary>
    public int isSign;
}

/// <summary>
/// Signs the user in and can grant a prop in the same call; code may be left empty for the current
/// month.
/// </summary>
public class UF_SignInRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 用户ID
    /// </summary>
    public string userId;
    /// <summary>
    /// 日志签到配置编码
    /// 默认为当月时，可以为空
    /// </summary>
    public string code;
    /// <summary>
    /// 积分策略ID
    /// </summary>
    public string integralStrategyCode;

    /// <summary>
    /// 道具类型
    /// </summary>
    public string propType;

    /// <summary>
	/// 道具id
	/// </summary>
	public string propCode;

    /// <summary>
    /// 发放数量
    /// 整数
    /// </summary>
    public int propNumber;

    /// <summary>
    /// 订单类型
    /// </summary>
    public string orderType;

    /// <summary>
    /// 角色
    /// </summary>
    public string role;

    /// <summary>
    /// 额外字段
    /// </summary>
    public string extra;
}

public class UF_SignInResponse : UF_BaseResponse
{
    public UF_SignInResponseData data;
}

/// <summary>
/// Same shape as the sign-in status reply, so both replies can share parsing code.
/// </summary>
public class UF_SignInResponseData
{
    /// <summary>
    /// 签到情况
    /// {"20181201":"signed" , "20181202":"unSigned"}
    /// </summary>
    public string signRecord;
    /// <summary>
    /// 签到次数
    /// </summary>
    public int signCount;
    /// <summary>
    /// 0未签到
    /// 1签到过
    /// </summary>
    public int isSign;
}
