/*
 * Drives an account panel that shows the player's nickname, ID, avatar and subscription expiry,
 * and lets them log in or switch account by scanning a QR code. Start clears the texts and runs
 * the start coroutine, which first queries unexpired orders for four product ids to fill the
 * expiry label and purchase button, then fills the profile from PlayerPrefs or DataMgr depending
 * on the stored IsWxLogin flag. The login and switch buttons put the current uid into an OAuth
 * authorize URL, render it as a QR texture and start StartCheckLoginStateLoop. That loop polls the
 * server until a code arrives, fetches the Weixin profile, picks the uid to use through
 * WeixingOperation, logs in and refreshes the panel. Every server call goes through
 * PostDataFromNet, and the coroutine field holds the running poll so Escape, exit and a new QR
 * request can stop it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using ETHotfix;
using LitJson;
using prize.qr;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// AccountInformationUI
/// </summary>
public class AccountInformationUI : BasePanel
{
    /// <summary>
    /// Optional error popup; every use checks it for null, so the panel still works without one and
    /// only the on-screen error messages are lost.
    /// </summary>
    public IMessageBoxPop MessageBoxPop;
    /// <summary>
    /// uid sent in the QR redirect parameters and in each poll; taken from
    /// WeixingOperation.instance.UID when a login or switch button is clicked, and replaced when
    /// the poll resolves to another account.
    /// </summary>
    private string uid = string.Empty;
    /// <summary>
    /// Debounce flag for the purchase button: cleared when the order page opens and set again after
    /// 0.5 seconds, so repeated clicks inside that window do not call BeforeEnterOrderPnl again.
    /// </summary>
    private bool isBtnOrder = true;


    /// <summary>
    /// Root of the profile view; it and weixinLoginUI are toggled together so only one of the two
    /// is active at a time.
    /// </summary>
    [Header("AccountInformationUI")] public Transform accountInformationUI;

    [Header("WeixinLoginUI")] public Transform weixinLoginUI;
    /// <summary>
    /// Shows the generated QR texture; its material is switched to the UI/ScaleSelf shader with
    /// _Scale 0.15 when the texture arrives.
    /// </summary>
    public RawImage weixinLoginRawImage;

    [Header("AccountInformationUI")]
    public Image accountInformation_icon;

    public Text accountInformation_nick;
    public Text accountInformation_id;

    /// <summary>
    /// Shows either the latest expiry date in year-month-day form or a not-ordered message, both
    /// set by getPurchaseInformation.
    /// </summary>
    public Text accountInformation_effectUntil;

    public Button accountInformation_weixinLogin;
    public Button accountInformation_immediatePurchase;
    public Button accountInformation_switchAccount;

    /// <summary>
    /// Pointer placed beside the selected button by OnButtonSelect; hidden while the order list
    /// panel is pushed and shown again in OnResume.
    /// </summary>
    public Transform finger;

    public IEnumerator checkLoop;

    private int pageState;

    /// <summary>
    /// Sprite source for the purchase button when no unexpired order date was collected.
    /// </summary>
    public Texture2D immediatePurchasePicture;

    /// <summary>
    /// Sprite source for the purchase button once at least one unexpired order date was collected.
    /// </summary>
    public Texture2D myPurchaseState;

    /// <summary>
    /// Handle of the running login poll, started from the QR download callback; stopped before a
    /// new QR is requested and when leaving the QR view or the panel.
    /// </summary>
    private Coroutine coroutine;
    /// <summary>
    /// Set true when the purchase button opens the order page through the pay SDK.
    /// </summary>
    public bool isOpeningDinggou = false;

    /// <summary>
    /// Button that led to another panel, reselected in OnResume so focus returns to it.
    /// </summary>
    private Button currentButton;
    /// <summary>
    /// Decided by getPurchaseInformation; when true the purchase button opens the order list panel
    /// instead of the order page.
    /// </summary>
    private bool isPurchased = false;
    /// <summary>
    /// Expiry dates gathered from all four product queries; recreated at the start of each
    /// getPurchaseInformation run so old results do not accumulate.
    /// </summary>
    private List<DateTime> dateTimes;
    /// <summary>
    /// Set by GetWeixinInformation only when the profile reply has code 0; the poll resets it first
    /// and shows an error if it is still false afterwards.
    /// </summary>
    private bool hasLogin = false;

    protected override void Awake()
    {
        // Adds a CanvasGroup before base.Awake so the panel always has one; Update reads
        // canvasGroup.interactable to decide whether to handle input.
        if (gameObject.GetComponent<CanvasGroup>() == null)
        {
            gameObject.AddComponent<CanvasGroup>();
        }

        base.Awake();

        var transform1 = transform;
        transform1.localScale = new Vector3(1, 1, 1);
        transform1.position =
            new Vector3(0, 2.2f, 0);
        transform1.position =
            new Vector3(0, 1f, 0);
        // Moves the panel to the end of its parent's children so it draws above its siblings.
        transform1.SetAsLastSibling();
    }

    /// <summary>
    /// Startup sequence run from Start: purchase info first, then the profile. With IsWxLogin equal
    /// to 1 the switch button is shown and the name and avatar come from PlayerPrefs; otherwise the
    /// login button is shown and they come from DataMgr.
    /// </summary>
    IEnumerator start()
    {
        accountInformation_icon.material = WeixingOperation.instance.PhoMaterial;
        // Waits for all four order queries, so isPurchased and the expiry label are set before
        // either account button gets focus.
        yield return getPurchaseInformation();
        if (PlayerPrefs.GetInt("IsWxLogin") == 1)
        {
            accountInformation_weixinLogin.gameObject.SetActive(false);
            accountInformation_switchAccount.gameObject.SetActive(true);
            accountInformation_switchAccount.Select();
            Debug.LogError("显示微信内容");


            Debug.Log(PlayerPrefs.GetString("nickname"));
            Debug.Log(PlayerPrefs.GetString("nickname"));
            Debug.Log(PlayerPrefs.GetString("headimgurl"));
            accountInformation_nick.text = PlayerPrefs.GetString("nickname");
            accountInformation_id.text = "ID: " + ID.usrId;
            string url = PlayerPrefs.GetString("headimgurl");
            // A stored avatar URL containing http is downloaded directly; any other value falls
            // back to the DataMgr head image, the same source used when not logged in.
            if (url.Contains("http"))
            {
                WWW www = new WWW(url);
                yield return www;
                // Copies the download into a new RGB24 texture of the same size without mipmaps,
                // then wraps the whole texture in a sprite pivoted at its centre.
                Texture2D texture = new Texture2D(www.texture.width, www.texture.height, TextureFormat.RGB24, false);
                www.LoadImageIntoTexture(texture);
                accountInformation_icon.sprite = Sprite.Create(texture,
                    new Rect(0, 0, texture.width, texture.height),
                    new Vector2(0.5f, 0.5f));
            }
            else
            {
                // The callback hands over a GameObject carrying an Image; its sprite texture is
                // wrapped in a new sprite for the icon before that temporary GameObject is
                // destroyed.
                SingletonMono<DataMgr>.Instance.GetHeadPhoImg(delegate(GameObject gameObject, string str)
                {
                    Texture2D sprite = gameObject.GetComponent<Image>().sprite.texture;
                    accountInformation_icon.sprite = Sprite.Create(sprite,
                        new Rect(0, 0, sprite.width, sprite.height),
                        new Vector2(0.5f, 0.5f));
                    Destroy(gameObject);
                });
            }
        }
        else
        {
            accountInformation_weixinLogin.gameObject.SetActive(true);
            accountInformation_switchAccount.gameObject.SetActive(false);
            accountInformation_weixinLogin.Select();

            accountInformation_nick.text = SingletonMono<DataMgr>.Instance.GetNickName();
            accountInformation_id.text = "ID: " + ID.usrId;
            Debug.LogError("不显示微信内容");
            accountInformation_nick.text = SingletonMono<DataMgr>.Instance.GetNickName();
            SingletonMono<DataMgr>.Instance.GetHeadPhoImg(delegate(GameObject gameObject, string str)
            {
                Texture2D sprite = gameObject.GetComponent<Image>().sprite.texture;
                accountInformation_icon.sprite = Sprite.Create(sprite,
                    new Rect(0, 0, sprite.width, sprite.height),
                    new Vector2(0.5f, 0.5f));
                Destroy(gameObject);
            });

            yield return 1;
        }

        pageState = 0;
        checkLoop = StartCheckLoginStateLoop();
    }

    /// <summary>
    /// Clears the icon and texts so nothing stale shows while the requests run, logs the panel
    /// visit, then starts the startup coroutine.
    /// </summary>
    protected override void Start()
    {
        WebMgr.AddAccessLog(LogPnlName.NL_PersonalCenter_column, "column", null);
        accountInformation_icon.sprite = null;
        accountInformation_id.text = string.Empty;
        accountInformation_nick.text = string.Empty;
        accountInformation_effectUntil.text = string.Empty;
        base.Start();
        StartCoroutine(start());
    }

    public override void OnEnter(params object[] prams)
    {
        base.OnEnter(prams);
    }

    public override void OnPause()
    {
        base.OnPause();
    }

    /// <summary>
    /// When a panel pushed over this one is popped, the finger hidden for the order list is shown
    /// again and focus returns to the last purchase button.
    /// </summary>
    public override void OnResume()
    {
        base.OnResume();

        finger.gameObject.SetActive(true);
        if (currentButton != null)
        {
            currentButton.Select();
        }
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    /// <summary>
    /// Places the finger on the selected button's world position, then shifts its local position by
    /// (140, -50, 0), so it sits to the right of and below the button instead of covering it.
    /// </summary>
    public void OnButtonSelect(Button button)
    {
        finger.transform.position = button.transform.position;
        finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
        finger.transform.localPosition += new Vector3(140, -50, 0);
    }

    /// <summary>
    /// Dispatches on which of the three buttons was clicked. The login and switch branches perform
    /// the same QR setup; the purchase branch opens the order flow, or the order list panel once a
    /// purchase exists.
    /// </summary>
    public void OnButtonClick(Button button)
    {
        if (button == accountInformation_weixinLogin)
        {
            WebMgr.AddAccessLog(LogPnlName.NL_Wechatlogin_column, "column", null);
            // Stops any poll from an earlier QR before creating a new one, so an old loop does not
            // keep polling alongside the new code.
            if (null != coroutine)
            {
                StopCoroutine(coroutine);
            }

            accountInformationUI.gameObject.SetActive(false);
            weixinLoginUI.gameObject.SetActive(true);

            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            // The uid captured here goes into the QR redirect parameters together with the game
            // API prefix, and the poll later sends the same value as userid.
            uid = WeixingOperation.instance.UID;
            string ey = PathUtility.urlGamePrefix;
            string com =
                "https://open.weixin.qq.com/connect/oauth2/authorize?appid=YOUR_WECHAT_APP_ID&redirect_uri=http://wechat.example/nldmx-wechat/wx_login.html?params=uuid*" + uid + ";apiUrl*" + ey + ";&response_type=code&scope=snsapi_userinfo&state=STATE#wechat_redirect";

            Debug.Log("二维码地址:"+com);
            var qrCreater = Singleton<QRCreater>.Instance;
            // Builds a 256 by 256 QR texture asynchronously; the poll starts only inside this
            // callback, once the texture is on screen.
            qrCreater.Download(com, 256, 256, delegate(Texture2D texture)
            {
                texture.wrapMode = TextureWrapMode.Clamp;
                  weixinLoginRawImage.material.shader = Shader.Find("UI/ScaleSelf");
                Debug.Log("....");
                // Scales the QR rendering through the custom shader's _Scale property.
                weixinLoginRawImage.material.SetFloat("_Scale", 0.15f);
                weixinLoginRawImage.texture = texture;
                coroutine = StartCoroutine(StartCheckLoginStateLoop());
            });
        }
        else if (button == accountInformation_immediatePurchase)
        {
            currentButton = accountInformation_immediatePurchase;
            if (isPurchased == false)
            {
                Debug.Log("订购页面 button");
                // A negative result from PayPanelInit aborts the click, leaving isBtnOrder and the
                // finger unchanged.
                if(SingletonMono<LoginModule>.Instance.payPanel.PayPanelInit()<0)
                {
                    Debug.Log("PayPanelInit() < 0");
                    return;
                }


                if (isBtnOrder)
                {
                    isOpeningDinggou = true;
                    Debug.Log("订购页面 OrderPnlBeforeEnter");
                    SingletonMono<LoginModule>.Instance.paySdk.BeforeEnterOrderPnl();
                    isBtnOrder = false;
                    // Re-enables the order page after 0.5 seconds; for example clicks at 0.0 s and
                    // 0.3 s open it once, and a further click at 0.6 s opens it again.
                    SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, delegate
                    {
                        isBtnOrder = true;
                    });
                }

                finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
            else
            {
                // Hides the finger while the order list panel is on top; OnResume shows it again.
                finger.gameObject.SetActive(false);
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.OrderMy, false);
            }
        }
        else if (button == accountInformation_switchAccount)
        {
            // Same flow as the login branch: log the visit, stop the previous poll, swap to the QR
            // view and request a new QR for the current uid.
            WebMgr.AddAccessLog(LogPnlName.NL_Wechatlogin_column, "column", null);
            if (null != coroutine)
            {
                StopCoroutine(coroutine);
            }

            accountInformationUI.gameObject.SetActive(false);
            weixinLoginUI.gameObject.SetActive(true);
            uid = WeixingOperation.instance.UID;
            string ey = PathUtility.urlGamePrefix;
            string com =
                "https://open.weixin.qq.com/connect/oauth2/authorize?appid=YOUR_WECHAT_APP_ID&redirect_uri=http://wechat.example/nldmx-wechat/wx_login.html?params=uuid*" + uid + ";apiUrl*" + ey + ";&response_type=code&scope=snsapi_userinfo&state=STATE#wechat_redirect";
            Debug.Log("二维码地址:"+com);
            var qrCreater = Singleton<QRCreater>.Instance;
            qrCreater.Download(com, 256, 256, delegate(Texture2D texture)
            {
                texture.wrapMode = TextureWrapMode.Clamp;
                  weixinLoginRawImage.material.shader = Shader.Find("UI/ScaleSelf");
                Debug.Log("....");
                weixinLoginRawImage.material.SetFloat("_Scale", 0.15f);
                weixinLoginRawImage.texture = texture;
                coroutine = StartCoroutine(StartCheckLoginStateLoop());
            });
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
        }
    }

    /// <summary>
    /// Polls the server for the login code, then runs the account binding steps once and exits.
    /// Each round posts the uid and checks every 1.5 seconds whether the reply callback ran; a
    /// reply with code 0 stores its value as wxRequestID and leads to login, while any other code
    /// starts a new round.
    /// </summary>
    public IEnumerator StartCheckLoginStateLoop()
    {
        while (true)
        {
            // Per-round flags written by the reply callback: over marks that a reply arrived and
            // state that it carried code 0.
            bool over = false;
            bool state = false;

			JsonData reqJsonData = new JsonData();
			reqJsonData["userid"] = uid;
			string postUrl =ETHotfix.PathUtility.urlGamePrefix + "wechat/getCode";
			Debug.Log("申请轮询消息:" + postUrl + " " + reqJsonData.ToJson());
            yield return PostDataFromNet(postUrl, reqJsonData,
	            delegate(JsonData jsonData)
	            {
		            Debug.LogError("收到的数据：" + jsonData.ToJson());
		            Debug.LogError(jsonData["code"].ToString());

		            over = true;
		            int code = Convert.ToInt32(jsonData["code"].ToString());
		            if (code == 0)
		            {
			            state = true;
			            WeixingOperation.instance.wxRequestID = jsonData["value"].ToString();
		            }
	            });

            // Pauses at least 1.5 seconds after each request before the next round, checking the
            // reply flag after every pause.
            while (true)
            {
                yield return new WaitForSeconds(1.5f);
                if (over)
                {
                    break;
                }
            }

            if (state)
            {
                //1. 如果当前基础wid 已经被初始化。
                //1.1 如果当前微信号没有 绑定了基础wid 则绑定上去
                //2. 如果当前的基础wid 没有初始化
                //2.1 如果当前微信号 已经绑定了基础wid，则请求返回微信的UID信息。
                //2.2 如果微信号没有则生成新的UID 绑定UID。

                //1. 如果当前的微信号没有绑定基础UID,则用基础UID对这个微信进行绑定
                //2. 如果当前的微信号已经绑定了基础UID，则要求返回对应的UID信息

                Debug.LogError("微信登录,检查绑定信息");

                // An account already logged in through Weixin is logged out before the new profile
                // is fetched.
                if (PlayerPrefs.GetInt("IsWxLogin") == 1)
                {
                    yield return WeixingOperation.instance.Logout();
                }

                // Reset so that only a successful profile reply in this round counts as a login.
                hasLogin = false;
                yield return GetWeixinInformation();
                // Cleared before the check so a true left from an earlier run cannot leak into
                // baseUidHasBindOtherWx.
                WeixingOperation.instance.UUIDhasRelevanceOther = false;
                yield return WeixingOperation.instance.CheckUUIDhasRelevanceOther();
                bool baseUidHasBindOtherWx = WeixingOperation.instance.UUIDhasRelevanceOther;
                yield return WeixingOperation.instance.IsWidHasBindOtherUid();
                bool widHasBindOtherUid = WeixingOperation.instance.isWIDandUUIDrelevanceDC;
                bool needUpdateInfo = false;

                if (baseUidHasBindOtherWx == false && widHasBindOtherUid == false)
                {
                    Debug.Log("如果基础uid 没有绑定wid，并且wid没有绑定uid，则将基础uid和wid绑定。");
                    needUpdateInfo = true;
                    WeixingOperation.instance.needLogin = true;
                }
                else if (baseUidHasBindOtherWx == false && widHasBindOtherUid == true)
                {
                    //如果基础uid 没有绑定wid，但是wid 绑定了uid，则跟踪uid
                    WeixingOperation.instance.UID = WeixingOperation.instance.uidThewidHasBlend;
                    // Both branches that follow an existing binding copy uidThewidHasBlend into
                    // WeixingOperation, this panel's uid, ID.usrId and AndroidCallBack, so later
                    // requests use the followed account.
                    uid = WeixingOperation.instance.UID;
                    ID.usrId = uid;
                    SingletonMono<AndroidCallBack>.Instance.SetUID(uid);
                    needUpdateInfo = false;
                }
                else if (baseUidHasBindOtherWx == true && widHasBindOtherUid == true)
                {
                    //基础UID 绑定了其他wid，wid绑定了某个uid，则跟随wid
                    WeixingOperation.instance.UID = WeixingOperation.instance.uidThewidHasBlend;
                    uid = WeixingOperation.instance.UID;
                    ID.usrId = uid;
                    SingletonMono<AndroidCallBack>.Instance.SetUID(uid);
                    needUpdateInfo = false;
                }
                else
                {
                    //如果基础UID 绑定了其他wid，并且wid没有绑定uid，则申请新的uid并绑定wid
                    yield return WeixingOperation.instance.CreateUid();
                    // The new uid is read back from WeixingOperation.instance.UID after CreateUid
                    // has finished.
                    uid = WeixingOperation.instance.UID;
                    Debug.Log(" 如果基础uid 绑定了其他wid，并且wid没有绑定uid，则申请新的uid并绑定wid");
                    needUpdateInfo = true;
                    WeixingOperation.instance.needLogin = true;
                }

                if (needUpdateInfo)
                {
                    Debug.Log("如果需要更新用户信息");
                }

                // A failed profile fetch shows the error popup and ends the loop without changing
                // the panel, which stays on the QR view.
                if (hasLogin == false)
                {
                    //没有登录成功，弹出错误提示对话框
                    if (MessageBoxPop != null)
                    {
                        MessageBoxPop.ShowHttpError("微信登录失败，请重新尝试");
                    }

                    Debug.LogError("微信登录失败，应该弹出微信登录失败界面");
                }
                else
                {
                    // Login2 runs before the avatar download, and the view swaps back to the
                    // profile only after the avatar has arrived.
                    yield return WeixingOperation.instance.Login2(this);
                    // Uses the head image URL that GetWeixinInformation saved during this round.
                    WWW www = new WWW(PlayerPrefs.GetString("headimgurl"));
                    yield return www;
                    Texture2D texture = www.texture;
                    accountInformationUI.gameObject.SetActive(true);
                    weixinLoginUI.gameObject.SetActive(false);
                    accountInformation_nick.text = PlayerPrefs.GetString("nickname");
                    accountInformation_id.text = "ID: " + WeixingOperation.instance.UID;
                    accountInformation_icon.sprite = Sprite.Create(texture,
                        new Rect(0, 0, texture.width, texture.height),
                        new Vector2(0.5f, 0.5f));
                    finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

                    // After a Weixin login the switch button replaces the login button, matching
                    // the IsWxLogin branch in start.
                    accountInformation_switchAccount.gameObject.SetActive(true);
                    accountInformation_weixinLogin.gameObject.SetActive(false);
                    accountInformation_switchAccount.Select();
                    // Reloads all user data for the new UID; the callback writes the brain score
                    // and learn days to an open HomePagePanel, if one exists.
                    SingletonMono<LoginModule>.Instance.ReloadUserAllInfoData(WeixingOperation.instance.UID, delegate()
                    {
                        HomePagePanel homePage = FindObjectOfType<HomePagePanel>();
                        if (homePage != null)
                        {
                            homePage.scoreTxt.text = Singleton<PkDataMgr>.Instance.GetBrainScore()
                                .ToString();
                            homePage.dayTxt.text =
                                SingletonMono<DataMgr>.Instance.GetLearnDays() + "天";
                        }
                    });


                    // Also refreshes the home page user info at once, without waiting for the
                    // reload callback.
                    HomePagePanel homePage1 = FindObjectOfType<HomePagePanel>();
                    if (homePage1 != null)
                    {
                        homePage1.InitUsrInfo();
                    }
                }

                // Ends the loop after one binding attempt, whether it succeeded or not.
                break;
            }
        }
    }


    /// <summary>
    /// Queries four product ids one after another, each appending to dateTimes, then shows the
    /// latest expiry date. For two dates a and b, (a - b).Days below zero means b is later, so
    /// today moves to b; after the loop it holds the latest date.
    /// </summary>
    public IEnumerator getPurchaseInformation()
    {
        dateTimes = new List<DateTime>();
        yield return getPurchaseInformation("nldmx-bas");
        yield return getPurchaseInformation("nldmx-inc");
        yield return getPurchaseInformation("nldmx-adv");
        yield return getPurchaseInformation("nldmx-all");

        Debug.Log("dateTimes Count:" + dateTimes.Count);

        // Any collected date counts as a purchase: the label shows the latest one and the button
        // uses the my-purchase sprite. No dates means not purchased and the immediate-purchase
        // sprite.
        if (dateTimes.Count > 0)
        {
            DateTime today = dateTimes[0];
            if (dateTimes.Count > 1)
            {
                for (int i = 1; i < dateTimes.Count; i++)
                {
                    DateTime compareTime = dateTimes[i];
                    // The dates carry no time of day, so a later date gives at least -1 here and
                    // replaces today, while equal dates keep the earlier entry.
                    if ((today - compareTime).Days < 0)
                    {
                        today = dateTimes[i];
                    }
                }
            }

            int year = today.Year;
            int month = today.Month;
            int day = today.Day;

            // Pads month and day to two digits, for example month 3 becomes 03 while 11 stays 11.
            string month_str = month > 9 ? month.ToString() : "0" + month;
            string day_str = day > 9 ? day.ToString() : "0" + day;

            accountInformation_effectUntil.text =
                "有效期至: " + year + "-" + month_str + "-" + day_str;
            accountInformation_immediatePurchase.GetComponent<Image>().sprite = Sprite.Create(myPurchaseState,
                new Rect(0, 0, myPurchaseState.width, myPurchaseState.height),
                new Vector2(0.5f, 0.5f));
            isPurchased = true;
        }
        else
        {
            isPurchased = false;
            accountInformation_effectUntil.text = "您还没有订购哦！";
            accountInformation_immediatePurchase.GetComponent<Image>().sprite = Sprite.Create(
                immediatePurchasePicture,
                new Rect(0, 0, immediatePurchasePicture.width, immediatePurchasePicture.height),
                new Vector2(0.5f, 0.5f));
        }
    }


    /// <summary>
    /// Posts channel, product id and user id to the order service and appends one DateTime per
    /// returned entry to dateTimes, which the public overload must have created first.
    /// </summary>
    IEnumerator getPurchaseInformation(string purchaseType)
    {
        bool over = false;
        bool hasPurchase = false;

        string postUrl = "http://trade.example:5000/v1/united/order/unexpired-list";

        JsonData JsonThirdBlendData = new JsonData();
        JsonThirdBlendData["channelId"] = SingletonMono<GlobalConfig>.Instance.channel.ToString();
        JsonThirdBlendData["productId"] = purchaseType;
        JsonThirdBlendData["userId"] = ID.usrId;

        yield return PostDataFromNet(postUrl, JsonThirdBlendData, delegate(JsonData jsonData)
        {
            // Round-trips orderStatusList through JSON text to get a standalone JsonData to
            // iterate; an empty list adds nothing.
            string stringA = jsonData["orderStatusList"].ToJson();
            Debug.Log("订购信息：" + stringA);

            JsonData jsonData1 = JsonMapper.ToObject(stringA);

            for (int i = 0; i < jsonData1.Count; i++)
            {
                JsonData jsonD = JsonMapper.ToObject(jsonData1[i].ToJson());
                string purchaseTime = jsonD["expiredDate"].ToString();

                // expiredDate is split on hyphens into year, month and day; only the first two
                // characters of the day part are kept, so a trailing time is dropped, e.g. a day
                // part of 15T10:00:00 becomes 15.
                string[] purchaseTimeArray = purchaseTime.Split('-');

                purchaseTimeArray[2] = purchaseTimeArray[2].Substring(0, 2);

                DateTime dateTime = new DateTime(Convert.ToInt32(purchaseTimeArray[0]),
                    Convert.ToInt32(purchaseTimeArray[1]),
                    Convert.ToInt32(purchaseTimeArray[2]));
                dateTimes.Add(dateTime);
            }

            over = true;
        });
        // Waits frame by frame until the reply callback has set over.
        while (over == false)
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Ignores input while the CanvasGroup is not interactable. Escape on the QR view stops the
    /// poll and returns to the profile view with the button matching IsWxLogin selected; Escape on
    /// the profile view stops the poll and pops this panel.
    /// </summary>
    void Update()
    {
        if (canvasGroup.interactable == false)
        {
            return;
        }

        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
        {
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            if (weixinLoginUI.gameObject.activeSelf)
            {
                weixinLoginUI.gameObject.SetActive(false);
                accountInformationUI.gameObject.SetActive(true);
                if (null != coroutine)
                {
                    StopCoroutine(coroutine);
                }

                if (PlayerPrefs.GetInt("IsWxLogin") == 1)
                {
                    accountInformation_weixinLogin.gameObject.SetActive(false);
                    accountInformation_switchAccount.gameObject.SetActive(true);
                    accountInformation_switchAccount.Select();
                }
                else
                {
                    accountInformation_weixinLogin.gameObject.SetActive(true);
                    accountInformation_switchAccount.gameObject.SetActive(false);
                    accountInformation_weixinLogin.Select();
                }

                finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            }
            else
            {
                if (null != coroutine)
                {
                    StopCoroutine(coroutine);
                }

                SingletonMono<UIManager>.Instance.PopPanel();
            }
        }
    }

    /// <summary>
    /// Stops any login poll before popping the panel, as Escape on the profile view does.
    /// </summary>
    public void exit()
    {
        if (null != coroutine)
        {
            StopCoroutine(coroutine);
        }

        SingletonMono<UIManager>.Instance.PopPanel();
    }

    /// <summary>
    /// Posts the nickname and head image URL stored in PlayerPrefs for the current UID, then waits
    /// frame by frame until the reply callback has run.
    /// </summary>
    public IEnumerator UpdateUserInformation()
    {

		//更新用户的姓名和头像信息到WWW服务器
		JsonData reqJsonData = new JsonData();
		reqJsonData["userid"] = WeixingOperation.instance.UID;
		reqJsonData["headImage"] = PlayerPrefs.GetString("headimgurl");
		reqJsonData["nickname"] = PlayerPrefs.GetString("nickname");
		Debug.Log("尝试修改用户名为：" + PlayerPrefs.GetString("nickname"));

		string postUrl = ETHotfix.PathUtility.urlGamePrefix + "account/updateImgAndNickname";
        bool over = false;
    
        bool copy = false;
        Debug.Log("更新用户信息:" + postUrl + " " + reqJsonData.ToJson());
        yield return PostDataFromNet(postUrl, reqJsonData,
	        delegate(JsonData jsonData)
	        {
		        Debug.LogError("收到的数据：" + jsonData.ToJson());
		        Debug.LogError(jsonData["code"].ToString());

		        int code = Convert.ToInt32(jsonData["code"].ToString());
		        if (code == 0)
		        {
			        Debug.Log("更新成功，需要复制用户信息");
			        copy = true;
		        }

		        over = true;
	        });

		while (true)
		{
			yield return new WaitForEndOfFrame();
			if (over)
				break;
		}


    }

    /// <summary>
    /// Exchanges wxRequestID for the Weixin profile. On code 0 it stores nickname, sex, province,
    /// city, country, head image URL and unionid in PlayerPrefs, uses the unionid as both unionId
    /// and WID, and sets IsWxLogin and hasLogin; any other code changes none of them.
    /// </summary>
    private IEnumerator GetWeixinInformation()
    {
        
		JsonData reqJsonData = new JsonData();
		reqJsonData["wechatCode"] = WeixingOperation.instance.wxRequestID;

		string postUrl = ETHotfix.PathUtility.urlGamePrefix + "wechat/getUserInfo";
        bool over = false;
        Debug.Log("更新用户信息:" + postUrl + " " + reqJsonData.ToJson());
        yield return PostDataFromNet(postUrl, reqJsonData,
	        delegate(JsonData jsonData)
	        {
		        Debug.LogError("收到的数据：" + jsonData.ToJson());
		        Debug.LogError(jsonData["code"].ToString());
		        int code = Convert.ToInt32(jsonData["code"].ToString());
		        if (code == 0)
		        {
			        Debug.LogError("收到的数据：" + jsonData.ToJson());
			        JsonData jsonData2 = JsonMapper.ToObject(jsonData["wechatUserInfo"].ToJson());

			        PlayerPrefs.SetString("nickname", jsonData2["nickname"].ToString());
			        PlayerPrefs.SetInt("sex", Convert.ToInt32(jsonData2["sex"].ToString()));
			        PlayerPrefs.SetString("province", jsonData2["province"].ToString());
			        PlayerPrefs.SetString("city", jsonData2["city"].ToString());
			        PlayerPrefs.SetString("country", jsonData2["country"].ToString());
			        string headidmgurl = jsonData2["headimgurl"].ToString();
			        PlayerPrefs.SetString("headimgurl", headidmgurl);
			        WeixingOperation.instance.unionId = jsonData2["unionid"].ToString();
			        PlayerPrefs.SetString("unionid", WeixingOperation.instance.unionId);
			        PlayerPrefs.SetString("WID", jsonData2["unionid"].ToString());
			        // This flag is what start and Update read to show the switch button instead of
			        // the login button.
			        PlayerPrefs.SetInt("IsWxLogin", 1);
			        WeixingOperation.instance.WID = jsonData2["unionid"].ToString();
			        hasLogin = true;
		        }

		        over = true;
	        });
    
		
		while (true)
        {
	        yield return new WaitForEndOfFrame();
            if (over)
                break;
        }  
		
    }

    /// <summary>
    /// Posts postClassData as a UTF-8 JSON body and, when the request completes without error,
    /// parses the reply text and passes it to callBack. Network and HTTP errors show the popup when
    /// one is set and do not call callBack.
    /// </summary>
    public IEnumerator PostDataFromNet(string postUrl, JsonData postClassData, Action<JsonData> callBack)
    {
        Debug.Log("postUrl:" + postUrl);

        string postData = JsonMapper.ToJson(postClassData);
        Debug.Log("传输数据：" + postData);

		// The form body that Post builds is replaced by the raw upload handler below, so the
		// request carries exactly the JSON bytes with an application/json header.
		UnityWebRequest webR = UnityWebRequest.Post(postUrl, postData);
		webR.timeout = 5000;
		string parmsPost = postData;
		webR.SetRequestHeader("Content-Type", "application/json");
		var rawdata = System.Text.Encoding.UTF8.GetBytes(parmsPost);
		webR.uploadHandler = new UploadHandlerRaw(rawdata);
		webR.downloadHandler = new DownloadHandlerBuffer();
		yield return webR.SendWebRequest();
		if (webR.isNetworkError)
		{
			if (MessageBoxPop != null)
				MessageBoxPop.ShowNetWorkError();

			Debug.Log("net error");
		}

		else if (webR.isHttpError)
		{
			if (MessageBoxPop != null)
				MessageBoxPop.ShowHttpError(webR.error);

			Debug.Log("http error : " + webR.error);
		}
		else if (webR.isDone)
		{
			string stringA = webR.downloadHandler.text;

			Debug.Log(stringA);
			JsonData jsonD = JsonMapper.ToObject(stringA);
			callBack(jsonD);
		}
    }
}
