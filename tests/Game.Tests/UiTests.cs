/*
 * Tests that drive the game UI in the running engine. One test pushes the order panel, clicks its
 * order button through the EventSystem, and checks that the sub panel is on top while the order
 * panel stays under BaseLayer. The other builds two bare buttons, registers them with
 * ButtonEventUtils, and checks that moving the selection scales each button's "selectedimg" child
 * between zero and one.
 */
using ETHotfix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class UiTests
    {
        [Fact]
        public void OrderGansuOrderButtonClickPushesThePackagePanel()
        {
            GameHost.StartGame();
            int before = GameHost.StackCount();
            UIManager.Instance.PushPanel(UIPanelType.OrderGansu);
            // The assertion on the next line fails if the OrderGansuPanel is not on top once these
            // frames have run.
            EngineLoop.RunFrames(60, () => GameHost.TopPanel() is OrderGansuPanel);
            OrderGansuPanel order = Assert.IsType<OrderGansuPanel>(GameHost.TopPanel());

            // A click as the EventSystem delivers it reaches the listener OrderGansuPanel.Start added.
            ExecuteEvents.Execute(order.orderBtn.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
            EngineLoop.RunFrames(60, () => GameHost.TopPanel() is OrderGansuSubPanel);

            Assert.IsType<OrderGansuSubPanel>(GameHost.TopPanel());
            // One push is counted for the order panel and one for the sub panel, so the stack
            // grows by exactly two.
            Assert.Equal(before + 2, GameHost.StackCount());
            // The order panel was paused under BaseLayer, not destroyed.
            Assert.True(order != null);
            Assert.Equal("BaseLayer", order.transform.parent.name);
        }

        /// <summary>
        /// The child must be named "selectedimg" and start at zero scale, because the focus test
        /// finds it by that name and checks that its scale is zero before selection.
        /// </summary>
        static Button NewButton(string name)
        {
            GameObject go = new GameObject(name);
            Button button = go.AddComponent<Button>();
            go.AddComponent<ButtonMonoBehavior>();
            GameObject img = new GameObject("selectedimg");
            img.transform.SetParent(go.transform, false);
            img.transform.localScale = Vector3.zero;
            return button;
        }

        [Fact]
        public void FocusMoveScalesTheSelectedImageOfButtonsRegisteredWithButtonEventUtils()
        {
            GameHost.StartGame();
            Button first = NewButton("first");
            Button second = NewButton("second");
            ETHotfix.ButtonEventUtils.RegisterBtns(first, second);

            // Only the selected button's image should scale to one; the other stays at zero.
            first.Select();
            Assert.Equal(Vector3.one, first.transform.Find("selectedimg").localScale);
            Assert.Equal(Vector3.zero, second.transform.Find("selectedimg").localScale);

            // Setting the selection directly on the EventSystem is expected to swap the two
            // scales.
            EventSystem.current.SetSelectedGameObject(second.gameObject);
            Assert.Equal(Vector3.zero, first.transform.Find("selectedimg").localScale);
            Assert.Equal(Vector3.one, second.transform.Find("selectedimg").localScale);
        }
    }
}
