using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 根据原点设置物体深度
/// </summary>
public class SortByOrign : MonoBehaviour
{
    /// <summary>
    /// Reference object whose position the other objects are measured against.
    /// </summary>
    public GameObject orign;
    /// <summary>
    /// 无序物体
    /// </summary>
    public List<GameObject> objs;
    /// <summary>
    /// 范围之内的物体，半价距离
    /// </summary>
    public bool halfToOrign;
    /// <summary>
    /// 范围
    /// </summary>
    public float dis = 1;
}
