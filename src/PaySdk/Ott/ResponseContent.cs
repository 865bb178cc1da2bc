using System.Collections.Generic;

namespace PaySdk.Ott
{
    /// <summary>
    /// { "command" : 103, "responseCode" : 0,  "responseContent" : { "code" : 0,  "text" : "没有订购 通行商品 ,未执行退订"} }
    /// { "command" : 103, "responseCode" : 0,  "responseContent" : { "code" : 0,  "text" : "退订成功", "orderId" : "33019527"} }
    /// { "command" : 103, "responseCode" : 0,  "responseContent" : { "code" : -1,  "text" : "执行 退订 ,未知失败"} }
    /// { "command" : 103, "responseCode" : 1004,  "responseContent" : "" }
    ///  responseContent:
    ///	错误码(code)	含义
    ///	0	成功退订
    ///	-1	未知失败结果
    /// </summary>
    public class ResponseContent
    {
        public int code;
        public string text;
        public bool cancelRenew;
        public string orderId;
        public List<string> partnerItemIdList;
    }
}
