/// <summary>
/// Request using num of a prop, carrying the user id and brainChange.
/// </summary>
public class PropUseRequest
{
    public string userid;
    public string propCode;
    public int brainChange; //当前脑力变化
    public int num;
}
