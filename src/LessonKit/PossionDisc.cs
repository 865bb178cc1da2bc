/*
 * Generates Poisson-disc samples step by step inside a width by height rectangle. The constructor
 * sizes a background grid. Begin seeds one point. Each Next call then either accepts one new point
 * or retires one active point. The grid, the points list and the active list are shared state:
 * every accepted point is appended to points, its index is pushed onto active and written into the
 * grid cell it falls in. Next without a prior Begin reports isDone at once, because active is
 * empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 泊松圆盘采样（逐步进行）：在 width x height 的区域内撒点，任意两点的距离不小于 minDistance。
/// Begin 放下第一个点；之后每次 Next 做一步：先交出第一个点，然后从活动点中随机取一个，
/// 在它周围 [r, 2r] 的环里最多试 k 次，找到合格的新点就交出（isAdd），找不到就把该活动点移出。
/// 活动点用完时 isDone。Own class written from its caller (GamePrimaryT31L4).
/// </summary>
public class PossionDisc
{
    private readonly float width;
    private readonly float height;
    private readonly float minDistance;
    private readonly int k;
    private readonly float cellSize;
    private readonly int cols;
    private readonly int rows;
    private readonly int[] grid;
    private readonly List<Vector2> points = new List<Vector2>();
    private readonly List<int> active = new List<int>();
    private bool firstReported;

    public PossionDisc(float width, float height, float minDistance, int k)
    {
        this.width = width;
        this.height = height;
        this.minDistance = minDistance;
        // A k below 1 is raised to 1, so every active point gets at least one attempt before it is
        // retired.
        this.k = k < 1 ? 1 : k;
        // The cell side is minDistance/√2, so a cell's diagonal equals minDistance and points that
        // far apart fall in different cells, which is why one stored index per cell is enough.
        // With minDistance 70 the side is about 49.5, and a width of 1280 gives ceil(25.86) = 26
        // columns.
        cellSize = minDistance / Mathf.Sqrt(2f);
        cols = Mathf.Max(1, Mathf.CeilToInt(width / cellSize));
        rows = Mathf.Max(1, Mathf.CeilToInt(height / cellSize));
        grid = new int[cols * rows];
        for (int i = 0; i < grid.Length; i++)
        {
            // -1 marks an empty cell; IsValid skips such cells.
            grid[i] = -1;
        }
    }

    /// <summary>
    /// 已经放下的点
    /// </summary>
    public List<Vector2> Points
    {
        get { return points; }
    }

    /// <summary>
    /// 放下第一个点（区域外的坐标被夹回区域内）
    /// </summary>
    public void Begin(float x, float y)
    {
        points.Clear();
        active.Clear();
        for (int i = 0; i < grid.Length; i++)
        {
            grid[i] = -1;
        }
        // Cleared so the next Next call reports the new seed first.
        firstReported = false;
        AddPoint(new Vector2(Mathf.Clamp(x, 0f, width), Mathf.Clamp(y, 0f, height)));
    }

    /// <summary>
    /// 走一步。isAdd：这一步放下了新点 pos；isDone：没有活动点了，采样结束。
    /// </summary>
    public void Next(ref bool isDone, ref bool isAdd, ref Vector3 pos)
    {
        isAdd = false;
        // The first call after Begin hands out the seed point instead of sampling, so callers see
        // each point once through pos.
        if (!firstReported && points.Count > 0)
        {
            firstReported = true;
            isAdd = true;
            pos = points[0];
            isDone = active.Count == 0;
            return;
        }
        if (active.Count == 0)
        {
            isDone = true;
            return;
        }

        // Each call either adds one point or retires one active point, so repeated calls end once
        // no active point remains.
        int activeIndex = Random.Range(0, active.Count);
        Vector2 center = points[active[activeIndex]];
        for (int i = 0; i < k; i++)
        {
            float angle = Random.Range(0f, Mathf.PI * 2f);
            // Candidates lie in the ring from minDistance to 2*minDistance around the center,
            // never nearer than the minimum to the center itself.
            float radius = Random.Range(minDistance, 2f * minDistance);
            Vector2 candidate = center + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
            if (IsValid(candidate))
            {
                AddPoint(candidate);
                isAdd = true;
                pos = candidate;
                isDone = false;
                return;
            }
        }
        // All k candidates failed, so this point is treated as having no room left around it.
        active.RemoveAt(activeIndex);
        isDone = active.Count == 0;
    }

    private void AddPoint(Vector2 p)
    {
        points.Add(p);
        active.Add(points.Count - 1);
        grid[CellIndex(p)] = points.Count - 1;
    }

    private int CellIndex(Vector2 p)
    {
        // Clamping keeps points on the far edges, such as x == width, inside the last column or
        // row.
        int cx = Mathf.Clamp((int)(p.x / cellSize), 0, cols - 1);
        int cy = Mathf.Clamp((int)(p.y / cellSize), 0, rows - 1);
        return cy * cols + cx;
    }

    private bool IsValid(Vector2 p)
    {
        // Candidates outside the rectangle are rejected before the grid is touched.
        if (p.x < 0f || p.x > width || p.y < 0f || p.y > height)
        {
            return false;
        }
        int cx = Mathf.Clamp((int)(p.x / cellSize), 0, cols - 1);
        int cy = Mathf.Clamp((int)(p.y / cellSize), 0, rows - 1);
        // A point within minDistance of the candidate is at most √2 ≈ 1.41 cell sides away along
        // each axis, so the 5 by 5 block of cells around it covers every possible conflict.
        for (int y = Mathf.Max(0, cy - 2); y <= Mathf.Min(rows - 1, cy + 2); y++)
        {
            for (int x = Mathf.Max(0, cx - 2); x <= Mathf.Min(cols - 1, cx + 2); x++)
            {
                int index = grid[y * cols + x];
                if (index >= 0 && (points[index] - p).sqrMagnitude < minDistance * minDistance)
                {
                    return false;
                }
            }
        }
        return true;
    }
}
