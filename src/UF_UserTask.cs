/// <summary>
/// Asks which fee points a user has bought for a product.
/// </summary>
public class AuthenListRequest
{
    public string productCode;
    public string userId;
}

/// <summary>
/// Has its own code and text, and feepointList is an array rather than a list.
/// </summary>
public class AuthenListResponse
{
    public int code;
    public string text;
    public FeepointList[] feepointList;
}

public class FeepointList
{
    public string code;
    public string orderId;
    public string description;
    public string expiredDate;
    public string orderDate;
    public string orderType;
}

/// <summary>
/// Reports stage progress and any medal, achievement or gift the user earned.
/// </summary>
public class UF_UpdateAchievementRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 用户Id
    /// </summary>
    public string userId;
    /// <summary>
    /// 闯关当前关卡
    /// </summary>
    public string lessonLevel;
    /// <summary>
    /// 勋章ID
    /// </summary>
    public string medalId;
    /// <summary>
    /// 成就ID
    /// </summary>
    public string achieveId;
    /// <summary>
    /// 奖品ID
    /// </summary>
    public string giftId;
}

public class UF_UpdateAchievementResponse : UF_BaseResponse
{
    public string data;
}

/// <summary>
/// type must be one of login, stage, pk or learn.
/// </summary>
public class UF_UpdateDayTaskRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 用戶id
    /// </summary>
    public string userId;
    /// <summary>
    /// 用户每日任务类型：登录，闯关，PK，学习
    /// login，stage， pk， learn
    /// </summary>
    public string type;
}

public class UF_UpdateDayTaskResponse : UF_BaseResponse
{
    public string data;
}

/// <summary>
/// grade carries the cumulative learning days, not a school grade.
/// </summary>
public class UF_UpdateLeanGradeRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 用户ID
    /// </summary>
    public string userId;
    /// <summary>
    /// 累计学习天数
    /// </summary>
    public int grade;
}

public class UF_UpdateLeanGradeResponse : UF_BaseResponse
{
}

/// <summary>
/// stageType is enjoyIslands for stage mode or pvpSingle for PK mode.
/// </summary>
public class UF_UpdateStageInfoRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 用户ID
    /// </summary>
    public string userId;
    /// <summary>
    /// 当前关卡编码
    /// </summary>
    public string stageCode;
    /// <summary>
    /// 父级对象编码（enjoyIslands-关卡模式类型，pvpSingle-PK模式类型）
    /// </summary>
    public string stageType;
    /// <summary>
    /// 消耗时间
    /// </summary>
    public int stageTime;
    /// <summary>
    /// 正确数量
    /// </summary>
    public int correctCount;
    /// <summary>
    /// 错误数量
    /// </summary>
    public int errorCount;
    /// <summary>
    /// 当前关卡评分
    /// </summary>
    public int stageScore;
}

public class UF_UpdateStageInfoResponse : UF_BaseResponse
{
}

/// <summary>
/// progress is the progress for the current day.
/// </summary>
public class UF_UpdateTaskInfoRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 任务编码
    /// </summary>
    public string taskCode;
    /// <summary>
    /// 用戶id
    /// </summary>
    public string userId;
    /// <summary>
    /// 每天进度
    /// </summary>
    public int progress;

    /// <summary>
    /// 订单类型
    /// </summary>
    public string orderType;
}

public class UF_UpdateTaskInfoResponse : UF_BaseResponse
{
}

/// <summary>
/// Task record that has a target progress, so completion is progress against targetProgress.
/// </summary>
public class UF_UserTask
{
    /// <summary>
    /// 任务名称
    /// </summary>
    public string taskName;
    /// <summary>
    /// 顺序
    /// </summary>
    public int taskSequence;
    /// <summary>
    /// 任务编码
    /// </summary>
    public string taskCode;
    /// <summary>
    /// 描述
    /// </summary>
    public string description;
    /// <summary>
    /// 任务进度
    /// </summary>
    public int progress;
    /// <summary>
    /// 图片
    /// </summary>
    public string imageUrl;
    /// <summary>
    /// 时间
    /// </summary>
    public string updateTime;

    /// <summary>
    /// 目标进度
    /// </summary>
    public int targetProgress;
}

/// <summary>
/// Task record with a task type and no target progress.
/// </summary>
public class UF_UserTask_New
{
    /// <summary>
    /// 任务名称
    /// </summary>
    public string taskName;
    /// <summary>
    /// 顺序
    /// </summary>
    public int taskSequence;
    /// <summary>
    /// 任务编码
    /// </summary>
    public string taskCode;
    /// <summary>
    /// 描述
    /// </summary>
    public string description;
    /// <summary>
    /// 任务进度
    /// </summary>
    public int progress;
    /// <summary>
    /// 图片
    /// </summary>
    public string imageUrl;

    /// <summary>
    /// 任务类型
    /// </summary>
    public string taskType;

    /// <summary>
    /// 时间
    /// </summary>
    public string updateTime;


}

/// <summary>
/// Task record whose name and code fields are called name and code rather than taskName and
/// taskCode.
/// </summary>
public class UF_UserTask_Late
{
    /// <summary>
    /// 任务名称
    /// </summary>
    public string name;
    /// <summary>
    /// 顺序
    /// </summary>
    public int taskSequence;
    /// <summary>
    /// 任务编码
    /// </summary>
    public string code;
    /// <summary>
    /// 描述
    /// </summary>
    public string description;
    /// <summary>
    /// 图片
    /// </summary>
    public string imageUrl;

    /// <summary>
    /// 任务类型
    /// </summary>
    public string type;

    /// <summary>
    /// 任务id
    /// </summary>
    public string id;

    /// <summary>
    /// 任务状态
    /// </summary>
    public string status;

    /// <summary>
    /// SiteId
    /// </summary>
    public string siteId;

    /// <summary>
    ///createuser
    /// </summary>
    public string createUser;

    /// <summary>
    ///createTime
    /// </summary>
    public string createTime;

    /// <summary>
    ///listFile
    /// </summary>
    public string listFile;
}
