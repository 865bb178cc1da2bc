/*
 * Data record of one training result: grade, training type, time, correct and error counts, score.
 */
namespace ETHotfix
{
    /**
    * 训练分数记录
    */
    public class UserScore
    {
        public string grade;

        //训练类型
        public string scoreType;

        public int time;

        public int currectCount;

        public int errorCount;

        public int score;
    }
}
