/*
 * Serializable request holding only the user id for head image lookup.
 */
using System;
[Serializable]
public class HeadImgsGetRequest
{
    public string userid;
}
