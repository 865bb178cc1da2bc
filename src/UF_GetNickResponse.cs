/// <summary>
/// Request by app code and gender; reply data is one string.
/// </summary>
public class UF_GetNickRequest
{
    public string appCode;
    public string gender;
}
public class UF_GetNickResponse : UF_BaseResponse
{
    public string data;    
}
