/*
 * Prop list shapes. UF_PropGetResponse lists a user's prop records, each with count and status and
 * a nested prop definition. UF_PropUserListResponse lists flat prop entries with an ownership
 * flag. UF_PropUser adds a prop type filter to the plain app and user request.
 */
using UnityEngine;
using System.Collections.Generic;

public class UF_PropGetRequest
{
    public string appCode;
    public string userId;
}

public class UF_PropUser
{
    public string appCode;
    public string userId;
    public string propType;
}

public class UF_PropGetResponse : UF_BaseResponse
{
    public List<UF_PropGetResponseData> data;
}

public class UF_PropGetResponseDataProp
{
    public string code;
    public string createTime;
    public string createUser;
    public string description;
    public string fragmentCount;
    public string id;
    public string imageUrl;
    /// <summary>
    /// Holds a list of image links next to the single imageUrl string.
    /// </summary>
    public List<string> imageUrlList;
    public string isHave;
    public List<string> listFile;
    public string name;
    /// <summary>
    /// Price is an int here but a string in UF_PropUserResponseData.
    /// </summary>
    public int propPrice;
    public string siteId;
    public string status;
    public string type;
}

public class UF_PropGetResponseData
{
    public string createTime;
    public string id;
    public UF_PropGetResponseDataProp prop;
    public string propCode;
    public int propCount;
    public string propStatus;
    public string propType;
    public string siteId;
    public string updateTime;
    public string userId;
}








//道具的总列表

public class UF_PropUserListResponse : UF_BaseResponse
{
    public List<UF_PropUserResponseData> data;
}


public class UF_PropUserResponseData
{
    public string id;
    public string propCode;
    public string propName;
    public string propPrice;
    public string imageUrl;
    public string description;
    public string isHad;//0:拥有

    public int propCount;
}
