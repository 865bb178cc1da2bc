/// <summary>
/// 能力说明表（Config/AbilityJson）的一行：每个单元一行，按单元顺序排列
/// </summary>
public class AbilityJson
{
    public int unit;
    /// <summary>
    /// 这个单元培养的能力，分号分隔
    /// </summary>
    public string ability;
}
