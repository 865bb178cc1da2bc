/**
 * 用户道具表
 */
public class UserProp
{

	//ID
    public string id;

    /// <summary>
    /// Owner of the prop row; num is the count held.
    /// </summary>
    public string userid;

	//道具Code
    public string propCode;

    public int num;
}
