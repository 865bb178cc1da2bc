/// <summary>
/// 等级配置表
/// </summary>
public class GradeJson
{
    /// <summary>
    /// 加强练习的系
    /// </summary>
    public int gradeEnhance;
    /// <summary>
    /// 挑战练习的系
    /// </summary>
    public int gradeAdvance;
}
