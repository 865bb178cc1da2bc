/*
 * Turns the per-stage answer records in the player's scoresStatisList into scores, levels,
 * averages, stars and completion counts, and uploads new stage results. A stage is addressed by
 * unit and level, which GradeTool converts into a 1-based grade that indexes the list. The loops
 * walk 36 units of 5 levels each. Every score read here is recomputed from the stored correct
 * count, error count and time through CalculateRate and CalculateScore. A stage whose time is 0 or
 * less counts as unplayed. UpdateUnitLevelScore is the only method here that writes to the list.
 */
using System;
using System.Collections.Generic;
using ETHotfix;

namespace ETHotfix
{
    /// <summary>
    /// A serializable record of one stage: its score type, unit, level, time spent, correct and
    /// error counts, and the score computed at upload.
    /// </summary>
    [Serializable]
    public class ScoresStatis
    {
        public ScoreTypeEnum scoreType;
        public int unit;
        public int level;
        public int time;
        public int currectCount;
        public int errorCount;
        public int score;

        public ScoresStatis() { }

        /// <summary>
        /// Arguments come in unit, level, scoreType order, not in field order, and are passed
        /// unchanged to SetScores.
        /// </summary>
        public ScoresStatis(int unit, int level, ScoreTypeEnum scoreType, int time, int currectCount, int errorCount, int score)
        {
            SetScores(unit, level, scoreType, time, currectCount, errorCount, score);
        }

        public void SetScores(int unit, int level, ScoreTypeEnum scoreType, int time, int currectCount, int errorCount, int score)
        {
            this.unit = unit;
            this.level = level;
            this.scoreType = scoreType;
            this.time = time;
            this.currectCount = currectCount;
            this.errorCount = errorCount;
            this.score = score;
        }
    }

    /// <summary>
    /// 得分数据
    /// </summary>
    public class ScoreDataMgr : SingletonMono<ScoreDataMgr>
    {
        /// <summary>
        /// 获取单次答题的得分
        /// </summary>
        /// <param name="rate">必须是0.0 ~1.0的小数</param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static int CalculateScore(float rate, int time, int unit, int level)
        {
            // The rate is clamped into 0..1, so 1.2 counts as 1 and -0.1 counts as 0.
            if (rate > 1.0f)
            {
                rate = 1.0f;
            }
            if (rate < 0f)
            {
                rate = 0f;
            }

            // The time-weight strategy comes from the game score type config for this unit and
            // level, so the same time can weigh differently on different stages.
            int strategy = BaseJson<GameScoreTypeJsonMgr, GameScoreTypeJson>.Instance.GetScoreStrategy(unit, level);
            float timeWeight = GetScoreTimeWeight(time, strategy);
            int score = Formular(rate, time, timeWeight);
            return score;
        }

        private static int Formular(float rate, int time, float weight)
        {
            // Accuracy gives up to 80 points and the time weight up to 20 when the weight is at
            // most 1. For example, rate 0.75 and weight 0.5 give 60 + 10 = 70. The cast truncates,
            // and the result is clamped to 0..100.
            int scoreResult = (int)(80 * rate + 20 * weight);
            if (scoreResult < 0)
                scoreResult = 0;
            else if (scoreResult > 100)
                scoreResult = 100;
            return scoreResult;
        }

        private static float GetScoreTimeWeight(int time, int stratege)
        {
            float timeWeight = 1.0f;
            // Both arrays come from config for the strategy and must hold at least four entries
            // each; the ranges are tested in order as upper bounds.
            int[] ranges = BaseJson<ScoreTimeWeightJsonMgr, ScoreTimeWeight>.Instance.GetRanges(stratege);
            float[] weights = BaseJson<ScoreTimeWeightJsonMgr, ScoreTimeWeight>.Instance.GetWeights(stratege);
            // The first bound that is at least time wins. With ranges {30, 60, 90, 120}, a time of
            // 70 picks weights[2], and a time of 130 falls past every bound and gets weight 0.
            if (time <= ranges[0])
            {
                timeWeight = weights[0];
            }
            else if (time <= ranges[1])
            {
                timeWeight = weights[1];
            }
            else if (time <= ranges[2])
            {
                timeWeight = weights[2];
            }
            else if (time <= ranges[3])
            {
                timeWeight = weights[3];
            }
            else
            {
                timeWeight = 0;
            }
            return timeWeight;
        }

