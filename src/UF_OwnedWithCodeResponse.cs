/*
 * Request naming a prop code and type for one user. The reply lists prop records with the same
 * fields as UF_PropUserResponseData, with price as a string and count as an int.
 */
using System.Collections.Generic;

public class OwnedWithCodeRequest
{
    //道具编号
    public string code;
    //道具类型
    public string propType;
    //应用代码
    public string appCode;
    //用户Id
    public string userId;
}

public class OwnedWithCodeResponse : UF_BaseResponse
{
    public List<OwnedWithCodeResponseData> data;
}

public class OwnedWithCodeResponseData
{
    public string id;
    public string propCode;
    public string propName;
    public string propPrice;
    public string imageUrl;
    public string description;
    public string isHad;
    public int propCount;
}
