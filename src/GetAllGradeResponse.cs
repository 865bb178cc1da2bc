/// <summary>
/// Reply with code, text and all grades packed into one string.
/// </summary>
public class GetAllGradeResponse
{
    public int code;
    public string text;
    public string allGrade;
}
