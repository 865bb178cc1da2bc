/*
 * Bridges the game and the platform pay SDK. Outgoing requests (UUID, device code, pay,
 * authorization, pay items, exit, play start/end, user info) are forwarded to Pay.Instance,
 * several only when GlobalConfig's isPaySDK is set. Incoming string callbacks are logged and
 * routed to the ID events, to LoginModule's paySdk together with AuthEvent and PayEvent, or to
 * DaldeMexBackInfoGameCallback. Start must run first: it registers OrderDataMgr's auth and pay
 * handlers and loads the channel's ds table, which OnPay and GetMD5 both read by the same index.
 */
using System;
using ETHotfix;
using UnityEngine;

/// <summary>
/// 平板客户端与java通信类
/// </summary>
public partial class AndroidCallBack : SingletonMono<AndroidCallBack>
{
    /// <summary>
    /// Raised from ReceieveAndroidBackInfo with the text after '#' for "GetUUID" and
    /// "GetDeviceCode" messages respectively.
    /// </summary>
    private event Action<string> GetUsrIdEvent;
    private event Action<string> GetDeviceIdEvent;

    /// <summary>
    /// Filled once by RegisterEvent in Start and handed, not invoked here, to paySdk.PayCallBack on
    /// every pay callback; they stay null when isPaySDK is false.
    /// </summary>
    private event Action<int, bool> AuthEvent;
    private event Action<int, bool, string> PayEvent;

    /// <summary>
    /// Per-product codes indexed by the same number as Pay.productIds; used both as the ds field of
    /// a payment and inside its MD5 signature.
    /// </summary>
    private int[] ds = {289, 290, 291, 292, 347, 292, 292};
    /// <summary>
    /// Plain delegate field, so assigning replaces any earlier handler; DaldeMexBackInfo invokes
    /// it.
    /// </summary>
    public Action<string> DaldeMexBackInfoGameCallback;


    /// <summary>
    /// Only indexes 0 to 3 are written; anything else is logged as an error and ignored. Because
    /// Start replaces the whole table, a SetDs call made before Start is lost.
    /// </summary>
    public void SetDs(int index, int dsCode)
    {
        if (index >= 0 && index <= 3)
        {
            Debug.Log($"AndroidCallBack-SetDs-ds[{index}]={dsCode}");
            ds[index] = dsCode;
        }
        else
        {
            Debug.LogError($"AndroidCallBack-SetDs-ds[{index}]溢出");
        }
    }
    

    #region unity方法

    private void Start()
    {
        // Keeps this receiver alive across scene loads so callbacks arriving later still find it.
        DontDestroyOnLoad(gameObject);
        if (SingletonMono<GlobalConfig>.Instance.gameNormal.isPaySDK)
        {
            Debug.Log("AndroidCallBack-Start()");
            Pay.Instance.Init();
            RegisterEvent(Singleton<OrderDataMgr>.Instance.PayAuth, Singleton<OrderDataMgr>.Instance.PayOrder);
        }

        // Runs whether or not the pay SDK is enabled, replacing the default table with the one for
        // the current channel.
        ds = BaseJson<ChannelDSConfig, ChannelDS>.Instance.GetDS(SingletonMono<GlobalConfig>.Instance.channel);
    }

    /// <summary>
    /// Uses +=, so each call adds the handlers again; Start calls it once.
    /// </summary>
    private void RegisterEvent(Action<int, bool> authPermissionEvent, Action<int, bool, string> payEvent)
    {
        AuthEvent += authPermissionEvent;
        PayEvent += payEvent;
    }

