using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 二次贝塞尔飞行：DoMove 让物体从当前世界位置出发，沿 point1→point2→point3 这条曲线
/// （三个点都是相对出发点的偏移）在 duration 秒内飞出，到达后调用 onComplete。
/// Own class written from its caller (GamePrimaryT13L3).
/// </summary>
public class Bezier2 : MonoBehaviour
{
    public Vector3 point1;
    public Vector3 point2;
    public Vector3 point3;

    private Coroutine moving;

    /// <summary>
    /// 曲线上 t（0..1）处相对出发点的偏移
    /// </summary>
    public Vector3 Evaluate(float t)
    {
        float u = 1f - t;
        return u * u * point1 + 2f * u * t * point2 + t * t * point3;
    }

    public void DoMove(float duration, Action onComplete)
    {
        if (moving != null)
        {
            StopCoroutine(moving);
        }
        moving = StartCoroutine(Move(duration, onComplete));
    }

    private IEnumerator Move(float duration, Action onComplete)
    {
        Vector3 origin = transform.position;
        float elapsed = 0f;
        while (elapsed < duration)
        {
            transform.position = origin + Evaluate(elapsed / duration);
            yield return null;
            elapsed += Time.deltaTime;
        }
        transform.position = origin + Evaluate(1f);
        moving = null;
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
