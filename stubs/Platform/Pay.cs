// Stand-in for the channel billing SDK's C# bridge class `Pay` (a native Android plug-in: auth,
// pay, user info, device ids, package control). The SDK and the device are not available here.
// Every billing call ends "unpaid" / "not authorized" unless a test called
// PlatformStub.SetPaidForTest(true); user and device calls answer this machine's stable ids;
// package/plug-in calls answer "not installed". Answers that the SDK sends back into the game go
// to the GameObject "AndroidCallBack" one frame later (see PlatformStub.UnitySendMessage), in the
// SDK's callback format: {"command":101|102|103,"productId":..,"responseCode":..,"responseContent":".."}.
using System;
using System.Collections.Generic;
using UnityEngine;

public class Pay
{
    /// <summary>Name of the GameObject the SDK sends its answers to.</summary>
    public const string CallbackObject = "AndroidCallBack";

    /// <summary>SDK command numbers of the callback JSON.</summary>
    public const int CommandAuth = 101;
    public const int CommandPay = 102;
    public const int CommandCancel = 103;

    /// <summary>responseCode of an unpaid pay or a failed auth.</summary>
    public const int CodeUnpaid = 1;

    /// <summary>Billing product ids per payment point (index as in AndroidCallBack.ds).</summary>
    public static string[] productIds = { "nldmx-bas", "nldmx-inc", "nldmx-adv", "nldmx-all", "nldmx-dis", "nldmx-all", "nldmx-all" };

    /// <summary>Content ids per payment point (channels that bill by content).</summary>
    public static string[] contentids = { "nldmx-bas", "nldmx-inc", "nldmx-adv", "nldmx-all", "nldmx-dis", "nldmx-all", "nldmx-all" };

    /// <summary>Key the pay parameters are signed with (AndroidCallBack.GetMD5).</summary>
    public static string secretKey = "stand-in-key";

    /// <summary>Auth service address of the SDK (no service here).</summary>
    public static string URL = string.Empty;

    /// <summary>Where the product list is read from (no list here: the request fails).</summary>
    public static string productList = string.Empty;

    [Serializable]
    public class ProductInfoStart
    {
        public string spid;
        public string productId;
        public string productName;
        public string productPrice;
    }

    [Serializable]
    public class UserInfo
    {
        public string userId;
        public string userToken;
        public string token;
        public string terminalId;
        public string backClass;
        public string backPackage;
    }

    private static Pay instance;

