/*
 * Forwards EventSystem select and deselect to subscribed handlers, passing the button itself so
 * one handler can serve many buttons.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonMonoBehavior : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    protected event Action<ButtonMonoBehavior> onSelectEvent;
    protected event Action<ButtonMonoBehavior> onDeselectEvent;

    /// <summary>
    /// Both events use +=, so registering the same handler twice makes it run twice per select or
    /// deselect.
    /// </summary>
    public void RegisterEvent(Action<ButtonMonoBehavior> onSelectEv, Action<ButtonMonoBehavior> onDeselectEv)
    {
        onSelectEvent += onSelectEv;
        onDeselectEvent += onDeselectEv;
    }

    public void UnRegisterOnSelectEvent()
    {
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (onSelectEvent != null)
            onSelectEvent(this);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (onDeselectEvent != null)
            onDeselectEvent(this);
    }
}
