/// <summary>
/// Named string constants for log targets, kept as public static string fields with no behaviour
/// attached. The first group holds page-type values, none holds an empty string, the order_source
/// fields hold order-source keys, and the remaining fields hold column, button and activity keys.
/// The fields are not const or readonly, so a reassignment anywhere changes the value seen by every
/// later reader.
/// </summary>
public class LogPnlName
{
	//页面类型
	public static string targetTypeActivity = "activity";
	public static string targetTypeGame = "game";
	public static string targetTypeAlbum = "album";
	public static string targetTypeColumn = "column";

 public static string none = string.Empty;

	public static string order_source_home = "20190506_orderSourceHome_column";
	public static string order_source_level = "20180920_orderSourceLevel_column";
	public static string order_source_pk = "20180920_orderSourcePk_column";
	public static string order_source_dayTask = "20180920_orderSourceDayTask_column";
	public static string order_source_order = "20180920_orderSourceOrder_column";

	public static string choose_column = "20180920_choose_column";
	public static string knowledge_column = "knowledge_column";
	public static string animalcity_column = "animalcity_column";
	public static string space_column = "space_column";
	public static string home_column = "home_column";
	public static string briskorder_column = "20180920_briskorder_column";
	public static string briskkljs_column = "20180920_briskkljs_column";
	public static string todaytask_button = "20180920_todaytask_button";
	public static string draw_column = "20180920_draw_column";
	public static string task_column = "20180920_task_column";
	public static string set_column = "20180920_set_column";
	public static string head_column = "20180920_head_column";
	public static string personal_column = "20180920_personal_column";
	public static string report_button = "20180920_report_button";
	public static string bind_button = "20180920_bind_button";
	public static string rank_column = "20180920_rank_column";
	public static string pk_column = "20180920_pk_column";
	public static string store_column = "20180920_store_column";
	public static string dayTask_column = "20180920_dayTask_column";
	public static string letter_column = "letter_column";
	public static string NL_PersonalCenter_column = "NL_PersonalCenter_column";
	public static string NL_Wechatlogin_column = "NL_Wechatlogin_column";
	public static string DGSL_activity = "DGSL_activity";
	public static string XRCGYL_activity = "XRCGYL_activity";
}
