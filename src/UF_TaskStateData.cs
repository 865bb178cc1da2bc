using System.Collections.Generic;
using LitJson;

/// <summary>
/// Token request body; the single field always starts as "noNeeded".
/// </summary>
public class TokenRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appbyyourself = "noNeeded";
}

/// <summary>
/// Asks for the user's task state; the reply lists plain strings.
/// </summary>
public class UF_TaskInfoStateRequest
{
    public string appCode;
    public string userId;
}

//活跃点
public class UF_ActivityActionRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 活动编码
    /// </summary>
    public string activityCode;
    /// <summary>
    /// 用戶id
    /// </summary>
    public string userId;
    /// <summary>
    /// 活动行为编码
    /// </summary>
    public string actionCode;
    /// <summary>
    /// 订单类型
    /// </summary>
    public string orderType;

    /// <summary>
    /// 入口
    /// </summary>
    public string entry;

    /// <summary>
    /// 订单编码
    /// </summary>
    public string orderCode;
    /// <summary>
    /// These four fields carry no notes and are sent as they are set; produceCount and cumulative
    /// are strings, not numbers.
    /// </summary>
    public bool repeatAbleWinning;
    public bool canWinning;
    public string produceCount;
    public string cumulative;
    /// <summary>
    /// 角色type(parent、student、teacher)
    /// </summary>
    public string role;
    public string city;
}

/// <summary>
/// Result of an activity action; data tells whether a material dropped.
/// </summary>
public class UF_ActivityActionResponse : UF_BaseResponse
{
    public UF_ActivityActionResponseData data;
}

/// <summary>
/// prize false means no material dropped, so name, code and count should not be shown then.
/// </summary>
public class UF_ActivityActionResponseData
{
    /// <summary>
    /// 物料名称
    /// </summary>
    public string materialName;
    /// <summary>
    /// 物料编码
    /// </summary>
    public string materialCode;
    /// <summary>
    /// 物料领取数量
    /// </summary>
    public int materialCount;
    /// <summary>
    /// 是否有物料掉落
    /// </summary>
    public bool prize;
}

//任务页
public class UF_ActivityPageRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 活动编码
    /// </summary>
    public string activityCode;
}

/// <summary>
/// data is kept as raw LitJson JsonData because the task page has no fixed class, so callers must
/// index into it by key.
/// </summary>
public class UF_ActivityPageResponse : UF_BaseResponse
{
    public JsonData data;
}

//任务取消请求
public class UF_CancelOrdingLogRequest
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
    /// 订单类型
    /// </summary>
    public string orderType;
    /// <summary>
    /// 订单编码
    /// </summary>
    public string orderCode;
    /// <summary>
    /// 区域编码
    /// </summary>
    public string areaCode;
    /// <summary>
    /// 运营商
    /// </summary>
    public string carrier;
    /// <summary>
    /// 平台
    /// </summary>
    public string platform;
    /// <summary>
    /// IP地址
    /// </summary>
    public string ip;
    /// <summary>
    /// 软件APK版本号
    /// </summary>
    public string apkVersion;
}

/// <summary>
/// Cancels a logged order for the user; the reply's data is a plain string.
/// </summary>
public class UF_CancelOrdingLogResponse : UF_BaseResponse
{
    public string data;
}

//获取金币
public class UF_CoinGetRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 用戶id
    /// </summary>
    public string userId;
}

public class UF_CoinGetResponse : UF_BaseResponse
{
    public UF_CoinGetResponseData data;
}

/// <summary>
/// count is the user's coin balance as an integer.
/// </summary>
public class UF_CoinGetResponseData
{
    public int count;
}

public class UF_GetAppLuanchRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
}

/// <summary>
/// Launch-screen reply; it has its own code and text instead of deriving from UF_BaseResponse.
/// </summary>
public class UF_GetAppLuanchResponse
{
    public int code;
    public string text;
    public UF_GetAppLuanchResponseData data;
}

/// <summary>
/// The image start and end times arrive as strings and are not parsed here.
/// </summary>
public class UF_GetAppLuanchResponseData
{
    public string imageUrl;
    public string startupUrl;
    public string imageStartTime;
    public string imageEndTime;
}