    /// <summary>
    /// android.Debug的回调接受方法
    /// 用来接收java平台传过来的信息
    /// </summary>
    /// <param name="_info"></param>
    public void ReceieveAndroidBackInfo(string _info)
    {
        Debug.Log(_info);
        string _idString = string.Empty;

        // Messages have the form "Command#value"; for example "GetUUID#abc" splits into
        // ["GetUUID", "abc"]. Only the first two parts are read.
        string[] idArray = _info.Split('#');

        // A message with no '#' splits into a single part and is only logged.
        if (idArray != null && idArray.Length > 1)
        {
            switch (idArray[0])
            {
                case "GetUUID":
                    Debug.Log("ReceieveAndroidBackInfo:获得UUDI:" + idArray[1]);
                    _idString = idArray[1];

                    if (GetUsrIdEvent != null)
                        GetUsrIdEvent(_idString);
                    break;
                #region 兼容华为SIM卡

                case "GetDeviceCode":
                    Debug.Log("ReceieveAndroidBackInfo:获得DeviceCode:" + idArray[1]);
                    _idString = idArray[1];

                    if (GetDeviceIdEvent != null)
                        GetDeviceIdEvent(_idString);
                    break;

                #endregion

                default:
                    Debug.Log("ReceieveAndroidBackInfo:不存在id");
                    break;
            }
        }
        else
        {
            Debug.Log("ReceieveAndroidBackInfo:不存在id");
            return;
        }
    }

    #endregion

    #region 取得后台用户ID - 获得用户身份权限保证唯一性

    /// <summary>
    /// 取得UUID
    /// </summary>
    public void GetUUID()
    {
        // Nothing is returned here; a later "GetUUID#..." message reaching ReceieveAndroidBackInfo
        // raises GetUsrIdEvent.
        Pay.Instance.GetUUID();
    }

    /// <summary>
    /// 保存UUID
    /// </summary>
    /// <returns><c>true</c>, if UUID was saved, <c>false</c> otherwise.</returns>
    /// <param name="_UUID">_UUID.</param>
    public bool SaveUUID(string _UUID)
    {
        return Pay.Instance.SaveUUID(_UUID);
    }

    #endregion

    #region 兼容华为SIM卡

    public void GetDeviceCode()
    {
        Pay.Instance.GetDeviceCode();
    }

    /// <summary>
    /// 保存DeviceCode
    /// </summary>
    /// <returns><c>true</c>, if DeviceCode was saved, <c>false</c> otherwise.</returns>
    /// <param name="deviceCode">deviceCode.</param>
    public bool SaveDeviceCode(string deviceCode)
    {
        return Pay.Instance.SaveDeviceCode(deviceCode);
    }

    #endregion

    //授权权限回调方法pay sdk主动回调
    public void PayCallBack(string jsoninfo)
    {
        Debug.Log("AndroidCallBack-PayCallBack:" + jsoninfo);
        // The result JSON is interpreted by paySdk, which receives both events so it can report an
        // authorization or a payment outcome.
        SingletonMono<LoginModule>.Instance.paySdk.PayCallBack(jsoninfo, AuthEvent, PayEvent);
    }

    /// <summary>
    /// Same handling as PayCallBack under another entry name; PayCallBackLormeroSix does the same.
    /// </summary>
    public void PayCallBackLormero(string jsoninfo)
    {
        Debug.Log("AndroidCallBack-PayCallBack:" + jsoninfo);
        SingletonMono<LoginModule>.Instance.paySdk.PayCallBack(jsoninfo, AuthEvent, PayEvent);
    }

    //计费点支付
    public void OnPay(int num)
    {
        PayParams pay_params = new PayParams();

        // The signature and the ds code use the same num, so num must be a valid index into both
        // ds and Pay.productIds, or an exception is thrown.
        var mdstring = GetMD5(ID.usrId, num);
        pay_params.sign = mdstring;
        pay_params.ds = ds[num].ToString();
        Debug.Log($"AndroidCallBack-OnPay-ds[{num}]={pay_params.ds}");
        pay_params.productId = Pay.productIds[num];
        Debug.Log("productId:" + pay_params.productId);
        // JsonUtility serializes the public fields of PayParams (sign, ds, productId) into the
        // string sent to Pay.OnPay.
        var p_params = JsonUtility.ToJson(pay_params);
        Debug.Log("pparams:" + p_params);

        Pay.Instance.OnPay(ID.usrId, p_params, 1);
    }

