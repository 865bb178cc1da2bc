/*
 * Maps a unit and level to a score type, question content and scoring strategy, using a list of
 * GameScoreTypeJson rows loaded via BaseJson. GradeTool turns a unit and level into a 1-based
 * grade that serves as the row number. GetScoreType and GetScoreStrategy first clamp their inputs
 * through FilterUnitLevel, while the two content getters index with the values as given.
 */
using System;
using UnityEngine;

public class GameScoreTypeJson
{
    public string id;
    public string level;
    public string ScoreType;
    public string content;
    public string scoreStrategy;
}

public class GameScoreTypeJsonMgr : BaseJson<GameScoreTypeJsonMgr, GameScoreTypeJson>
{
    public GameScoreTypeJsonMgr() : base(ETHotfix.PathUtility.mGameScoreTypeJson)
    {
    }

    public ETHotfix.ScoreTypeEnum GetScoreType(int unit, int level)
    {
        FilterUnitLevel(ref unit, ref level);

        int grade = ETHotfix.GradeTool.ToGradeFromUnitAndLevel(unit, level);
        string scoreTypeStr = JsonList[grade - 1].ScoreType;
        ETHotfix.ScoreTypeEnum scoreType = ETHotfix.ScoreTypeEnum.Judge;
        try
        {
            // Enum.Parse is case-sensitive here and throws on null, empty or unknown names; any
            // such value falls back to Judge.
            scoreType = (ETHotfix.ScoreTypeEnum)Enum.Parse(typeof(ETHotfix.ScoreTypeEnum), scoreTypeStr);
        }
        catch (System.Exception)
        {
            scoreType = ETHotfix.ScoreTypeEnum.Judge;
        }
        return scoreType;

    }

    /// <summary>
    /// 根据评分类型和页码出题
    /// </summary>
    /// <param name="unit"></param>
    /// <param name="scoreType"></param>
    /// <returns></returns>
    public string GetContentByUnitType(int unit, ETHotfix.ScoreTypeEnum scoreType)
    {
        int grade = ETHotfix.GradeTool.ToGradeFromUnitAndLevel(unit, 1);
        string scoreTypeIndexStr = null;
        // Scans the five rows starting at the unit's first level and returns the content of the
        // first row whose ScoreType text equals the enum name, or null when none of the five
        // matches.
        for (int i = grade; i < grade + 5; i++)
        {
            if (scoreType.ToString().Equals(JsonList[i - 1].ScoreType))
            {
                scoreTypeIndexStr = JsonList[i - 1].content;
                break;
            }
        }

        return scoreTypeIndexStr;
    }

    public string GetContentByUnitLvl(int unit, int lvl)
    {
        int grade = ETHotfix.GradeTool.ToGradeFromUnitAndLevel(unit, lvl);
        return JsonList[grade - 1].content;
    }

    public int GetScoreStrategy(int unit, int level)
    {
        FilterUnitLevel(ref unit, ref level);

        int grade = ETHotfix.GradeTool.ToGradeFromUnitAndLevel(unit, level);
        int result = 1;
        try
        {
            // A non-numeric strategy makes Convert throw, and the exception propagates to the
            // caller.
            result = Convert.ToInt32(JsonList[grade - 1].scoreStrategy);
        }
        catch (System.Exception)
        {
            result = 1;
            throw;
        }
        return result;
    }

    private int GetUnitLength()
    {
        // Converts the row count into a unit count through GradeTool; the result is the upper
        // bound for units.
        return ETHotfix.GradeTool.ToUnitByGrade(JsonList.Count);
    }

    private void FilterUnitLevel(ref int unit, ref int level)
    {
        if (unit < 1)
        {
            unit = 1;
        }
        if (unit > GetUnitLength())
        {
            unit = GetUnitLength();
        }
        if (level < 1)
        {
            level = 1;
        }

        // Levels are limited to 1–5, so level 7 becomes 5. Units are limited to 1 through the unit
        // count derived from the list size.
        if (level > 5)
        {
            level = 5;
        }

    }
}
