using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一组二维点的轴对齐包围盒（min、max、center、size）。没有点时全为零。
/// Own class written from its caller (GamePrimaryT31L4).
/// </summary>
public class AxisAlignedBox
{
    public Vector2 min;
    public Vector2 max;

    public AxisAlignedBox(List<Vector2> points)
    {
        if (points == null || points.Count == 0)
        {
            return;
        }
        min = points[0];
        max = points[0];
        for (int i = 1; i < points.Count; i++)
        {
            min = Vector2.Min(min, points[i]);
            max = Vector2.Max(max, points[i]);
        }
    }

    public Vector2 center
    {
        get { return (min + max) * 0.5f; }
    }

    public Vector2 size
    {
        get { return max - min; }
    }
}
