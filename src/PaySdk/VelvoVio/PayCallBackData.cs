/*
 * Payment-callback shapes: PayCallBackData nests user, city, token and EPG URL values in a
 * PayInitClass. PayCallBackDataAuthenPay carries the same command, product, code and order fields
 * with no content payload.
 */
namespace PaySdk.VelvoVio
{
    public class PayCallBackData
    {
        public int command;                 //跳转方法
        public string productId;        //产品Id

        public int responseCode;           //结果状态

        public string lastOrderId;      //订单编

        public PayInitClass responseContent;
    }

    public class PayInitClass
    {
        public string userId;
        public string cityCode;
        public string token;
        public string epgUrl;
    }

    public class PayCallBackDataAuthenPay
    {
        public int command;                 //跳转方法
        public string productId;        //产品Id

        public int responseCode;           //结果状态

        public string lastOrderId;      //订单编
    }
}
