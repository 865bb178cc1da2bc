namespace ETHotfix
{

    /// <summary>
    /// 订单取消界面
    /// </summary>
    public interface IPayCancel
    {
        /// <summary>
        /// 取消订单
        /// </summary>
        void OrderCancel();
    }
}
