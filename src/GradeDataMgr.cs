/*
 * Tracks three grade counters: learning, review and challenge. Each is a number from 0 to
 * MaxGrade, kept in memory and in PlayerPrefs and converted to unit and level through GradeTool.
 * Only the learning counter goes to the server, and UpdateGrade writes it locally after a code 0
 * reply. The review and challenge counters change locally at once. Next advances any counter by
 * one and stops at MaxGrade, so each Challenge property is the step after its counter.
 */
using System;
using ETHotfix;
using UnityEngine;

/// <summary>
/// 天天学习的进度。grade 是付费档次（(单元-1)*5+关卡，1..180），0表示一关都没完成。
/// 三条进度线：
///  学习（Grade）：已完成到哪一关，挑战下一关（GradeChallenge = Grade+1），和服务器同步；
///  复习（ReviewGrade）：重新挑战一个单元，从该单元第1关开始；
///  闯关（ClgGrade）：从选定的单元开始挑战。
/// 三个值都存在 PlayerPrefs 里
/// </summary>
public class GradeDataMgr : Singleton<GradeDataMgr>
{
    public const int MaxGrade = 180;
    /// <summary>
    /// 每个阶段（初级、中级、高级）的档次数：12个单元×5关
    /// </summary>
    public const int StageGradeCount = 60;

    private const string GradeKey = "GradeDataMgr.Grade";
    private const string ReviewGradeKey = "GradeDataMgr.ReviewGrade";
    private const string ClgGradeKey = "GradeDataMgr.ClgGrade";

    private int grade;
    private int reviewGrade;
    private int clgGrade;

    public GradeDataMgr()
    {
        // Stored values outside 0..MaxGrade are clamped in memory only. PlayerPrefs keeps the old
        // value until a setter writes it.
        grade = Clamp(PlayerPrefs.GetInt(GradeKey, 0));
        reviewGrade = Clamp(PlayerPrefs.GetInt(ReviewGradeKey, 0));
        clgGrade = Clamp(PlayerPrefs.GetInt(ClgGradeKey, 0));
    }

    private static int Clamp(int value)
    {
        if (value < 0)
        {
            return 0;
        }
        if (value > MaxGrade)
        {
            return MaxGrade;
        }
        return value;
    }

    /// <summary>
    /// 下一关的档次，最后一关完成后停在最后一关
    /// </summary>
    private static int Next(int value)
    {
        return value >= MaxGrade ? MaxGrade : value + 1;
    }

    #region 学习
    /// <summary>
    /// 已完成的档次
    /// </summary>
    public int Grade
    {
        get { return grade; }
    }
    /// <summary>
    /// 最近完成的单元和关卡（一关都没完成时为1单元）
    /// </summary>
    public int Unit
    {
        get { return GradeTool.ToUnitByGrade(grade); }
    }
    public int Level
    {
        get { return GradeTool.ToLevelByGrade(grade); }
    }
    /// <summary>
    /// 正在挑战的档次、单元、关卡
    /// </summary>
    public int GradeChallenge
    {
        get { return Next(grade); }
    }
    public int UnitChallenge
    {
        get { return GradeTool.ToUnitByGrade(GradeChallenge); }
    }
    public int LevelChallenge
    {
        get { return GradeTool.ToLevelByGrade(GradeChallenge); }
    }

    /// <summary>
    /// 某个阶段里正在挑战的档次（1..60）：还没到这个阶段为1，已经超过为60
    /// </summary>
    public int GetChallengeGrade(StageTypeEnum stage)
    {
        int stageIndex = (int)stage;
        if (stageIndex < (int)StageTypeEnum.Primary || stageIndex > (int)StageTypeEnum.Advance)
        {
            stageIndex = (int)StageTypeEnum.Primary;
        }
        // Offsets the overall challenge grade into the stage's 1..60 range. With GradeChallenge 75
        // and a stage whose value is 2, 75 - 60 gives 15. The same challenge against a stage worth
        // 3 gives -45, which is raised to 1.
        int g = GradeChallenge - (stageIndex - 1) * StageGradeCount;
        if (g < 1)
        {
            g = 1;
        }
        if (g > StageGradeCount)
        {
            g = StageGradeCount;
        }
        return g;
    }

    /// <summary>
    /// 已完整完成的单元数
    /// </summary>
    public int GetFinishUnit()
    {
        // Integer division counts only whole units: grade 12 gives 2, and grade 10 also gives 2.
        return grade / 5;
    }

