/*
 * Maps a 1-based grade to a prize id using a list of LevelPrizeJson rows loaded via BaseJson.
 */
using System;
using UnityEngine;

public class LevelPrizeJson
{
    public string id;
    public string unit;
    public string level;
    public string prizeId;
}

public class LevelPrizeJsonMgr : BaseJson<LevelPrizeJsonMgr, LevelPrizeJson>
{
    public LevelPrizeJsonMgr() : base(ETHotfix.PathUtility.mLevelPrizeJson)
    {
    }

    /// <summary>
    /// 获得关卡对应的奖励id，关卡越界、未配置（none）或解析失败时返回-1。
    /// </summary>
    /// <param name="grade"></param>
    /// <returns></returns>
    public int GetPrizeId(int grade)
    {
        if (grade < 1 || grade > JsonList.Count)
        {
            return -1;
        }
        else
        {
            int id =51;
            try
            {
                // The "none" check is case-sensitive. Other non-numeric text such as "None"
                // reaches Convert, which throws and is caught below, so it also yields -1; a null
                // prizeId converts to 0.
                if ("none".Equals(JsonList[grade - 1].prizeId))
                {
                    id = -1;
                }
                else
                {
                    id = Convert.ToInt32(JsonList[grade - 1].prizeId);
                }
            }
            catch (System.Exception)
            {
                id = -1;
            }
            return id;
        }
    }
}
