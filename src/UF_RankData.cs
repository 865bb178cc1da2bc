/*
 * Request and response shapes for a ranking query. The request names the app, user, ranking type,
 * page, page size and a top count. The response adds to UF_BaseResponse a paging block of user
 * rows, the querying user's own record, and a list of strings.
 */
using System.Collections.Generic;

public class UF_RankGetRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 用戶id
    /// </summary>
    public string userId;
    /// <summary>
    /// 0 全球
    /// 1 国家
    /// 2 省市
    /// </summary>
    public int type;
    /// <summary>
    /// 第多少页
    /// </summary>
    public int current;
    /// <summary>
    /// 每页的数量
    /// </summary>
    public int pageSize;
    /// <summary>
    /// 总共获取多少
    /// </summary>
    public int topNum;
}

public class UF_RankGetResponse : UF_BaseResponse
{
    /// <summary>
    /// code and text come from UF_BaseResponse; data holds the ranking payload.
    /// </summary>
    public UF_RankGetResponseData data;
}

/// <summary>
/// The int fields describe paging around dataList as the server sends them; nothing here computes
/// or checks them.
/// </summary>
public class UF_RankGetResponseDataPB
{
	public int current;
	public List<UF_RankGetResponseDataUser> dataList;
	public int first;
	public int last;
	public int next;
	public int pageCount;
	public int pageSize;
	public int prev;
	public int rowCount;
	public int start;
    
}

/// <summary>
/// One user's profile as received. lastLoginDate is a long, while birthday and the other date-like
/// fields are strings.
/// </summary>
public class UF_RankGetResponseDataUser
{
	public string appVersion;
	public string birthday;
	public int brainScore;
	public string channel;
	public string cityCode;
	public int countryNum;
	public string gender;
	public int grade;
	public string headImage;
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

public class UF_RankGetResponseData
{
    public UF_RankGetResponseDataPB pb;

    /// <summary>
    /// nldmxUser has the same shape as each row in pb.dataList.
    /// </summary>
    public UF_RankGetResponseDataUser nldmxUser;

    public List<string> userList;

}
