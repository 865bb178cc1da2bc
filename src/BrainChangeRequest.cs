/// <summary>
/// Request pairing a user id with an integer brainChange amount.
/// </summary>
public class BrainChangeRequest
{
    public string userid;
    public int brainChange;    
}