    public static Pay Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new Pay();
            }
            return instance;
        }
    }

    private bool initialized;
    private string uuid;
    private string deviceCode;
    private string currentItem = string.Empty;
    private int orderNum;

    /// <summary>SDK answers for the Lormero channels (set by the game, called by the SDK).</summary>
    public Action<string> onGetUserInfoCallBack;
    public Action<string> onGetUserInfoCallBackNeimenggu;
    public Action<string> onGetUserInfoCallBackNeimengguFailure;

    /// <summary>Last user info the game handed to the SDK.</summary>
    public string lastUserInfo;

    public bool Initialized
    {
        get { return initialized; }
    }

    /// <summary>The item GetPayItem selected last (what OnPay/OnAuthPermission bill or check).</summary>
    public string CurrentItem
    {
        get { return currentItem; }
    }

    public void Init()
    {
        initialized = true;
        Debug.Log("Pay(stand-in)-Init");
    }

    #region 设备标识
    public void GetUUID()
    {
        PlatformStub.UnitySendMessage(CallbackObject, "ReceieveAndroidBackInfo", "GetUUID#" + (uuid ?? PlatformStub.Uuid));
    }

    public bool SaveUUID(string _UUID)
    {
        if (string.IsNullOrEmpty(_UUID))
        {
            return false;
        }
        uuid = _UUID;
        return true;
    }

    public void GetDeviceCode()
    {
        PlatformStub.UnitySendMessage(CallbackObject, "ReceieveAndroidBackInfo", "GetDeviceCode#" + (deviceCode ?? PlatformStub.DeviceCode));
    }

    public bool SaveDeviceCode(string code)
    {
        if (string.IsNullOrEmpty(code))
        {
            return false;
        }
        deviceCode = code;
        return true;
    }
    #endregion

    #region 计费
    public void GetPayItem(string itemName)
    {
        currentItem = itemName ?? string.Empty;
    }

    public void GetPayItem(string itemName, string channel)
    {
        currentItem = itemName ?? string.Empty;
    }

    /// <summary>Auth: answers command 101 with responseContent code 0 (ordered) only when paid.</summary>
    public void OnAuthPermission(string param)
    {
        SendAuth();
    }

    public void OnAuthPermission(string userId, string userToken, string url)
    {
        SendAuth();
    }

    public void OnAuthPermissionMidador(string userId, string terminalId, string token, string productId, string contentId)
    {
        SendAuth();
    }

    /// <summary>Pay: answers command 102 with responseCode 0 only when paid, else CodeUnpaid.</summary>
    public void OnPay()
    {
        SendPay();
    }

    public void OnPay(string param)
    {
        SendPay();
    }

    public void OnPay(string userId, string param, int type)
    {
        SendPay();
    }

    public void OnPay(string spid, string userId, string param, int type)
    {
        SendPay();
    }

    public void OnPayMidador(string userId, string terminalId, string token, string contentId)
    {
        SendPay();
    }

    public void cancelOrder(string json)
    {
        SendCancel();
    }

    public void cancelOrder(string cancelOrderPackage, string cancelOrderClass, string json)
    {
        SendCancel();
    }

    public string GetOrderNum()
    {
        orderNum++;
        return DateTime.Now.ToString("yyyyMMddHHmmss") + orderNum.ToString("D4");
    }

    public void TryCheckIsPayUser()
    {
        PlatformStub.UnitySendMessage(CallbackObject, "PayCallBackLormero", CallbackJson(CommandAuth, 0, AuthContent()));
    }

    public void TryDoBilling()
    {
        PlatformStub.UnitySendMessage(CallbackObject, "PayCallBackLormero", CallbackJson(CommandPay, PayCode(), PayContent()));
    }

    public void TryCheckIsPayUserNiemenggu()
    {
        PlatformStub.UnitySendMessage(CallbackObject, "PayCallBack", CallbackJson(CommandAuth, 0, AuthContent()));
    }

    public void TryPayNeimenggu(string productCode, int payReqCode)
    {
        currentItem = productCode ?? currentItem;
        SendPay();
    }
    #endregion

    #region 用户信息
    public string GetUserId()
    {
        return PlatformStub.UserId;
    }

    public string getUserId()
    {
        return PlatformStub.UserId;
    }

    public string GetLiaoningUserID()
    {
        return PlatformStub.UserId;
    }

    /// <summary>No SIM / phone number on this device.</summary>
    public string GetPhoneNum()
    {
        return string.Empty;
    }

    /// <summary>No login token: the device is not logged in to a channel account.</summary>
    public string GetToken()
    {
        return string.Empty;
    }

    public void GetUpdateToken()
    {
    }

    public string GetUserInfo()
    {
        return JsonUtility.ToJson(new UserInfo
        {
            userId = PlatformStub.UserId,
            userToken = string.Empty,
            token = string.Empty,
            terminalId = PlatformStub.DeviceCode,
            backClass = string.Empty,
            backPackage = string.Empty
        });
    }

    public void GetUserInfoCallBack(string jsonData)
    {
        lastUserInfo = jsonData;
    }

    public void TryGetUserInfo()
    {
        string info = GetUserInfo();
        PlatformStub.Post("Pay.onGetUserInfoCallBack(" + info + ")", () =>
        {
            if (onGetUserInfoCallBack != null)
            {
                onGetUserInfoCallBack(info);
            }
        });
    }

    public void TryGetUserInfoNeimenggu()
    {
        string info = GetUserInfo();
        PlatformStub.Post("Pay.onGetUserInfoCallBackNeimenggu(" + info + ")", () =>
        {
            if (onGetUserInfoCallBackNeimenggu != null)
            {
                onGetUserInfoCallBackNeimenggu(info);
            }
        });
    }

    /// <summary>Launcher info: none here, so an empty string comes back.</summary>
    public void GetDaldeMexInfo()
    {
        PlatformStub.UnitySendMessage(CallbackObject, "DaldeMexBackInfo", string.Empty);
    }
    #endregion

    #region 应用与插件
    public void ExitGame()
    {
        Debug.Log("Pay(stand-in)-ExitGame");
        Application.Quit();
    }

    public void playStart()
    {
    }

    public void playEnd()
    {
    }

    /// <summary>Starting another app: not installed (-1).</summary>
    public int startBRARIREN(string packageName, string className, string jsonParams)
    {
        return -1;
    }

    public void initHostService()
    {
    }

    public bool isConnected()
    {
        return false;
    }

    public bool isPluginPackage(string packageName)
    {
        return false;
    }

    public bool checkPluginExisted(string packageName)
    {
        return false;
    }

    /// <summary>No installer here (-1).</summary>
    public int installPackage(string apkPath, int flag)
    {
        return -1;
    }

    public void deletePackage(string packageName, int flag)
    {
    }

    public void startPackage(string packageName)
    {
    }
    #endregion

    #region 回调
    private int PayCode()
    {
        return PlatformStub.IsPaid ? 0 : CodeUnpaid;
    }

    private string AuthContent()
    {
        return PlatformStub.IsPaid ? "{\"code\":0,\"text\":\"已订购\"}" : "{\"code\":" + CodeUnpaid + ",\"text\":\"未订购\"}";
    }

    private string PayContent()
    {
        return PlatformStub.IsPaid ? "{\"code\":1,\"text\":\"成功订购\"}" : "{\"code\":" + CodeUnpaid + ",\"text\":\"未支付\"}";
    }

    private void SendAuth()
    {
        PlatformStub.UnitySendMessage(CallbackObject, "PayCallBack", CallbackJson(CommandAuth, 0, AuthContent()));
    }

    private void SendPay()
    {
        PlatformStub.UnitySendMessage(CallbackObject, "PayCallBack", CallbackJson(CommandPay, PayCode(), PayContent()));
    }

    private void SendCancel()
    {
        PlatformStub.UnitySendMessage(CallbackObject, "PayCallBack", CallbackJson(CommandCancel, 0, "{\"code\":0,\"text\":\"没有订购,未执行退订\"}"));
    }

    private string CallbackJson(int command, int responseCode, string content)
    {
        var o = new Dictionary<string, object>
        {
            { "command", command },
            { "productId", currentItem },
            { "responseCode", responseCode },
            { "lastOrderId", string.Empty },
            { "responseContent", content }
        };
        return Newtonsoft.Json.JsonConvert.SerializeObject(o);
    }
    #endregion
}
