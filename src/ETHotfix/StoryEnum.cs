/*
 * Enums for the game and story layer: award kinds, NPC roles, stage tiers, resource origins, score
 * categories, game entry modes, play modes, panel kinds, PK results and asset locations.
 */
namespace ETHotfix
{
    public enum AwardTypeEnum
    {
        none,                   // 无
        medal,                  // 奖章
        gift,                   // 礼物
        achievement,            // 成就
        protect,                // 防护
        strenghthen,            // 加强
        tips,                //提示
        head,                //头像
        coin,                //金币
    }

    public enum NpcTypeEnum
    {
        Null,
        UnitStartNpc,
        GameStartNpc,
        UnitEndNpc,
    }

    /// <summary>
    /// All has the value 4 and comes after the three tiers; it is a plain value, not a combination
    /// of flags.
    /// </summary>
    public enum StageTypeEnum
    {
        None,
        Primary,
        Medium,
        Advance,
        All
    }

    /// <summary>
    /// AssetBundle is an alias of Server, and both equal 0. The two cannot be told apart at
    /// runtime, they cannot both appear as switch cases, and ToString on 0 may print either name.
    /// </summary>
    public enum ResOrgTypeEnum
    {
        Server,
        Resources,
        AssetBundle = Server,
    }

    public enum ScoreTypeEnum
    {
        Logic,
        Memory,
        Observe,
        Judge,
        Math,
    }

    public enum GameAccessTypeEnum
    {
        Normal,
        DeveloperGame, //研发游戏有进度设置条，能过关到某一关
        DeveloperPk,
        NpcUnitStart,
        NpcUnitLevel,
        NpcUnitEnd
    }

    public enum GamePlayModeEnum
    {
        Null,
        Home,
        Map,
        Review,
        DayTask,
        DayTaskRestart,
        DayTaskClg,
        Pk,
        Pkhome
    }

    public enum UIPnlTypeEnum
    {
        Null,
        MapUI,
        pk
    }

    public enum PkResultTypeEnum
    {
        Null,
        Win,
        Lose
    }

    public enum AssetType
    {
        //先预留，以防后期可能任务相关       
        REMOTE,         // 远端资源                     
        STREAMMING,     // 本地资源(安装包)      
        PERSISTENT,     // 本地资源（加载过的远端资源）
    }
}