/// <summary>
/// Looks up the social accounts bound to a uid.
/// </summary>
public class UF_GetBindListByUidRequest
{
    /// <summary>
    /// apk版本号
    /// </summary>
    public string apkVersion;
    /// <summary>
    /// epg版本号
    /// </summary>
    public string epgVersion;
    /// <summary>
    /// 设备类型（android,mac）
    /// </summary>
    public string deviceType;
    /// <summary>
    /// uid
    /// </summary>
    public string uid;
}

public class UF_GetBindListByUidResponse : UF_BaseResponse
{
    public UF_GetBindListByUidResponseUserInfo userInfo;
}

/// <summary>
/// thridIds maps a third-party package name to the uid bound under it; the field name must stay
/// spelled thridIds to match the JSON.
/// </summary>
public class UF_GetBindListByUidResponseUserInfo
{
    /// <summary>
    /// uid
    /// </summary>
    public string uid;
    /// <summary>
    /// 设备code
    /// </summary>
    public string deviceCode;
    /// <summary>
    /// 产品code
    /// </summary>
    public string product;
    /// <summary>
    /// 第三方包名(键)-绑定uid(值)
    /// </summary>
    public Dictionary<string, string> thridIds;
}

/// <summary>
/// Finds the uids bound to one third-party identity, such as WECHAT, within a product.
/// </summary>
public class UF_GetBindUidRequest
{
    /// <summary>
    /// apk版本号
    /// </summary>
    public string apkVersion;
    /// <summary>
    /// epg版本号
    /// </summary>
    public string epgVersion;
    /// <summary>
    /// 产品code
    /// </summary>
    public string product;
    /// <summary>
    /// 第三方包名
    /// </summary>
    public string thirdId;
    /// <summary>
    /// 第三方身份类型（如WECHAT）
    /// </summary>
    public string thirdType;
}

public class UF_GetBindUidResponse : UF_BaseResponse
{
    /// <summary>
    /// 当前uid绑定列表
    /// </summary>
    public List<string> bindList;
}

/// <summary>
/// Fetches the products for a channel and resource position.
/// </summary>
public class UF_GetProductListRequest
{
    /// <summary>
    /// 渠道Code
    /// </summary>
    public string channelCode;
    /// <summary>
    /// 资源位Code
    /// </summary>
    public string pageCode;
    /// <summary>
    /// 用戶id
    /// </summary>
    public string userId;
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
}

public class UF_GetProductListResponse : UF_BaseResponse
{
    public UF_GetProductListResponseData data;
}

public class UF_GetProductListResponseData
{
    public List<UF_GetProductListResponseProduct> productList;
}

public class UF_GetProductListResponseProduct
{
    public string defaultImage;
    public List<UF_GetProductListResponseSKU> skuList;
}

/// <summary>
/// realPrice is an integer amount.
/// </summary>
public class UF_GetProductListResponseSKU
{
    public string code;
    public int realPrice;
    public UF_GetProductListResponseSKUBoss skuBoss;
}

/// <summary>
/// skuBoss carries the productId and orderType that NLDMXOrder pairs up.
/// </summary>
public class UF_GetProductListResponseSKUBoss
{
    public string productId;
    public string orderType;
    public string continueType;
}

//获取IOSReview
public class UF_ISOReviewResponse : UF_BaseResponse
{
    public UF_ISOReviewResponseData data;
}

public class UF_ISOReviewResponseData
{
    public List<UF_IOSReviewResponseDataGroup> groups;
}

public class UF_IOSReviewResponseDataGroup
{
    public List<UF_IOSReviewResponseDataMaterial> materials;
}

/// <summary>
/// showFlag parses extra again on every read, so a null or non-JSON extra, or one without a show
/// key, makes the getter throw.
/// </summary>
public class UF_IOSReviewResponseDataMaterial
{
    public string extra;
    public bool showFlag
    {
        get
        {
            // extra must be a JSON object that has a "show" key.
            var jsonObj = JsonMapper.ToObject<JsonData>(extra);
            // Only the value "0" hides the material; any other value shows it.
            if (jsonObj["show"].Equals("0"))
            {
                return false;
            }
            else
            {
                return true;
            }

        }
    }
}

