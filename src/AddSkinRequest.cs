/// <summary>
/// Request carrying a user id and the ownSkins string to add.
/// </summary>
public class AddSkinRequest
{
    public string userid;
    public string ownSkins;
}
