/*
 * Static level data: QuestionAmount is indexed by subject 1 to 3 (slot 0 unused), LevelNames by
 * subject minus one, each list matching its count.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GamePrimary16_2
{
    public static class Common16_2
    {
        public static int[] QuestionAmount = {0, 4, 4, 6};

        public static List<List<string>> LevelNames = new List<List<string>>()
        {
            new List<string>() {"ma", "niu", "yang", "gou"},
            new List<string>() {"houzi", "zhu", "ji", "shizi"},
            new List<string>() {"laohu", "yazi", "daxiang", "qingwa", "mao", "jingyu"}
        };
    }
}
