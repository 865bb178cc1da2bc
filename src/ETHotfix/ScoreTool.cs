/*
 * Maps a 0..100 score to a grade level and a unit's average score to stars. Both treat 0 or below
 * as not played and return 0, then test rising exclusive upper bounds in order.
 */
namespace ETHotfix
{
    /// <summary>
    /// 分数换算：分数（0..100）→ 等级 1..5（D C B A S），单元平均分 → 星星 0..3
    /// </summary>
    public class ScoreTool
    {
        /// <summary>
        /// 0分（没玩过）为0级；低于60为D(1)，60起C(2)，70起B(3)，80起A(4)，90起S(5)
        /// </summary>
        public static int ToScoreLevelByScore(int score)
        {
            if (score <= 0)
            {
                return 0;
            }
            if (score < 60)
            {
                return 1;
            }
            if (score < 70)
            {
                return 2;
            }
            // Example: 75 fails the tests against 60 and 70 and passes this one, giving 3 (B).
            // Exactly 70 also lands here.
            if (score < 80)
            {
                return 3;
            }
            if (score < 90)
            {
                return 4;
            }
            return 5;
        }

        /// <summary>
        /// 单元平均分得到的星星：没玩过0颗，低于70一颗，70起两颗，90起三颗
        /// </summary>
        public static int GetUnitStars(int avgScore)
        {
            if (avgScore <= 0)
            {
                return 0;
            }
            if (avgScore < 70)
            {
                return 1;
            }
            // Example: an average of 75 gives 2 stars, as does 70, while 90 falls through to 3.
            if (avgScore < 90)
            {
                return 2;
            }
            return 3;
        }
    }
}
