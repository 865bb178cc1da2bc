/*
 * StartGame must return the home page panel under PopLayer, set the pay SDK, and lead to an
 * account/login request to the server.
 */
using System.Linq;
using ETHotfix;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsHomePageUnderPopLayerAndEntersIt()
        {
            // The log size is counted before start, so Skip searches only requests made by this
            // start.
            int before = GameHost.Server.RequestLog.Count;
            BasePanel panel = GameHost.StartGame();

            Assert.NotNull(panel);
            Assert.IsType<HomePagePanel>(panel);
            Assert.Equal("PopLayer", panel.transform.parent.name);
            Assert.NotNull(LoginModule.Instance.paySdk);
            // HomePagePanel.OnEnter logs the user in through LoginModule.
            EngineLoop.RunFrames(300, () => GameHost.Server.RequestLog.Skip(before).Any(r => r.EndsWith("account/login")));
            Assert.Contains(GameHost.Server.RequestLog.Skip(before), r => r.EndsWith("account/login"));
        }
    }
}