//同步订单操作
public class UF_PlaceOrderRequest
{
    /// <summary>
    /// 渠道Code
    /// </summary>
    public string channelCode;
    /// <summary>
    /// 顾客地址
    /// </summary>
    public string clientAddress;
    /// <summary>
    /// 用戶id
    /// </summary>
    public string clientId;
    /// <summary>
    /// 顾客姓名
    /// </summary>
    public string clientName;
    /// <summary>
    /// 顾客电话
    /// </summary>
    public string clientPhone;
    /// <summary>
    /// 无需求为0
    /// </summary>
    public int ds;
    /// <summary>
    /// 额外字段
    /// </summary>
    public string extra;
    /// <summary>
    /// 组Code
    /// </summary>
    public string groupName;
    /// <summary>
    /// 顾客WxUid为空则是内部商品
    /// </summary>
    public string openId;
    /// <summary>
    /// QR_PAY：扫码支付； SDK：应用支付
    /// </summary>
    public string payChannelType;
    /// <summary>
    /// SKU Code
    /// </summary>
    public string skuCode;
    /// <summary>
    /// 商品数量
    /// </summary>
    public int skuQuantity;
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// true时为测试订单
    /// 测试订单  是真实产品 1分钱 相当于0.01元
    /// </summary>
    public string test;
    /// <summary>
    /// 页面名
    /// </summary>
    public string pageName;
    /// <summary>
    /// 页面类型
    /// </summary>
    public string pageType;

    /// <summary>
    /// 点击路径入口，默认不填null-onekeyliving
    /// </summary>
    public string entry;

    /**
     * 软件APK版本号
     */
    public string apkVersion;
    /**
	 * 升级包版本
	 */
    public string epgVersion;
}

public class UF_PlaceOrderResponse : UF_BaseResponse
{
    public UF_PlaceOrderResponseData data;
}

/// <summary>
/// sdkParameter carries the ids the SDK payment flow needs once the order exists.
/// </summary>
public class UF_PlaceOrderResponseData
{
    public UF_PlaceOrderResponseDataOrder order;
    public UF_PlaceOrderResponseSDKParam sdkParameter;
}

/// <summary>
/// All times arrive as strings; totalPrice is an integer.
/// </summary>
public class UF_PlaceOrderResponseDataOrder
{
    public string appCode;
    public string channelCode;
    public string clientAddress;
    public string clientId;
    public string clientName;
    public string clientPhone;
    /// <summary>
    /// 订单关闭时间
    /// </summary>
    public string closeTime;
    public string deliveryTime;
    public string extra;
    public string groupName;
    public bool hasComment;
    public int itemQuantity;
    public List<UF_PlaceOrderResponseDataOrderLine> orderLineList;
    /// <summary>
    /// 订单编码
    /// </summary>
    public string orderNo;
    /// <summary>
    /// 订单时间
    /// </summary>
    public string orderTime;
    public string payChannelType;
    /// <summary>
    /// 支付时间
    /// </summary>
    public string payTime;
    public string receiveTime;
    /// <summary>
    /// 退款开始时间
    /// </summary>
    public string refundBeginTime;
    /// <summary>
    /// 退款结束时间
    /// </summary>
    public string refundEndTime;
    public string status;
    public int totalPrice;
}

public class UF_PlaceOrderResponseDataOrderLine
{
    public string productCode;
    public string skuCode;
    public string skuDescription;
    public string skuImage;
    public string skuName;
    public int skuQuantity;
    public int totalPrice;
}

public class UF_PlaceOrderResponseSDKParam
{
    public string orderConfigId;
    public string orderId;
}

public class UF_TaskInfoStateResponse : UF_BaseResponse
{
    public List<string> data;
}

/// <summary>
/// Reports the user's brain score.
/// </summary>
public class UF_UpdateBrainRequest
{
    /// <summary>
    /// 应用 code
    /// </summary>
    public string appCode;
    /// <summary>
    /// 用户ID
    /// </summary>
    public string userId;
    /// <summary>
    /// 用户智力分数
    /// </summary>
    public int brainScore;
}

public class UF_UpdateBrainResponse : UF_BaseResponse
{
}

/// <summary>
/// winning true records a win; send false when the game was not won.
/// </summary>
public class UF_UpdateWinRequest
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
    /// true为胜利
    /// 没有胜利可传false
    /// </summary>
    public bool winning;
}

public class UF_UpdateWinResponse : UF_BaseResponse
{
}
