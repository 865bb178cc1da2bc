namespace ETHotfix
{
    /// <summary>
    /// 竞赛题目编号工具
    /// A PK question id packs (unit, level, index): each unit holds 5 levels of 3 rounds, so 15 ids
    /// per unit, and ids start at 1. Unit 1 level 1 round 1 is 1, unit 1 level 2 round 1 is 4,
    /// unit 2 level 1 round 1 is 16.
    /// </summary>
    public static class PkQuestionTool
    {
        public const int LevelsPerUnit = 5;
        public const int IndexesPerLevel = 3;
        public const int IdsPerUnit = LevelsPerUnit * IndexesPerLevel;

        /// <summary>
        /// 由期、级、第几题合成题目编号（均从1开始）
        /// </summary>
        public static int ToPkQuestionIndex(int unit, int level, int index)
        {
            return (unit - 1) * IdsPerUnit + (level - 1) * IndexesPerLevel + index;
        }

        /// <summary>
        /// 题目编号中的期
        /// </summary>
        public static int ToUnitFromQuestions(int question)
        {
            return (question - 1) / IdsPerUnit + 1;
        }

        /// <summary>
        /// 题目编号中的级
        /// </summary>
        public static int ToLevelFromQuestions(int question)
        {
            return (question - 1) % IdsPerUnit / IndexesPerLevel + 1;
        }

        /// <summary>
        /// 题目编号中的第几题
        /// </summary>
        public static int ToIndexFromQuestions(int question)
        {
            return (question - 1) % IndexesPerLevel + 1;
        }
    }
}