    /// <summary>
    /// 把学习进度设为 newGrade，服务器确认（code 0）后才改本地并回调
    /// </summary>
    public void UpdateGrade(int newGrade, Action callBack = null)
    {
        // Clamping before the request means the server is sent the same value that SetGrade will
        // store.
        newGrade = Clamp(newGrade);
        WebMgr.UpdateGrade(new UpdateLeanGradeRequest
        {
            userid = ID.usrId,
            grade = newGrade
        }, response =>
        {
            // On a non-zero code, the local grade stays as it was and callBack is not called.
            if (response.code != 0)
            {
                Debug.Log("GradeDataMgr-UpdateGrade失败:" + response.code);
                return;
            }
            SetGrade(newGrade);
            if (callBack != null)
            {
                callBack();
            }
        });
    }

    /// <summary>
    /// 只改本地的学习进度（登录时用服务器的值）
    /// </summary>
    public void SetGrade(int newGrade)
    {
        // Clamping here means that a server value of 200, for example, is stored as 180.
        grade = Clamp(newGrade);
        PlayerPrefs.SetInt(GradeKey, grade);
    }

    /// <summary>
    /// 完成了正在挑战的一关
    /// </summary>
    public void AddGrade(Action callBack = null)
    {
        // Next is computed from the local grade, which UpdateGrade changes only after a code 0
        // reply.
        UpdateGrade(Next(grade), callBack);
    }
    #endregion

    #region 复习
    public int ReviewGrade
    {
        get { return reviewGrade; }
    }
    public int CurrentReviewUnit
    {
        get { return GradeTool.ToUnitByGrade(reviewGrade); }
    }
    public int CurrentReviewLevel
    {
        get { return GradeTool.ToLevelByGrade(reviewGrade); }
    }
    public int ChallengeReviewGrade
    {
        get { return Next(reviewGrade); }
    }
    public int ChallengeReviewUnit
    {
        get { return GradeTool.ToUnitByGrade(ChallengeReviewGrade); }
    }
    public int ChallengeReviewLevel
    {
        get { return GradeTool.ToLevelByGrade(ChallengeReviewGrade); }
    }

    /// <summary>
    /// 再次挑战的单元：最近完成的单元
    /// </summary>
    public int GetResetReviewUnit()
    {
        return Unit;
    }

    /// <summary>
    /// 复习从再次挑战单元的第1关开始
    /// </summary>
    public void ResetReviewGrade()
    {
        // Sets the counter to the grade just before the unit's first level. With Unit 3 it becomes
        // 10, so ChallengeReviewGrade is 11.
        reviewGrade = (GetResetReviewUnit() - 1) * 5;
        PlayerPrefs.SetInt(ReviewGradeKey, reviewGrade);
    }

    /// <summary>
    /// 复习完成一关（只记本地）
    /// </summary>
    public void AddReviewGrade(Action callBack = null)
    {
        // At MaxGrade the counter stays at 180, and callBack still runs.
        reviewGrade = Next(reviewGrade);
        PlayerPrefs.SetInt(ReviewGradeKey, reviewGrade);
        if (callBack != null)
        {
            callBack();
        }
    }
    #endregion

    #region 闯关
    public int ClgGrade
    {
        get { return clgGrade; }
    }
    public int ClgUnit
    {
        get { return GradeTool.ToUnitByGrade(clgGrade); }
    }
    public int ClgLevel
    {
        get { return GradeTool.ToLevelByGrade(clgGrade); }
    }
    public int ChallengeClgGrade
    {
        get { return Next(clgGrade); }
    }
    public int ChallengeClgUnit
    {
        get { return GradeTool.ToUnitByGrade(ChallengeClgGrade); }
    }
    public int ChallengeClgLevel
    {
        get { return GradeTool.ToLevelByGrade(ChallengeClgGrade); }
    }

    /// <summary>
    /// 从 unit 单元第1关开始闯关
    /// </summary>
    public void SetClgUnit(int unit)
    {
        if (unit < 1)
        {
            unit = 1;
        }
        // Example: unit 4 gives 15, so ChallengeClgGrade is 16. A large unit is clamped to 180,
        // leaving both the grade and the challenge at 180.
        clgGrade = Clamp((unit - 1) * 5);
        PlayerPrefs.SetInt(ClgGradeKey, clgGrade);
    }

    /// <summary>
    /// 闯关完成一关（只记本地）
    /// </summary>
    public void AddClgGrade(Action callBack = null)
    {
        clgGrade = Next(clgGrade);
        PlayerPrefs.SetInt(ClgGradeKey, clgGrade);
        if (callBack != null)
        {
            callBack();
        }
    }
    #endregion
}
