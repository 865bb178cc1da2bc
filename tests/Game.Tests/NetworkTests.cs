using ETHotfix;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game's web client (WebMgr -> WebConnector) against the server stand-in, joined as the
    /// program joins it: the home page logs in through LoginModule, DataMgr sends the player's
    /// changes, an account switch reloads everything from the server.
    /// </summary>
    public class NetworkTests
    {
        static void StartAndLogIn()
        {
            GameHost.StartGame();
            EngineLoop.RunFrames(300, () => LoginModule.Instance.IsLogined);
            Assert.True(LoginModule.Instance.IsLogined);
        }

        [Fact]
        public void LoginBringsBackWhatTheServerKeptForTheUser()
        {
            StartAndLogIn();
            Info before = DataMgr.Instance.Player;
            int coins = before.coin;
            bool updated = false;

            DataMgr.Instance.UsrInfoUpdate("小星星", "2018/5/1", false, () => updated = true);
            DataMgr.Instance.AddCoin(25);
            EngineLoop.RunFrames(300, () => updated && DataMgr.Instance.Coin == coins + 25);
            bool reloaded = false;
            LoginModule.Instance.ReloadUserAllInfoData(ID.usrId, () => reloaded = true);
            EngineLoop.RunFrames(300, () => reloaded);

            Assert.True(reloaded);
            Info after = DataMgr.Instance.Player;
            Assert.NotSame(before, after);
            Assert.Equal("小星星", after.Nickame);
            Assert.Equal("2018/5/1", after.birthday);
            Assert.Equal(1, after.gender);
            Assert.Equal(coins + 25, after.coin);
            Assert.True(after.learnDay >= 1);
        }

        [Fact]
        public void FailedRequestCallsTheErrorCallbackAndShowsNoNet()
        {
            StartAndLogIn();
            Assert.IsNotType<NoNetPanel>(GameHost.TopPanel());
            GameServerStub dead = new GameServerStub();
            string deadUrl = dead.Start();
            dead.Stop();
            // WebMgr reads the platform prefix on every call (the game prefix only once).
            string saved = PathUtility.urlPlatformPrefix;
            try
            {
                PathUtility.urlPlatformPrefix = deadUrl + GameServerStub.PlatformPrefix;
                bool reloaded = false;

                // The account's platform info fails; its error callback goes on to the game login.
                LoginModule.Instance.ReloadUserAllInfoData(ID.usrId, () => reloaded = true);
                EngineLoop.RunFrames(300, () => reloaded);

                Assert.True(reloaded);
                Assert.IsType<NoNetPanel>(GameHost.TopPanel());
            }
            finally
            {
                PathUtility.urlPlatformPrefix = saved;
            }
        }
    }
}
