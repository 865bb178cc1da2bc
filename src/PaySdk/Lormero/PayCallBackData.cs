namespace PaySdk.Lormero
{
    public class PayCallBackData
    {
        public int id;//订单Id
        public string productId;//产品Id
        public int command;//跳转方法
        public int responseCode;//响应状态(PAYSTATUS_BACK_OPEN)
    }

    /// <summary>
    /// Same shape as PayCallBackData, but its own comment marks id as a balance.
    /// </summary>
    public class CheckData {
        public int id;//订余额
        public string productId;//产品Id
        public int command;//跳转方法
        public int responseCode;//响应状态(PAYSTATUS_BACK_OPEN)
    }
}
