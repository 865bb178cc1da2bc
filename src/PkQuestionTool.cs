namespace ETHotfix
{
    /// <summary>
    /// PK 题目编号工具：每个单元 15 题（5 级，每级 3 题），编号从 1 开始。
    /// 编号 = (单元 - 1) * 15 + (级 - 1) * 3 + 序号，例如 1 单元 1 级 1 号为 1，2 单元 1 级 1 号为 16。
    /// </summary>
    public class PkQuestionTool
    {
        public const int LevelCount = 5;
        public const int IndexCount = 3;
        public const int QuestionsPerUnit = LevelCount * IndexCount;

        /// <summary>
        /// 由单元、级、序号（都从 1 开始）得到题目编号
        /// </summary>
        public static int ToPkQuestionIndex(int unit, int level, int index)
        {
            return (unit - 1) * QuestionsPerUnit + (level - 1) * IndexCount + index;
        }

        /// <summary>
        /// 题目编号所在的单元
        /// </summary>
        public static int ToUnitFromQuestions(int question)
        {
            if (question < 1) { question = 1; }
            return (question - 1) / QuestionsPerUnit + 1;
        }

        /// <summary>
        /// 题目编号所在的级（1 到 5）
        /// </summary>
        public static int ToLevelFromQuestions(int question)
        {
            if (question < 1) { question = 1; }
            return (question - 1) % QuestionsPerUnit / IndexCount + 1;
        }

        /// <summary>
        /// 题目编号在本级中的序号（1 到 3）
        /// </summary>
        public static int ToIndexFromQuestions(int question)
        {
            if (question < 1) { question = 1; }
            return (question - 1) % IndexCount + 1;
        }
    }
}
