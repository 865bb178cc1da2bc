using UnityEngine;

/// <summary>
/// 陨石自转：启用后每帧绕 z 轴转动 rotateSpeed 度/秒。陨石的飞行由 GamePrimaryLevel3Panel 负责，
/// 这里只管转。Own class written from its caller (GamePrimaryLevel3Panel, which enables it on each
/// new meteorite).
/// </summary>
public class YunshiBehaviour : MonoBehaviour
{
    public float rotateSpeed = 90f;

    void Update()
    {
        transform.Rotate(0f, 0f, rotateSpeed * Time.deltaTime);
    }
}
