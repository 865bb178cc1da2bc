namespace ETHotfix
{
    /// <summary>
    /// 订购日志的来源类型（WebMgr.AddOrderSuccessLog/AddOrderFailedLog 的 sourceType）
    /// </summary>
    public static class LogType
    {
        public const string column = "column";
    }
}