        public static float CalculateRate(int currect, int error)
        {
            int totalNum = currect + error;
            float rate = 0f;
            // No answers gives a rate of 0 instead of dividing by zero; 3 correct and 1 error give
            // 3 / 4 = 0.75.
            if (totalNum <= 0)
            {
                rate = 0;
            }
            else
            {
                rate = ((float)currect) / ((float)(currect + error));
            }
            return rate;
        }

        /// <summary>
        /// 返回单元的五项成绩  逻辑 记忆力 观察力 判断力 运算力
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public List<int> GetScoreList(int unit)
        {
            // Entries come in the order Logic, Memory, Observe, Judge, Math, and each one is that
            // type's average over the unit's played stages.
            List<int> scoreList = new List<int>();
            int logicScore = GetScoreByUnitAndType(unit, ScoreTypeEnum.Logic);
            scoreList.Add(logicScore);
            logicScore = GetScoreByUnitAndType(unit, ScoreTypeEnum.Memory);
            scoreList.Add(logicScore);
            logicScore = GetScoreByUnitAndType(unit, ScoreTypeEnum.Observe);
            scoreList.Add(logicScore);
            logicScore = GetScoreByUnitAndType(unit, ScoreTypeEnum.Judge);
            scoreList.Add(logicScore);
            logicScore = GetScoreByUnitAndType(unit, ScoreTypeEnum.Math);
            scoreList.Add(logicScore);
            return scoreList;
        }


        /// <summary>
        /// 返回单元的五项成绩对应的等级
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public List<int> GetScoreLevelList(int unit)
        {
            List<int> scoreList = GetScoreList(unit);
            List<int> scoreLevelList = new List<int>();
            for (int i = 0; i < scoreList.Count; i++)
            {
                // ScoreTool maps each score to a level, and the list keeps the same five-entry
                // order as GetScoreList.
                int level = ScoreTool.ToScoreLevelByScore(scoreList[i]);
                scoreLevelList.Add(level);
            }
            return scoreLevelList;
        }

        /// <summary>
        /// 获取某一阶段的分数
        /// </summary>
        /// <returns></returns>
        public static int GetScoreUnitLevel(int unit, int level)
        {
            int grade = GradeTool.ToGradeFromUnitAndLevel(unit, level);
            // grade is 1-based, which is why grade - 1 is used as the list index.
            ScoresStatis scoresStatis = SingletonMono<DataMgr>.Instance.Player.scoresStatisList[grade - 1];
            //未闯过的阶段（时间为0）不得分
            if (scoresStatis.time <= 0) return 0;
            // The score is recomputed from the stored counts and time, using this stage's own
            // strategy.
            return CalculateScore(CalculateRate(scoresStatis.currectCount, scoresStatis.errorCount), scoresStatis.time,unit, level);
        }

        /// <summary>
        /// 获取单元总分的平均分
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static int GetScoreUnitAvg(int unit)
        {
            int tempSum = 0;
            for (int i = 0; i < 5; i++)
            {
                tempSum += GetScoreUnitLevel(unit, i + 1);
            }

            // The sum is always divided by 5, so unplayed stages count as 0. For example, 90 + 80
            // + 0 + 0 + 0 gives 170 / 5 = 34 with integer division.
            return tempSum = tempSum / 5;
        }
        /// <summary>
        /// 获取单元总分
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static int GetScoreUnit(int unit)
        {
            // Sums the five stage scores, giving 0 to 500, with unplayed stages adding 0.
            int tempSum = 0;
            for (int i = 0; i < 5; i++)
            {
                tempSum += GetScoreUnitLevel(unit, i + 1);
            }
            return tempSum;//总分
        }

        /// <summary>
        /// 判断单元是否存在S级
        /// </summary>
        /// <param name="Unit"></param>
        /// <returns></returns>
        public bool IsExistSLvByUnit(int Unit)
        {
            bool isExistS = false;
            for (int j = 0; j < 5; j++)
            {
                int score = GetScoreUnitLevel(Unit, j + 1);
                int level = ScoreTool.ToScoreLevelByScore(score);
                // A ScoreTool level of 5 or more counts as S, and the loop stops at the first such
                // stage.
                if (level >= 5)
                {
                    isExistS = true;
                    break;
                }
            }
            return isExistS;
        }

