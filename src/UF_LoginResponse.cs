/*
 * Login request and reply shapes. The request carries app, device user id, channel, versions,
 * order status, ip, the old user id and platform. The reply data holds the user's profile plus
 * coin, pk and login counters.
 */
using UnityEngine;

/// <summary>
/// Serializable so Unity's serializer can handle it; the reply types carry no such attribute.
/// </summary>
[System.Serializable]
public class UF_LoginRequest
{
    //友盟应用代码
    public string appCode;
    //友盟中设备唯一标识
    public string userId;
    //友盟统计渠道
    public string channel;
    //apk上线版本（设置为统计渠道与apk本地保存的统计渠道不符时修改）
    public string apkVersion;
    //apk大版本号（设置为统计渠道与apk本地保存的统计渠道不符时修改）
    public string appVersion;
    //订单状态
    public string orderStatus;
    //ip
    public string ip;
    //老的userID
    public string oldUserId;
    //平台类型iphone/ipad/android
    public string platform;
}

public class UF_LoginResponse : UF_BaseResponse
{
    public UF_LoginResponseData data;
}

/// <summary>
/// Same fields as UF_InfoGetResponseData, with skin placed after siteId instead of after ownSkin.
/// </summary>
public class UF_LoginResponseData
{
    public string appVersion;
    public string birthday;
    public int brainScore;
    public string channel;
    public string cityCode;
    public int coinsNum;
    public int countryNum;
    public string extra;
    public long firstLoginDate;
    public string gender;
    public int grade;
    public string headImage;
    public string id;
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
    public string password;
    public string phone;
    public int pkCount;
    public int pkWinCount;
    public int recordStreak;
    public int regionNum;
    public string siteId;
    public string skin;
    public string userCode;
    public string userId;
    public string wechatId;
}
