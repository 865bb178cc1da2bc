using System;

/// <summary>
/// 线路数据：DisplayLinePath 在 Inspector 中引用的线路。
/// 项目中没有代码读取它的成员，这里只保留类型本身。
/// </summary>
[Serializable]
public class linePath
{
}
