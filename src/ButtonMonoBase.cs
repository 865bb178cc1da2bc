/*
 * Base for UI buttons that react to EventSystem select and deselect; subclasses override the two
 * empty virtual handlers and may raise onSelectEvent, which callers add to through
 * RegisterOnSelectEvent.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonMonoBase : MonoBehaviour, ISelectHandler, IDeselectHandler
{
   
    /// <summary>
    /// 选中按钮事件
    /// </summary>
    protected Action onSelectEvent;

    public void RegisterOnSelectEvent(Action actionEv)
    {
        onSelectEvent += actionEv;
    }

    public virtual void OnDeselect(BaseEventData eventData)
    {
    }

    public virtual void OnSelect(BaseEventData eventData)
    {
    }
}
