/*
 * Requests every stage record for one user. Each record holds stage code and type, time, correct
 * and error counts and score as ints, and createTime as a string.
 */
using System.Collections.Generic;

public class UF_GetAllSatageInfoRequest
{
    public string appCode;
    public string userId;
}

public class UF_GetAllSatageInfoResponse : UF_BaseResponse
{
    public List<UF_GetAllSatageInfoResponseData> data;
}

public class UF_GetAllSatageInfoResponseData
{
    public string id;
    public string siteId;
    public string userId;
    public string stageCode;
    public string stageType;
    public int stageTime;
    public int correctCount;
    public int errorCount;
    public int stageScore;
    public string createTime;

}
