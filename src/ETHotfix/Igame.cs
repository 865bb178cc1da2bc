namespace ETHotfix
{

    /// <summary>
    /// 游戏业务的订阅通知接口
    /// </summary>
    internal interface Igame
    {
        /// <summary>
        /// 开始游戏
        /// </summary>
        /// <param name="unit">选择的动物下标</param>
        /// <param name="level">游戏等级</param>
        void StartGame(int unit, int level);
    }
}
