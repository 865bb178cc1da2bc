/// <summary>
/// Request carrying a user id and the ownHeads string to add.
/// </summary>
public class AddPhoRequest
{
    public string userid;
    public string ownHeads;
}
