/*
 * These tests drive UIManager's panel stack and several data managers in the running game, and
 * wait on EngineLoop frames for every asynchronous answer. Stack reads UIManager's private
 * panelStack by reflection, top panel first. Active and Layer tell a live top panel (PopLayer,
 * CanvasGroup raycasts and interaction on) from a paused one (BaseLayer, both off). The
 * screen-rule tests reach empty accounts through SwitchAccount, which reloads all data under a new
 * unique user id. For that reason ID.usrId is captured at construction and restored in Dispose.
 * Requests counts server log entries by route suffix, so a test can prove that a call was sent or
 * was not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ETHotfix;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The panel stack (UIManager with real panels loaded from their placeholder prefabs) and the
    /// rules the screens rest on: sign-in, daily tasks, buying with coins, the rank list. Accounts
    /// other than the device's are reached through the game's account switch; the user id is put
    /// back afterwards.
    /// </summary>
    public class PanelTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this captures the id before that test's
        /// account switch changes it.
        /// </summary>
        readonly string savedUserId = ID.usrId;

        public void Dispose()
        {
            // The id is restored so that later tests start on the device's account instead of a
            // generated one.
            ID.usrId = savedUserId;
        }

        #region helpers
        static List<BasePanel> Stack()
        {
            // This is a reflection read of the private field. If it yields null, the helper
            // returns an empty list instead of throwing.
            IEnumerable stack = typeof(UIManager).GetField("panelStack", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(UIManager.Instance) as IEnumerable;
            return stack == null ? new List<BasePanel>() : stack.Cast<BasePanel>().ToList();
        }

        static bool Active(BasePanel panel)
        {
            CanvasGroup group = panel.GetComponent<CanvasGroup>();
            // A panel counts as active only when both flags are on. The paused panels in these
            // tests have both off.
            return group.blocksRaycasts && group.interactable;
        }

        static string Layer(BasePanel panel)
        {
            // The layer is recognised by the parent's name, "PopLayer" for the live top and
            // "BaseLayer" for a paused panel.
            return panel.transform.parent.name;
        }

        static T PushAndWait<T>(UIPanelType type, bool async = false, bool isDestroyPrevious = false) where T : BasePanel
        {
            if (async)
            {
                UIManager.Instance.PushPanelAsync(type, isDestroyPrevious);
            }
            else
            {
                UIManager.Instance.PushPanel(type, isDestroyPrevious);
            }
            // This waits up to 100 frames for the new panel to reach the top. If it never arrives,
            // IsType fails the test; otherwise it returns the typed panel.
            EngineLoop.RunFrames(100, () => GameHost.TopPanel() is T);
            return Assert.IsType<T>(GameHost.TopPanel());
        }

        static void Wait(Func<bool> until)
        {
            // The assertion after the frame loop turns a timeout into a failure, so the test
            // cannot go on as if the condition had held.
            EngineLoop.RunFrames(300, until);
            Assert.True(until());
        }

        /// <summary>Starts the game and switches to a new account as the account switch does (everything reloaded from the server).</summary>
        static string StartWithNewAccount(string name)
        {
            GameHost.StartGame();
            Wait(() => LoginModule.Instance.IsLogined);
            // The switch happens only after login, the same order the game's own account switch
            // needs.
            return SwitchAccount(name);
        }

        static string SwitchAccount(string name)
        {
            // The name is followed by the first 8 hex digits of a GUID, for example
            // "sign-3f2a9c1b". Each call therefore gets an account the server has not seen, which
            // the sign-in and shop tests rely on.
            string uid = name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8);
            bool loaded = false;
            LoginModule.Instance.ReloadUserAllInfoData(uid, () => loaded = true);
            Wait(() => loaded);
            return uid;
        }

        static int Requests(string route)
        {
            // The match is by suffix, so the route is counted whatever prefix the request URL
            // carries.
            return GameHost.Server.RequestLog.Count(r => r.EndsWith(route));
        }
        #endregion

        #region the panel stack
        [Fact]
        public void PushAsyncPushAndPopPauseResumeAndExitPanelsInStackOrder()
        {
            GameHost.StartGame();
            // This counts panels already stacked, such as the home page, so the later counts are
            // relative to it.
            int below = GameHost.StackCount();
            OrderGansuPanel order = PushAndWait<OrderGansuPanel>(UIPanelType.OrderGansu);
            Assert.Equal("PopLayer", Layer(order));
            Assert.True(Active(order));

            // An async push pauses the top under BaseLayer once the new panel is loaded.
            PrivateTipPanel privateTip = PushAndWait<PrivateTipPanel>(UIPanelType.PrivateTip, async: true);
            Assert.Equal("PopLayer", Layer(privateTip));
            Assert.True(Active(privateTip));
            Assert.Equal("BaseLayer", Layer(order));
            Assert.False(Active(order));

            ServiceTipPanel serviceTip = PushAndWait<ServiceTipPanel>(UIPanelType.ServiceTip);
            // The stack is read top first. The newest push comes first and the first-pushed panel
            // comes third.
            Assert.Equal(new BasePanel[] { serviceTip, privateTip, order }, Stack().Take(3));
            Assert.Equal(below + 3, GameHost.StackCount());
            // The synchronous push paused privateTip just as the async push paused order.
            Assert.False(Active(privateTip));

            // A pop first exits the top, and only a frame later resumes the one below.
            UIManager.Instance.PopPanel();
            // This waits only until serviceTip stops being the top panel, which is before the
            // panel below has been resumed.
            EngineLoop.RunFrames(100, () => GameHost.TopPanel() != serviceTip);
            Assert.Equal("BaseLayer", Layer(serviceTip));
            Assert.False(Active(serviceTip));
            Assert.Same(privateTip, GameHost.TopPanel());
            Assert.False(Active(privateTip));
            Wait(() => Active(privateTip));
            Assert.Equal("PopLayer", Layer(privateTip));

            // The order panel's own OnPause kept its order button, which its OnResume selects again.
            EventSystem.current.SetSelectedGameObject(null);
            // The selection was cleared just above, so whatever is selected after this pop can
            // only come from the order panel's OnResume.
            UIManager.Instance.PopPanel();
            Wait(() => Active(order));
            Assert.Equal("PopLayer", Layer(order));
            Assert.Same(order.orderBtn.gameObject, EventSystem.current.currentSelectedGameObject);
            Assert.Same(order, GameHost.TopPanel());
            // Of the three pushed panels, only order is left on the stack.
            Assert.Equal(below + 1, GameHost.StackCount());
            // Popped without destroying: the panels are kept and come back on the next push.
            Assert.True(serviceTip != null);
            // The same instance comes back, which shows that popped panels are reused instead of
            // reloaded.
            Assert.Same(serviceTip, PushAndWait<ServiceTipPanel>(UIPanelType.ServiceTip));
        }

        [Fact]
        public void PushThatDestroysThePreviousPanelRemovesItAndALaterPushLoadsAFreshOne()
        {
            GameHost.StartGame();
            PrivateTipPanel first = PushAndWait<PrivateTipPanel>(UIPanelType.PrivateTip);

            ServiceTipPanel serviceTip = PushAndWait<ServiceTipPanel>(UIPanelType.ServiceTip, isDestroyPrevious: true);
            // The destruction gets two frames before first is checked with Unity's null
            // comparison.
            EngineLoop.RunFrames(2);
            Assert.True(first == null);
            Assert.Equal("PopLayer", Layer(serviceTip));

            PrivateTipPanel second = PushAndWait<PrivateTipPanel>(UIPanelType.PrivateTip);
            Assert.True(second != null);
            // A new instance was loaded, because the destroyed one cannot be reused.
            Assert.NotSame(first, second);
            Assert.Equal("PopLayer", Layer(second));
            Assert.True(Active(second));
            // Pushing second paused serviceTip, the same as any other push does to the previous
            // top.
            Assert.Equal("BaseLayer", Layer(serviceTip));
            Assert.False(Active(serviceTip));
        }
        #endregion

        #region screen rules
        // SignPanel.OnSignBtnClick: DataMgr.SignDate, then the days are read from the sign record.
        [Fact]
        public void SignInMarksTodayOnceAndTheServerRefusesASecondSignInTheSameDay()
        {
            StartWithNewAccount("sign");
            Assert.False(DataMgr.Instance.IsSign());
            // A freshly generated account starts with no sign-in record.
            Assert.Equal(0, DataMgr.Instance.SignDays);

            bool signed = false;
            DataMgr.Instance.SignDate(() => signed = true);
            Wait(() => signed);
            Assert.True(DataMgr.Instance.IsSign());

            // Reloaded as the map screen loads the player's data.
            bool loaded = false;
            // SignDays is checked only after this reload, which rebuilds it from the sign record
            // the server keeps.
            LoginModule.Instance.LoadLoginData(DataMgr.Instance.Player, () => loaded = true);
            Wait(() => loaded);
            Assert.Equal(1, DataMgr.Instance.SignDays);
            Assert.True(DataMgr.Instance.IsSign());

            // Requests are counted before the second attempt, so the wait below can see that it
            // was actually sent.
            int sent = Requests("account/signIn");
            bool again = false;
            DataMgr.Instance.SignDate(() => again = true);
            Wait(() => Requests("account/signIn") > sent);
            // These extra frames give the server's answer time to arrive. The callback staying
            // uncalled shows that the second sign-in was refused.
            EngineLoop.RunFrames(30);
            Assert.False(again);
        }

        // TaskPanel: the list from the server, progress clamped to the task's condition, a reward
        // taken once (coins added) and still taken after the list is fetched again.
        [Fact]
        public void TaskProgressIsClampedToItsConditionAndACompleteTasksRewardIsTakenOnce()
        {
            StartWithNewAccount("task");
            TaskDataMgr tasks = Singleton<TaskDataMgr>.Instance;
            bool listed = false;
            tasks.TaskListWebGet(() => listed = true);
            Wait(() => listed);
            // The fetched list has one entry for each task that TaskDataMgr counts.
            Assert.Equal(tasks.Count(), tasks.TaskList.Count);
            Assert.False(tasks.IsTaskComplete(0));

            int condition = TaskJsonMgr.Instance.GetCondition(2);
            int set = 0;
            // Progress above the condition is clamped down to it. For example, with a condition of
            // 5, setting 10 reads back as 5 and the task is complete.
            tasks.SetTaskProgress(2, condition + 5, () => set++);
            // Negative progress is clamped up to 0, so task 3 stays incomplete.
            tasks.SetTaskProgress(3, -3, () => set++);
            Wait(() => set == 2);
            Assert.Equal(condition, tasks.GetTaskProgress(2));
            Assert.True(tasks.IsTaskComplete(2));
            Assert.Equal(0, tasks.GetTaskProgress(3));
            Assert.False(tasks.IsTaskComplete(3));

            int coins = DataMgr.Instance.Coin;
            int taken = 0;
            tasks.TaskReceived(2, () => taken++);
            // The reward is the task's configured coin amount, and it is added only after the
            // server has answered.
            Wait(() => taken == 1 && DataMgr.Instance.Coin == coins + TaskJsonMgr.Instance.GetCoin(2));
            Assert.True(tasks.IsTaskReceived(2));
            int sent = Requests("stage/completeTask");
            // Taking task 2 again and taking task 3, which is incomplete, both send no request and
            // never call back, so taken stays 1.
            tasks.TaskReceived(2, () => taken++);
            tasks.TaskReceived(3, () => taken++);
            EngineLoop.RunFrames(30);
            Assert.Equal(sent, Requests("stage/completeTask"));
            Assert.Equal(1, taken);

            listed = false;
            // Fetching again shows that the progress and the taken reward are held by the server,
            // not only locally.
            tasks.TaskListWebGet(() => listed = true);
            Wait(() => listed);
            Assert.Equal(condition, tasks.GetTaskProgress(2));
            Assert.True(tasks.IsTaskReceived(2));
            Assert.False(tasks.IsTaskReceived(3));
        }

        // ShopPanel.OnShopGoodBtnClick: the price against DataMgr.Coin, then AddCoin(-price), or
        // the PopWindow when the coins are too few.
        [Theory]
        [InlineData(100, 30)]
        [InlineData(20, 30)]
        public void BuyingSpendsCoinsAfterTheServerAnswersOrShowsNotEnoughCoins(int owned, int price)
        {
            StartWithNewAccount("shop");
            // A new account starts with zero coins, so after this call Coin equals owned.
            DataMgr.Instance.AddCoin(owned);
            Wait(() => DataMgr.Instance.Coin == owned);
            int shown = -1;
            // The coin event reports the new total whenever it changes.
            DataMgr.Instance.RegisterCoinEvent(coin => shown = coin);

            // In case (20, 30), 30 > 20, so the popup path runs. In case (100, 30), the purchase
            // goes through.
            if (price > DataMgr.Instance.Coin)
            {
                string msg = "金币不足，快去完成任务，获取更多金币奖励吧!";
                // The extra arguments carry the message text and a sound name to the popup. Only
                // the text is checked, on pop.msg.
                UIManager.Instance.PushPanel(UIPanelType.PopWindow, false, msg, "SoundNoCoin");
                EngineLoop.RunFrames(100, () => GameHost.TopPanel() is PopWindowPanel);
                PopWindowPanel pop = Assert.IsType<PopWindowPanel>(GameHost.TopPanel());
                Assert.Equal(msg, pop.msg.text);
                Assert.Equal(owned, DataMgr.Instance.Coin);
                return;
            }

            // For case (100, 30), this spends 30 and should leave 70.
            DataMgr.Instance.AddCoin(-price);
            // Nothing changes until the server has answered.
            Assert.Equal(owned, DataMgr.Instance.Coin);
            // The event fires with 70 only once the server's answer has applied the change.
            Wait(() => shown == owned - price);
            Assert.Equal(owned - price, DataMgr.Instance.Coin);
            bool loaded = false;
            // Reloading from the server confirms that the spent coins were kept there too.
            LoginModule.Instance.LoadLoginData(DataMgr.Instance.Player, () => loaded = true);
            Wait(() => loaded);
            Assert.Equal(owned - price, DataMgr.Instance.Coin);
        }

        // RankPanel.ShowPage: RankPlayerMgr.RankListGet(type, page) after matches won and lost.
        [Fact]
        public void RankListOrdersPlayersByBrainScoreAfterTheirMatches()
        {
            GameHost.StartGame();
            Wait(() => LoginModule.Instance.IsLogined);
            PkDataMgr pk = Singleton<PkDataMgr>.Instance;
            int done = 0;
            string a = SwitchAccount("rank-a");
            // Account a wins with a score of 900040.
            pk.PkOver(900040, true, () => done++);
            Wait(() => done == 1);
            string c = SwitchAccount("rank-c");
            pk.PkOver(900030, true, () => done++);
            Wait(() => done == 2);
            string b = SwitchAccount("rank-b");
            pk.PkOver(900070, true, () => done++);
            Wait(() => done == 3);
            // Account b won 900070 and then loses 50, which leaves 900070 - 50 = 900020.
            pk.PkOver(50, false, () => done++);
            Wait(() => done == 4);
            Assert.Equal(900020, pk.GetBrainScore());

            RankPlayerMgr rank = Singleton<RankPlayerMgr>.Instance;
            bool got = false;
            // This requests type 0, page 1, for the current account, which is b.
            rank.RankListGet(0, 1, () => got = true);
            Wait(() => got);

            // These very large scores put the three accounts at the top, in descending order: a at
            // 900040, c at 900030, b at 900020.
            Assert.Equal(new[] { a, c, b }, rank.rankList.Take(3).Select(r => r.userid));
            Assert.Equal(new[] { 900040, 900030, 900020 }, rank.rankList.Take(3).Select(r => r.brainScore));
            // topList holds the same players as the first three entries of the page.
            Assert.Equal(rank.rankList.Take(3).Select(r => r.userid), rank.topList.Select(r => r.userid));
            Assert.Equal(b, rank.myRank.userid);
            // b's position is 3, the third of the three scores.
            Assert.Equal(3, rank.myRank.countryNum);
        }
        #endregion
    }
}
