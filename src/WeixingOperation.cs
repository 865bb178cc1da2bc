/*
 * Runs a coroutine-driven account handshake for a TV client against a user service. It reads a
 * stored device code (DC) and user id through AndroidCallBack and creates both on the server when
 * either is missing. It links a WeChat third-party id (WID) to a uid, may copy purchase data from
 * an older user id, and finally hands the resolved uid to a caller-supplied callback through
 * JianquanUUID. Every user-service call goes through PostDataFromNet, and most callers then poll a
 * local flag each frame until its callback has fired. Steps share state through instance fields
 * such as uid, deviceCode, WID and the relevance flags, so each step reads what the previous one
 * wrote.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using LitJson;
using UnityEngine.Networking;
using ETHotfix;
using System.Text;

/// <summary>
/// 判断微信id是否已经在服务器上绑定
/// 1、没有
/// --（1）本地是否有uuid
/// =====无
/// ======先创建uid，然后更新uid和dc
/// =====有
/// ======先检查所保存的的uuid是否可用（关联账号是否是此前uuid = check 后端uid和nativeid是否在一起）
/// ========能用-- 直接关联新账号，并存储uuid和dc
/// ========不能合并 -- 走以前用uuid登录的流程
/// 
/// 2、有
/// -- 关联以前的uuid和dc
/// -- 走以前用uuid登录的流程
/// 
/// </summary>
public partial class WeixingOperation : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other code reaches the component through this static, so the most recently
    /// awakened instance is the one used.
    /// </summary>
    public static WeixingOperation instance;
    public Material PhoMaterial;//图片渐现渐出
    public IMessageBoxPop MessageBoxPop;

    bool WIDandUUIDrelevance = false;
    bool thirdPartLoginPass = false;
    /// <summary>
    /// Cleared by UpdateBindUidandDeviceCode once the binding request and AccountLogin have both
    /// finished.
    /// </summary>
    [HideInInspector] public bool needLogin = false;

    public string deviceType = "tv";
    /// <summary>
    /// The request paths below are appended to this prefix to form each user-service URL.
    /// </summary>
    string baseUrl = "http://user-api.example:8889/user-api";

    bool DCandVisitorRelevance = false;
    bool UUIDandDCrelevance = false;
    bool thridPartLogin = false;
    bool thridPartLoginSuccess = false; //是否成功通过三方渠道登录
    /// <summary>
    /// Written by CheckHasDC and CheckHasUUID; Jianquan resets each one to false right before the
    /// matching check, so a stale true never carries over.
    /// </summary>
    bool hasDC = false, hasUID = false;
    /// <summary>
    /// Stored by Jianquan and invoked by JianquanUUID with the current uid, without a null check,
    /// so it must be assigned before JianquanUUID runs.
    /// </summary>
    public System.Action<string> JianquanAction;

    /// <summary>
    /// SyncAccountData resets this to false and sets it to true only when the sync endpoint answers
    /// with code 0.
    /// </summary>
    bool canCopy = false;

    string user_create = "/user/create";
    /// <summary>
    /// Current user id, overwritten by responses from create, get-user-info, logout, bind-list and
    /// WidBindUid, and by the stored value read in CheckHasUUID.
    /// </summary>
    string uid = string.Empty;

    string create_uid = "/device/bind-list";
    string get_user_info = "/user/get-user-info";
    string logout = "/user/logout";

    /// <summary>
    /// WeChat id supplied from outside; it is sent as thirdId together with thirdType "wx" in the
    /// bind and lookup requests.
    /// </summary>
    public string WID = string.Empty;

    string device_unbind = "/device/unbind";
    string user_get_user_info = "/user/get-user-info";
    public string third_check_uid_bind = "/thrid/check-uid-bind";
    public string wxRequestID = string.Empty;

    /// <summary>
    /// Cleared at the start of CheckUUIDhasRelevanceOther.
    /// </summary>
    public string widOnServer = string.Empty;

    string user_login = "/user/login";

    /// <summary>
    /// 华为返回的通用的用户唯一全网标识
    /// </summary>
    public string unionId = string.Empty;
    string third_get_bindedUid_by_thridId = "/thrid/get-bindedUid-by-thirdId";
    /// <summary>
    /// Filled by IsWidHasBindOtherUid with the first uid that the server lists for this WID; it
    /// stays as it was when that list is empty.
    /// </summary>
    public string uidThewidHasBlend = string.Empty;
    string third_unbind = "/thrid/unbind";

    /// <summary>
    /// Comes either from local storage (CheckHasDC) or from a server response (CreateDC,
    /// GetUserInfo), and is sent with the bind, logout and login requests.
    /// </summary>
    string deviceCode = string.Empty;

    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// Reads and writes the same uid field that all the coroutines use, so setting it from outside
    /// changes what later requests send.
    /// </summary>
    public string UID
    {
        set { uid = value; }
        get { return uid; }
    }

    /// <summary>
    /// The coroutine is owned by this MonoBehaviour and stops if its GameObject is deactivated or
    /// destroyed before the callback fires.
    /// </summary>
    public void StartJianquan(Action<string> callback)
    {
        StartCoroutine(Jianquan((string userID) =>
        {
            callback(userID);
        }));
    }

    //测试
    void Update()
    {
    }

    /// <summary>
    /// 微信登录
    /// </summary>
    /// <returns></returns>
    public IEnumerator Login()
    {
        // WidBindUid may replace uid with the one the server already binds to this WID, so the
        // later binding and save steps use that server uid.
        yield return WidBindUid();
        yield return UpdateBindUidandDeviceCode();
        yield return SaveUUID();
        // The cached order list is dropped before re-authentication runs with PayOtt's stored
        // action.
        Singleton<OrderDataMgr>.Instance.ClearOrderList();
        StartJianquan(PayOtt.instance.jianquanAction);
    }

    /// <summary>
    /// Same sequence as Login, but refreshes the given panel's user and purchase information after
    /// the uid is saved and before re-authentication.
    /// </summary>
    public IEnumerator Login2(AccountInformationUI accountInformationUi)
    {
        yield return WidBindUid();
        yield return UpdateBindUidandDeviceCode();
        yield return SaveUUID();
        yield return accountInformationUi.UpdateUserInformation();
        yield return accountInformationUi.getPurchaseInformation();
        Singleton<OrderDataMgr>.Instance.ClearOrderList();
        StartJianquan(PayOtt.instance.jianquanAction);
    }

    /// <summary>
    /// Identical in steps to Login2.
    /// </summary>
    public IEnumerator Login3(AccountInformationUI wxLoginUi)
    {
        yield return WidBindUid();
        yield return UpdateBindUidandDeviceCode();
        yield return SaveUUID();
        yield return wxLoginUi.UpdateUserInformation();
        yield return wxLoginUi.getPurchaseInformation();
        Singleton<OrderDataMgr>.Instance.ClearOrderList();
        StartJianquan(PayOtt.instance.jianquanAction);
    }

    /// <summary>
    /// 通用购买成功后微信登录信息的更新
    /// </summary>
    public void PayCallBack()
    {
        StartCoroutine(payCallBack());
    }

    /// <summary>
    /// Waits one frame, then updates the account panel after a purchase; it ends quietly when no
    /// AccountInformationUI is in the scene.
    /// </summary>
    IEnumerator payCallBack()
    {
        yield return null;
        AccountInformationUI accountInformation = FindObjectOfType<AccountInformationUI>();
        if (accountInformation== null)
        {
            yield break;
        }
        yield return accountInformation.getPurchaseInformation();
        accountInformation.accountInformationUI.gameObject.SetActive(true);
        accountInformation.weixinLoginUI.gameObject.SetActive(false);

        // The avatar is loaded only when the stored WeChat-login flag is 1 and an avatar URL has
        // been saved.
        if (PlayerPrefs.GetInt("IsWxLogin") == 1 && !String.IsNullOrEmpty(PlayerPrefs.GetString("headimgurl")))
        {
            accountInformation.accountInformation_nick.text = PlayerPrefs.GetString("nickname");
            accountInformation.accountInformation_id.text = "ID: " + instance.UID;
            Texture2D texture = null;
            WWW www = new WWW(PlayerPrefs.GetString("headimgurl"));
            yield return www;
            texture = www.texture;
            // The sprite covers the whole downloaded texture, with its pivot at the centre.
            accountInformation.accountInformation_icon.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        accountInformation.finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
        accountInformation.accountInformation_switchAccount.gameObject.SetActive(true);
        accountInformation.accountInformation_weixinLogin.gameObject.SetActive(false);
        accountInformation.accountInformation_switchAccount.Select();
        // The home panel's score and day count are refreshed in the reload callback, while
        // InitUsrInfo below runs straight away without waiting for that reload.
        SingletonMono<LoginModule>.Instance.ReloadUserAllInfoData(instance.UID, () =>
        {
            var homePanel = FindObjectOfType<HomePagePanel>();
            if (homePanel != null)
            {
                homePanel.scoreTxt.text = Singleton<PkDataMgr>.Instance.GetBrainScore().ToString();
                homePanel.dayTxt.text = SingletonMono<DataMgr>.Instance.GetLearnDays() + "天";
            }

        });
        var homePage = FindObjectOfType<HomePagePanel>();
        if (homePage != null)
        {
            homePage.InitUsrInfo();
        }
    }


    /// <summary>
    /// Posts the device code to the bind-list path and takes the response's "guest" field as the
    /// new uid, then stores it locally through SaveUUID.
    /// </summary>
    public IEnumerator CreateUid()
    {
        yield return null;
        JsonData reqJsonData = new JsonData();
        reqJsonData["deviceCode"] = deviceCode;
        reqJsonData["product"] = "nldmx";

        string postUrl = baseUrl + create_uid;
        bool over = false;
        yield return PostDataFromNet(postUrl, reqJsonData, jsonData =>
        {
            string n = jsonData["guest"].ToString();
            uid = n;
            ID.usrId = uid;
            instance.uid = uid;
            Debug.Log("userid:" + uid);
            over = true;
        });
        // The check comes after each frame wait, so SaveUUID runs only once the success callback
        // has set over.
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (over)
            {
                yield return SaveUUID();
                break;
            }
        }
        yield return null;
    }

    /// <summary>
    /// 获取和uid关联的用户信息
    /// </summary>
    /// <returns></returns>
    public IEnumerator GetUserInfo()
    {
        yield return null;
        JsonData reqJsonData = new JsonData();
        reqJsonData["apkVersion"] = Application.version;
        reqJsonData["epgVersion"] = Application.version;
        reqJsonData["product"] = "nldmx";

        string postUrl = baseUrl + get_user_info;
        yield return PostDataFromNet(postUrl, reqJsonData, jsonData =>
        {
            // The nested object is serialized and parsed again to obtain a standalone JsonData
            // before its fields are read.
            string n = jsonData["userInfo"].ToJson();
            print(n);
            JsonData j = JsonMapper.ToObject(n);
            uid = j["uid"].ToString();
            ID.usrId = uid;
            deviceCode = j["deviceCode"].ToString();
            Debug.Log("userid:" + uid);
        });
        yield return null;
    }
    /// <summary>
    /// post
    /// </summary>
    /// <param name="postUrl"></param>
    /// <param name="postClassData"></param>
    /// <param name="callBack"></param>
    /// <returns></returns>
    public IEnumerator PostDataFromNet(string postUrl, JsonData postClassData, Action<JsonData> callBack)
    {
        // Posts postClassData as JSON and passes the parsed response to callBack only on success;
        // network and HTTP errors go to MessageBoxPop when it is set and never reach callBack.
        Debug.Log("postUrl:" + postUrl);
        string postData = JsonMapper.ToJson(postClassData);
        Debug.Log("传输数据：" + postData);
        // The form-style body built by UnityWebRequest.Post is replaced below by a raw UTF-8
        // upload handler, and the Content-Type header marks that body as JSON.
        UnityWebRequest request = UnityWebRequest.Post(postUrl, postData);
        request.timeout = 5000;
        string parmsPost = postData;
        request.SetRequestHeader("Content-Type", "application/json");
        byte[] rawdata = Encoding.UTF8.GetBytes(parmsPost);
        request.uploadHandler = new UploadHandlerRaw(rawdata);
        request.downloadHandler = new DownloadHandlerBuffer();
        yield return request.SendWebRequest();
        if (request.isNetworkError)
        {
            if (MessageBoxPop != null)
                MessageBoxPop.ShowNetWorkError();
            Debug.Log("net error");
        }
        else if (request.isHttpError)
        {
            if (MessageBoxPop != null)
                MessageBoxPop.ShowHttpError(request.error);
            Debug.Log("http error : " + request.error);
        }
        else if (request.isDone)
        {
            string text = request.downloadHandler.text;
            Debug.Log(text);
            JsonData jsonData = JsonMapper.ToObject(text);
            callBack(jsonData);
        }
    }

    /// <summary>
    /// Request body for the syncAccountData call, serialized by WebConnector.
    /// </summary>
    class requestData
    {
        public string sourceUserid;
        public string targetUserid;
    }


    /// <summary>
    /// 退出登录 返回有效的uid
    /// </summary>
    /// <returns></returns>
    public IEnumerator Logout()
    {
        bool over = false;
        string postUrl = baseUrl + logout;
        JsonData JsonUserLogout=new JsonData();
        JsonUserLogout["apkVersion"] = Application.version;
        JsonUserLogout["deviceCode"] = deviceCode;
        JsonUserLogout["epgVersion"] = Application.version;
        JsonUserLogout["product"] = "nldmx";
        JsonUserLogout["uid"] = uid;
        yield return PostDataFromNet(postUrl, JsonUserLogout, jsonData =>
        {
            int code = Convert.ToInt32(jsonData["code"].ToString());
            if (code == 500)
            {

            }
            else
            {
                string n = jsonData["guestUid"].ToString();
                uid = n;
                ID.usrId = uid;
                SingletonMono<AndroidCallBack>.Instance.SetUID(uid);
            }
            over = true;
        });
        while (!over)
        {
            yield return new WaitForEndOfFrame();
        }
    }


    /// <summary>
    /// 解绑uid与wid的关系
    /// </summary>
    /// <returns></returns>
    IEnumerator RelieveRelevanceBetweenWidandUid()
    {
        bool over = false;
        string postUrl = baseUrl + device_unbind;

        JsonData JsonUserCreateData = new JsonData();
        JsonUserCreateData["apkVersion"] = Application.version;
        JsonUserCreateData["cacheableLog"] = "{}";
        JsonUserCreateData["epgVersion"] = Application.version;
        JsonUserCreateData["uid"] = uid;

        yield return PostDataFromNet(postUrl, JsonUserCreateData, jsonData =>
        {

            int code = Convert.ToInt32(jsonData["code"]);
            if(code==200)
            {
                print("ok");
            }
            over = true;
        });
        while (!over)
        {
            yield return new WaitForEndOfFrame();
        }


    }


    /// <summary>
    /// 创建账号，返回uuid，为0创建失败
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateAccount()
    {
        // CheckUUIDandDCisRelevance resets these flags again itself, so only its server comparison
        // decides the branch.
        DCandVisitorRelevance = false;
        UUIDandDCrelevance = false;
        yield return CheckUUIDandDCisRelevance();
        if (DCandVisitorRelevance)//1、设备码和uid已经关联
        {
            yield return GetVisitorUUID();//取得uid
            JianquanUUID();//鉴权
        }
        else//2、当前uid游客账户丢失的情况
        {
            yield return CreateUUID();//创建uid
            yield return Relevance();//关联uid
            JianquanUUID();//鉴权
        }
    }

    /// <summary>
    /// 新建UUID
    /// </summary>
    /// <returns></returns>
    private IEnumerator CreateUUID()
    {
        //创建DC
        yield return CreateDC();
    }

    /// <summary>
    /// 获取初始化分配的访客uuid
    /// </summary>
    /// <returns></returns>
    private IEnumerator GetVisitorUUID()
    {
        bool has = false;
        SingletonMono<AndroidCallBack>.Instance.GetUID(Content =>
        {
            has = true;
        });

        while (!has)
        {
            yield return new WaitForEndOfFrame();
        }

    }


    /// <summary>
    /// 检查UUID是否和设备码关联 
    /// </summary>
    /// <returns>0 不关联 1关联</returns>
    IEnumerator CheckUUIDandDCisRelevance()
    {
        UUIDandDCrelevance = false;
        DCandVisitorRelevance = false;

        string postUrl = baseUrl + user_get_user_info;
        JsonData JsonGetUserInfoData = new JsonData();
        JsonGetUserInfoData["apkVersion"] = Application.version;
        JsonGetUserInfoData["epgVersion"] = Application.version;

        JsonGetUserInfoData["uid"] = uid;

        bool over = false;
        yield return PostDataFromNet(postUrl, JsonGetUserInfoData, jsonData =>
        {

            string n = jsonData["userInfo"].ToJson();
            Debug.Log(n);
            JsonData j = JsonMapper.ToObject(n);
            string ns = j["deviceCode"].ToString();
            if (ns == deviceCode)
            {
                UUIDandDCrelevance = true;
                DCandVisitorRelevance = true;
               
            }
            // An empty third-party list is detected by a "nullError" entry; any exception while
            // reading these fields is logged and leaves UUIDhasRelevanceOther at its previous
            // value.
            try
            {
                JsonData thirds = j["thridIds"];
                if (thirds["nullError"] != null)
                {
                    UUIDhasRelevanceOther = false;
                }
                else
                {
                    UUIDhasRelevanceOther = true;
              
                }
            }
            catch(Exception ex)
            {
                Debug.LogError(ex.Message);
                
            }
            over = true;
        });

        while (!over)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Set by WidBindUid when the first uid bound to WID equals the current uid, and by
    /// IsWidHasBindOtherUid when any uid is bound.
    /// </summary>
    public bool isWIDandUUIDrelevanceDC = false;
    /// <summary>
    /// 鉴权方法, 返回传进来的 jianquanAction 需要的 UUID 是多少
    /// </summary>
    /// <returns></returns>
    public IEnumerator Jianquan(Action<string> jianquanAction)
    {
        JianquanAction = jianquanAction;
        yield return new WaitForSeconds(1f);
        
        //2、是否存在初始化的设备口令
        hasDC = false;
        Debug.Log("检查是否存在DC");
        // When no device code is stored, CreateDC obtains a new uid and DC from the server and
        // stores both locally.
        yield return CheckHasDC();//如果存在本地设备口令，那么不需要创建新的设备口令。设置hasDC = true，否则hasDC = false
        if (hasDC == false)
        {
            Debug.Log("创建DC");
            yield return CreateDC();
        }
        else
        {
            Debug.Log("本地存在DC");
        }
        //3、是否存在有效UUID
        hasUID = false;
        Debug.Log("检查是否有UID");
        yield return CheckHasUUID();//如果存在有效的UID则设置hasUID = true，否则 hasUID = false
        if (hasUID)
        {
            // Assigning true here has no lasting effect, because CheckUUIDandDCisRelevance resets
            // the flag before comparing.
            UUIDandDCrelevance = true;
            Debug.Log("检查UID和DC是否关联");
            yield return CheckUUIDandDCisRelevance(); //检查UUID和DC是否关联？
            if (UUIDandDCrelevance == true)
            {
                canCopy = false;
                // CopyUserInformation runs after the sync whatever value canCopy ends up with.
                yield return SyncAccountData(); //执行账户拷贝
                yield return CopyUserInformation(); // 如果需要拷贝则拷贝
                // UUIDhasRelevanceOther was set by the relevance check from the record's
                // third-party list; when it is true, the account is marked as a WeChat login and
                // the nickname is cached.
                if (UUIDhasRelevanceOther)
                {
                    PlayerPrefs.SetInt("IsWxLogin", 1);
                    PlayerPrefs.SetString("nickname", SingletonMono<DataMgr>.Instance.GetNickName());
                }
                Debug.Log("鉴权UID");
                JianquanUUID();
            }
            else
            {
                Debug.Log("创建udi 和 DC");
                // The flag is reset to 0 before the new uid is created, and is raised to 1 again
                // only if the earlier check found third-party links.
                PlayerPrefs.SetInt("IsWxLogin", 0);
                yield return CreateUid(); //创建UID
                canCopy = false;
                yield return SyncAccountData(); //执行账户拷贝
                yield return CopyUserInformation(); // 如果需要拷贝则拷贝
                if (UUIDhasRelevanceOther)
                {
                    PlayerPrefs.SetInt("IsWxLogin", 1);
                    PlayerPrefs.SetString("nickname", SingletonMono<DataMgr>.Instance.GetNickName());
                }
                JianquanUUID();
            }
        }
        else
        {
            // With no stored uid, this path never updates the third-party link flag, so IsWxLogin
            // stays 0.
            Debug.Log("不存在UID时创建账号");
            PlayerPrefs.SetInt("IsWxLogin", 0);
            yield return CreateUid(); //创建UID
            canCopy = false;
            yield return SyncAccountData(); //执行账户拷贝

    
            yield return CopyUserInformation(); // 如果需要拷贝则拷贝
            JianquanUUID();//鉴权
        }
    }

    /// <summary>
    /// Asks the game server whether PayOtt's old WeChat user id can be synced into the current UID.
    /// The success and failure callbacks both end the wait, and getData is set before parsing, so
    /// the wait ends even when the reply cannot be parsed.
    /// </summary>
    private IEnumerator SyncAccountData()
    {
        //如果需要帐户拷贝则执行账户的拷贝
        bool getData = false;
        string postUrl = PathUtility.urlGamePrefix + "account/syncAccountData";

        requestData request = new requestData();
        request.sourceUserid = PayOtt.instance.GetOldUserID_WX();
        request.targetUserid = instance.UID;

        Debug.Log("尝试判断是否需要拷贝:" + postUrl);

        SingletonMono<WebConnector>.Instance.HttpSendServer<requestData>(postUrl, request, data =>
        {
            Debug.Log("是否需要拷贝:" + data);
            getData = true;
            JsonData e = JsonMapper.ToObject(data);
            if (int.Parse(e["code"].ToString()) == 0)
            {
                
                canCopy = true;
            }
        }, () =>
        {
            getData = true;
        });

        while (!getData)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Asks the order service to copy order status from the old WeChat user id to the current UID
    /// for this channel; code 0 is logged and any other code is ignored.
    /// </summary>
    private IEnumerator CopyUserInformation() //拷贝用户购买信息
    {
        JsonData reqJsonData = new JsonData();
        reqJsonData["sourceUser"] = PayOtt.instance.GetOldUserID_WX();
        reqJsonData["targetUser"] = instance.UID;
        reqJsonData["channelId"] = SingletonMono<GlobalConfig>.Instance.channel.ToString();
        reqJsonData["productCode"] = "nldmx";
        string postUrl = "http://trade.example:5000/v1/united/order/copy-order-status";

        bool over = false;
        Debug.Log("拷贝用户信息:" + postUrl + " " + reqJsonData.ToJson());
        yield return PostDataFromNet(postUrl, reqJsonData, jsonData =>
        {
            Debug.LogError("收到的数据：" + jsonData.ToJson());
            Debug.LogError(jsonData["code"].ToString());
            int code = Convert.ToInt32(jsonData["code"].ToString());
            if (code == 0)
            {
                Debug.Log("拷贝成功");
            }
            else
            {//拷贝未进行
            }
            over = true;
        });
        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (over)
            {
                break;
            }
        }
    }


    /// <summary>
    /// Hands the current uid to the stored JianquanAction synchronously, so it must be called only
    /// after uid holds the resolved id.
    /// </summary>
    void JianquanUUID()
    {
        Debug.Log("现在该鉴权了");

        this.JianquanAction(uid);
    }

    /// <summary>
    /// 是否已经得到初始化分配的protuid
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckHasUUID()
    {
        bool over = false;
        SingletonMono<AndroidCallBack>.Instance.GetUID(Content =>
        {
            Debug.Log("获取到的信息:" + Content);
            hasUID = string.IsNullOrEmpty(Content) ? false : true;
            if (hasUID == true)
            {
                uid = Content;
                ID.usrId = uid;
                Debug.Log("UID:" + uid);
            }
            over = true;
        });
        while (!over)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 是否已经得到初始化分配的DC
    /// </summary>
    /// <returns></returns>
    IEnumerator CheckHasDC()
    {
        bool over = false;
        SingletonMono<AndroidCallBack>.Instance.GetDC(Content =>
        {
            Debug.Log("获取到的信息：" + Content);
            hasDC = string.IsNullOrEmpty(Content) ? false : true;
            if (hasDC == true)
            {
                deviceCode = Content;
                Debug.Log("DC:" + deviceCode);
            }
            over = true;
        });
        while (!over)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Creates a server user, reads uid and deviceCode from "userInfo", and saves both locally so
    /// the next CheckHasDC and CheckHasUUID can find them.
    /// </summary>
    IEnumerator CreateDC()
    {
        string postUrl = baseUrl + user_create;
        JsonData JsonUserCreateData = new JsonData();
        JsonUserCreateData["apkVersion"] = Application.version;
        JsonUserCreateData["epgVersion"] = Application.version;
        JsonUserCreateData["product"] = "nldmx";
        bool over = false;
        yield return PostDataFromNet(postUrl, JsonUserCreateData, jsonData =>
        {
            string n = jsonData["userInfo"].ToJson();
            Debug.Log(n);
            JsonData j = JsonMapper.ToObject(n);
            uid = j["uid"].ToString();
            ID.usrId = uid;
            deviceCode = j["deviceCode"].ToString();
            Debug.Log("userid:" + uid);
            Debug.Log("deviceCode:" + deviceCode);

            Debug.LogWarning("因为新的UID和DeviceCode是一同获得的，所以一同存储");
            SingletonMono<AndroidCallBack>.Instance.SetDC(deviceCode);
            SingletonMono<AndroidCallBack>.Instance.SetUID(uid);
            over = true;
        });
        while (!over)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 关联微信和UID
    /// </summary>
    /// <returns></returns>
    IEnumerator Relevance()
    {
        isWIDandUUIDrelevanceDC = false;
        yield return WidBindUid(); //获取WID和DC是否绑定，如果绑定了，将WIDandUUIDrelevanceDC改为true
        if (isWIDandUUIDrelevanceDC==false)
        {
            yield return UpdateBindUidandDeviceCode();
            yield return SaveUUID();
        }
        NextStep();
    }
    /// <summary>
    /// 存储Uuid
    /// </summary>
    /// <returns></returns>
    IEnumerator SaveUUID()
    {    
        SingletonMono<AndroidCallBack>.Instance.SetUID(uid);
        yield return new WaitForSeconds(0.2f);
    }

    public bool UUIDhasRelevanceOther = false;
    /// <summary>
    /// 检查这个uid有没有关联其他的WID方式
    /// </summary>
    /// <returns></returns>
    public IEnumerator CheckUUIDhasRelevanceOther()
    {
        Debug.Log("检查 以前UUID是否还有关联名额");
        UUIDhasRelevanceOther = false;
        widOnServer = string.Empty;
        bool over = false;
        string postUrl = baseUrl + third_check_uid_bind;
        JsonData JsonCheckUIDBlendData = new JsonData();
        JsonCheckUIDBlendData["apkVersion"] = Application.version;
        JsonCheckUIDBlendData["epgVersion"] = Application.version;
        JsonCheckUIDBlendData["product"] = "nldmx";
        JsonCheckUIDBlendData["thirdId"] = WID;
        JsonCheckUIDBlendData["thirdType"] = "wx";
        JsonCheckUIDBlendData["uid"] = uid;
        yield return PostDataFromNet(postUrl, JsonCheckUIDBlendData, jsonData =>
        {
            JsonData thridIdBindMap = jsonData["thirdIdBindMap"];
            
            if (thridIdBindMap.Count > 0)
            {
                Debug.Log("UUIDhasRelevanceOther = true; //已经有关联了");
                UUIDhasRelevanceOther = true;
            }
            else
            {
                Debug.Log("UUIDhasRelevanceOther = false; //没有关联");
            
            }
            over = true;
        });
        while (!over)
        {
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    /// <summary>
    /// 更新新UID的设备绑定关系
    /// </summary>
    /// <returns></returns>
    public IEnumerator UpdateBindUidandDeviceCode()
    {
        bool over = false;

        JsonData reqJsonData = new JsonData();

        reqJsonData["apkVersion"] = Application.version;
        reqJsonData["cacheableLog"] = "{}";
        reqJsonData["deviceCode"] = deviceCode;
        reqJsonData["epgVersion"] = Application.version;
        reqJsonData["product"] = "nldmx";
        reqJsonData["thirdId"] = WID;
        reqJsonData["thirdType"] = "wx";
        reqJsonData["uid"] = uid;
        reqJsonData["unionid"] = unionId;

        string postUrl = baseUrl + user_login;
        yield return PostDataFromNet(postUrl, reqJsonData, jsonData =>
        {
            int code = Convert.ToInt32(jsonData["code"].ToString());
            if (code == 0)
            {
                Debug.Log("更新绑定信息成功");
            }
            over = true;
        });
        while (!over)
        {
            yield return new WaitForEndOfFrame();
        }

        yield return AccountLogin();

        instance.needLogin = false;
        yield return null;
    }

    /// <summary>
    /// 账号登录接口，获取玩家信息
    /// </summary>
    /// <returns></returns>
    IEnumerator AccountLogin()
    {
        bool over = false;
        string postUrl = PathUtility.urlGamePrefix + UriName.login;
        JsonData JsonThirdBlendData = new JsonData();
        JsonThirdBlendData["version"] = Application.version;
        JsonThirdBlendData["apkVersion"] = AppConfig.apkVersion;
        JsonThirdBlendData["city"] = string.Empty;
        JsonThirdBlendData["channel"] = AppConfig.channel;
        JsonThirdBlendData["appVersion"] = AppConfig.appVersion;
        JsonThirdBlendData["platform"] = AppConfig.platform;
        JsonThirdBlendData["userid"] = instance.UID;
        JsonThirdBlendData["orderStatus"] = AppConfig.orderStatus;
        JsonThirdBlendData["ip"] = WebTool.Ip;
        yield return PostDataFromNet(postUrl, JsonThirdBlendData, jsonData =>
        {
            Debug.Log("收到消息：" + jsonData);
            int code = Convert.ToInt32(jsonData["code"].ToString());
            if (code == 0)
            {
                SingletonMono<DataMgr>.Instance.Player.pkWinCount = Convert.ToInt32(jsonData["pkWinCount"].ToString());
                SingletonMono<DataMgr>.Instance.Player.like = Convert.ToInt32(jsonData["like"].ToString());
                SingletonMono<DataMgr>.Instance.Player.learnDay = Convert.ToInt32(jsonData["learnDay"].ToString());
            }
            over = true;
        });
        while (!over)
        {
            yield return new WaitForEndOfFrame();
        }
    }


    /// <summary>
    /// 如果已经存在WID了，那么需要检查WID是否绑定了其他的UID
    /// 微信id是否和当前设备绑定
    /// 1：如果没有绑定则使用初始化分配的设备口令，创建账号--收银台登录--uid作为鉴权接口传入参数，进行鉴权
    /// 2：如果微信登录已经绑定则立即给虚UUid鉴权
    /// 
    /// UUid是否在服务器存在
    /// UUid不在服务器上，那么存储新的UUid
    /// 解绑新UUid和设备码，然后更新微信id和设备码关系
    /// 
    /// UUid是否绑定设备
    /// </summary>
    /// <returns></returns>
    IEnumerator WidBindUid()
    {
        isWIDandUUIDrelevanceDC = false;
        bool over = false;
        string postUrl = baseUrl + third_get_bindedUid_by_thridId;
        JsonData JsonThirdBlendData = new JsonData();
        JsonThirdBlendData["apkVersion"] = Application.version;
        JsonThirdBlendData["epgVersion"] = Application.version;
        JsonThirdBlendData["product"] = "nldmx";
        JsonThirdBlendData["thirdType"] = "wx";
        JsonThirdBlendData["thirdId"] = WID;
        yield return PostDataFromNet(postUrl, JsonThirdBlendData, jsonData =>
        {
            int code = Convert.ToInt32(jsonData["code"].ToString());
            if (code == 200)//获取当前wid绑定列表
            {
                Debug.Log("成功获取微信id绑定的uid列表");
                
            }
            // bindList is serialized and parsed again to get a standalone array before indexing
            // it.
            string n = jsonData["bindList"].ToJson();
            Debug.Log("绑定列表：" + n);
            JsonData j = JsonMapper.ToObject(n);
            for (int i = 0; i < j.Count; i++)
            {
                string ns = j[i].ToString();
                if (ns == uid)
                {
                    isWIDandUUIDrelevanceDC = true;
                }
                else
                {
                    uid = ns;
                    ID.usrId = uid;
                    SingletonMono<AndroidCallBack>.Instance.SetUID(uid);
                    
                }
                //以前只解绑一个，所以现在不使用循环
                break;

            }
            over = true;
        });
        while (!over)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Unlike WidBindUid, this leaves uid alone; it only records the first bound uid in
    /// uidThewidHasBlend and sets the relevance flag when the list is not empty.
    /// </summary>
    public IEnumerator IsWidHasBindOtherUid()
    {
        isWIDandUUIDrelevanceDC = false;
        bool over = false;
        string postUrl = baseUrl + third_get_bindedUid_by_thridId;
        JsonData JsonThirdBlendData = new JsonData();
        JsonThirdBlendData["apkVersion"] = Application.version;
        JsonThirdBlendData["epgVersion"] = Application.version;
        JsonThirdBlendData["product"] = "nldmx";
        JsonThirdBlendData["thirdType"] = "wx";
        JsonThirdBlendData["thirdId"] = WID;
        yield return PostDataFromNet(postUrl, JsonThirdBlendData, jsonData =>
        {

            if (jsonData["bindList"] != null)
            {
                JsonData j = jsonData["bindList"];
                if (j.Count > 0)//以前绑定过
                {
                    for (int i = 0; i < j.Count; i++)
                    {
                        string ns = j[i].ToString();
                        isWIDandUUIDrelevanceDC = true;
                        uidThewidHasBlend = ns;
                        //以前只解绑一个，所以现在不使用循环
                        break;
                    }
                }
                else
                {
                    Debug.Log("wid 以前没有绑定过 uid");
                }
            }
            else
            {
                Debug.Log("wid 以前没有绑定过 uid");
            }
            over = true;
        });
        while (!over)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Posts targetUid together with the WeChat fields; a response code of 200 is logged and any
    /// other code changes nothing.
    /// </summary>
    private IEnumerator UnbindWidAndUid(string targetUid)
    {
        bool over = false;
        string postUrl = baseUrl + third_get_bindedUid_by_thridId;
        JsonData JsonThirdBlendData = new JsonData();
        JsonThirdBlendData["apkVersion"] = Application.version;
        JsonThirdBlendData["cacheableLog"] = "{}";
        JsonThirdBlendData["epgVersion"] = Application.version;
        JsonThirdBlendData["product"] = "nldmx";
        JsonThirdBlendData["thirdId"] = "wx";
        JsonThirdBlendData["thirdType"] = WID;
        JsonThirdBlendData["uid"] = targetUid;
        yield return PostDataFromNet(postUrl, JsonThirdBlendData, jsonData =>
        {
            int code = Convert.ToInt32(jsonData["code"]);
            if (code == 200)
            {
                Debug.Log("成功解绑微信id和uid");
            }
            over = true;
        });
        while (!over)
        {
            yield return new WaitForEndOfFrame();
        }
    }
}
