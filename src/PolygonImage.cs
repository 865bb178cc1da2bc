/*
 * Draws a filled radar-chart polygon as a UI Image. OnPopulateMesh builds a fan of triangles from
 * the rect center to one vertex per weight, each placed by GetVertex. Refresh marks the vertices
 * dirty so Unity rebuilds the mesh after the weights change.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 雷达图：以矩形中心为圆心画多边形，第 i 个顶点在从正上方顺时针 i*360/边数 度的方向上，
/// 到中心的距离是 半径 × edgeWeights.Weights[i]（0..1）。改了权重后调用 Refresh 重画
/// </summary>
public class PolygonImage : Image
{
    [SerializeField]
    private PolygonImageEdge m_EdgeWeights = new PolygonImageEdge();

    public PolygonImageEdge edgeWeights
    {
        get { return m_EdgeWeights; }
    }

    /// <summary>
    /// 重新生成网格
    /// </summary>
    public void Refresh()
    {
        SetVerticesDirty();
    }

    /// <summary>
    /// 多边形第 index 个顶点相对中心的位置
    /// </summary>
    public Vector2 GetVertex(int index)
    {
        Rect rect = GetPixelAdjustedRect();
        int count = m_EdgeWeights == null ? 0 : m_EdgeWeights.EdgeCount;
        if (count == 0)
        {
            return Vector2.zero;
        }
        // The radius is half the shorter side, so a weight of 1 reaches the rect edge. With 4
        // edges, index 1 sits at 90 - 90 = 0 degrees, straight to the right of center.
        float radius = Mathf.Min(rect.width, rect.height) * 0.5f;
        float weight = Mathf.Clamp01(m_EdgeWeights.Weights[index]);
        float angle = (90f - index * 360f / count) * Mathf.Deg2Rad;
        return new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius * weight;
    }

    protected override void OnPopulateMesh(VertexHelper vh)
    {
        vh.Clear();
        int count = m_EdgeWeights == null ? 0 : m_EdgeWeights.EdgeCount;
        //少于三条边画不出多边形
        if (count < 3)
        {
            return;
        }
        Rect rect = GetPixelAdjustedRect();
        Vector2 center = rect.center;
        Color32 c = color;
        vh.AddVert(center, c, new Vector2(0.5f, 0.5f));
        for (int i = 0; i < count; i++)
        {
            Vector2 p = GetVertex(i);
            // UVs map each vertex offset into the rect, so the texture is sampled as if stretched
            // over the whole rect, with the center at (0.5, 0.5).
            Vector2 uv = new Vector2(0.5f + p.x / Mathf.Max(1f, rect.width), 0.5f + p.y / Mathf.Max(1f, rect.height));
            vh.AddVert(center + p, c, uv);
        }
        for (int i = 0; i < count; i++)
        {
            int next = (i + 1) % count;
            // Vertex 0 is the center; triangle i joins it with vertex i+1 and the following
            // vertex, and the modulo closes the last triangle back to vertex 1.
            vh.AddTriangle(0, i + 1, next + 1);
        }
    }
}
