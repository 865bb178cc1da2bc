/// <summary>
/// Request and reply for adding an access log record. Apart from app, user and order context, it
/// carries code and type pairs for access, source and element, plus entry, area, platform, ip and
/// apk version. cachable is its only bool field, and the reply's data is one string.
/// </summary>
public class UF_AddAccessLogRequest
{
    public string appCode;                                                          //应用代码
    public string userId;                                                           //用户ID
    public string role;                                                             //订单身份
    public string orderType;                                                        //订单类型
    public string orderCode;                                                            //订单号
    public string accessCode;                                                       //页面编号
    public string accessType;                                                           //页面类型
    public string sourceCode;
    public string sourceType;
    public string elementCode;
    public string elementType;
    public bool cachable;
    public string logType;
    public string entry;
    public string areaCode;
    public string platform;
    public string ip;
    public string apkVersion;
}

public class UF_AddAccessLogResponse : UF_BaseResponse
{
    public string data;
}
