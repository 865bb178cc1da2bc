/*
 * Holds the relative request paths for the client's HTTP calls, as public static string fields
 * grouped by service area. The fields are neither const nor readonly, so any code may reassign one
 * at runtime and every later reader sees the new value.
 */
namespace ETHotfix
{
    /// <summary>
    /// url名称
    /// </summary>
    public class UriName
    {
        /// <summary>
        /// This path has no leading slash, like urlWechatSendReport below, while the platform paths
        /// that follow do start with one.
        /// </summary>
        public static string urlWechatGetQR = "qrCode/getFollowqrCode";

        //平台
        public static string platformCreateUsr = "/user/create";
        /// <summary>
        /// The platform group starts with a slash but the account, prop, stage, access, order and
        /// log groups do not, so whatever joins these to a base address has to handle both forms.
        /// </summary>
        public static string platformDeviceCodeBind = "/device/bind-list";
        public static string platformGetUsrInfo = "/user/get-user-info";
        public static string platformLogin = "/user/login";

        //微信推送给家长
        public static string urlWechatSendReport = "account/sendMessage";

        public static string login = "account/login";
        public static string infoUpdate = "account/update";
        public static string headUpdate = "account/updateIcon";
        public static string skinUpdate = "account/updateSkin";
        public static string addSkin = "account/updateOwnSkins";
        public static string infoGet = "account/getPersonCenter";
        public static string headImgsGet = "account/getOwnPics";
        public static string like = "account/likes";
        public static string signGet = "account/getSignRecord";
        public static string signIn = "account/signIn";
        public static string rankGet = "account/rank";
        public static string coinAdd = "prop/addCoins";
        public static string propsGet = "prop/query";
        public static string getNick = "account/getName";
        public static string propUseRequest = "prop/use";
        public static string propAddRequest = "prop/add";


        public static string getAllSatageInfoRequest = "stage/get";
        public static string updateStageRequest = "stage/updateScore";

        public static string achievementRequest = "stage/getOwned";
        public static string updateAchievementRequest = "stage/addOwned";

        public static string getWinningStreakRequest = "account/getWinningStreak";
        public static string setWinningStreakRequest = "account/updateWinningStreak";

        public static string stagePKRequest = "stage/pk";

        public static string getAllTaskInfoRequest = "stage/getTask";
        public static string updateTaskInfoRequest = "stage/updateTask";
        public static string completeTaskRequest = "stage/completeTask";

        public static string updateLeanGradeRequest = "account/grade";
        public static string updateDayTaskRequest = "account/updateDayTask";
        //添加头像列表
        public static string addPhoRequest = "account/updateownHeads";

        /// <summary>
        /// Access, order and blackWhite paths use hyphenated segments such as add-successed, like
        /// the platform group, rather than the camelCase names of the account paths.
        /// </summary>
        public static string addAccessLogRequest = "access/add";

        public static string addOrderSuccessLogRequest = "order/add-successed";

        public static string addOrderFailedLogRequest = "order/add-failed";
        //获取用户code接口
        public static string getUserCode = "account/getUserCode";

        //更新整体成绩
        public static string updateAllGrade = "account/updateAllGrade";

        //获取整体成绩
        public static string getAllGrade = "account/getAllGrade";
        //判断是否为黑白名单用户
        public static string gansuBlackWhite = "blackWhite/is-black-white";

        //保存业务日志
        public static string addBusinessLogMidador = "log/add-business-log";

    }
}
