/*
 * Converts between a linear grade number and a (unit, level) pair with five levels per unit. For
 * grades 1 and up the two ToXByGrade methods reverse ToGradeFromUnitAndLevel.
 */
using UnityEngine;

namespace ETHotfix
{
    public class GradeTool
    {

        /// <summary>
        /// 通过等价付费档次得到单元
        /// </summary>
        /// <param name="grade"></param>
        /// <returns></returns>
        public static int ToUnitByGrade(int grade)
        {

            // Only negatives are reset. Grade 0 still gives 1, because (0-1)/5 truncates to 0.
            // Grade 7 gives 6/5+1 = 2.
            if (grade < 0) { grade = 1; }
            return (grade - 1) / 5 + 1;
        }

        /// <summary>
        /// 通过付费档次返回单元阶段  比如 1 -> 1 , 6 -> 1 , 5 -> 5
        /// </summary>
        /// <param name="grade"></param>
        /// <returns></returns>
        public static int ToLevelByGrade(int grade)
        {
            if (grade <= 0)
            {
                return 0;
            }
            // A remainder of 0 means the last level of a unit: grade 10 gives 5, and grade 7 gives
            // 2.
            int r = grade % 5;
            if (r == 0) { r = 5; }

            return r;
        }
        /// <summary>
        /// 返回付费档次
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int ToGradeFromUnitAndLevel(int unit, int level)
        {
            // Out-of-range values are reset to 1, not clamped to the nearest bound. Unit 2 with
            // level 3 gives (2-1)*5+3 = 8, and the largest grade is 36*5 = 180.
            if (unit < 1 | unit > 36)
            {
                unit = 1;
            }
            if (level < 1 | level > 5)
            {
                level = 1;
            }
            return (unit - 1) * 5 + level;
        }

    }
}
