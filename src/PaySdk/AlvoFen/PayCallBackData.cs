/*
 * Plain payment-callback fields, with responseContent kept as a string and a separate
 * ResponseContent type holding code and orderType strings.
 */
namespace PaySdk.AlvoFen
{
    public class PayCallBackData
    {
        public int command;                 //跳转方法
        public string productId;        //产品Id

        public int responseCode;           //结果状态

        public string lastOrderId;      //订单编
        public string responseContent;
    }

    public class ResponseContent
    {
        public string code;
        public string orderType;
    }
}
