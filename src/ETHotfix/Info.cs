using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 玩家数据：DataMgr 持有一份，用 LitJson 整份存到 PathUtility.mPlayerDataJson。
    /// 只有公开字段会被保存，新玩家的各项都是下面的初始值
    /// </summary>
    [Serializable]
    public class Info
    {
        /// <summary>
        /// 单元数 × 关卡数：每个付费档次（grade）一条成绩记录
        /// </summary>
        public const int GradeCount = 36 * 5;

        #region 个人信息
        public string Nickame = string.Empty;
        /// <summary>
        /// 生日 "年/月/日"
        /// </summary>
        public string birthday = string.Empty;
        /// <summary>
        /// 0男孩，1女孩
        /// </summary>
        public int gender = 0;
        public string wxId = string.Empty;
        /// <summary>
        /// 0不绑定；1绑定
        /// </summary>
        public int bindWx = 0;
        public int headImg = 0;
        public int skinId = 0;
        public List<int> headStore = new List<int>();
        public List<int> skinStore = new List<int>();
        public StageTypeEnum stageType = StageTypeEnum.None;
        public string SpineName = string.Empty;
        #endregion

        #region 金币 点赞 学习
        public int coin = 0;
        public int like = 0;
        public int learnDay = 0;
        public List<string> signDates = new List<string>();
        public bool isSign = false;
        public bool isFinishFirstLogin = false;
        public bool isFinishDayTask = false;
        #endregion

        #region 成绩
        /// <summary>
        /// 下标是 grade-1，time 为0表示这一关还没玩过
        /// </summary>
        public List<ScoresStatis> scoresStatisList = NewScoresStatisList();
        #endregion

        #region PK
        public int brainScore = 0;
        public int pkWinCount = 0;
        public int pkCount = 0;
        public int winningStreak = 0;
        #endregion

        #region 奖励 任务 道具
        public List<int> medalList = new List<int>();
        public List<int> giftList = new List<int>();
        public List<int> achievementList = new List<int>();
        public List<int> taskProgressList = new List<int>();
        /// <summary>
        /// 1已领取，0未领取
        /// </summary>
        public List<int> taskReceivedList = new List<int>();
        public int toolTips = 0;
        public int toolStrengthen = 0;
        public int toolProtect = 0;
        #endregion

        /// <summary>
        /// 每个付费档次一条空记录，按档次填好单元和关卡
        /// </summary>
        public static List<ScoresStatis> NewScoresStatisList()
        {
            List<ScoresStatis> list = new List<ScoresStatis>(GradeCount);
            for (int grade = 1; grade <= GradeCount; grade++)
            {
                ScoresStatis scoresStatis = new ScoresStatis();
                scoresStatis.unit = GradeTool.ToUnitByGrade(grade);
                scoresStatis.level = GradeTool.ToLevelByGrade(grade);
                list.Add(scoresStatis);
            }
            return list;
        }
    }
}
