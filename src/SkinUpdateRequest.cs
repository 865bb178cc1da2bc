/// <summary>
/// Request setting a user's current skin to the given skin id string.
/// </summary>
public class SkinUpdateRequest
{
    public string userid;
    public string skin;
}
