/*
 * Runs a PK home menu that is paid for monthly or by subscription. Start wires four buttons, and
 * the OnEnter, OnPause, OnResume and OnExit overrides show or hide the panel, the finger pointer
 * and the music. The play button picks either the PK search panel or the pay panel, based on the
 * access type, the free flag, the pay type and the order status. HeadImgUpdate is subscribed to
 * the DataMgr head-image event in OnEnter and removed in OnExit, so those two calls must stay
 * paired. A short input hold-off, reset on enter and resume, delays Escape and Enter handling for
 * a few frames.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class PKHomeMonthPanel : BasePanel
    {
        public Transform uiRoot;

        /// <summary>
        /// Scaled to one while the panel is active and to zero on pause or exit; Start turns on its
        /// child Animator.
        /// </summary>
        public Transform finger;
        public Button btn_play;
        public Button btn_top;
        public Button btn_rule;
        public Button btn_pho;
        public Text phoName;

        public Transform pho;
        /// <summary>
        /// The head image currently shown under pho; it is destroyed and replaced each time a new
        /// head prefab finishes loading.
        /// </summary>
        private Transform phoImg;

        /// <summary>
        /// Input hold-off: while isKeyTime is true, KeyControl only adds frame time to keyTimer.
        /// Once the timer passes keyTime (0.05 s), key handling starts; at 60 fps that takes about
        /// four frames.
        /// </summary>
        private bool isKeyTime;
        private float keyTimer;
        private const float keyTime = 0.05f;
        protected override void Start()
        {
            base.Start();
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            btn_play.onClick.AddListener(OnBtnPlayClick);
            btn_top.onClick.AddListener(OnBtnTopClick);
            btn_rule.onClick.AddListener(OnBtnRuleClick);
            btn_pho.onClick.AddListener(OnBtnPhoClick);
            // Gives currentBtn an initial target for the Select calls in OnEnter and OnResume.
            currentBtn = btn_play;
        }


        private void OnBtnPlayClick()
        {
            // Developer PK access or the global free flag skips every order check and opens PK
            // search directly.
            if (GameAccessTypeEnum.DeveloperPk.Equals(SingletonMono<GlobalConfig>.Instance.gameAccessEnum) || SingletonMono<GlobalConfig>.Instance.free)//开发者模式或者是免费模式，直接跳过
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PkSearch, true);
            }
            else
            {
                // Monthly pay: a non-subscriber goes to the pay panel only while IsPlayOnceFree is
                // true. For example, a non-order player with IsPlayOnceFree false still reaches PK
                // search.
                if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))//包月
                {
                    //非订购用户且每日免费玩一次
                    if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer() && SingletonMono<DataMgr>.Instance.IsPlayOnceFree)
                    {
                        PushPayPanel(false, LogPnlName.order_source_pk);
                    }
                    else
                    {
                        SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PkSearch, true);
                    }
                }
                else//OTT
                {
                    // Any other pay type: every non-order player gets the pay panel, whatever
                    // IsPlayOnceFree holds.
                    if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
                    {
                        PushPayPanel(false, LogPnlName.order_source_pk);
                    }
                    else
                    {
                        SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PkSearch, true);
                    }
                }
            }
        }

        /// <summary>
        /// Shows the pay panel only if PayPanelInit returns zero or more; a negative result returns
        /// quietly. The info arguments, here the PK order source tag, are passed on unchanged.
        /// </summary>
        private void PushPayPanel(bool isDestroyPre, params object[] info)
        {
            if (SingletonMono<LoginModule>.Instance.payPanel.PayPanelInit() < 0)
                return;
            SingletonMono<LoginModule>.Instance.payPanel.PushPayPanel(isDestroyPre, info);
        }
        private void OnBtnTopClick()
        {
            // Remembering the pressed button lets OnResume reselect it when the pushed panel
            // returns here; the other two handlers do the same.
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
        /// Sets the nickname at once, then loads the head prefab for the given index in a
        /// coroutine, with InstanceHeadImge as the callback. It is called directly by OnEnter and
        /// by the DataMgr event while subscribed.
        /// </summary>
        private void HeadImgUpdate(int index)
        {
            phoName.text = SingletonMono<DataMgr>.Instance.GetNickName();
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadPrefabPathById(index), InstanceHeadImge));
        }
        private void InstanceHeadImge(GameObject obj, string name)
        {
            // Removing the previous instance keeps only one head image under pho, even when
            // several loads finish.
            if (phoImg != null)
            {
                Destroy(phoImg.gameObject);
            }
            // The new head sits at pho's local origin at 0.72 scale.
            phoImg = ResourcesMgr.InstantiateInstance(obj.transform, pho, Vector3.zero, 0.72f * Vector3.one);
        }
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);

            //pk栏目日志上报
            WebMgr.AddAccessLog(LogPnlName.pk_column, "column");

            // Alpha 1 makes the panel visible; OnExit sets it back to 0.
            canvasGroup.alpha = 1;
            currentBtn.Select();
            SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.Pkhome;
            // Must be matched by UnRegisterHeadImgEvent in OnExit, or the event keeps calling this
            // panel after it leaves.
            SingletonMono<DataMgr>.Instance.RegisterHeadImgEvent(HeadImgUpdate);

            //指示手指
            finger.localScale = Vector3.one;

            // Restarts the input hold-off so keys are ignored for the first frames after entering.
            isKeyTime = true;
            keyTimer = 0f;

            //获取头像
            HeadImgUpdate(SingletonMono<DataMgr>.Instance.GetHeadImg());
            //播放音乐
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            SingletonMono<SoundMgr>.Instance.PlayBGM(SoundPath.BGMPKHome);
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundPath.SoundPk);
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundPath.EffectPkIn);
        }

        /// <summary>
        /// Hides only the finger; the canvas alpha is left as it is.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            //大小缩放
            finger.localScale = Vector3.zero;
        }

        /// <summary>
        /// Repeats OnEnter's focus, mode, finger, hold-off and music steps. It skips the access
        /// log, the event registration, the head reload and the EffectPkIn clip.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            currentBtn.Select();
            SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.Pkhome;
            //大小缩放
            finger.localScale = Vector3.one;

            isKeyTime = true;
            keyTimer = 0f;
            //播放音乐
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            SingletonMono<SoundMgr>.Instance.PlayBGM(SoundPath.BGMPKHome);
            SingletonMono<SoundMgr>.Instance.PlayClip(SoundPath.SoundPk);
        }
        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
            //大小缩放
            finger.localScale = Vector3.zero;
            SingletonMono<DataMgr>.Instance.UnRegisterHeadImgEvent(HeadImgUpdate);
        }

        /// <summary>
        /// Does nothing at all while the canvas group is not interactable, so pointer, key sound
        /// and input handling stop together.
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

        /// <summary>
        /// Works in two phases. During the hold-off it only counts time; after that it handles
        /// Escape and Enter on every frame.
        /// </summary>
        private void KeyControl()
        {
            if (isKeyTime)
            {
                keyTimer += Time.deltaTime;
                if (keyTimer > keyTime)
                {
                    // Clearing the flag ends the hold-off; the next frame goes to the input
                    // branch.
                    keyTimer = 0f;
                    isKeyTime = false;
                }
            }
            else
            {
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // Escape leaves for the home page when DataMgr.isPkHome is set, and for the
                    // primary map otherwise.
                    if (DataMgr.isPkHome)
                        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.HomePage);
                    else
                        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.MapPrimary);
                }
                // Enter handling is delegated to InputMgr on every frame once the hold-off has
                // ended.
                SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
            }
        }

        /// <summary>
        /// Drops references to scene objects; the button listeners added in Start are not removed
        /// here.
        /// </summary>
        private void OnDestroy()
        {
            uiRoot = null;
            finger = null;
            btn_play = null;
            btn_top = null;
            btn_rule = null;
            btn_pho = null;
            phoName = null;
            pho = null;
            phoImg = null;
            this.currentBtn = null;
        }
    }
}
