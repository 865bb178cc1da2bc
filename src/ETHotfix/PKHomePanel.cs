/*
 * Runs the PK home menu with an animated Spine logo. When logo_fall finishes an animation it is
 * hidden, and logo_normal is shown looping "PKhome_logo". The play, rank, rule and photo buttons,
 * the head image and the music work as in the monthly variant. Keys are held off by an isLoading
 * flag that a 0.5 s delayed callback clears. OnEnter also sends a login request and copies the PK
 * win count, likes and learn days into the player data on success. HeadImgUpdate is registered in
 * OnEnter and removed in OnExit.
 */
using Spine;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class PKHomePanel : BasePanel
    {
        public Transform uiRoot;

        public Transform finger;
        public Button btn_play;
        public Button btn_top;
        public Button btn_rule;
        public Button btn_pho;
        public Text phoName;
        public SkeletonGraphic logo_fall;
        public SkeletonGraphic logo_normal;

        /// <summary>
        /// Turned on with the panel and off on pause or exit.
        /// </summary>
        public Transform lightTrans;

        public Transform pho;
        private Transform phoImg;

        /// <summary>
        /// Starts true, so Update ignores Escape and Enter until LoadingPnl's delayed callback
        /// clears it.
        /// </summary>
        private bool isLoading = true;

        protected override void Start()
        {
            base.Start();
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            btn_play.onClick.AddListener(OnBtnPlayClick);
            btn_top.onClick.AddListener(OnBtnTopClick);
            btn_rule.onClick.AddListener(OnBtnRuleClick);
            btn_pho.onClick.AddListener(OnBtnPhoClick);

            // The Complete handler added here is removed in OnDestroy.
            logo_fall.AnimationState.Complete += OnLogoFallComplete;
            currentBtn = btn_play;
        }

        /// <summary>
        /// Swaps the two logos by scale instead of deactivating them, and loops the normal logo
        /// animation on track 0.
        /// </summary>
        private void OnLogoFallComplete(TrackEntry trackEntry)
        {
            logo_fall.transform.localScale = Vector3.zero;
            logo_normal.transform.localScale = Vector3.one;
            logo_normal.AnimationState.SetAnimation(0, "PKhome_logo", true);
        }

        private void OnBtnPlayClick()
        {
            if (GameAccessTypeEnum.DeveloperPk.Equals(SingletonMono<GlobalConfig>.Instance.gameAccessEnum) || SingletonMono<GlobalConfig>.Instance.free)//开发者模式或者是免费模式，直接跳过
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PkSearch, true);
            }
            else
            {
                // Monthly pay: non-subscribers with IsPlayOnceFree true go to the pay panel, and
                // everyone else goes to PK search.
                if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))//包月
                {
                    Debug.Log("OnBtnPlayClick - MONTH");
                    //非订购用户且每日免费玩一次
                    if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer() && SingletonMono<DataMgr>.Instance.IsPlayOnceFree)
                    {
                        PushPayPanel(false, LogPnlName.order_source_pk);
                    }
                    else
                    {//订购用户
                        SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PkSearch, true);
                    }
                }
                else//OTT
                {
                    // The OTT branch uses a nested check with an early return. It gives the same
                    // result as the monthly branch: pay only when the player is not an order
                    // player and IsPlayOnceFree is true. The branches differ only in their log
                    // output.
                    Debug.Log("OnBtnPlayClick - OTT");
                    //非订购用户
                    if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
                    {
                        Debug.Log("非订购用户");
                        //免费玩一次
                        if (SingletonMono<DataMgr>.Instance.IsPlayOnceFree)
                        {
                            Debug.Log("今天玩guo");
                            PushPayPanel(false, LogPnlName.order_source_pk);
                            // Returning here keeps the search push below from running after the
                            // pay panel opens.
                            return;
                        }
                    }
                    Debug.Log("订购用户");
                    SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PkSearch, true);
                }
            }
        }

        /// <summary>
        /// Opens the pay panel only if PayPanelInit returns zero or more; the info values are
        /// passed straight through.
        /// </summary>
        private void PushPayPanel(bool isDestroyPre, params object[] info)
        {
            if (SingletonMono<LoginModule>.Instance.payPanel.PayPanelInit() < 0)
                return;
            SingletonMono<LoginModule>.Instance.payPanel.PushPayPanel(isDestroyPre, info);
        }

        private void OnBtnTopClick()
        {
            currentBtn = btn_top;
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.Rank);
        }

        private void OnBtnRuleClick()
        {
            currentBtn = btn_rule;
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PKRule);
        }

        private void OnBtnPhoClick()
        {
            currentBtn = btn_pho;
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.Pho);
        }
        /// <summary>
        /// Shows the nickname, then loads the head prefab for the index asynchronously, placing it
        /// through InstanceHeadImge.
        /// </summary>
        private void HeadImgUpdate(int index)
        {
            phoName.text = SingletonMono<DataMgr>.Instance.GetNickName();
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadPrefabPathById(index), InstanceHeadImge));
        }
        private void InstanceHeadImge(GameObject obj, string name)
        {
            // Destroys the earlier head so that pho holds one image at a time.
            if (phoImg != null)
            {
                Destroy(phoImg.gameObject);
            }
            phoImg = ResourcesMgr.InstantiateInstance(obj.transform, pho, Vector3.zero, 0.72f * Vector3.one);
        }

        /// <summary>
        /// Sets isLoading and schedules it to clear after 500f/1000f = 0.5 seconds. Until then
        /// KeyControl returns straight away, so Escape and Enter do nothing.
        /// </summary>
        private void LoadingPnl()
        {
            isLoading = true;
            SingletonMono<GameTool>.Instance.DelaySeconds(500f/1000f,()=> { isLoading = false; });
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);

            //pk栏目日志上报
            WebMgr.AddAccessLog(LogPnlName.pk_column, "column");

            canvasGroup.alpha = 1;
            currentBtn.Select();
            SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.Pkhome;
            // Paired with the unregister in OnExit; without it, head changes keep reaching a panel
            // that has left.
            SingletonMono<DataMgr>.Instance.RegisterHeadImgEvent(HeadImgUpdate);

            //指示手指
            finger.localScale = Vector3.one;
            //logo
            lightTrans.gameObject.SetActive(true);

            //获取头像
            HeadImgUpdate(SingletonMono<DataMgr>.Instance.GetHeadImg());
            //播放音乐
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            SingletonMono<SoundMgr>.Instance.PlayBGM(SoundPath.BGMPKHome);
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundPath.SoundPk);
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundPath.EffectPkIn);
            // Starts the 0.5 s key hold-off after the visual and audio setup.
            LoadingPnl();
            // Each entry sends a new login request; resuming does not.
            Login();
        }
        /// <summary>
        /// Sends a LoginRequest built from app config, the user id and the client IP, with city
        /// left null. Only response code 0 updates pkWinCount, like and learnDay on the player; any
        /// other code leaves them unchanged.
        /// </summary>
        private void Login()
        {
            Singleton<WebMgr>.Instance.Login(new LoginRequest
            {
                version = Application.version,
                apkVersion = AppConfig.apkVersion,
                city = null,
                channel = AppConfig.channel,
                appVersion = AppConfig.appVersion,
                platform = AppConfig.platform,
                userid = ID.usrId,
                orderStatus = AppConfig.orderStatus,
                ip = WebTool.Ip
            },
            response =>
            {
                if (response.code == 0)//0成功
                {
                    SingletonMono<DataMgr>.Instance.Player.pkWinCount = response.pkWinCount;
                    SingletonMono<DataMgr>.Instance.Player.like = response.like;
                    SingletonMono<DataMgr>.Instance.Player.learnDay = response.learnDay;
                }
                
            });
        }

        /// <summary>
        /// Hides the finger and the light while another panel is on top.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            //大小缩放
            finger.localScale = Vector3.zero;
            //logo
            lightTrans.gameObject.SetActive(false);
        }

        /// <summary>
        /// Restores focus, mode, finger, light and music, and restarts the key hold-off. It does
        /// not log in again or reload the head.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            currentBtn.Select();
            SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.Pkhome;
            //大小缩放
            finger.localScale = Vector3.one;
            //logo
            lightTrans.gameObject.SetActive(true);
            LoadingPnl();
            //播放音乐
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            SingletonMono<SoundMgr>.Instance.PlayBGM(SoundPath.BGMPKHome);
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundPath.SoundPk);
        }
        public override void OnExit()
        {
            base.OnExit();
            // Alpha 0 hides the panel; the finger and light are also hidden, and the head event is
            // dropped.
            canvasGroup.alpha = 0;
            //大小缩放
            finger.localScale = Vector3.zero;
            //logo
            lightTrans.gameObject.SetActive(false);
            SingletonMono<DataMgr>.Instance.UnRegisterHeadImgEvent(HeadImgUpdate);
        }

        /// <summary>
        /// Skips all per-frame work while the canvas group is not interactable.
        /// </summary>
        private void Update()
        {
            if (!canvasGroup.interactable)
            {
                return;
            }
            else
            {
                //控制指针
                Singleton<UITool>.Instance.PointerFinger(finger);

                //播放音效
                SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
                KeyControl();
            }
        }

        private void KeyControl()
        {
            // Writes isLoading to the log on every frame that reaches this method.
            Debug.Log("isLoading:"+isLoading);
            if (isLoading)
            {
                return;
            }
            // Escape goes to the home page when DataMgr.isPkHome is set, and to the primary map
            // otherwise.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (DataMgr.isPkHome)
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.HomePage);
                else
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.MapPrimary);
            }
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
        }

        private void OnDestroy()
        {
            // The null check avoids touching AnimationState when logo_fall is already gone.
            if (null != logo_fall)
            {
                logo_fall.AnimationState.Complete -= OnLogoFallComplete;
            }
            uiRoot = null;
            finger = null;
            btn_play = null;
            btn_top = null;
            btn_rule = null;
            btn_pho = null;
            phoName = null;
            logo_fall = null;
            logo_normal = null;
            lightTrans = null;
            pho = null;
            phoImg = null;
            this.currentBtn = null;
        }
    }
}
