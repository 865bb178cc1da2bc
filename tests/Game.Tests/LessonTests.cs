using System.IO;
using System.Linq;
using System.Reflection;
using ETHotfix;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// One lesson through the program's own path: the developer's setting opens DeveloperGamePanel,
    /// which loads the lesson prefab by name; and GameBasePanel's shared end-of-game path.
    /// </summary>
    public class LessonTests
    {
        /// <summary>
        /// Starts the program with the developer's setting for one lesson (what the inspector sets on
        /// GlobalConfig, which GameStart's Awake creates) and runs frames until DeveloperGamePanel is on top.
        /// </summary>
        static DeveloperGamePanel StartDeveloperGame(int unit, int level)
        {
            GameHost.NewScene();
            ServeLessonArt(unit, level);
            GameObject start = new GameObject("GameStart");
            start.SetActive(false);
            start.AddComponent<GameStart>();
            start.SetActive(true);
            GlobalConfig.Instance.gameAccessEnum = GameAccessTypeEnum.DeveloperGame;
            GlobalConfig.Instance.developerGame.unit = unit;
            GlobalConfig.Instance.developerGame.level = level;
            EngineLoop.RunFrames(300, () => GameHost.TopPanel() is DeveloperGamePanel);
            return GameHost.TopPanel() as DeveloperGamePanel;
        }

        /// <summary>
        /// The server's blank art for one lesson, as stand-in bundle files: its title sound and its prefab.
        /// </summary>
        static void ServeLessonArt(int unit, int level)
        {
            string res = Path.Combine(GameHost.Server.ResourceFolder, "res");
            Directory.CreateDirectory(res);
            File.WriteAllText(Path.Combine(res, string.Format("GamePrimaryNameT{0}L{1}.ab", unit, level)), "placeholder:AudioClip");
            File.WriteAllText(Path.Combine(res, string.Format("GamePrimaryT{0}L{1}.ab", unit, level)), "placeholder:GameObject");
        }

        /// <summary>
        /// DeveloperGamePanel's own path (GameLoader: the sounds, then the lesson bundle) brings the
        /// lesson under the panel.
        /// </summary>
        static GameBasePanel LoadLesson(DeveloperGamePanel dgp)
        {
            EngineLoop.RunFrames(600, () => dgp.game.GetComponent<GameBasePanel>() != null);
            return dgp.game.GetComponent<GameBasePanel>();
        }

        [Fact]
        public void DeveloperSettingOpensTheLessonItNames()
        {
            int before = GameHost.Server.RequestLog.Count;
            DeveloperGamePanel dgp = StartDeveloperGame(3, 1);

            Assert.NotNull(dgp);
            Assert.Equal(GamePlayModeEnum.Review, DataMgr.Instance.GamePlayMode);
            // OnEnter builds the lesson's names from the setting and asks for its title sound first.
            EngineLoop.RunFrames(100, () => GameHost.Server.RequestLog.Skip(before).Any(r => r.EndsWith("res/GamePrimaryNameT3L1.ab")));
            Assert.Contains(GameHost.Server.RequestLog.Skip(before), r => r.EndsWith("res/GamePrimaryNameT3L1.ab"));

            GameBasePanel lesson = LoadLesson(dgp);

            Assert.IsType<GamePrimaryT3L1>(lesson);
            Assert.Same(dgp.gameView, dgp.game.parent);
            Assert.Equal(Vector3.zero, dgp.bg.localScale);
            EngineLoop.RunFrames(2);
            Assert.True(lesson.EnableQuitGame);
        }

        [Fact]
        public void GameOverInDayTaskSendsScoreAndStoresItInDataMgr()
        {
            DeveloperGamePanel dgp = StartDeveloperGame(3, 1);
            GameBasePanel lesson = LoadLesson(dgp);
            bool logged = false;
            LoginModule.Instance.LoginGameUsr(DataMgr.Instance.Player, () => logged = true);
            EngineLoop.RunFrames(300, () => logged);
            Assert.True(logged);
            // Learning progress 10 done, so the day task challenges grade 11: T3L1.
            int oldGrade = GradeDataMgr.Instance.Grade;
            bool graded = false;
            GradeDataMgr.Instance.UpdateGrade(10, () => graded = true);
            EngineLoop.RunFrames(300, () => graded);
            try
            {
                Assert.Equal(3, GradeDataMgr.Instance.UnitChallenge);
                Assert.Equal(1, GradeDataMgr.Instance.LevelChallenge);
                // What the home page's day-task button sets before it opens a lesson.
                DataMgr.Instance.GamePlayMode = GamePlayModeEnum.DayTask;
                EngineLoop.RunFrames(60);
                int before = GameHost.Server.RequestLog.Count;

                // The lesson's own end (EndWaiting after its third round) calls GameOverSendScore.
                typeof(GameBasePanel).GetMethod("GameOverSendScore", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(lesson, null);
                Assert.True(lesson.isOverGame);
                EngineLoop.RunFrames(300, () => DataMgr.Instance.Player.scoresStatisList[10].time > 0);

                Assert.Contains(GameHost.Server.RequestLog.Skip(before), r => r.EndsWith("stage/updateScore"));
                ScoresStatis stored = DataMgr.Instance.Player.scoresStatisList[10];
                Assert.Equal(3, stored.unit);
                Assert.Equal(1, stored.level);
                Assert.Equal(ScoreTypeEnum.Logic, stored.scoreType);
                Assert.Equal(0, stored.currectCount);
                Assert.Equal(0, stored.errorCount);
                Assert.InRange(stored.time, 2, 30);
                // No answers within 30 s: 80 * 0 + 20 * 1.
                Assert.Equal(20, stored.score);
                GameServer.ScoreRecord onServer = GameHost.Server.State.User(ID.usrId).scores.Single(s => s.grade == "11");
                Assert.Equal(20, onServer.score);
                Assert.Equal(stored.time, onServer.time);
            }
            finally
            {
                graded = false;
                GradeDataMgr.Instance.UpdateGrade(oldGrade, () => graded = true);
                EngineLoop.RunFrames(300, () => graded);
            }
        }
    }
}
