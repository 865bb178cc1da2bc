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
            BasePanel panel = GameHost.StartGame();

            Assert.NotNull(panel);
            Assert.IsType<HomePagePanel>(panel);
            Assert.Equal("PopLayer", panel.transform.parent.name);
            Assert.True(panel.gameObject.activeInHierarchy);
            Assert.True(panel.GetComponent<CanvasGroup>().blocksRaycasts);
            Assert.NotNull(LoginModule.Instance.paySdk);
        }
    }
}
