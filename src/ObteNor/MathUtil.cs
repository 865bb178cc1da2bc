/*
 * Draws several distinct random integers from a range by removing each pick from a pool.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObteNor
{
    /// <summary>
    /// 数学公式 tools
    /// </summary>
    public static class MathUtil
    {

        /// <summary>
        /// 从min 到 max 中随机产生正整数，返回指定个不重复的值
        /// </summary>
        /// <param name="number">产生随机数的个数</param>
        /// <param name="min">随机数的最小值</param>
        /// <param name="max">随机数的最大值</param>
        /// <returns></returns>
        public static List<int> GetDifferentRandom(int number, int min, int max)
        {

            List<int> allList = new List<int>();
            List<int> resultList = new List<int>();
            // The pool includes both ends: min 1, max 5 gives {1, 2, 3, 4, 5}.
            for (int i = min; i <= max; i++)
            {
                allList.Add(i);
            }
            for (int i = 0; i < number; i++)
            {
                // Unity's int Random.Range excludes its upper bound, so the index stays inside the
                // remaining pool; number must not exceed max - min + 1, or the emptied pool is
                // indexed and throws.
                int number1 = Random.Range(0, allList.Count);
                resultList.Add(allList[number1]);
                allList.RemoveAt(number1);
            }
            return resultList;
        }
    }
}
