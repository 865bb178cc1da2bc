/*
 * Holds the setup of a long-press interaction: target, canvas, trigger entries, begin, during and
 * end callbacks, and a maximum press time that defaults to 2 seconds. Each setter replaces its
 * value and returns the same instance so calls chain.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

public class LongPressContent
{
    public RectTransform canvas;
    public Action beginPress;
    public Tweener tweener;
    public float x;
    public List<EventTrigger.Entry> entries;
    public GameObject target;
    public bool canPress;
    public Action onPress;
    public Action endPress;

    public float maxPressTime = 2.0f;

    public LongPressContent()
    {
        entries = new List<EventTrigger.Entry>();
    }

    public LongPressContent SetCanPress(bool canPress)
    {
        this.canPress = canPress;
        return this;
    }

    public LongPressContent BeginPress(Action action)
    {
        beginPress = action;
        return this;
    }

    public LongPressContent OnPress(Action action)
    {
        onPress = action;
        return this;
    }

    public LongPressContent EndPress(Action action)
    {
        endPress = action;
        return this;
    }

    public LongPressContent MaxPressTime(float v)
    {
        maxPressTime = v;
        return this;
    }

    /// <summary>
    /// Reads x only while a tweener is assigned; with no tweener the press time is 0.
    /// </summary>
    public float currentPressTime
    {
        get
        {
            if (tweener != null)
            {
                return x;
            }

            return 0;
        }
    }
}
