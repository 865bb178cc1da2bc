/*
 * A Button that raises onDown when pressed and onUp when the pointer leaves it. With IsDownScale
 * set, it rests at 0.8 scale and grows to full size while pressed.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

/// <summary>
/// 常规button
/// </summary>
public class NormalButton : Button
{
    /// <summary>
    /// 松开事件
    /// </summary>
    public Action onUp { get; set; }

    /// <summary>
    /// 按下事件
    /// </summary>
    public Action onDown { get; set; }

    /// <summary>
    /// When true, Awake and pointer exit set the scale to 0.8, and pointer down sets it back to 1.
    /// </summary>
    public bool IsDownScale = false;
    protected override void Awake()
    {
        base.Awake();
        if (IsDownScale)
        {
            transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        if (onUp != null)
        {
            onUp();
        }
        if (IsDownScale)
        {
            transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        }
    }

    /// <summary>
    /// Releasing the pointer raises nothing here; onUp comes only from OnPointerExit.
    /// </summary>
    public override void OnPointerUp(PointerEventData eventData)
    {
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        if (onDown != null)
        {
            onDown();
        }
        if (IsDownScale)
        {
            transform.localScale = Vector3.one;
        }

    }
}
