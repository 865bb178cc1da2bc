/*
 * Shapes for user info and prop detail calls, plus a one-field text wrapper. The prop detail reply
 * derives an image link from its JSON imageUrl. The user info data holds the same fields as
 * UF_LoginResponseData in a different order.
 */
using UnityEngine;

public class HttpResponseString
{
    public string text;
}

public class UF_InfoGetRequest
{
    public string appCode;
    public string userId;
}

public class UF_GetPropDetailsRequest
{
    public string appCode;
    public string propCode;
    public int index;
}
public class UF_GetPropDetailsResponse : UF_BaseResponse
{
    public UF_GetPropDetailsResponseData data;
    /// <summary>
    /// Parses data.imageUrl again on each read and returns the first JSON entry as text; needs data
    /// to be set.
    /// </summary>
    public string Image1Url
    {
        get
        {
            LitJson.JsonData json = LitJson.JsonMapper.ToObject(data.imageUrl);
            return json[0].ToString();
        }
    }
}
public class UF_GetPropDetailsResponseData
{
    public string code;
    public string name;
    public string imageUrl;
}

public class UF_InfoGetResponse : UF_BaseResponse
{
    public UF_InfoGetResponseData data;
}

public class UF_InfoGetResponseData
{
    public string appVersion;
    public string birthday;
    public int brainScore;
    public string channel;
    public string cityCode;
    public int coinsNum;
    public int countryNum;
    public string extra;
    /// <summary>
    /// Login dates are longs here, while other replies keep times as strings.
    /// </summary>
    public long firstLoginDate;
    public string gender;
    public int grade;
    public string headImage;
    public string id;
    /// <summary>
    /// isBindWechat and isUseWechatHead are strings, while isFinishDayTask and isFinishFirstLogin
    /// are ints.
    /// </summary>
    public string isBindWechat;
    public int isFinishDayTask;
    public int isFinishFirstLogin;
    public string isUseWechatHead;
    public long lastLoginDate;
    public int learnDay;
    public string lessonLevel;
    public int likeCount;
    public int likesed;
    public int loginCount;
    public string nickname;
    public string orderStatus;
    public string ownHead;
    public string ownSkin;
    public string skin;
    public string password;
    public string phone;
    public int pkCount;
    public int pkWinCount;
    public int recordStreak;
    public int regionNum;
    public string siteId;
    public string userCode;
    public string userId;
    public string wechatId;
}
