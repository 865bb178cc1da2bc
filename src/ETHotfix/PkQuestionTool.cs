namespace ETHotfix
{
    /// <summary>
    /// PK题目编号：每单元5关、每关3题，编号 = (单元-1)*15 + (关卡-1)*3 + 题号，从1开始。
    /// 例如 1单元1关第1题为1，2单元3关第2题为 15+6+2 = 23
    /// </summary>
    public class PkQuestionTool
    {
        public const int LevelCount = 5;
        public const int IndexCount = 3;
        public const int UnitQuestionCount = LevelCount * IndexCount;

        public static int ToPkQuestionIndex(int unit, int level, int index)
        {
            return (unit - 1) * UnitQuestionCount + (level - 1) * IndexCount + index;
        }

        public static int ToUnitFromQuestions(int question)
        {
            return (question - 1) / UnitQuestionCount + 1;
        }

        public static int ToLevelFromQuestions(int question)
        {
            return (question - 1) % UnitQuestionCount / IndexCount + 1;
        }

        public static int ToIndexFromQuestions(int question)
        {
            return (question - 1) % IndexCount + 1;
        }
    }
}
