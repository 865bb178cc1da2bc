using ETHotfix;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The engine stand-in as the project's own code uses it: coroutine timing under GameTool,
    /// and DataMgr's saved flag in PlayerPrefs across launches.
    /// </summary>
    public class EngineTests
    {
        [Fact]
        public void GameToolHidesObjectAfterItsWaitForSecondsAndCanBeStopped()
        {
            GameHost.StartGame();
            GameObject tip = new GameObject("tip");
            tip.SetActive(false);
            bool called = false;

            GameTool.Instance.DelayHideGameObj(tip, 1f, () => called = true);
            Assert.True(tip.activeSelf);

            float start = Time.time;
            EngineLoop.RunFrames(1000, () => Time.time - start >= 0.9f);
            Assert.True(tip.activeSelf);
            Assert.False(called);
            EngineLoop.RunFrames(1000, () => called);
            Assert.True(called);
            Assert.False(tip.activeSelf);
            Assert.InRange(Time.time - start, 1f, 1.2f);

            // MyStopAllCoroutine drops a pending delay (games call it on destroy).
            GameObject other = new GameObject("other");
            GameTool.Instance.DelayHideGameObj(other, 0.2f);
            GameTool.Instance.MyStopAllCoroutine();
            start = Time.time;
            EngineLoop.RunFrames(1000, () => Time.time - start >= 0.5f);
            Assert.True(other.activeSelf);
        }

        [Fact]
        public void DataMgrFreePkFlagIsKeptInTheSaveFolderForTheNextLaunch()
        {
            GameHost.StartGame();
            string firstSave = Application.persistentDataPath;
            Assert.False(DataMgr.Instance.IsPlayOnceFree);
            DataMgr.Instance.IsPlayOnceFree = true;

            // Another install (fresh save folder) does not see it.
            GameHost.StartGame();
            Assert.False(DataMgr.Instance.IsPlayOnceFree);

            // The same install, launched again, does: a new DataMgr reads it from the saved prefs.
            Application.persistentDataPath = firstSave;
            GameHost.RestartGame();
            Assert.True(DataMgr.Instance.IsPlayOnceFree);
            DataMgr.Instance.IsPlayOnceFree = false;
            Assert.False(DataMgr.Instance.IsPlayOnceFree);
        }
    }
}