        /// <summary>
        /// 判断单元是否全部为S级
        /// </summary>
        /// <param name="Unit"></param>
        /// <returns></returns>
        public bool IsAllSlvByUnit(int Unit)
        {
            // Counts the stages at S level; the method returns true only when all five stages
            // reach level 5 or more.
            int grade = 0;
            for (int j = 0; j < 5; j++)
            {
                int score = GetScoreUnitLevel(Unit, j + 1);
                int level = ScoreTool.ToScoreLevelByScore(score);
                if (level >= 5)
                {
                    grade++;
                }
            }
            if (grade >= 5)
                return true;
            else
                return false;
        }

        /// <summary>
        /// 获取所有已答阶段的平均分
        /// </summary>
        /// <returns></returns>
        public int GetScoreAvg()
        {
            int tempSum = 0;
            int count = 0;
            // Walks all 36 units by 5 levels and averages only scores above 0, so a played stage
            // that scored 0 is left out as well. If there are none, the result is 0.
            for (int i = 0; i < 36; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    int score = GetScoreUnitLevel(i + 1, j + 1);
                    if (score > 0)
                    {
                        tempSum += score;
                        count++;
                    }
                }
            }
            if (count == 0)
                return 0;
            return tempSum = tempSum / count;
        }

        /// <summary>
        /// 获取单元某一类型的平均分
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="scoreType"></param>
        /// <returns></returns>
        public int GetScoreByUnitAndType(int unit, ScoreTypeEnum scoreType)
        {
            int tempSum = 0;
            int count = 0;
            for (int i = 0; i < 5; i++)
            {
                int grade = GradeTool.ToGradeFromUnitAndLevel(unit, i + 1);
                ScoresStatis scoresStatis = SingletonMono<DataMgr>.Instance.Player.scoresStatisList[grade - 1];
                // Only played stages tagged with the requested type are counted; if there are
                // none, the result is 0 instead of a division by zero.
                if (scoresStatis.time > 0 && scoreType.Equals(scoresStatis.scoreType))
                {
                    count++;
                    tempSum += CalculateScore(CalculateRate(scoresStatis.currectCount, scoresStatis.errorCount), scoresStatis.time, unit, i + 1);
                }
            }
            if (count == 0)
                return 0;
            return tempSum / count;
        }

        /// <summary>
        /// 获取单元各类型的得分
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public Dictionary<ScoreTypeEnum, int> GetUnitScoreDic(int unit)
        {
            // Dictionary.Add throws on a repeated key, and here each of the five types is added
            // exactly once.
            Dictionary<ScoreTypeEnum, int> scoreDic = new Dictionary<ScoreTypeEnum, int>();
            scoreDic.Add(ScoreTypeEnum.Logic, GetScoreByUnitAndType(unit, ScoreTypeEnum.Logic));
            scoreDic.Add(ScoreTypeEnum.Memory, GetScoreByUnitAndType(unit, ScoreTypeEnum.Memory));
            scoreDic.Add(ScoreTypeEnum.Observe, GetScoreByUnitAndType(unit, ScoreTypeEnum.Observe));
            scoreDic.Add(ScoreTypeEnum.Judge, GetScoreByUnitAndType(unit, ScoreTypeEnum.Judge));
            scoreDic.Add(ScoreTypeEnum.Math, GetScoreByUnitAndType(unit, ScoreTypeEnum.Math));
            return scoreDic;
        }

