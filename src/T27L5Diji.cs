/*
 * Moves an enemy in its parent's local space straight toward the local origin after StartMove sets
 * its speed. Repel can push it back outward for one second, with a strength that falls off with
 * distance. Collisions with objects named "a" or "b" are forwarded to instance.
 */
using UnityEngine;
using ETHotfix;

public class T27L5Diji : MonoBehaviour
{
    public GamePrimaryT27L5 instance;
    float speed = 10f;
    bool move = false;
    float angle;
    float pi = 3.1415926f;
    Vector3 baseDirection;
    bool repel = false;
    float repelStrength;
    float repelTime;
    /// <summary>
    /// Linear remap of p from the range [fromX, fromY] to [toX, toY]; for example, remap(-pi, pi,
    /// 2pi, 0, 0) gives pi.
    /// </summary>
    float remap(float fromX, float fromY, float toX, float toY, float p)
    {
        return ((p - fromX) / (fromY - fromX)) * (toY - toX) + toX;
    }
    public void StartMove(float speed)
    {
        this.speed = speed;
        move = true;
        Vector3 teAng = Vector3.Normalize(-this.gameObject.transform.localPosition);
        baseDirection = teAng;
        // These two lines rotate baseDirection by pi, which gives the outward direction. The remap
        // turns its Atan2 angle into 2pi..0. For an enemy at (100, 0), teAng is (1, 0), Atan2
        // gives 0, and angle becomes 180.
        teAng.x = Mathf.Cos(pi) * baseDirection.x + Mathf.Sin(pi) * baseDirection.y;
        teAng.y = Mathf.Sin(-pi) * baseDirection.x + Mathf.Cos(pi) * baseDirection.y;
        angle = Mathf.Rad2Deg * remap(-pi, pi, pi * 2, 0, Mathf.Atan2(teAng.y, teAng.x));
    }
    void Update()
    {
        // 飞船爆炸之后，有概率别的敌机还能有斥力，导致减速情况下还能反弹
        // 导致越飞越远
        // 额外添加一个条件: move

        if (repel && move)
        {
            repelTime += Time.deltaTime;
            // The squared length is compared with 800 squared, which avoids a square root. Beyond
            // 800 units the enemy only spins, which caps how far a repel can carry it.
            if (Vector3.SqrMagnitude(transform.localPosition) > 800 * 800)
            {
                transform.Rotate(transform.forward * Time.deltaTime * 60);
            }
            else
                transform.localPosition = transform.localPosition + ((-baseDirection) * repelStrength * Time.deltaTime);

            // move it for a while
            // then restore it to normal
            if (repelTime > 1)
            {
                // After one second the facing is reset from the spin, and the next frame resumes
                // normal inward movement.
                transform.right = -baseDirection;
                repelTime = 0;
                repel = false;
            }
        }
        else
        {
            if (move)
            {
                transform.localPosition = transform.localPosition + baseDirection * speed * Time.deltaTime;
            }
        }
    }

    public void Repel()
    {
        if (move)
        {
            repelTime = 0;
            // Strength falls linearly from 1 at the origin to 0 at 400 units, is clamped at 0, and
            // is then scaled by speed. At 100 units with speed 10, the push is (1 - 0.25) * 70 =
            // 52.5 units per second.
            float rs = 1 - Vector3.Magnitude(transform.localPosition) / 400;
            if (rs < 0)
            {
                repelStrength = 0;
            }
            else
                repelStrength = rs;

            repelStrength *= speed * 7;
            repel = true;
        }
    }

    public void OnCollisionEnter2D(Collision2D collision2d)
    {
        if (collision2d.gameObject.name == "a")
        {
            instance.TryGameOver(gameObject);
        }
        if (collision2d.gameObject.name == "b")
        {
            instance.TryWarning();
        }
    }
}
