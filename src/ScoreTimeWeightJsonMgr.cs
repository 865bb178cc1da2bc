/*
 * Declares a per-question entry of four range texts and four weight texts, and a manager that
 * converts them for a 1-based id. GetRanges and GetWeights each return four values, paired by
 * position.
 */
using System;
using ETHotfix;

/*单个题目得分时间权重配置更新类*/
[Serializable]
public class ScoreTimeWeight
{
    public string scoreStrategyId;
    public string range1;
    public string range2;
    public string range3;
    public string range4;
    public string weight1;
    public string weight2;
    public string weight3;
    public string weight4;
}
public class ScoreTimeWeightJsonMgr : BaseJson<ScoreTimeWeightJsonMgr, ScoreTimeWeight>
{
    public ScoreTimeWeightJsonMgr() : base(PathUtility.mScoreTimeWeightJson)
    {

    }

    public int[] GetRanges(int id)
    {
        // Each default is overwritten when its conversion succeeds. Because the catch rethrows, a
        // failed conversion reaches the caller as an exception rather than as these defaults; id 1
        // reads JsonList[0].
        int[] ranges = new int[4] { 30 , 60 , 120 , 300};
        try
        {
            ranges[0] = Convert.ToInt32(JsonList[id - 1].range1);
            ranges[1] = Convert.ToInt32(JsonList[id - 1].range2);
            ranges[2] = Convert.ToInt32(JsonList[id - 1].range3);
            ranges[3] = Convert.ToInt32(JsonList[id - 1].range4);
        }
        catch (Exception e)
        {
            ranges = new int[4] { 30, 60, 120, 300 };
            throw;
        }
        return ranges;
    }

    /// <summary>
    /// Follows the same pattern as GetRanges but uses Convert.ToSingle; id 1 reads JsonList[0].
    /// </summary>
    public float[] GetWeights(int id)
    {
        float[] weights = new float[4] { 1f , 0.75f , 0.5f , 0.25f};
        try
        {
            weights[0] = Convert.ToSingle(JsonList[id - 1].weight1);
            weights[1] = Convert.ToSingle(JsonList[id - 1].weight2);
            weights[2] = Convert.ToSingle(JsonList[id - 1].weight3);
            weights[3] = Convert.ToSingle(JsonList[id - 1].weight4);
        }
        catch (Exception e)
        {
            weights = new float[4] { 1f, 0.75f, 0.5f, 0.25f};
            throw;
        }
        return weights;
    }
}
