namespace ETHotfix
{
    /// <summary>
    /// 订购日志的来源类型（sourceType），与其他渠道直接写的 "column" 相同
    /// </summary>
    public static class LogType
    {
        public const string column = "column";
    }
}
