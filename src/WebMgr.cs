/*
 * Every method here is a thin wrapper that builds an endpoint URL and passes the request and
 * callbacks to WebConnector.Instance.HttpSendServer, which does all the sending and answering. The
 * URL is a base prefix plus an endpoint name from UriName. Platform account calls use
 * PathUtility.urlPlatformPrefix, read at each call; game calls use the cached urlPrefix, and
 * Authen uses a fixed absolute URL. The logging methods build their requests from global state in
 * AppConfig, ID and DataMgr. AddAccessLog also writes DataMgr.currentPnlName and
 * AppConfig.orderStatus, so the order of logging calls changes what later logs report.
 */
using System;
using ETHotfix;
using UnityEngine;

public partial class WebMgr : Singleton<WebMgr>
{
    /// <summary>
    /// Set by a static initializer when the class is first used, so the string is copied once.
    /// Later changes to PathUtility.urlGamePrefix do not reach the game endpoints, while the
    /// platform methods read their prefix fresh on each call.
    /// </summary>
    static string urlPrefix = PathUtility.urlGamePrefix;

    public WebMgr()
    {
    }

    /// <summary>
    /// An instance method, so callers reach it through the singleton instance rather than the type.
    /// It passes no error callback.
    /// </summary>
    public void WechatQRCode(WechatRequest request, Action<WechatResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.urlWechatGetQR, request, callBack);
    }
    public static void WechatSendReport(WeChatSendRequest request, Action<WeChatSendResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.urlWechatSendReport, request, callBack, callBackError);
    }

    /// <summary>
    /// Uses the platform prefix, not urlPrefix, so it follows any change to
    /// PathUtility.urlPlatformPrefix made after startup.
    /// </summary>
    public void CreateUser(PlatformCreateUserRequest request, Action<PlatformCreateUserResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(PathUtility.urlPlatformPrefix + UriName.platformCreateUsr, request, callBack, callBackError);
    }

    /// <summary>
    /// Static, unlike CreateUser and GetUsrInfo beside it, and it passes no error callback.
    /// </summary>
    public static void PlatformLogin(PlatformLoginRequest request, Action<PlatformLoginResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(PathUtility.urlPlatformPrefix + UriName.platformLogin, request, callBack);
    }

    public void GetUsrInfo(PlatformGetUsrInfoRequest request, Action<PlatformGetUsrInfoResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(PathUtility.urlPlatformPrefix + UriName.platformGetUsrInfo, request, callBack, callBackError);
    }
    /// <summary>
    /// The success callback is typed Action&lt;string&gt;, so the response type inferred for
    /// HttpSendServer is string. The caller gets the raw response value instead of a typed response
    /// object.
    /// </summary>
    public static void GetBindUserId(PlatformDeviceCodeBindRequest request, Action<string> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(PathUtility.urlPlatformPrefix + UriName.platformDeviceCodeBind, request, callBack, callBackError);
    }
    /// <summary>
    /// GetUserCode and Login are instance methods on the game prefix. They must be called through
    /// the singleton instance.
    /// </summary>
    public void GetUserCode(GetUserCodeRequest request, Action<GetUserCodeResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.getUserCode, request, callBack);
    }
    public void Login(LoginRequest request, Action<LoginResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.login, request, callBack);
    }
    /// <summary>
    /// From here on, the plain wrappers all share one shape: game prefix, one UriName entry,
    /// request and success callback. Each pairs one request type with its matching response type.
    /// </summary>
    public static void UsrInfoUpdate(InfoUpdateRequest request, Action<InfoUpdateResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.infoUpdate, request, callBack);
    }
    public static void HeadImgUpdate(HeadUpdateRequest request, Action<HeadUpdateResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.headUpdate, request, callBack);
    }
    public static void UsrInfoGet(InfoGetRequest request, Action<InfoGetResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.infoGet, request, callBack);
    }
    public static void HeadImgsGet(HeadImgsGetRequest request, Action<HeadImgsGetResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.headImgsGet, request, callBack);
    }
    public static void Like(LikeRequest request, Action<LikeResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.like, request, callBack);
    }
    public static void SignRecoreGet(SignGetRequest request, Action<SignGetResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.signGet, request, callBack);
    }
    public static void SignInSet(SignInRequest request, Action<SignInResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.signIn, request, callBack);
    }
    public static void RankGet(RankGetRequest request, Action<RankGetResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.rankGet, request, callBack);
    }
    public static void CoinAdd(CoinAddRequest request, Action<CoinAddResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.coinAdd, request, callBack);
    }
    public static void PropGet(PropGetRequest request, Action<PropGetResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.propsGet, request, callBack);
    }
    public static void PropUse(PropUseRequest request, Action<PropUseResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.propUseRequest, request, callBack);
    }
    public static void PropAdd(PropAddRequest request, Action<PropAddResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.propAddRequest, request, callBack);
    }
    public static void GetAllStagesScore(GetAllSatageInfoRequest request, Action<GetAllSatageInfoResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.getAllSatageInfoRequest, request, callBack);
    }
    public static void UpdateAllStagesScore(UpdateStageInfoRequest request, Action<UpdateStageInfoResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.updateStageRequest, request, callBack);
    }
    public static void AchievementGet(AchievementRequest request, Action<AchievementResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.achievementRequest, request, callBack);
    }
    public static void UpdateAchievement(UpdateAchievementRequest request, Action<UpdateAchievementResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.updateAchievementRequest, request, callBack);
    }
    public static void WinningStreakGet(GetWinningStreakRequest request, Action<GetWinningStreakResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.getWinningStreakRequest, request, callBack);
    }
    public static void WinningStreakSet(SetWinningStreakRequest request, Action<SetWinningStreakResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.setWinningStreakRequest, request, callBack);
    }
    public static void PkOver(StagePKRequest request, Action<StagePKResponse> callBack)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.stagePKRequest, request, callBack);
    }

    #region 任务系统
    /// <summary>
    /// Part of a group that passes callBackError through. It defaults to null when the caller
    /// leaves it out.
    /// </summary>
    public static void TaskInfoGet(GetAllTaskInfoRequest request, Action<GetAllTaskInfoResponse> callBack, Action callBackError = null)
    {
        // The explicit generic arguments match what the compiler would infer from the request and
        // callback. The call behaves like the inferred form used elsewhere.
        WebConnector.Instance.HttpSendServer<GetAllTaskInfoRequest, GetAllTaskInfoResponse>(urlPrefix + UriName.getAllTaskInfoRequest, request, callBack, callBackError);
    }
    public static void TaskInfoUpdate(UpdateTaskInfoRequest request, Action<UpdateTaskInfoResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.updateTaskInfoRequest, request, callBack, callBackError);
    }
    //完成任务 领取奖励
    public static void TaskReceived(ReceieveTaskRewardRequest request, Action<ReceieveTaskRewardResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.completeTaskRequest, request, callBack, callBackError);
    }
    public static void UpdateGrade(UpdateLeanGradeRequest request, Action<UpdateLeanGradeResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.updateLeanGradeRequest, request, callBack, callBackError);
    }
    public static void UpdateDayTask(UpdateDayTaskRequest request, Action<UpdateDayTaskResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.updateDayTaskRequest, request, callBack, callBackError);
    }
    #endregion

    //金额到达阈值请求
    public static void AddPho(AddPhoRequest request, Action<AddPhoResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.addPhoRequest, request, callBack, callBackError);
    }

    //请求nick
    public static void GetNick(GetNickRequest request, Action<GetNickResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.getNick, request, callBack, callBackError);
    }

    #region 埋点

    /// <summary>
    /// 增加访问日志
    /// </summary>
    /// <param name="target">目标页面名称，itemName</param>
    /// <param name="targetType">目标页面类型，itemType</param>
    /// <param name="source">发起页面名称，pnlName</param>
	public static void AddAccessLog(string target, string targetType = "column", string source = null, Action<AddAccessLogResponse> callBack = null, Action callBackError = null)
    {
        // The source page starts as the panel recorded by the previous access log. A non-null,
        // non-empty source argument replaces it, and an empty string counts as not given.
        var pnlName = DataMgr.currentPnlName;

        if (!string.IsNullOrEmpty(source))
        {
            pnlName = source;
        }

        // Refreshes the global order status from the pay SDK before it goes into orderType. Other
        // code reading AppConfig.orderStatus sees the new value afterwards.
        AppConfig.orderStatus = LoginModule.Instance.paySdk.GetOrderType();
        // Records the target as the current panel before sending, so the next AddAccessLog without
        // a source reports it as its source. For example, AddAccessLog("A") followed by
        // AddAccessLog("B") sends source "A" on the second log. This runs whether or not the
        // request later succeeds.
        DataMgr.currentPnlName = target;
        // Fields like city, carrier, platform and role come from whatever AppConfig and ID hold at
        // call time. cachable is fixed to true, and duration, integral and exp are always sent as
        // 0.
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.addAccessLogRequest, new AddAccessLogRequest
        {
            city = AppConfig.city,
            carrier = AppConfig.carrier,
            appVersion = AppConfig.appVersion,
            platform = AppConfig.channel,
            userid = ID.usrId,
            role = AppConfig.role,
            orderType = AppConfig.orderStatus,

            //注意行为：
            source = pnlName,//从哪个模块来的
            target = target,//id，根据itemName获得
            targetType = targetType,

            cachable = true,
            duration = 0,
            integral = 0,
            exp = 0,
            version = Application.version,
            apkVersion = AppConfig.apkVersion

        }, callBack, callBackError);
    }

    /// <summary>
    /// 添加订购成功日志
    /// </summary>
    /// <param name="orderIndex">订购模式</param>
    /// <param name="source">发起页面名称, 如果未指定，则使用DataMgr.orderSourcePnlName</param>
    public static void AddOrderSuccessLog(int orderIndex, string sourceType = "column", string source = null, Action<AddOrderSuccessLogResponse> callBack = null, Action callBackError = null)
    {
        // Refreshes AppConfig.orderStatus from the pay SDK, like AddAccessLog, so the month-pay
        // and non-positive branches below send the current SDK value.
        AppConfig.orderStatus = LoginModule.Instance.paySdk.GetOrderType();
        string orderType;
        // Checks run in order. Month-pay mode wins over any orderIndex, so MONTH_PAY with
        // orderIndex 3 still sends the SDK order status.
        if (SingletonMono<GlobalConfig>.Instance.payTypeEnum.Equals(PayTypeEnum.MONTH_PAY))
        {
            orderType = AppConfig.orderStatus;
        }
        else if (orderIndex <= 0)
        {
            orderType = AppConfig.orderStatus;
        }
        else if(orderIndex == 7)
        {
            orderType = "orderedX";
        }
        else
        {
            // Any other positive index becomes "ordered" plus the number, so 3 gives "ordered3"
            // and 12 gives "ordered12".
            orderType = "ordered" + orderIndex;
        }
        // The source falls back to DataMgr.orderSourcePnlName, which is set elsewhere. Unlike
        // AddAccessLog, this method never writes back to DataMgr.
        var orderSourcePnlName = DataMgr.orderSourcePnlName;
        if (!string.IsNullOrEmpty(source))
        {
            orderSourcePnlName = source;
        }

        // The request has no duration, version or cachable fields, only the shared identity fields
        // plus the order type, source and sourceType.
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.addOrderSuccessLogRequest, new AddOrderSuccessLogRequest
        {
            city = AppConfig.city,
            carrier = AppConfig.carrier,
            appVersion = AppConfig.appVersion,
            platform = AppConfig.channel,
            userid = ID.usrId,
            role = AppConfig.role,

            orderType = orderType,
            source = orderSourcePnlName,
            sourceType = sourceType
        }, callBack, callBackError);
    }

    /// <summary>
    /// 添加订购失败日志
    /// </summary>
    /// <param name="orderType">订购模式</param>
    /// <param name="source">发起页面名称, 如果未指定，则使用DataMgr.orderSourcePnlName</param>
    public static void AddOrderFailedLog(string orderType, string description, string sourceType = "column", string source = null, Action<AddOrderFailedLogResponse> callBack = null, Action callBackError = null)
    {
        // The order type is sent exactly as the caller gives it. Nothing here reads the pay SDK or
        // changes AppConfig.orderStatus.
        var orderSourcePnlName = DataMgr.orderSourcePnlName;
        if (!string.IsNullOrEmpty(source))
        {
            orderSourcePnlName = source;
        }

        // description carries the caller's failure text as given. The other fields follow the same
        // fallback and identity rules as the success log.
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.addOrderFailedLogRequest, new AddOrderFailedLogRequest
        {
            city = AppConfig.city,
            carrier = AppConfig.carrier,
            appVersion = AppConfig.appVersion,
            platform = AppConfig.channel,
            userid = ID.usrId,
            role = AppConfig.role,

            orderType = orderType,
            source = orderSourcePnlName,
            sourceType = sourceType,

            description = description
        }, callBack, callBackError);
    }
    #endregion

    //更新全部难度信息
    public static void UpdateAllGrade(UpdateAllGradeRequest request, Action<UpdateAllGradeResponse> callBack, Action callBackError = null)
    {
        // Sends every difficulty record at once, while UpdateGrade above sends one request per
        // learning grade on its own endpoint.
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.updateAllGrade, request, callBack, callBackError);
    }

    //获取全部难度信息
    public static void GetAllGrade(GetAllGradeRequest request, Action<GetAllGradeResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.getAllGrade, request, callBack, callBackError);
    }
    #region 鉴权
    public static void Authen(AuthenRequest request, Action<AuthenResponse> callBack, Action callBackError = null)
    {
        // The URL is a complete fixed address, so changes to either prefix do not move this call.
        WebConnector.Instance.HttpSendServer("http://trade.example:5000/v1/united/order/auth", request, callBack, callBackError);
    }
    #endregion

    //更新UnlockedSkin技能 
    public static void SkinUpdate(SkinUpdateRequest request, Action<SkinUpdateResponse> callBack)
    {
        // Passes no error callback, while AddSkin below forwards callBackError.
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.skinUpdate, request, callBack);
    }
    //解锁技能 
    public static void AddSkin(AddSkinRequest request, Action<AddSkinResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.addSkin, request, callBack, callBackError);
    }

    #region 保险箱
    public static void GansuBlackWhite(GansuBlackWhiteRequest request, Action<GansuBlackWhiteResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.gansuBlackWhite, request, callBack, callBackError);
    }
    #endregion

    #region 福建内部数据打点
    /// <summary>
    /// Explicit generic arguments again, matching the types the compiler would infer.
    /// </summary>
    public static void AddBusinessLogMidador(AddLogMidadorRequest request, Action<AddLogMidadorResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer<AddLogMidadorRequest, AddLogMidadorResponse>(urlPrefix + UriName.addBusinessLogMidador, request, callBack, callBackError);
    }
    #endregion
}
