/*
 * Payment-callback fields where isBuy is 0 on success and buyContent carries the returned
 * information.
 */
namespace PaySdk.MidaDor
{
    public class PayCallBackData
    {
        //获取是否加载成功和购买内容
        public int command;     //跳转方法值
        public int responseCode;//相应结果
        public int isBuy;       //是否加载成功或者订购成功（0成功，失败msg）
        public string buyContent;//加载成功或者订购成功返回的信息
    }
}
