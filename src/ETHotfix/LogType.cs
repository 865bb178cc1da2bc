namespace ETHotfix
{
    /// <summary>
    /// 订单日志的来源类型（WebMgr.AddOrderSuccessLog / AddOrderFailedLog 的 sourceType）。
    /// Own class written from its callers (PayMidaDor, PayGanSu); in namespace ETHotfix it is found
    /// before UnityEngine.LogType.
    /// </summary>
    public static class LogType
    {
        /// <summary>
        /// 栏目
        /// </summary>
        public const string column = "column";
    }
}
