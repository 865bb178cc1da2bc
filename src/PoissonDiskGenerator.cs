/*
 * Produces a full Poisson-disc point set for a square: it seeds PossionDisc at a random position,
 * calls Next until it reports done, then copies its points.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 泊松圆盘采样：在边长为 sampleRange 的正方形内生成点，任意两点的距离不小于 minDist；
/// 每个活动点最多尝试 k 个候选点。采样交给 PossionDisc 一步步做完，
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
        // A zero or negative minDist would give a zero or negative grid cell size, and a
        // non-positive range has no area, so both return an empty list.
        if (minDist <= 0 || sampleRange <= 0)
        {
            return samples;
        }
        PossionDisc disc = new PossionDisc(sampleRange, sampleRange, minDist, k);
        disc.Begin(Random.Range(0f, sampleRange), Random.Range(0f, sampleRange));
        bool isDone = false;
        bool isAdd = false;
        Vector3 pos = Vector3.zero;
        // Only isDone matters here; isAdd and pos from each step are ignored because the finished
        // point list is read afterwards.
        while (!isDone)
        {
            disc.Next(ref isDone, ref isAdd, ref pos);
        }
        samples.AddRange(disc.Points);
        sampleCount = samples.Count;
        return samples;
    }
}