    //生成签名
    public string GetMD5(string userid, int dsNum)
    {
        // The int ds code is appended as its decimal text, so the hashed string is user id, key,
        // code and key again in that order.
        var md5Str = userid + Pay.secretKey + ds[dsNum] + Pay.secretKey;

        // Encoding.Default depends on the platform, so non-ASCII user ids may hash differently
        // between systems.
        byte[] data = System.Text.Encoding.Default.GetBytes(md5Str);

        System.Security.Cryptography.MD5 md;

        md = new System.Security.Cryptography.MD5CryptoServiceProvider();

        byte[] OutBytes = md.ComputeHash(data);

        // BitConverter gives dash-separated upper-case hex; removing dashes and lowering gives 32
        // lower-case hex characters, e.g. bytes AB 01 become "AB-01" and then "ab01".
        return BitConverter.ToString(OutBytes).Replace("-", "").ToLower();
    }


    //授权权限
    public void AuthPermission(string userid)
    {
        Pay.Instance.OnAuthPermission(userid);
    }

    #region 计费点信息

    //获取计费信息
    public void GetPayItem(int num)
    {
        // num indexes Pay.productIds; an out-of-range value throws before Pay is called.
        string itemName = Pay.productIds[num];
        Debug.Log("AndroidCallBack - GetPayItem:" + itemName);
        Pay.Instance.GetPayItem(itemName);
    }

    #endregion

    /// <summary>
    /// 取消订单
    /// </summary>
    /// <param name="cancelOrderPackage">取消订单安卓包名</param>
    /// <param name="cancelOrderClass">取消订单安卓类名</param>
    /// <param name="json">需要传递的数据</param>
    public void cancelOrder(string cancelOrderPackage, string cancelOrderClass, string json)
    {
        Pay.Instance.cancelOrder(cancelOrderPackage, cancelOrderClass, json);
    }

    /// <summary>
    /// GGLY相关的接口
    /// </summary>
    /// <param name="packageName">安卓包名</param>
    /// <param name="className">安卓类名</param>
    /// <param name="jsonParams">数据</param>
    /// <returns></returns>
    public int startBRARIREN(string packageName, string className, string jsonParams)
    {
        return Pay.Instance.startBRARIREN(packageName, className, jsonParams);
    }

    /// <summary>
    /// 退出游戏
    /// </summary>
    public void ExitGame()
    {
        // ExitGame, playStart and playEnd do nothing when the pay SDK is disabled.
        if (SingletonMono<GlobalConfig>.Instance.gameNormal.isPaySDK)
        {
            Pay.Instance.ExitGame();
        }
    }

    public void playStart()
    {
        if (SingletonMono<GlobalConfig>.Instance.gameNormal.isPaySDK)
        {
            Pay.Instance.playStart();
        }
    }

    public void playEnd()
    {
        if (SingletonMono<GlobalConfig>.Instance.gameNormal.isPaySDK)
        {
            Pay.Instance.playEnd();
        }
    }

    public void GetDaldeMexInfo()
    {
        Pay.Instance.GetDaldeMexInfo();
    }


    public void DaldeMexBackInfo(string info)
    {
        Debug.Log("DaldeMexBackInfo：" + info);
        // Only the latest assigned DaldeMexBackInfoGameCallback receives the info; null drops it.
        if (DaldeMexBackInfoGameCallback != null)
        {
            DaldeMexBackInfoGameCallback(info);
        }
    }

    public void GetUserInfoCallBack(string jsonData)
    {
        Pay.Instance.GetUserInfoCallBack(jsonData);
    }

    /// <summary>
    /// 内蒙古回调
    /// </summary>
    /// <param name="jsonData"></param>
    public void GetUserInfoCallBackNeimenggu(string jsonData)
    {
        Pay.Instance.onGetUserInfoCallBackNeimenggu(jsonData);
    }

    public void GetUserInfoCallBackNeimengguFailure(string data)
    {
        // The failure callback goes to the same handler as the success one, so that handler must
        // tell the two payloads apart.
        Pay.Instance.onGetUserInfoCallBackNeimenggu(data);
    }

    public void CheckCallBackLormeroSix(string data)
    {
        /*登录退出回调*/
    }

    public void PayCallBackLormeroSix(string data)
    {
        /**支付回调*/
        SingletonMono<LoginModule>.Instance.paySdk.PayCallBack(data, AuthEvent, PayEvent);
    }
}
