/// <summary>
/// A base response whose payload data is a single string.
/// </summary>
public class UF_TokenResponse : UF_BaseResponse
{
    public string data;
}
