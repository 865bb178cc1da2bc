namespace PaySdk.Ott
{
    /// <summary>
    /// { "command": 100, "responseCode": 0, "responseContent": "{}" }
    /// { "command": 101, "responseCode": 0, "responseContent": "{...}" }
    /// { "command": 102, "responseCode": 0, "responseContent": "{...}" }
    /// { "command": 103, "responseCode": 0, "responseContent": "{...}" }
    /// { "command": 104, "responseCode": 0, "responseContent": "{...}" }
    /// { "command": 105, "responseCode": 0, "responseContent": "{...}" }
    /// { "command": 130, "responseCode": 0, "responseContent": "{...}" }
    /// </summary>
    public class PayCallBackData
    {
        public int command;
        public string productId;
        public int responseCode;
        public string lastOrderId;
        public string responseContent;
    }
}
/**
	        {"command":102, "responseCode":999, "lastOrderId":"12259742", "responseContent":{"code":1, "message":"您已重复订购了当前的商品，当前的商品订单会被发起退款操作。"} }

			responseContent:
			错误码(code)	含义
			1	成功订购
			2	在60天内重复订购了相同的商品，当前的订单将在24小时内退款
			3	在60天内重复订购了相同的商品，当前的订单将在56小时内退款
			4	平台账户余额不足
			5	计费通道不足
			99	支持的价格挡位错误，当前支持的挡位价格为（6/12/19/38/88/10/100/200）
		
          { "command" : 103, "responseCode" : 0,  "responseContent" : { "code" : 0,  "text" : "没有订购 通行商品 ,未执行退订"} }
          { "command" : 103, "responseCode" : 0,  "responseContent" : { "code" : 0,  "text" : "退订成功", "orderId" : "33019527"} }
          { "command" : 103, "responseCode" : 0,  "responseContent" : { "code" : -1,  "text" : "执行 退订 ,未知失败"} }
          { "command" : 103, "responseCode" : 1004,  "responseContent" : "" }
		  { "command" : 103, "responseCode" : 1004,  "responseContent" : { "code" : -1,  "text" : "未知结果状态或返回空指针"} }
		 ，
		 responseContent:
			错误码(code)	含义
			0	成功退订
			-1	未知失败结果
		 */
