using System;
using System.Linq;
using ETHotfix;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Orders through the channel's pay SDK (default channel evdabex: PayOtt), as the order panel
    /// places them, with the platform stand-in answering paid or unpaid.
    /// </summary>
    public class PayTests : IDisposable
    {
        public PayTests()
        {
            PlatformStub.Reset();
            Singleton<OrderDataMgr>.Instance.ClearOrder();
        }

        public void Dispose()
        {
            PlatformStub.Reset();
            Singleton<OrderDataMgr>.Instance.ClearOrder();
        }

        [Theory]
        [InlineData("0", false, StageTypeEnum.Primary)]
        [InlineData("0", true, StageTypeEnum.Primary)]
        [InlineData("2", true, StageTypeEnum.Advance)]
        [InlineData("6", true, StageTypeEnum.All)]
        public void OrderBuysTheProductsLessonsOnlyWhenThePlatformAnswersPaid(string product, bool paid, StageTypeEnum stage)
        {
            GameHost.StartGame();
            IPaySdk paySdk = LoginModule.Instance.paySdk;
            Assert.Equal("PayOtt", paySdk.GetType().Name);
            PlatformStub.SetPaidForTest(paid);

            // OrderPanel.PayOrder: the product's index as text.
            paySdk.PayAction(product);
            EngineLoop.RunFrames(100, () => PlatformStub.SentMessages.Any(m => m.StartsWith("AndroidCallBack.PayCallBack(")));
            Assert.Contains(PlatformStub.SentMessages, m => m.StartsWith("AndroidCallBack.PayCallBack("));
            // The SDK's answer arrives on the next frame.
            EngineLoop.RunFrames(3);

            OrderDataMgr orders = Singleton<OrderDataMgr>.Instance;
            Assert.Equal(paid, orders.IsOrderPlayer());
            Assert.Equal(paid, orders.IsBuyLesson(stage));
            if (stage != StageTypeEnum.All)
            {
                Assert.False(orders.IsBuyLesson(StageTypeEnum.All));
                Assert.False(orders.IsBuyLesson(StageTypeEnum.Medium));
            }
        }

        // Fault: WebMgr.Authen (src/WebMgr.cs) posts to the fixed address
        // http://trade.example:5000/v1/united/order/auth, not under PathUtility's server root, so the
        // request never reaches the server stand-in: NoNet is pushed and the answer never comes.
        [Fact]
        public void AuthenticationOfAnUnpaidUserAnswersNotOrdered()
        {
            GameHost.StartGame();
            EngineLoop.RunFrames(300, () => LoginModule.Instance.IsLogined);
            bool? ordered = null;

            Singleton<OrderDataMgr>.Instance.Authen(isOrder => ordered = isOrder);
            EngineLoop.RunFrames(300, () => ordered != null);

            Assert.False(ordered);
        }
    }
}
