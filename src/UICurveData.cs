/*
 * Serializable curve description: a color, a thickness of 1 by default, and a list of 2D points
 * that both Addpos overloads append to in call order.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class UICurveData
{
    public Color Ccolor;

    public List<Vector2> Postion = new List<Vector2>();

    public float Thickness = 1f;

    public void Addpos(float varX, float varY)
    {
        Addpos(new Vector2(varX, varY));
    }

    public void Addpos(Vector2 varV2)
    {
        Postion.Add(varV2);
    }
}
