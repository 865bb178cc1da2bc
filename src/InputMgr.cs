/*
 * Lets game code ask, frame by frame, whether a remote key went down, by mapping KeyCodeInput
 * values onto Unity key codes. Enter and Home can be switched off through the two public flags.
 * KeyCodeEnterClick builds on this to press whatever EventSystem has selected when Enter goes
 * down, so it has to be called every frame to catch the key.
 */
using System;
using ETHotfix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 遥控器按键管理：把电视盒子遥控器的按键统一成 KeyCodeInput，
/// 并让确认键点击当前选中的按钮（遥控器的确认键不走 Unity 的 Submit）
/// </summary>
public class InputMgr : SingletonMono<InputMgr>
{
    /// <summary>
    /// 确认键是否可用，游戏暂停提示、动画播放时会临时关闭
    /// </summary>
    public bool enableEnterKey = true;
    /// <summary>
    /// 渠道是否响应Home键（渠道配置 homeKey 为0时响应）
    /// </summary>
    public bool enableHomeKey = false;

    private void Start()
    {
        // 渠道配置决定Home键，没有对应渠道时不响应
        if (SingletonMono<GlobalConfig>.Instance != null)
        {
            // enableHomeKey stays false when there is no GlobalConfig instance.
            enableHomeKey = BaseJson<ChannelConfigJsonMgr, ChannelConfigJson>.Instance.IsHomeKey(SingletonMono<GlobalConfig>.Instance.channel);
        }
    }

    /// <summary>
    /// 这一帧是否按下了遥控器上的这个键
    /// </summary>
    public bool GetKeyDown(KeyCodeInput keyCode)
    {
        switch (keyCode)
        {
            case KeyCodeInput.Left:
                return Input.GetKeyDown(KeyCode.LeftArrow);
            case KeyCodeInput.Right:
                return Input.GetKeyDown(KeyCode.RightArrow);
            case KeyCodeInput.Up:
                return Input.GetKeyDown(KeyCode.UpArrow);
            case KeyCodeInput.Down:
                return Input.GetKeyDown(KeyCode.DownArrow);
            case KeyCodeInput.Enter:
                // With enableEnterKey off, Enter reads as not pressed for every caller, including
                // UIEventManager and KeyCodeEnterClick.
                if (!enableEnterKey)
                {
                    return false;
                }
                //各种盒子的确认键：回车、小键盘回车、手柄A键、安卓的DPAD_CENTER(10)
                return Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter)
                    || Input.GetKeyDown(KeyCode.JoystickButton0) || Input.GetKeyDown((KeyCode)10);
            case KeyCodeInput.Esc:
                //遥控器返回键在安卓上是Escape
                return Input.GetKeyDown(KeyCode.Escape);
            case KeyCodeInput.Home:
                if (!enableHomeKey)
                {
                    return false;
                }
                return Input.GetKeyDown(KeyCode.Home);
            default:
                return false;
        }
    }

    /// <summary>
    /// 按下确认键时点击当前选中的物体：toggles 中的物体打开它的 Toggle，其余物体触发 Button 的点击
    /// </summary>
    /// <param name="toggles">按确认键时要切换成选中状态的 Toggle 物体</param>
    public void KeyCodeEnterClick(params GameObject[] toggles)
    {
        if (!GetKeyDown(KeyCodeInput.Enter))
        {
            return;
        }
        if (EventSystem.current == null)
        {
            return;
        }
        GameObject selected = EventSystem.current.currentSelectedGameObject;
        // A selected object that is inactive in the hierarchy is skipped.
        if (selected == null || !selected.activeInHierarchy)
        {
            return;
        }
        // A listed object is only ever switched on, never off. The method returns even when the
        // object has no usable Toggle, so its Button is not pressed.
        if (toggles != null && Array.IndexOf(toggles, selected) >= 0)
        {
            Toggle toggle = selected.GetComponent<Toggle>();
            if (toggle != null && toggle.interactable)
            {
                toggle.isOn = true;
            }
            return;
        }
        Button button = selected.GetComponent<Button>();
        if (button != null && button.interactable)
        {
            // Invoking onClick directly runs the listeners without the Button's own pointer
            // handling. A non-interactable button is skipped.
            button.onClick.Invoke();
        }
    }
}
