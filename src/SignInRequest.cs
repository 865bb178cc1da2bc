/// <summary>
/// Sign-in request carrying the user id, coins gained and a prop code.
/// </summary>
public class SignInRequest
{
    public string userid;
    public int coins;//获得金币
    public string propCode;//获得道具
}