        /// <summary>
        /// 获取所有单元某一类型的平均分
        /// </summary>
        /// <param name="scoreType"></param>
        /// <returns></returns>
        public int GetScoreByType(ScoreTypeEnum scoreType)
        {
            int tempSum = 0;
            int count = 0;
            // Uses the same filter as GetScoreByUnitAndType but across all 36 units, giving one
            // average per type over every played stage of that type.
            for (int i = 0; i < 36; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    int grade = GradeTool.ToGradeFromUnitAndLevel(i + 1, j + 1);
                    ScoresStatis scoresStatis = SingletonMono<DataMgr>.Instance.Player.scoresStatisList[grade - 1];
                    if (scoresStatis.time > 0 && scoreType.Equals(scoresStatis.scoreType))
                    {
                        count++;
                        tempSum += CalculateScore(CalculateRate(scoresStatis.currectCount, scoresStatis.errorCount), scoresStatis.time, i + 1, j + 1);
                    }
                }
            }
            if (count == 0)
                return 0;
            return tempSum / count;
        }

        /// <summary>
        /// 获取各类型的得分
        /// </summary>
        /// <returns></returns>
        public Dictionary<ScoreTypeEnum, int> GetScoreDic()
        {
            Dictionary<ScoreTypeEnum, int> scoreDic = new Dictionary<ScoreTypeEnum, int>();
            scoreDic.Add(ScoreTypeEnum.Logic, GetScoreByType(ScoreTypeEnum.Logic));
            scoreDic.Add(ScoreTypeEnum.Memory, GetScoreByType(ScoreTypeEnum.Memory));
            scoreDic.Add(ScoreTypeEnum.Observe, GetScoreByType(ScoreTypeEnum.Observe));
            scoreDic.Add(ScoreTypeEnum.Judge, GetScoreByType(ScoreTypeEnum.Judge));
            scoreDic.Add(ScoreTypeEnum.Math, GetScoreByType(ScoreTypeEnum.Math));
            return scoreDic;
        }

        /// <summary>
        /// 学习能力（五项得分之和）
        /// </summary>
        /// <returns></returns>
        public int GetLearningAbility()
        {
            // Adds the five per-type averages across all units; each part is 0..100, so the total
            // is 0..500.
            int logicScore = GetScoreByType(ScoreTypeEnum.Logic);
            int memoryScore = GetScoreByType(ScoreTypeEnum.Memory);
            int observeScore = GetScoreByType(ScoreTypeEnum.Observe);
            int judgeScore = GetScoreByType(ScoreTypeEnum.Judge);
            int mathScore = GetScoreByType(ScoreTypeEnum.Math);
            return logicScore + memoryScore + observeScore + judgeScore + mathScore;
        }

        /// <summary>
        /// 获取某一阶段的正确题数
        /// </summary>
        public int GetCurrectCountUnitLevel(int unit, int level)
        {
            int grade = GradeTool.ToGradeFromUnitAndLevel(unit, level);
            // Returns the raw correct count whether or not the stage was played.
            return SingletonMono<DataMgr>.Instance.Player.scoresStatisList[grade - 1].currectCount;
        }

        /// <summary>
        /// 获取单元的正确题数
        /// </summary>
        public int GetCurrectCountUnit(int unit)
        {
            int tempSum = 0;
            for (int i = 0; i < 5; i++)
            {
                tempSum += GetCurrectCountUnitLevel(unit, i + 1);
            }
            return tempSum;
        }

        /// <summary>
        /// 正确率（unit小于等于0时统计所有单元）
        /// </summary>
        public float currectRate(int unit = 0)
        {
            int currectSum = 0;
            int errorSum = 0;
            // A unit above 0 sums its five stages, while 0 or below sums all 36 units. For
            // example, 6 correct and 2 errors give 6 / 8 = 0.75.
            if (unit > 0)
            {
                for (int i = 0; i < 5; i++)
                {
                    int grade = GradeTool.ToGradeFromUnitAndLevel(unit, i + 1);
                    ScoresStatis scoresStatis = SingletonMono<DataMgr>.Instance.Player.scoresStatisList[grade - 1];
                    currectSum += scoresStatis.currectCount;
                    errorSum += scoresStatis.errorCount;
                }
            }
            else
            {
                for (int i = 0; i < 36; i++)
                {
                    for (int j = 0; j < 5; j++)
                    {
                        int grade = GradeTool.ToGradeFromUnitAndLevel(i + 1, j + 1);
                        ScoresStatis scoresStatis = SingletonMono<DataMgr>.Instance.Player.scoresStatisList[grade - 1];
                        currectSum += scoresStatis.currectCount;
                        errorSum += scoresStatis.errorCount;
                    }
                }
            }
            Debuger.Log("单元回答的总题数：" + (currectSum + errorSum));
            // Returns 0 when nothing was answered, so the division below never sees a zero total.
            if (currectSum + errorSum == 0)
                return 0f;
            Debuger.Log("正确率：" + currectSum * 1f / (currectSum + errorSum));
            return currectSum * 1f / (currectSum + errorSum);
        }

        /// <summary>
        /// 单元学习时长
        /// </summary>
        public int LearnTime(int unit)
        {
            int timeSum = 0;
            for (int i = 0; i < 5; i++)
            {
                int grade = GradeTool.ToGradeFromUnitAndLevel(unit, i + 1);
                ScoresStatis scoresStatis = SingletonMono<DataMgr>.Instance.Player.scoresStatisList[grade - 1];
                // Adds every stage's stored time, including unplayed stages.
                timeSum += scoresStatis.time;
            }
            return timeSum;
        }

        /// <summary>
        /// 单元每题平均用时
        /// </summary>
        public float LeanTimePerQuestion(int unit)
        {
            // Divides the unit's total time by a fixed 15, whatever number of questions was
            // actually answered.
            return LearnTime(unit) / 15f;
        }

        /// <summary>
        /// 所有已答阶段每题平均用时
        /// </summary>
        public float LearnTimePer()
        {
            int timeSum = 0;
            int count = 0;
            // The 180 entries cover 36 units of 5 levels. Only stages with time above 0 are
            // counted, and the total is divided by three per counted stage.
            for (int i = 0; i < 180; i++)
            {
                ScoresStatis scoresStatis = SingletonMono<DataMgr>.Instance.Player.scoresStatisList[i];
                if (scoresStatis.time > 0)
                {
                    timeSum += scoresStatis.time;
                    count++;
                }
            }
            if (count == 0)
                return 0f;
            return timeSum * 1f / (3 * count);
        }

        public static int GetUnitStars(int unit)
        {
            // Stars come from ScoreTool applied to the unit average, which already counts unplayed
            // stages as 0.
            int avgScore = GetScoreUnitAvg(unit);
            return ScoreTool.GetUnitStars(avgScore);
        }

        public static int GetStars()
        {
            int starSum = 0;
            // Sums the star counts of units 1 to 36.
            for (int i = 0; i < 36; i++)
            {
                starSum += GetUnitStars(i + 1);
            }
            return starSum;
        }

        /// <summary>
        /// 更新游戏得分（单元&级别&成绩更新web）
        /// </summary>
        /// <param name="unit"></param>
        /// <param name="level"></param>
        /// <param name="scoreType"></param>
        /// <param name="time"></param>
        /// <param name="currectCount"></param>
        /// <param name="errorCount"></param>
        public static void UpdateUnitLevelScore(int unit, int level, ScoreTypeEnum scoreType, int time, int currectCount, int errorCount, Action callBack = null)
        {
            // 计算单次练习得分
            int score = CalculateScore(CalculateRate(currectCount, errorCount), time, unit, level);
            // grade addresses both the server record and the local list slot updated on success.
            int grade = GradeTool.ToGradeFromUnitAndLevel(unit, level);
            // The upload sends the locally computed score, with scoreType sent as the enum
            // member's name.
            WebMgr.UpdateAllStagesScore(new UpdateStageInfoRequest()
            {
                userid = ID.usrId,
                grade = grade,
                scoreType = scoreType.ToString(),
                time = time,
                currectCount = currectCount,
                errorCount = errorCount,
                score = score,
            },
            (UpdateStageInfoResponse response) =>
            {
                // On code 0 the cached entry is replaced by a new record. On any other code the
                // cache keeps its old values and callBack is not called.
                if (response.code == 0)
                {
                    ScoresStatis scoresStatis = new ScoresStatis(unit, level, scoreType, time, currectCount, errorCount, score);
                    //更新本地缓存数据
                    SingletonMono<DataMgr>.Instance.Player.scoresStatisList[grade - 1] = scoresStatis;
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
            });
        }

        public static bool CheckFinishUnit(int unit) 
        {
            // A unit counts as finished only when all five stages have time above 0, and the loop
            // stops at the first unplayed stage.
            bool isFinish = true;
            for (int i = 0; i < 5; i++)
            {
                int grade = GradeTool.ToGradeFromUnitAndLevel(unit, i + 1);
                ScoresStatis scoresStatis = SingletonMono<DataMgr>.Instance.Player.scoresStatisList[grade - 1];
                if (scoresStatis.time <= 0)
                {
                    isFinish = false;
                    break;
                }
            }
            return isFinish;
        }

        public static int GetFinishUnit()
        {
            int unitFinishNum = 0;
            // Counts the finished units among units 1 to 36.
            for (int i = 0; i < 36; i++)
            {
                if (CheckFinishUnit(i + 1))
                {
                    unitFinishNum++;
                }
            }
            return unitFinishNum;
        }

    }
}
