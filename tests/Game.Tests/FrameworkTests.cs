/*
 * Checks the game's framework classes against the shipped config files and the score rules. The
 * config, GradeTool and MyDateTool tests call the singletons and static helpers directly, with no
 * game started. The score-storage tests first start the game through GameHost and run engine
 * frames until LoginModule reports a login, because UpdateUnitLevelScore goes through
 * GameHost.Server and stores the record only after the server answers. Tests run one at a time
 * (GameHost's assembly setting), so the shared DataMgr, ID.usrId and server state are not touched
 * by two tests at once.
 */
using System;
using System.Linq;
using ETHotfix;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game's own framework classes: config managers reading the shipped Resources/Config
    /// files, the score rules of ScoreDataMgr kept in DataMgr, GradeTool and MyDateTool.
    /// </summary>
    public class FrameworkTests
    {
        #region config managers
        /// <summary>
        /// The expected values come straight from the config files as shipped, so changing those
        /// files means changing these expectations.
        /// </summary>
        [Fact]
        public void ConfigManagersAnswerFromShippedConfig()
        {
            // ChannelConfigJson.json: evdabex has enterKey 0 (enabled) and homeKey 1 (disabled).
            Assert.True(ChannelConfigJsonMgr.Instance.IsEnterKey(ChannelEnum.evdabex));
            Assert.False(ChannelConfigJsonMgr.Instance.IsHomeKey(ChannelEnum.evdabex));
            Assert.Equal(AssetType.REMOTE, ChannelConfigJsonMgr.Instance.HomepageAssetType(ChannelEnum.evdabex));
            // xiaomi, which has no row, gets this same list below, so this assertion cannot tell
            // evdabex's configured list from the fallback.
            Assert.Equal(new[] { 289, 290, 291, 292, 347, 292, 292 }, ChannelDSConfig.Instance.GetDS(ChannelEnum.evdabex));
            // GameScoreTypeJson.json row 8 is T2L3, an observation lesson on strategy 1.
            Assert.Equal(ScoreTypeEnum.Observe, GameScoreTypeJsonMgr.Instance.GetScoreType(2, 3));
            Assert.Equal(1, GameScoreTypeJsonMgr.Instance.GetScoreStrategy(2, 3));
            Assert.Equal("第2单元观察力练习", GameScoreTypeJsonMgr.Instance.GetContentByUnitLvl(2, 3));
        }

        [Fact]
        public void ChannelConfigFallsBackForChannelNotInConfig()
        {
            // FindChannel gives -1 for a channel with no row; every flag then reads false and the
            // pk home panel name falls back to "PKHomePanel".
            Assert.Equal(-1, ChannelConfigJsonMgr.Instance.FindChannel(ChannelEnum.xiaomi));
            Assert.False(ChannelConfigJsonMgr.Instance.IsEnterKey(ChannelEnum.xiaomi));
            Assert.False(ChannelConfigJsonMgr.Instance.IsHomeKey(ChannelEnum.xiaomi));
            Assert.False(ChannelConfigJsonMgr.Instance.HomepageForceQuitApp(ChannelEnum.xiaomi));
            Assert.Equal("PKHomePanel", ChannelConfigJsonMgr.Instance.GetPkHomePanel(ChannelEnum.xiaomi));
            Assert.Equal(new[] { 289, 290, 291, 292, 347, 292, 292 }, ChannelDSConfig.Instance.GetDS(ChannelEnum.xiaomi));
        }

        [Theory]
        [InlineData(0, 0, ScoreTypeEnum.Logic)]    // clamped to T1L1
        [InlineData(1, 7, ScoreTypeEnum.Math)]     // level clamped to 5
        [InlineData(99, 9, ScoreTypeEnum.Math)]    // clamped to T36L5, the last of 180 rows
        [InlineData(3, 1, ScoreTypeEnum.Logic)]
        public void GameScoreTypeClampsUnitAndLevelToTheShippedRows(int unit, int level, ScoreTypeEnum expected)
        {
            // The cases trace to rows as grade = (unit - 1) * 5 + level after clamping: (99, 9)
            // clamps to unit 36, level 5, which is grade 180, the last row.
            Assert.Equal(expected, GameScoreTypeJsonMgr.Instance.GetScoreType(unit, level));
        }
        #endregion

        #region scores
        [Theory]
        [InlineData(3, 1, 0.75f)]
        [InlineData(2, 0, 1f)]
        [InlineData(0, 4, 0f)]
        [InlineData(0, 0, 0f)]     // no answers: 0, no division by zero
        public void CalculateRateIsCorrectOverAllAnswers(int currect, int error, float expected)
        {
            // The rate is right answers over all answers, e.g. 3 / (3 + 1) = 0.75; 0 over 0 gives
            // 0. Exact float equality holds here because 0.75, 1 and 0 are exact binary fractions.
            Assert.Equal(expected, ScoreDataMgr.CalculateRate(currect, error));
        }

        /// <summary>
        /// 80 points for accuracy, 20 for speed weighted by ScoreTimeWeightJson strategy 1
        /// (≤30 s: 1, ≤60: 0.75, ≤120: 0.5, ≤300: 0.25, later: 0).
        /// </summary>
        [Theory]
        [InlineData(0.75f, 20, 80)]
        [InlineData(0.75f, 30, 80)]
        [InlineData(0.75f, 31, 75)]
        [InlineData(0.75f, 120, 70)]
        [InlineData(1f, 300, 85)]
        [InlineData(1f, 301, 80)]
        [InlineData(1.5f, 0, 100)]   // rate clamped to 1
        [InlineData(-1f, 0, 20)]     // rate clamped to 0
        public void CalculateScoreWeighsAccuracyAndShippedTimeWeights(float rate, int time, int expected)
        {
            // Worked cases: 0.75 at 31 s gives 80 * 0.75 + 20 * 0.75 = 75; 0.75 at 120 s gives 60
            // + 10 = 70; 1 at 301 s gives 80 + 0 = 80.
            Assert.Equal(expected, ScoreDataMgr.CalculateScore(rate, time, 1, 1));
        }

        [Fact]
        public void UpdateUnitLevelScoreStoresInDataMgrAfterServerAccepts()
        {
            GameHost.StartGame();
            // The score request carries ID.usrId, which is set by the login, so the test waits for
            // IsLogined first.
            EngineLoop.RunFrames(300, () => LoginModule.Instance.IsLogined);
            Assert.True(LoginModule.Instance.IsLogined);

            bool answered = false;
            // T2L3, 3 right and 1 wrong in 45 s: 80 * 0.75 + 20 * 0.75 = 75.
            ScoreDataMgr.UpdateUnitLevelScore(2, 3, ScoreTypeEnum.Observe, 45, 3, 1, () => answered = true);
            EngineLoop.RunFrames(300, () => answered);

            Assert.True(answered);
            // The list is indexed by grade minus one: T2L3 is grade (2 - 1) * 5 + 3 = 8, so its
            // slot is index 7, and the server keeps it under the string "8".
            ScoresStatis stored = DataMgr.Instance.Player.scoresStatisList[7];
            Assert.Equal(2, stored.unit);
            Assert.Equal(3, stored.level);
            Assert.Equal(ScoreTypeEnum.Observe, stored.scoreType);
            Assert.Equal(45, stored.time);
            Assert.Equal(75, stored.score);
            GameServer.ScoreRecord onServer = GameHost.Server.State.User(ID.usrId).scores.Single(s => s.grade == "8");
            Assert.Equal(75, onServer.score);
            Assert.Equal("Observe", onServer.scoreType);
            // What the map and report panels read back from the stored record.
            Assert.Equal(75, ScoreDataMgr.GetScoreUnitLevel(2, 3));
            // The four unplayed stages (time 0) count 0: (75 + 0 * 4) / 5.
            Assert.Equal(0, ScoreDataMgr.GetScoreUnitLevel(2, 1));
            Assert.Equal(15, ScoreDataMgr.GetScoreUnitAvg(2));
            Assert.Equal(75, ScoreDataMgr.Instance.GetScoreByUnitAndType(2, ScoreTypeEnum.Observe));
            Assert.False(ScoreDataMgr.CheckFinishUnit(2));
            // A unit never played has no star on the map.
            Assert.Equal(0, ScoreDataMgr.GetUnitStars(5));
        }

        [Fact]
        public void UpdateUnitLevelScoreKeepsLocalRecordWhenServerRefuses()
        {
            GameHost.StartGame();
            EngineLoop.RunFrames(300, () => LoginModule.Instance.IsLogined);
            string user = ID.usrId;
            // No user id yet (before login): the server answers "userid is empty".
            ID.usrId = string.Empty;
            try
            {
                int before = GameHost.Server.RequestLog.Count;
                bool answered = false;
                ScoreDataMgr.UpdateUnitLevelScore(1, 2, ScoreTypeEnum.Memory, 20, 3, 0, () => answered = true);
                // The first wait only shows the request was sent; the extra 30 frames give the
                // refusal time to arrive before the test checks that the callback never ran.
                EngineLoop.RunFrames(300, () => GameHost.Server.RequestLog.Skip(before).Any(r => r.EndsWith("stage/updateScore")));
                EngineLoop.RunFrames(30);

                Assert.Contains(GameHost.Server.RequestLog.Skip(before), r => r.EndsWith("stage/updateScore"));
                Assert.False(answered);
                // T1L2 is grade 2, so index 1; a refused request leaves both its time and its
                // score at 0.
                Assert.Equal(0, DataMgr.Instance.Player.scoresStatisList[1].time);
                Assert.Equal(0, DataMgr.Instance.Player.scoresStatisList[1].score);
            }
            finally
            {
                ID.usrId = user;
            }
        }
        #endregion

        #region GradeTool and MyDateTool
        [Theory]
        [InlineData(1, 1)]
        [InlineData(5, 1)]
        [InlineData(6, 2)]
        [InlineData(180, 36)]
        [InlineData(0, 1)]
        [InlineData(-3, 1)]
        public void ToUnitByGradeGivesFiveGradesPerUnit(int grade, int unit)
        {
            // Five grades per unit: 1 to 5 give unit 1 and 6 gives unit 2; zero and negative
            // grades also give unit 1.
            Assert.Equal(unit, GradeTool.ToUnitByGrade(grade));
        }

        [Theory]
        [InlineData(1, 1)]
        [InlineData(5, 5)]
        [InlineData(6, 1)]
        [InlineData(180, 5)]
        [InlineData(0, 0)]
        [InlineData(-2, 0)]
        public void ToLevelByGradeGivesLevelOneToFive(int grade, int level)
        {
            // Positive grades cycle 1 to 5 (6 gives 1, 180 gives 5); zero and negative grades give
            // 0, not the 1 that ToUnitByGrade gives.
            Assert.Equal(level, GradeTool.ToLevelByGrade(grade));
        }

        [Theory]
        [InlineData(2, 3, 8)]
        [InlineData(1, 1, 1)]
        [InlineData(36, 5, 180)]
        [InlineData(0, 3, 3)]     // unit out of 1..36 counts as 1
        [InlineData(37, 2, 2)]
        [InlineData(2, 6, 6)]     // level out of 1..5 counts as 1
        [InlineData(2, 0, 6)]
        public void ToGradeFromUnitAndLevelClampsOutOfRangeToOne(int unit, int level, int grade)
        {
            // An out-of-range part counts as 1 before (unit - 1) * 5 + level is taken: (37, 2)
            // becomes (1, 2), which is 2, and (2, 6) becomes (2, 1), which is 6.
            Assert.Equal(grade, GradeTool.ToGradeFromUnitAndLevel(unit, level));
        }

        [Theory]
        [InlineData(-1, 1, true)]
        [InlineData(0, 0, true)]     // both ends inclusive
        [InlineData(1, 2, false)]
        [InlineData(-2, -1, false)]
        public void BetweenComparesTodayWithDateRange(int startDays, int endDays, bool expected)
        {
            // Both dates are built relative to today in yyyy-MM-dd form, so the cases hold on any
            // day the tests run.
            string start = DateTime.Today.AddDays(startDays).ToString("yyyy-MM-dd");
            string end = DateTime.Today.AddDays(endDays).ToString("yyyy-MM-dd");
            Assert.Equal(expected, MyDateTool.Between(start, end));
        }

        /// <summary>Online day D, offline day E: open from 15:00 on D-1 to 12:00 on E+1.</summary>
        [Theory]
        [InlineData(0, 0, true)]
        [InlineData(-5, 5, true)]
        [InlineData(-5, -3, false)]
        [InlineData(3, 5, false)]
        public void BetweenDateTimeWidensTheWindowAroundOnlineAndOffline(int onlineDays, int offlineDays, bool expected)
        {
            string online = DateTime.Today.AddDays(onlineDays).ToString("yyyy-MM-dd");
            string offline = DateTime.Today.AddDays(offlineDays).ToString("yyyy-MM-dd");
            // Traced through the summary's window: online in 3 days opens at 15:00 in 2 days,
            // still ahead, so false; offline 3 days ago closed at 12:00 2 days ago, so false.
            Assert.Equal(expected, MyDateTool.BetweenDateTime(online, offline));
        }

        [Fact]
        public void DateToolsRejectUnparsableDates()
        {
            // Unparsable input is handled differently by the two tools: Between throws
            // FormatException, while BetweenDateTime returns false.
            Assert.Throws<FormatException>(() => MyDateTool.Between("x", "2020-01-01"));
            Assert.False(MyDateTool.BetweenDateTime("bad", "bad"));
        }
        #endregion
    }
}
