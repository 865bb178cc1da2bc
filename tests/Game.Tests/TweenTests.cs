/*
 * BgMove from its prefab drives the background to a level. Its callback must fire only when the
 * roughly six-second move ends, leaving x at the value the case expects.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class TweenTests
    {
        [Theory]
        [InlineData(1, false, -2560f)]
        [InlineData(2, true, -1280f)]
        public void BgMoveCallsBackOnlyWhenTheDriveToTheLevelEnds(int level, bool isPk, float expectedX)
        {
            try
            {
                GameHost.NewScene();
                GameObject bg = Object.Instantiate(Resources.Load<GameObject>("BgMove"));
                ValvaTo.BgMove move = bg.GetComponent<ValvaTo.BgMove>();
                RectTransform rt = (RectTransform)bg.transform;
                bool arrived = false;

                move.Move(level, () => arrived = true, isPk);
                float start = Time.time;
                EngineLoop.RunFrames(5000, () => Time.time - start >= 3f);
                Assert.False(arrived);
                // At three seconds the background has left 0 but not reached its target. For level
                // 1, x lies between -2559 and -1.
                Assert.InRange(rt.anchoredPosition.x, expectedX + 1f, -1f);

                EngineLoop.RunFrames(5000, () => arrived);
                Assert.True(arrived);
                Assert.InRange(Time.time - start, 6f, 6.2f);
                Assert.Equal(expectedX, rt.anchoredPosition.x, 2);
            }
            finally
            {
                // KillAll runs in finally, so that a failed assertion does not leave a tween
                // running into the next test.
                DOTween.KillAll();
            }
        }
    }
}
