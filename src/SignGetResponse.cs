/// <summary>
/// Reply with code, text, an isSign integer and a signRecord history string.
/// </summary>
public class SignGetResponse
{
    public int code;
    public string text;
    public int isSign;//是否签过到了
    public string signRecord;//签到的历史记录
}
