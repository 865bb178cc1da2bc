/*
 * Reply with code, text and a list of UserScore entries.
 */
using System.Collections.Generic;
using ETHotfix;

public class GetAllSatageInfoResponse
{
    public int code;
    public string text;
    public List<UserScore> userScores;
}
