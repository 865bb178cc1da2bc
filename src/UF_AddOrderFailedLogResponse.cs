/*
 * Request and reply for logging a failed order. It reuses the access log's order, source and
 * element fields, adds orderId and a content code and type pair, and carries the failure text in
 * failReason. The reply's data is a string.
 */
using UnityEngine;

public class UF_AddOrderFailedLogRequest
{
    public string appCode;
    public string userId;
    public string role;                                                             //订单身份
    public string orderType;                                                        //订单类型
    public string orderCode;                                                            //订单号
    public string orderId;
    public string sourceCode;
    public string sourceType;
    public string elementCode;
    public string elementType;
    public string contentCode;
    public string contentType;
    public string failReason;
    public string entry;
    public string areaCode;
    public string platform;
    public string ip;
    public string apkVersion;
}

public class UF_AddOrderFailedLogResponse : UF_BaseResponse
{
    public string data;
}
