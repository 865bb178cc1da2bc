/*
 * Serializable player record holding login fields, sign-in, stage scores, PK counts, rewards and
 * tool counts. LoginModule fills it and it is saved whole as JSON. The field initializers give a
 * new Info non-null lists, headImg 1 and a full score list, so a new player can be shown or saved
 * before any server data arrives.
 */
using System;
using System.Collections.Generic;

namespace ETHotfix
{
    /// <summary>
    /// 玩家数据（DataMgr.Player）：登录接口返回的用户信息和各项进度，存档时整体写成json
    /// </summary>
    [Serializable]
    public class Info
    {
        /// <summary>
        /// 单元数 × 每单元阶段数，scoresStatisList 按 grade - 1 取值
        /// </summary>
        public const int UnitCount = 36;
        /// <summary>
        /// Together with UnitCount this gives 36 × 5 = 180 score slots.
        /// </summary>
        public const int LevelCount = 5;

        #region 用户信息
        public string Nickame = string.Empty;
        //生日 yyyy-MM-dd
        public string birthday = string.Empty;
        //0 男孩，1 女孩
        public int gender;
        public string wxId = string.Empty;
        //是否绑定了微信 0/1
        public int bindWx;
        //头像Id
        public int headImg = 1;
        //拥有的头像Id
        public List<int> headStore = new List<int>();
        //皮肤Id
        public int skinId;
        //拥有的皮肤Id
        public List<int> skinStore = new List<int>();
        public int coin;
        //被点赞数
        public int like;
        //学习天数
        public int learnDay;
        //学习难度
        public int grade;
        #endregion

        #region 签到与每日任务
        public bool isSign;
        public List<string> signDates = new List<string>();
        public bool isFinishFirstLogin;
        public bool isFinishDayTask;
        #endregion

        #region 闯关与PK
        public StageTypeEnum stageType = StageTypeEnum.Primary;
        public List<ScoresStatis> scoresStatisList = NewScoresStatisList();
        public int brainScore;
        public int winningStreak;
        public int pkWinCount;
        public int pkCount;
        #endregion

        #region 奖励、任务、道具
        public List<int> medalList = new List<int>();
        public List<int> achievementList = new List<int>();
        public List<int> giftList = new List<int>();
        public List<int> taskProgressList = new List<int>();
        public List<int> taskReceivedList = new List<int>();
        public int toolTips;
        public int toolStrengthen;
        public int toolProtect;
        #endregion

        /// <summary>
        /// 每个 grade 一条未练习（time 为 0）的记录
        /// </summary>
        public static List<ScoresStatis> NewScoresStatisList()
        {
            // The capacity is set for all 180 entries up front. Unit is the outer loop, so an
            // entry sits at index (unit - 1) × 5 + (level - 1); unit 2, level 3 is index 7, the
            // slot LoadStageScores fills for grade 8 through grade - 1.
            List<ScoresStatis> list = new List<ScoresStatis>(UnitCount * LevelCount);
            for (int unit = 1; unit <= UnitCount; unit++)
            {
                for (int level = 1; level <= LevelCount; level++)
                {
                    ScoresStatis s = new ScoresStatis();
                    s.unit = unit;
                    s.level = level;
                    list.Add(s);
                }
            }
            return list;
        }
    }
}
