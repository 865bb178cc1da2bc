/// <summary>
/// 开关枚举
/// </summary>
public enum SwitchType 
{
    /// <summary>
    /// Switch kinds; the order fixes the underlying values, so new entries go at the end.
    /// </summary>
    CONTENT,
    COLUMN,
    ORDER,

}
