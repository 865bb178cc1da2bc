/*
 * Request by app and user; the reply holds an int streak.
 */
using UnityEngine;

public class UF_GetWinningStreakRequest
{
    public string appCode;
    public string userId;
}

public class UF_GetWinningStreakResponse : UF_BaseResponse
{
    public int data;
}
