/// <summary>
/// Request holding only the user id whose grades are wanted.
/// </summary>
public class GetAllGradeRequest
{
    public string userid;
}
