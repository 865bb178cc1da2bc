/*
 * Spins its object about z at one full turn per duration seconds, independent of frame rate.
 */
using UnityEngine;

public class RotateAni : MonoBehaviour
{
    /// <summary>
    /// 旋转下一圈的时间，单位：秒
    /// </summary>
    public float duration = 2;
    private float step;
    void Awake()
    {
        // Degrees per second: a duration of 2 gives 180. It is computed once, so a later change to
        // duration has no effect.
        step = 360f / duration;
    }

    void Start()
    {

    }

    void Update()
    {
        float z = transform.localEulerAngles.z + step * Time.deltaTime;
        z %= 360;
        transform.localEulerAngles = new Vector3(0, 0, z);
    }
}
