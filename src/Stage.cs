/*
 * Request and response shapes for player-progress server calls. Every request carries a userid
 * plus its call's fields. Every response holds only an int code and a text. DataMgr sends
 * UpdateDayTaskRequest and treats code 0 as success and any other code as failure.
 */
using System;

public class StagePKRequest
{
    public string userid;
    public int brainChange;
    public int type; //0：抽奖1：播放视频2：复活3：1v1加分
}
public class StagePKResponse
{
    public int code;
    public string text;
}
public class UpdateAchievementRequest
{
    public string userid;
    public string type;//"userStage_Enhance", "userStage_Advance", "userLogin_Day", "userSign_Day"
    public string code;
}
public class UpdateAchievementResponse
{
    public int code;
    public string text;
}
public class UpdateAllGradeRequest
{
    public string userid;
    public string allGrade;
}
public class UpdateAllGradeResponse
{
    public int code;
    public string text;
}
public class UpdateDayTaskRequest
{
    public string userid;
    /// <summary>
    /// DataMgr sends "access" from SetAccessDayTask and "finish" from SetFinishDayTask.
    /// </summary>
    public string type;// "access" or "finish"
}
public class UpdateDayTaskResponse
{
    public int code;
    public string text;
}
public class UpdateLeanGradeRequest
{
    public string userid;
    public int grade;
}
public class UpdateLeanGradeResponse
{
    public int code;
    public string text;
}
/// <summary>
/// Carries the same fields as UserScore, except that grade here is an int where UserScore holds a
/// string.
/// </summary>
public class UpdateStageInfoRequest
{
    public String userid;
    public int grade;
    public string scoreType; // 训练类型
    public int time;
    public int currectCount;
    public int errorCount;
    public int score;
}

public class UpdateStageInfoResponse
{
    public int code;
    public string text;
}
public class UpdateTaskInfoRequest
{
    public string userid;
    public string taskid;
    public int progress;
}
public class UpdateTaskInfoResponse
{
    public int code;
    public string text;
}
