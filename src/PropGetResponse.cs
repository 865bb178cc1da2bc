/*
 * Reply with code, text and the user's list of UserProp entries.
 */
using System.Collections.Generic;

public class PropGetResponse
{
    public int code;
    public string text;
    public List<UserProp> props;
}
