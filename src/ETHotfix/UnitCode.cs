/*
 * Column codes for UnitColumnRequest.code; NL_home_column is also the material text that
 * AssistConfig compares against.
 */
namespace ETHotfix
{
    public class UnitCode
    {
        public const string NL_briskorder_column = "NL_briskorder_column";//推荐的按钮配置-订购
        public const string NL_ZMTH_column = "NL_ZMTH_column";//推荐的按钮配置-其他流程
        public const string NL_Map_column = "NL_Map_column"; 
        public const string NL_home_column = "NL_home_column";//启动/退出游戏配置
        
    }
}
