using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 泊松圆盘采样（Bridson 算法）：在边长为 sampleRange 的正方形 [0, sampleRange) 内生成点，
/// 任意两点的距离不小于 minDist；每个活动点最多尝试 k 个候选点。
/// Generate 之后 sampleCount 为生成的点数。
/// </summary>
public class PoissonDiskGenerator
{
    public float minDist = 70;
    public int k = 30;
    public float sampleRange = 1280;
    public int sampleCount;

    public List<Vector2> Generate()
    {
        List<Vector2> samples = new List<Vector2>();
        sampleCount = 0;
        if (minDist <= 0 || sampleRange <= 0)
        {
            return samples;
        }
        // 网格边长 minDist/√2，每格最多一个点，邻近检查只看周围 5x5 格
        float cellSize = minDist / Mathf.Sqrt(2);
        int gridSize = Mathf.CeilToInt(sampleRange / cellSize);
        int[,] grid = new int[gridSize, gridSize];
        for (int x = 0; x < gridSize; x++)
        {
            for (int y = 0; y < gridSize; y++)
            {
                grid[x, y] = -1;
            }
        }
        List<int> active = new List<int>();

        Vector2 first = new Vector2(Random.Range(0f, sampleRange), Random.Range(0f, sampleRange));
        AddSample(first, samples, active, grid, cellSize, gridSize);

        while (active.Count > 0)
        {
            int activeIndex = Random.Range(0, active.Count);
            Vector2 center = samples[active[activeIndex]];
            bool found = false;
            for (int i = 0; i < k; i++)
            {
                float angle = Random.Range(0f, Mathf.PI * 2);
                float radius = Random.Range(minDist, 2 * minDist);
                Vector2 candidate = center + new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * radius;
                if (IsValid(candidate, samples, grid, cellSize, gridSize))
                {
                    AddSample(candidate, samples, active, grid, cellSize, gridSize);
                    found = true;
                    break;
                }
            }
            if (!found)
            {
                active.RemoveAt(activeIndex);
            }
        }
        sampleCount = samples.Count;
        return samples;
    }

    private void AddSample(Vector2 p, List<Vector2> samples, List<int> active, int[,] grid, float cellSize, int gridSize)
    {
        samples.Add(p);
        active.Add(samples.Count - 1);
        int gx = Mathf.Clamp((int)(p.x / cellSize), 0, gridSize - 1);
        int gy = Mathf.Clamp((int)(p.y / cellSize), 0, gridSize - 1);
        grid[gx, gy] = samples.Count - 1;
    }

    private bool IsValid(Vector2 p, List<Vector2> samples, int[,] grid, float cellSize, int gridSize)
    {
        if (p.x < 0 || p.y < 0 || p.x >= sampleRange || p.y >= sampleRange)
        {
            return false;
        }
        int gx = Mathf.Clamp((int)(p.x / cellSize), 0, gridSize - 1);
        int gy = Mathf.Clamp((int)(p.y / cellSize), 0, gridSize - 1);
        for (int x = Mathf.Max(0, gx - 2); x <= Mathf.Min(gridSize - 1, gx + 2); x++)
        {
            for (int y = Mathf.Max(0, gy - 2); y <= Mathf.Min(gridSize - 1, gy + 2); y++)
            {
                int index = grid[x, y];
                if (index >= 0 && Vector2.Distance(samples[index], p) < minDist)
                {
                    return false;
                }
            }
        }
        return true;
    }
}
