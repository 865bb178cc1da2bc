/// <summary>
/// 目录路径
/// </summary>
public enum AssetPath
{
    /// <summary>
    /// 包体资源
    /// </summary>
    Normal,
    /// <summary>
    /// 最新内部测试
    /// </summary>
    InnerTest,
    /// <summary>
    /// 最新外部测试
    /// </summary>
    Test,
}
