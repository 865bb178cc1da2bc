/*
 * Runs the level-map home screen. It lays out buttons per channel, draws each level button's
 * highlight, progress flag and stars, and routes presses to review, day-task, order, PK and other
 * panels by channel, pay type, grade and purchases. Level buttons come 12 per stage, six per page,
 * with two pages per map prefab. Focusing a level button slides mMapBg to that page and loads its
 * map; LoadMap also sets DataMgr.stageTypeCurrent, which later purchase checks read. Off-screen
 * maps are unloaded a second after a page change, and Update ignores input until the first map has
 * been instantiated.
 */
using DG.Tweening;
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// Overrides BasePanel's Start, OnEnter, OnPause, OnResume and OnExit. The DataMgr callbacks
    /// registered in OnEnter are removed in OnExit, so any callback added to one must be added to
    /// the other.
    /// </summary>
    public class MapPrimaryPanel : BasePanel
    {
        #region Define

        public Transform root;
        /// <summary>
        /// Container that MoveMap tweens along x; its target is the mapLocations entry of the page
        /// being shown.
        /// </summary>
        public Transform mMapBg;

        public Button mBtnTuiding;
        public Button mBtnSet;
        public Button mBtnOrder;    //订购
        public Button mBtnStage;    //订购说明
        public Button mBtnTask;     //任务
        public Button mBtnLotto;    //免费活动  抽奖
        public Button mBtnHome;     //首页
        public Button mBtnAchievement;  //成就页
        public Button mBtnPho;          //头像页

        public Button mBtnTop;
        public Button mBtnPK;
        public Button mBtnShop;
        public Button mBtnDayTask;

        /// <summary>
        /// Index i is unit i+1. ShowUnitLight, EnterMap and the page maths assume Primary at 0–11,
        /// Medium at 12–23 and Advance at 24–35. Start hides buttons at or past openUnit.
        /// </summary>
        public Button[] mBtnLevels;

        /// <summary>
        /// Live map instances keyed by map index 1–3. LoadMap skips an index already present, and
        /// UnLoadMap destroys and removes it.
        /// </summary>
        public Dictionary<int, Transform> maps = new Dictionary<int, Transform>();

        /// <summary>
        /// One anchor per page: entry pageIndex-1 holds the local x that mMapBg moves to, so it
        /// needs an entry for every page a level button can reach.
        /// </summary>
        public Transform[] mapLocations;
        public Transform nextPage;
        public Transform backPage;

        /// <summary>
        /// Name of the focused button as reported by UITool; MapMoveCtrl reads the number after
        /// "BtnLevel" in it.
        /// </summary>
        private string currentSelectButtonStr;
        /// <summary>
        /// Last button that raised a select event. ButtonSelect refocuses it on resume, and
        /// InitButtonSelect seeds it in Start.
        /// </summary>
        private Button currectButton;

        /// <summary>
        /// 1-based page now shown. MoveMap writes it after starting the tween, and UnloadDelay uses
        /// it to pick the map to keep.
        /// </summary>
        private int mapPage = 1;

        public XGController xgSpine;
        public Transform shiwanImg;
        public PKTipsController pkTips;
        public Transform finger;

        public Transform pho;
        public Text phoName;
        private Transform phoImg;

        public Text coinText;
        public Text brainScore;     //脑力积分
        public Text learnDay;       //学习天数
        public Text stars;          //积星

        /// <summary>
        /// Parents for the map prefabs: map index n is instantiated under stages[n-1].
        /// </summary>
        public Transform[] stages;
        public Transform freeImg;
        /// <summary>
        /// Overlay shown by ShowMapLoading during the first load, and by SetLoading whenever
        /// DataMgr raises its set-game-mode event.
        /// </summary>
        public Transform mapLoaing;

        /// <summary>
        /// Becomes true only after LoadLoginData and then InitGiftClgUnit have both called back in
        /// Start; OnEnter and OnResume pass it to PrizeDataMgr.GetGift.
        /// </summary>
        private bool isAPILogined;
        /// <summary>
        /// Debounce flag for OnBtnOrderClick. It is false for 0.5 s after each accepted press.
        /// </summary>
        private bool isBtnOrder = true;
        /// <summary>
        /// Stays true until the first map instance exists. While it is true, Update returns at once
        /// and NotBtnEnter blocks OnBtnTuidingClick.
        /// </summary>
        private bool isFirstLoading = true;
        #endregion


        #region Mono

        /// <summary>
        /// Runs once. It wires every button, applies the channel layout, computes the open-unit
        /// limits, hides locked buttons, then starts the login and gift loads in the background.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            //游戏登录时间设置
            if(SingletonMono<TimeCounter>.Instance )
            {
                SingletonMono<TimeCounter>.Instance.SetLoginTime();
            }

            // Each button reports focus through its ButtonMonoBehavior. Most share the handlers
            // that move the map and remember focus; PK adds its tip and the day-task button adds
            // the xgSpine animation.
            mBtnTuiding.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnMapUIButtonSelectEvent, OnMapUIButtonDeselectEvent);
            mBtnSet.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnMapUIButtonSelectEvent, OnMapUIButtonDeselectEvent);
            mBtnOrder.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnMapUIButtonSelectEvent, OnMapUIButtonDeselectEvent);
            mBtnStage.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnMapUIButtonSelectEvent, OnMapUIButtonDeselectEvent);
            mBtnTask.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnMapUIButtonSelectEvent, OnMapUIButtonDeselectEvent);
            mBtnLotto.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnMapUIButtonSelectEvent, OnMapUIButtonDeselectEvent);
            mBtnHome.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnMapUIButtonSelectEvent, OnMapUIButtonDeselectEvent);
            mBtnTop.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnMapUIButtonSelectEvent, OnMapUIButtonDeselectEvent);
            mBtnPK.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnMapUIPKButtonSelectEvent, OnMapUIPKButtonDeselectEvent);
            mBtnShop.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnMapUIButtonSelectEvent, OnMapUIButtonDeselectEvent);
            mBtnAchievement.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnMapUIButtonSelectEvent, OnMapUIButtonDeselectEvent);
            mBtnPho.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnMapUIButtonSelectEvent, OnMapUIButtonDeselectEvent);
            mBtnDayTask.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnDayTaskButtonSelectEvent, OnDayTaskButtonDeselectEvent);

            // Click handlers are separate from the focus handlers: focus moves the map, and click
            // opens a panel.
            mBtnTuiding.onClick.AddListener(OnBtnTuidingClick);
            mBtnSet.onClick.AddListener(OnBtnSetClick);
            mBtnTop.onClick.AddListener(OnBtnRankClick);
            mBtnPK.onClick.AddListener(OnBtnPKClick);
            mBtnShop.onClick.AddListener(OnBtnStoreClick);
            mBtnAchievement.onClick.AddListener(OnBtnAchievementClick);
            mBtnPho.onClick.AddListener(OnBtnUserPhoClick);
            mBtnLotto.onClick.AddListener(OnBtnLottoClick);
            mBtnHome.onClick.AddListener(OnBtnHomeClick);
            mBtnOrder.onClick.AddListener(OnBtnOrderClick);
            mBtnTask.onClick.AddListener(OnTaskBtnClick);
            mBtnStage.onClick.AddListener(OnBtnStageClick);
            mBtnDayTask.onClick.AddListener(OnBtnDayTaskClick);

            // Every level button shares one select handler and one click handler. The unit is read
            // back from the focused button's name, not from the sender.
            for (int i = 0; i < mBtnLevels.Length; i++)
            {
                mBtnLevels[i].GetComponent<ButtonMonoBehavior>().RegisterEvent(OnMapUIButtonSelectEvent, OnMapUIButtonDeselectEvent);
            }

            for (int i = 0; i < mBtnLevels.Length; i++)
            {
                mBtnLevels[i].onClick.AddListener(OnBtnLevelClick);
            }

            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            InitButtonSelect();

            // On telecom_zenbeno, five buttons move 138 units left, the unsubscribe button shows
            // and home hides. On unicom_liaoning, three buttons move 138 right, and order,
            // unsubscribe and the free image hide. Elsewhere only unsubscribe and the free image
            // hide.
            if (ChannelEnum.telecom_zenbeno.Equals(SingletonMono<GlobalConfig>.Instance.channel))
            {
                mBtnSet.transform.localPosition = new Vector3(mBtnSet.transform.localPosition.x - 138, mBtnSet.transform.localPosition.y, mBtnSet.transform.localPosition.z);
                mBtnOrder.transform.localPosition = new Vector3(mBtnOrder.transform.localPosition.x - 138, mBtnOrder.transform.localPosition.y, mBtnOrder.transform.localPosition.z);
                mBtnStage.transform.localPosition = new Vector3(mBtnStage.transform.localPosition.x - 138, mBtnStage.transform.localPosition.y, mBtnStage.transform.localPosition.z);
                mBtnTask.transform.localPosition = new Vector3(mBtnTask.transform.localPosition.x - 138, mBtnTask.transform.localPosition.y, mBtnTask.transform.localPosition.z);
                mBtnLotto.transform.localPosition = new Vector3(mBtnLotto.transform.localPosition.x - 138, mBtnLotto.transform.localPosition.y, mBtnLotto.transform.localPosition.z);
                mBtnTuiding.gameObject.SetActive(true);
                mBtnHome.gameObject.SetActive(false);
            }
            else if (ChannelEnum.unicom_liaoning.Equals(SingletonMono<GlobalConfig>.Instance.channel))
            {
                mBtnStage.transform.localPosition = new Vector3(mBtnStage.transform.localPosition.x + 138, mBtnStage.transform.localPosition.y, mBtnStage.transform.localPosition.z);
                mBtnTask.transform.localPosition = new Vector3(mBtnTask.transform.localPosition.x + 138, mBtnTask.transform.localPosition.y, mBtnTask.transform.localPosition.z);
                mBtnLotto.transform.localPosition = new Vector3(mBtnLotto.transform.localPosition.x + 138, mBtnLotto.transform.localPosition.y, mBtnLotto.transform.localPosition.z);
                mBtnOrder.gameObject.SetActive(false);
                mBtnTuiding.gameObject.SetActive(false);
                freeImg.gameObject.SetActive(false);
            }
            else
            {
                mBtnTuiding.gameObject.SetActive(false);
                freeImg.gameObject.SetActive(false);
            }

            // Start only turns shiwanImg on; OnResume checks the same condition and can also turn
            // it off after a purchase.
            if (SingletonMono<GlobalConfig>.Instance.channel.Equals(ChannelEnum.mobile_midador)&&
                !Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                shiwanImg.gameObject.SetActive(true);
            }

            ShowFreeImg();

            // The config value counts one past the last visible unit. Example: a config openUnit
            // of 25 gives openUnit 24, so buttons 0–23 (units 1–24) stay visible, and
            // OnBtnLevelClick answers unit 25 or higher with the "coming soon" popup.
            openUnit = SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit - 1;

            //开放关卡设置
            if (SingletonMono<GlobalConfig>.Instance.channel.Equals(ChannelEnum.mobile_midador))
            {
                // On mobile_midador the playable limit comes from its own config and can differ
                // from the number of visible buttons. Elsewhere the two are the same.
                openLevelUnit = SingletonMono<MidadorConfigJsonMgr>.Instance.GetOpenUnit();
            }
            else
            {
                openLevelUnit = openUnit;
            }

            // Hides rather than destroys, so indices stay aligned with unit numbers for every loop
            // bounded by openUnit.
            for (int i = 0; i < mBtnLevels.Length; i++)
            {
                if (i >= openUnit)
                {
                    mBtnLevels[i].gameObject.SetActive(false);
                }
            }

            // The overlay stays up until InstantiateMap calls ShowMapLoading(false) for the first
            // map.
            ShowMapLoading(true);

            // The callbacks nest: login data must finish before the gift unit is initialised, and
            // only then is isAPILogined set and the gift connection opened.
            SingletonMono<LoginModule>.Instance.LoadLoginData(SingletonMono<DataMgr>.Instance.Player, () =>
            {
                Singleton<PrizeDataMgr>.Instance.InitGiftClgUnit(1, () => 
                {
                    isAPILogined = true;
                    Singleton<PrizeDataMgr>.Instance.GetGiftConnect();
                });
            });
        }

        /// <summary>
        /// Set by InstantiateMap once any map exists; NotBtnEnter requires it.
        /// </summary>
        private bool isEnter;

        /// <summary>
        /// ShowLevelUI hides both of these on monthly pay.
        /// </summary>
        public Transform unit13Light;
        public Transform unit25Light;

        #endregion

        #region 初始化信息

        /// <summary>
        /// 订购接口
        /// </summary>
        private int PushOrderPanel(bool isDestroy = false, params object[] myParams)
        {
            // Forwards the log source and any extra arguments, such as the unit, to the pay panel.
            // Callers in this class ignore the returned code.
            return SingletonMono<LoginModule>.Instance.payPanel.PushPayPanel(isDestroy, myParams);
        }

        /// <summary>
        /// 更新头像
        /// </summary>
        private void HeadImgUpdate(int index)
        {
            // Registered as DataMgr's head-image callback and also called from OnEnter; each call
            // starts its own load coroutine.
            StartCoroutine(LoadHeadImg(index));
        }

        /// <summary>
        /// 加载头像
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        private IEnumerator LoadHeadImg(int index)
        {
            // Polls once per frame until the head-image table returns a name for this index, so
            // the prefab path looked up below is known.
            yield return new WaitWhile(() =>
            {
                return BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadNameById(index) == null;
            });
            phoName.text = SingletonMono<DataMgr>.Instance.GetNickName();

            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadPrefabPathById(index), (GameObject obj, string name) =>
            {
                // The previous avatar is destroyed before the new one is placed, which keeps a
                // single instance under pho, scaled to 0.72.
                if (phoImg != null)
                {
                    GameObject.Destroy(phoImg.gameObject);
                }
                phoImg = ResourcesMgr.InstantiateInstance(obj.transform, pho, Vector3.zero, 0.72f * Vector3.one);
            }, -1, false, null, AssetType.REMOTE));
        }

        /// <summary>
        /// 金币数刷新
        /// </summary>
        /// <param name="coinNum"></param>
        private void CoinNumUpdate(int coinNum)
        {
            coinText.text = coinNum.ToString();
        }

        /// <summary>
        /// 初始化金币
        /// </summary>
        private void InitCoinText()
        {
            // Seeds the text from DataMgr; later changes arrive through the CoinNumUpdate
            // callback.
            coinText.text = SingletonMono<DataMgr>.Instance.Coin.ToString();
        }

        /// <summary>
        /// 设置脑力分数
        /// </summary>
        private void InitInfo()
        {
            // Called from OnEnter and OnResume so the three counters reflect progress made in
            // other panels; the day and star values get a unit suffix.
            brainScore.text = Singleton<PkDataMgr>.Instance.GetBrainScore().ToString();
            learnDay.text = SingletonMono<DataMgr>.Instance.GetLearnDays().ToString()+"天";
            stars.text = ScoreDataMgr.GetStars()+"颗";
        }



        /// <summary>
        /// 显示主页按钮上的单元灯
        /// </summary>
        /// <param name="stage"></param>
        /// <param name="isLight"></param>
        private void ShowUnitLight(StageTypeEnum stage, bool isLight = false)
        {
            // Each stage owns 12 buttons: Primary 0–11, Medium 12–23, Advance 24–35. An unmatched
            // stage keeps the initial 0–12 range.
            int des = 0;
            int from = 0;
            int end = 12;
            switch (stage)
            {
                case StageTypeEnum.Primary:
                    from = 0;
                    end = 12;
                    break;
                case StageTypeEnum.Medium:
                    from = 12;
                    end = 24;
                    break;
                case StageTypeEnum.Advance:
                    from = 24;
                    end = 36;
                    break;
                default:
                    break;
            }

            // des splits the range into lit and unlit: a bought stage lights all 12 highlights,
            // and an unbought one lights none.
            if (isLight)
            {
                des = end;
            }
            else
            {
                des = from;
            }

            // Hiding works through localScale, not SetActive, so the children stay findable by
            // path on later calls.
            for (int i = from; i < end; i++)
            {
                Transform btnLight;
                if (i < des)
                {
                    btnLight = mBtnLevels[i].transform.Find("btnImage/btn_s");
                    btnLight.localScale = Vector3.one;
                }
                else
                {
                    btnLight = mBtnLevels[i].transform.Find("btnImage/btn_s");
                    btnLight.localScale = Vector3.zero;
                }
            }

            // Clears every earned-star image in the stage. ShowLevelUI calls ShowStars after this
            // so that earned stars are redrawn.
            for (int i = from; i < end; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    Transform starLight = mBtnLevels[i].transform.Find("btnImage/Stars/star" + (j + 1) + "/star");
                    starLight.localScale = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// 显示当前进度图标
        /// </summary>
        /// <param name="stage"></param>
        /// <param name="unit"></param>
        private void ShowUnitFlag(StageTypeEnum stage, int unit)
        {
            // Clamps progress to the visible buttons. Example: unit 30 with openUnit 24 becomes
            // 24, so the flag sits on index 23.
            if (unit > openUnit)
            {
                unit = openUnit;
            }

            // On monthly pay, progress is replaced by openLevelUnit, so every playable unit shows
            // as reached.
            if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
            {
                unit = openLevelUnit;
            }

            // The loop always covers buttons 0 to openUnit-1 whatever the stage, so each call
            // rewrites every visible flag; in ShowLevelUI the Advance call runs last.
            for (int i = 0; i < openUnit; i++)
            {
                Transform flag;
                if (i == (unit - 1))
                {
                    flag = mBtnLevels[i].transform.Find("btnImage/flag");
                    flag.localScale = Vector3.one;
                }
                else
                {
                    flag = mBtnLevels[i].transform.Find("btnImage/flag");
                    flag.localScale = Vector3.zero;
                }

                // Units up to the reached one show their star0 placeholders. Example: unit 5 shows
                // them on indices 0–4 and hides them from index 5 on.
                if (i <= (unit - 1))
                {
                    for (int j = 0; j < 3; j++)
                    {
                        Transform starLight = mBtnLevels[i].transform.Find("btnImage/Stars/star" + (j + 1) + "/star0");
                        starLight.localScale = Vector3.one;
                    }
                }
                else
                {
                    for (int j = 0; j < 3; j++)
                    {
                        Transform starLight = mBtnLevels[i].transform.Find("btnImage/Stars/star" + (j + 1) + "/star0");
                        starLight.localScale = Vector3.zero;
                    }
                }
            }
        }

        /// <summary>
        /// Redraws earned stars: star j of button i is shown only when unit i+1 is within progress
        /// and has more than j stars in ScoreDataMgr.
        /// </summary>
        private void ShowStars(StageTypeEnum stage, int unit)
        {
            int from = 0;
            int end = 12;
            switch (stage)
            {
                case StageTypeEnum.Primary:
                    from = 0;
                    end = 12;
                    break;
                case StageTypeEnum.Medium:
                    from = 12;
                    end = 24;
                    break;
                case StageTypeEnum.Advance:
                    from = 24;
                    end = 36;
                    break;
                default:
                    break;
            }

            if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
            {
                unit = openLevelUnit;
            }

            // Like ShowUnitFlag, the loop spans every visible button rather than only this stage's
            // 12.
            from = 0;
            end = openUnit;
            for (int i = from; i < end; i++)
            {
                // Example: unit 3 with two stars recorded and progress unit 5 shows stars 1 and 2
                // on index 2 and hides star 3. An index at or past unit shows none.
                int starNum = ScoreDataMgr.GetUnitStars(i + 1);
                for (int j = 0; j < 3; j++)
                {
                    Transform star;
                    if (i < unit && j < starNum)
                    {
                        star = mBtnLevels[i].transform.Find("btnImage/Stars/star" + (j + 1) + "/star");
                        star.localScale = Vector3.one;
                    }
                    else
                    {
                        star = mBtnLevels[i].transform.Find("btnImage/Stars/star" + (j + 1) + "/star");
                        star.localScale = Vector3.zero;
                    }
                }
            }
        }
        #endregion


        #region 按钮事件

        /// <summary>
        /// 按钮选中
        /// </summary>
        /// <param name="btnMono"></param>
        void OnMapUIButtonSelectEvent(ButtonMonoBehavior btnMono)
        {
            // Moves the map before recording focus, so MapMoveCtrl reads the newly focused
            // button's name from UITool.
            MapMoveCtrl();

            SetCurrentButton(btnMono);
        }

        /// <summary>
        /// 按钮取消选中
        /// </summary>
        /// <param name="btnMono"></param>
        void OnMapUIButtonDeselectEvent(ButtonMonoBehavior btnMono)
        {
        }

        /// <summary>
        /// Shows the PK tip while the PK button has focus; the deselect handler hides it.
        /// </summary>
        void OnMapUIPKButtonSelectEvent(ButtonMonoBehavior btnMono)
        {
            pkTips.Show();
            MapMoveCtrl();

            SetCurrentButton(btnMono);
        }

        void OnMapUIPKButtonDeselectEvent(ButtonMonoBehavior btnMono)
        {
            pkTips.Hide();
        }

        /// <summary>
        /// The xgSpine animation plays only while the day-task button has focus.
        /// </summary>
        void OnDayTaskButtonSelectEvent(ButtonMonoBehavior btnMono)
        {
            xgSpine.Play();

            MapMoveCtrl();

            SetCurrentButton(btnMono);
        }

        void OnDayTaskButtonDeselectEvent(ButtonMonoBehavior btnMono)
        {
            xgSpine.Stop();
        }

        /// <summary>
        /// Stores the Button component so ButtonSelect can restore this focus later.
        /// </summary>
        void SetCurrentButton(ButtonMonoBehavior btnMono)
        {
            currectButton = btnMono.GetComponent<Button>();
        }

        /// <summary>
        /// 子按钮绑定事件
        /// </summary>
        void MapMoveCtrl()
        {
            // Examples: "BtnLevel14" splits to "14", and a name that is exactly "BtnLevel" splits
            // to nothing and returns. A name without that text, such as a menu button, stays whole
            // and fails the integer parse below.
            currentSelectButtonStr = Singleton<UITool>.Instance.GetCurrentSelectedBtnName();
            int curPageIndex = mapPage;
            string[] sArray = currentSelectButtonStr.Split(new string[] { "BtnLevel" }, StringSplitOptions.RemoveEmptyEntries);
            if (sArray == null)
            {
                return;
            }

            if (sArray.Length == 0)
            {
                return;
            }

            string idStr = sArray[0];
            int showLevelUnit = 1;
            // A non-numeric name means a non-level button has focus. The map stays put, and only
            // the current page's level buttons stay interactable, which limits where navigation
            // can land.
            try
            {
                showLevelUnit = Convert.ToInt32(idStr);
            }
            catch (Exception)
            {
                LvlBtnInterable(curPageIndex);
                return;
            }

            // Six units per page. Example: unit 14 gives page (13/6)+1 = 3, and curLevel (3-1)*6 =
            // 12, the first button of that page.
            curPageIndex = (showLevelUnit - 1) / 6 + 1;
            int curLevel = (curPageIndex - 1) * 6;
            MoveMap(curPageIndex);

            // Leaving the non-level state makes every visible level button interactable again
            // before focus is placed.
            for (int i = 0; i < openUnit; i++)
            {
                mBtnLevels[i].interactable = true;
            }

            // Focus jumps to the page's first button, index curLevel, not to the one whose name
            // was parsed.
            mBtnLevels[curLevel].Select();
        }

        /// <summary>
        /// Example: pageIndex 2 leaves indices 6–11 interactable and disables every other visible
        /// level button.
        /// </summary>
        private void LvlBtnInterable(int pageIndex)
        {
            for (int i = 0; i < openUnit; i++)
            {
                if (pageIndex == (i / 6 + 1))
                {
                    mBtnLevels[i].interactable = true;
                }
                else
                {
                    mBtnLevels[i].interactable = false;
                }
            }
        }

        /// <summary>
        /// 地图运动
        /// </summary>
        void MoveMap(int pageIndex, float speed = 1f)
        {
            // Two pages per map. Example: page 3 gives map (2/2)+1 = 2, the Medium map, and page 6
            // gives map 3.
            int mapIndex = (pageIndex - 1) / 2 + 1;

            LoadMap(mapIndex, () =>
            {
                if (!mapMoving)
                {
                    mapMoving = true;
                }

                // In DOTween the speed argument is the tween duration in seconds; mapMoving stays
                // true until the tween completes.
                mMapBg.DOLocalMoveX(mapLocations[pageIndex - 1].localPosition.x, speed, false)
                   .SetEase(Ease.OutFlash)
                   .OnComplete(() =>
                   {
                       mapMoving = false;
                   });

                // Only a real page change schedules an unload. CancelInvoke first means rapid
                // changes leave a single UnloadDelay one second after the last one. Invoke goes by
                // method name, so renaming UnloadDelay needs this string changed too.
                if (mapPage != pageIndex)
                {
                    CancelInvoke("UnloadDelay");
                    Invoke("UnloadDelay", 1f);
                }

                mapPage = pageIndex;
            });

        }

        /// <summary>
        /// Keeps only the map that holds mapPage, destroys the other two if they are loaded, and
        /// then asks Unity to release assets nothing references any more.
        /// </summary>
        private void UnloadDelay()
        {
            int curMapIndex = (mapPage - 1) / 2 + 1;
            for (int i = 1; i <= 3; i++)
            {
                if (i != curMapIndex)
                {
                    UnLoadMap(i);
                }
            }

            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// 地图动画加载
        /// </summary>
        void LoadMap(int stageIndex, Action callBack = null)
        {
            // The stage is set before the range check and the cache check, so it changes even when
            // no load follows.
            switch (stageIndex)
            {
                case 1:
                    SingletonMono<DataMgr>.Instance.stageTypeCurrent = StageTypeEnum.Primary;
                    break;
                case 2:
                    SingletonMono<DataMgr>.Instance.stageTypeCurrent = StageTypeEnum.Medium;
                    break;
                case 3:
                    SingletonMono<DataMgr>.Instance.stageTypeCurrent = StageTypeEnum.Advance;
                    break;
                default:
                    break;
            }

            // Indices outside 1–3 have no prefab; the callback still runs, so the tween in MoveMap
            // goes ahead.
            if (stageIndex <= 0 || stageIndex >= 4)
            {
                if (callBack != null)
                {
                    callBack();
                }

                return;
            }

            if (maps == null)
            {
                maps = new Dictionary<int, Transform>();
            }

            // A cached map, or any map load already in progress, runs the callback at once without
            // waiting for that load to finish.
            if (maps.ContainsKey(stageIndex) || isMapLoading)
            {
                if (callBack != null)
                {
                    callBack();
                }

                return;
            }

            // Cleared in InstantiateMap, so only one prefab load runs at a time.
            isMapLoading = true;

            // Loads the prefab at "Prefabs/maps/map" plus the index. Log runs after the load, so
            // the access entry uses the stage set above.
            StartCoroutine(ResourcesMgr.LoadAsync<GameObject>("Prefabs/maps/map" + stageIndex, (GameObject obj, int index) =>
            {
                Log();
                InstantiateMap(stageIndex, obj);

                if (callBack != null)
                {
                    callBack();
                }
            }, -1));
        }

        /// <summary>
        /// Records one access-log entry named after stageTypeCurrent; any other value is logged as
        /// the Primary column. Called on each map load, OnEnter and OnResume.
        /// </summary>
        private void Log()
        {
            switch (SingletonMono<DataMgr>.Instance.stageTypeCurrent)
            {
                case StageTypeEnum.Primary:
                    WebMgr.AddAccessLog(LogPnlName.knowledge_column, "column", null, null, null);
                    break;
                case StageTypeEnum.Medium:
                    WebMgr.AddAccessLog(LogPnlName.animalcity_column, "column", null, null, null);
                    break;
                case StageTypeEnum.Advance:
                    WebMgr.AddAccessLog(LogPnlName.space_column, "column", null, null, null);
                    break;
                default:
                    WebMgr.AddAccessLog(LogPnlName.knowledge_column, "column", null, null, null);
                    break;
            }
        }

        /// <summary>
        /// Places the prefab under its stage parent, then marks the panel ready: isEnter goes true,
        /// the first-load overlay closes and the load lock opens.
        /// </summary>
        private void InstantiateMap(int stageIndex, GameObject obj)
        {
            Transform mapPanel = ResourcesMgr.InstantiateInstance(obj.transform, stages[stageIndex - 1], Vector3.zero, Vector3.one);

            SkeletonGraphic[] spines = mapPanel.GetComponentsInChildren<SkeletonGraphic>();
            foreach (var item in spines)
            {
                // Every SkeletonGraphic in the new map gets the premultiplied-alpha Spine shader,
                // found by name at run time.
                item.material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
            }

            isEnter = true;
            ShowMapLoading(false);
            isMapLoading = false;

            // The ContainsKey guard keeps Add from throwing on a duplicate key.
            if (!maps.ContainsKey(stageIndex))
            {
                maps.Add(stageIndex, mapPanel);
            }
        }

        #region 关卡按钮事件

        /// <summary>
        /// 卸载地图
        /// </summary>
        void UnLoadMap(int stageIndex)
        {
            if (maps == null)
            {
                maps = new Dictionary<int, Transform>();
            }

            if (!maps.ContainsKey(stageIndex))
            {
                return;
            }

            // DestroyImmediate removes the object in this frame, so the
            // Resources.UnloadUnusedAssets call in UnloadDelay that follows can release it.
            GameObject.DestroyImmediate(maps[stageIndex].gameObject);
            maps[stageIndex] = null;
            maps.Remove(stageIndex);
        }
        #endregion

        #endregion


        #region 广播事件

        /// <summary>
        /// openUnit limits the visible buttons; openLevelUnit limits which units can be played and
        /// equals openUnit except on mobile_midador.
        /// </summary>
        private int openUnit = 12;
        private int openLevelUnit = 12;
        /// <summary>
        /// 设置昵称
        /// </summary>
        /// <param name="nickName"></param>
        void SetNickName(string nickName)
        {
            phoName.text = nickName;
        }

        #endregion


        /// <summary>
        /// 当界面点击关卡时，判断游戏开始关卡
        /// 返回真实关卡数
        /// </summary>
        /// <returns></returns>
        int GetLevelBtnUnit()
        {
            // Returns the focused button's unit, shifted by testUnit when the test API is enabled.
            // A name with nothing after "BtnLevel" gives 1.
            int unit = 1;
            string selectBtnName = Singleton<UITool>.Instance.GetCurrentSelectedBtnName();
            string[] sArray = selectBtnName.Split(new string[] { "BtnLevel" }, StringSplitOptions.RemoveEmptyEntries);
            if (sArray == null)
            {
                return unit;
            }

            if (sArray.Length == 0)
            {
                return unit;
            }

            try
            {
                unit = Convert.ToInt32(sArray[0]);
            }
            catch (Exception)
            {
                throw;
            }

            // Example: "BtnLevel3" with isTestApi and testUnit 5 returns 3+5-1 = 7. Without the
            // test API, or with testUnit below 1, the offset is 0 and it returns 3.
            int testUnit = SingletonMono<GlobalConfig>.Instance.testUnit;
            if (testUnit < 1 || !SingletonMono<GlobalConfig>.Instance.isTestApi)
            {
                testUnit = 1;
            }

            return unit + testUnit - 1;
        }

        
        /// <summary>
        /// 进入ReviewPanel
        /// </summary>
        /// <param name="unit"></param>
        void EnterReviewPanel(int unit)
        {
            // Does nothing unless the Review panel bundle is on disk. The unit is stored in
            // DataMgr before the panel is pushed.
            if (!SingletonMono<ResMgr>.Instance.LocalBundleExist(UIPanelType.Review.ToString()+"Panel"))
            {
                Debug.Log("没下载完ReviewPanel");
                return;
            }
            SingletonMono<DataMgr>.Instance.SetReview(unit);

            SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.Review);
        }

        #region 按钮回调

        /// <summary>
        /// 进入游戏
        /// </summary>
        public void OnBtnLevelClick()
        {
            // Chooses among review, order, day task, popups and DayTaskFinish. The map's select
            // handler has already run LoadMap, so stageTypeCurrent matches the focused button's
            // map when IsBuyLesson reads it below.
            Debug.Log("OnBtnLevelClick");
            InitOttMonth();

            // On OTT pay, EnterDayTask is called in guide mode, which opens DayTaskPop instead of
            // running the purchase checks.
            bool dayTaskActive = PayTypeEnum.OTT_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum);

            int showLevelUnit = GetLevelBtnUnit();

            // Free builds skip every purchase and progress check.
            if (SingletonMono<GlobalConfig>.Instance.free)
            {
                EnterReviewPanel(showLevelUnit);
                return;
            }

            // Monthly pay: mobile_midador first limits units to openLevelUnit. The four listed
            // channels let unit 1 through without an order, and every other monthly channel
            // requires an order for any unit.
            if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
            {
                //福建移动包月
                if (SingletonMono<GlobalConfig>.Instance.channel.Equals(ChannelEnum.mobile_midador))
                {
                    if (showLevelUnit > openLevelUnit)
                    {
                        SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "关卡暂未开放，敬请期待");
                        return;
                    }
                }

                if (ChannelEnum.telecom_zenbeno.Equals(SingletonMono<GlobalConfig>.Instance.channel) ||
                         ChannelEnum.gzzjsm.Equals(SingletonMono<GlobalConfig>.Instance.channel) ||
                         ChannelEnum.lormero_jiangsu.Equals(SingletonMono<GlobalConfig>.Instance.channel) ||
                         ChannelEnum.mobile_neimenggu.Equals(SingletonMono<GlobalConfig>.Instance.channel))
                {
                    if (showLevelUnit >= 2)
                    {
                        if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
                        {
                            PushOrderPanel(false, LogPnlName.order_source_level, showLevelUnit);
                            return;
                        }
                    }
                }
                else
                {
                    if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
                    {
                        PushOrderPanel(false, LogPnlName.order_source_level, showLevelUnit);
                        return;
                    }
                }

                EnterReviewPanel(showLevelUnit);
                return;
            }
            else
            {
                // Non-monthly pay: unit 30 is open at grade 150 and up. Grade 120 opens units 1–24
                // for whichever of Primary and Medium was bought, and grade 60 opens units 1–12 if
                // Primary was bought.
                if (showLevelUnit == 30 && Singleton<GradeDataMgr>.Instance.Grade >= 150)
                {
                    EnterReviewPanel(showLevelUnit);
                    return;
                }

                if (Singleton<GradeDataMgr>.Instance.Grade >= 120)
                {
                    if (showLevelUnit > 12 & showLevelUnit <= 24)
                    {
                        if (Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Medium))
                        {

                            Debug.Log("GradeDataMgr.Instance.Grade >= 120---unit > 12 && unit <= 24---OrderDataMgr.Instance.IsBuyLesson(StageTypeEnum.Medium)");
                            EnterReviewPanel(showLevelUnit);
                            return;
                        }
                    }
                    else if (showLevelUnit <= 12)
                    {
                        if (Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Primary))
                        {
                            Debug.Log("GradeDataMgr.Instance.Grade >= 120---unit > 12 && unit <= 24---OrderDataMgr.Instance.IsBuyLesson(StageTypeEnum.Primary)");
                            EnterReviewPanel(showLevelUnit);
                            return;
                        }
                    }
                }
                else if (Singleton<GradeDataMgr>.Instance.Grade >= 60)
                {
                    if (showLevelUnit <= 12)
                    {
                        if (Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Primary))
                        {
                            Debug.Log("GradeDataMgr.Instance.Grade >= 60&& unit <= 12&& OrderDataMgr.Instance.IsBuyLesson(StageTypeEnum.Primary)");
                            EnterReviewPanel(showLevelUnit);
                            return;
                        }
                    }
                }

                // Compares with the raw config value, one above openUnit; see the example where
                // openUnit is set in Start.
                if (showLevelUnit >= SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit)
                {
                    SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "课程即将开放，请耐心等候哦！");
                    return;
                }

                // Units 13 and 25 are the first units of Medium and Advance and go straight to
                // review.
                if (showLevelUnit == 13 || showLevelUnit == 25)
                {
                    EnterReviewPanel(showLevelUnit);
                    return;
                }

                // When the challenge has reached the config limit, every unit from 2 up needs only
                // the current stage's purchase.
                if (Singleton<GradeDataMgr>.Instance.UnitChallenge >= SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit)
                {
                    if (showLevelUnit >= 2)
                    {
                        if (!Singleton<OrderDataMgr>.Instance.IsBuyLesson(SingletonMono<DataMgr>.Instance.stageTypeCurrent))
                        {
                            PushOrderPanel(false, LogPnlName.order_source_level, showLevelUnit);
                            return;
                        }
                    }

                    EnterReviewPanel(showLevelUnit);
                    return;
                }
                else
                {
                    // Otherwise, for unit 2 and up, a purchase is required first. After it, a unit
                    // ahead of the challenge is refused or sent to the day task, the challenge
                    // unit itself opens the day task or DayTaskFinish, and an earlier unit opens
                    // the day task while IsAccessDayTask is false, or review.
                    if (showLevelUnit >= 2)
                    {
                        if (!Singleton<OrderDataMgr>.Instance.IsBuyLesson(SingletonMono<DataMgr>.Instance.stageTypeCurrent))
                        {
                            PushOrderPanel(false, LogPnlName.order_source_level, showLevelUnit);
                            return;
                        }

                        if (showLevelUnit >= Singleton<GradeDataMgr>.Instance.UnitChallenge + 1)
                        {
                            if (SingletonMono<DataMgr>.Instance.GetIsFinishDayTask() || !dayTaskActive)
                            {
                                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "抱歉，您需要先完成前面的关卡任务", "SoundXGFinishPrevious");
                            }
                            else
                            {
                                EnterDayTask(dayTaskActive);
                            }
                            return;
                        }
                        else if (showLevelUnit == Singleton<GradeDataMgr>.Instance.UnitChallenge)
                        {
                            if (SingletonMono<DataMgr>.Instance.GetIsFinishDayTask())
                            {
                                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.DayTaskFinish);
                            }
                            else
                            {
                                EnterDayTask(dayTaskActive);
                            }
                            return;
                        }
                        else if (SingletonMono<DataMgr>.Instance.IsAccessDayTask == false)
                        {
                            EnterDayTask(dayTaskActive);
                            return;
                        }
                        else
                        {
                            EnterReviewPanel(showLevelUnit);
                            return;
                        }
                    }
                    else
                    {
                        // Unit 1: Level 4 or below always goes to the day task. Above that, a
                        // stage purchase with IsAccessDayTask false also sends the player there;
                        // everyone else gets review.
                        if (Singleton<GradeDataMgr>.Instance.Level <= 4)
                        {
                            EnterDayTask(dayTaskActive);
                            return;
                        }
                        else
                        {
                            Debug.Log("^^^^^^^^^^^^第一单元 1^^^^^^^^^^^^^^^^");
                            if (Singleton<OrderDataMgr>.Instance.IsBuyLesson(SingletonMono<DataMgr>.Instance.stageTypeCurrent))
                            {
                                Debug.Log("^^^^^^^^^^^^第一单元 2^^^^^^^^^^^^^^^^");
                                if (SingletonMono<DataMgr>.Instance.IsAccessDayTask == false)
                                {
                                    Debug.Log("^^^^^^^^^^^^第一单元 3^^^^^^^^^^^^^^^^");
                                    EnterDayTask(dayTaskActive);
                                    return;
                                }
                            }

                            EnterReviewPanel(showLevelUnit);
                            return;
                        }
                    }
                }
            }
        }

        public void OnBtnDayTaskClick()
        {
            Debug.Log("今日任务挑战的单元:"+Singleton<GradeDataMgr>.Instance.UnitChallenge);
            EnterDayTask();
        }

        /// <summary>
        /// Does nothing unless the DayTask panel bundle exists. Guide mode opens DayTaskPop at
        /// once; otherwise purchase checks run first, ordered by how far UnitChallenge has reached.
        /// </summary>
        void EnterDayTask(bool isGuide = false)
        {
            Debug.Log("*******************************EnterDayTask");

            if(!SingletonMono<ResMgr>.Instance.LocalBundleExist("DayTaskPanel"))
            {
                Debug.Log("没下载完DayTaskPanel");
                return;
            }

            InitOttMonth();
            if (isGuide)
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.DayTaskPop);
                return;
            }
            else if (Singleton<GradeDataMgr>.Instance.UnitChallenge >= 25)
            {
                // With UnitChallenge 25 or more, Advance must be bought; from 13 to 24, Medium
                // must be. A purchase only lets the checks below run.
                if (!Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Advance))
                {
                    Debug.Log("*******************************222");
                    PushOrderPanel(false, LogPnlName.order_source_dayTask);
                    return;
                }
            }
            else if (Singleton<GradeDataMgr>.Instance.UnitChallenge >= 13)
            {
                if (!Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Medium))
                {
                    Debug.Log("*******************************111");
                    PushOrderPanel(false, LogPnlName.order_source_dayTask);
                    return;
                }
            }

            // Past openLevelUnit, all playable units are done. A buyer of the current stage sees
            // DayTaskFinish if it is finished, or else a popup.
            if (Singleton<GradeDataMgr>.Instance.UnitChallenge > openLevelUnit)
            {
                if (!Singleton<OrderDataMgr>.Instance.IsBuyLesson(SingletonMono<DataMgr>.Instance.stageTypeCurrent))
                {
                    Debug.Log("订购3");
                    Debug.Log("*******************************333");
                    PushOrderPanel(false, LogPnlName.order_source_dayTask);
                    return;
                }
                else
                {
                    if (SingletonMono<DataMgr>.Instance.GetIsFinishDayTask())
                    {
                        Debug.Log("订购用户 & 已经完成今日任务");
                        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.DayTaskFinish);
                    }
                    else
                    {
                        Debug.Log("订购用户 & 没有完成今日任务");
                        String dscStr = "已完成所有关卡";
                        if (Singleton<GradeDataMgr>.Instance.UnitChallenge > openLevelUnit)
                        {
                            int openLevel = (openUnit - 1) / 12 + 1;
                            dscStr = "恭喜您已经完成该版本所有单元的课程任务，请通过复习关卡任务获取更多的金币吧！";
                        }
                        SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, dscStr);
                    }
                    return;
                }
            }
            else
            {
                // Within the playable units, a challenge of unit 2 or more needs an order, then
                // shows DayTaskFinish or the day task.
                if (Singleton<GradeDataMgr>.Instance.UnitChallenge >= 2)
                {
                    Debug.Log("没有完成开放的单元 挑战第二单元以上");
                    if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
                    {
                        Debug.Log("没付费");
                        Debug.Log("*******************************444");
                        PushOrderPanel(false, LogPnlName.order_source_dayTask);
                        return;
                    }
                    else
                    {
                        if (SingletonMono<DataMgr>.Instance.GetIsFinishDayTask())
                        {
                            Debug.Log("第二单元以上 & 订购用户 & 完成今日任务 --> 完成今日任务页");
                            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.DayTaskFinish);
                        }
                        else
                        {
                            Debug.Log("第二单元以上 & 订购用户 & 没有完成今日任务 --> 今日任务页面");
                            EnterDayTaskPnl();
                        }
                    }
                }
                else
                {
                    // A challenge at unit 1 opens the day task with no purchase check.
                    Debug.Log("第一单元 --> 任意玩");
                    EnterDayTaskPnl();
                }
            }
        }


        /// <summary>
        /// The play mode is set in DataMgr before the push and is also passed to the panel as its
        /// parameter.
        /// </summary>
        private void EnterDayTaskPnl()
        {
            SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.DayTask;
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.DayTask, false, GamePlayModeEnum.DayTask);
        }

        /// <summary>
        /// 退订
        /// </summary>
        public void OnBtnTuidingClick()
        {
            // Ignored while the first map is loading, while an asset update runs, or before any
            // map exists.
            if (NotBtnEnter())
            {
                return;
            }

            SingletonMono<LoginModule>.Instance.paySdk.CancelOrder(null);
        }

        /// <summary>
        /// 进入设置页面
        /// </summary>
        public void OnBtnSetClick()
        {
            PushUIPanel(UIPanelType.Set);
        }

        /// <summary>
        /// 点击按钮排行按钮
        /// </summary>
        public void OnBtnRankClick()
        {
            PushUIPanel(UIPanelType.Rank);
        }

        /// <summary>
        /// 点击PK游戏按钮
        /// </summary>
        public void OnBtnPKClick()
        {
            // PK home opens straight away for developer PK access, free builds, monthly pay,
            // non-order players, or a challenge at the config limit. It also opens at grade 60
            // with Primary but not Medium bought, or at grade 120 with Medium but not Advance
            // bought.
            if (GameAccessTypeEnum.DeveloperPk.Equals(SingletonMono<GlobalConfig>.Instance.gameAccessEnum) ||
                (Singleton<GradeDataMgr>.Instance.Grade >= 60 &&
                !Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Medium) &&
                Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Primary)) ||
                (Singleton<GradeDataMgr>.Instance.UnitChallenge >= SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit) ||
                PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum) ||
                !Singleton<OrderDataMgr>.Instance.IsOrderPlayer() ||
                SingletonMono<GlobalConfig>.Instance.free ||
                (Singleton<GradeDataMgr>.Instance.Grade >= 120 &&
                     !Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Advance) &&
                     Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Medium)))
            {
                SingletonMono<UIManager>.Instance.PushPkHome(false);
            }
            else
            {
                // In other cases, a player whose IsAccessDayTask is false is sent to DayTaskPop in
                // guide mode before PK.
                if (SingletonMono<DataMgr>.Instance.IsAccessDayTask == false)
                {
                    EnterDayTask(true);
                }
                else
                {
                    SingletonMono<UIManager>.Instance.PushPkHome(false);
                }
            }
        }

        /// <summary>
        /// 进入商店
        /// </summary>
        public void OnBtnStoreClick()
        {
            PushUIPanel(UIPanelType.Shop);
        }

        /// <summary>
        /// 进入成就页面
        /// </summary>
        public void OnBtnAchievementClick()
        {
            PushUIPanel(UIPanelType.Achievement);
        }

        /// <summary>
        /// 进入用户头像页面
        /// </summary>
        public void OnBtnUserPhoClick()
        {
            PushUIPanel(UIPanelType.Pho);
        }

        /// <summary>
        /// 抽奖
        /// </summary>
        public void OnBtnLottoClick()
        {
            PushUIPanel(UIPanelType.Lottery);
        }
        
        /// <summary>
        /// 返回首页
        /// </summary>
        public void OnBtnHomeClick()
        {
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.HomePage);
        }

        private void OnTaskBtnClick()
        {
            PushUIPanel(UIPanelType.Task);
        }

        /// <summary>
        /// The bundle name is the enum name plus "Panel", so UIPanelType.Shop needs "ShopPanel". A
        /// missing bundle makes the press do nothing.
        /// </summary>
        void PushUIPanel(UIPanelType panel)
        {
            if(!SingletonMono<ResMgr>.Instance.LocalBundleExist(panel.ToString() + "Panel"))
            {
                return;
            }

            SingletonMono<UIManager>.Instance.PushPanelAsync(panel);
        }

        /// <summary>
        /// True blocks the press: first map still loading, asset update running, or no map
        /// instantiated yet.
        /// </summary>
        bool NotBtnEnter()
        {
            return isFirstLoading || IsLoading || !isEnter;
        }

        /// <summary>
        /// 订购页面
        /// </summary>
        public void OnBtnOrderClick()
        {
            Debug.Log("订购页面 button");
            // A negative code from the pay panel setup ends the press without entering the order
            // flow.
            int code = SingletonMono<LoginModule>.Instance.payPanel.PayPanelInit();
            if (code < 0)
            {
                Debug.Log("PayPanelInit() < 0");
                return;
            }
            // BeforeEnterOrderPnl runs at most once per 0.5 s; presses inside that window fall
            // through silently.
            if (isBtnOrder)
            {
                Debug.Log("订购页面 OrderPnlBeforeEnter");
                SingletonMono<LoginModule>.Instance.paySdk.BeforeEnterOrderPnl();
                isBtnOrder = false;
                SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () => { isBtnOrder = true; });
            }
        }

        /// <summary>
        /// 订购说明
        /// </summary>
        public void OnBtnStageClick()
        {
            // Monthly pay shows OrderDsc, and only if its bundle exists; other pay types push the
            // Stage panel with no bundle check.
            if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
            {
                if (!SingletonMono<ResMgr>.Instance.LocalBundleExist("OrderDscPanel"))
                {
                    return;
                }

                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.OrderDsc);
            }
            else
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.Stage);
            }
        }

        #endregion

        /// <summary>
        /// Order matters: ShowUnitLight clears all earned stars, so ShowStars must follow it. Each
        /// stage's progress unit comes from its own challenge grade.
        /// </summary>
        private void ShowLevelUI()
        {
            if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
            {
                unit13Light.gameObject.SetActive(false);
                unit25Light.gameObject.SetActive(false);
            }

            ShowUnitLight(StageTypeEnum.Primary, Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Primary));
            ShowUnitLight(StageTypeEnum.Medium, Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Medium));
            ShowUnitLight(StageTypeEnum.Advance, Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Advance));

            ShowUnitFlag(StageTypeEnum.Primary, GradeTool.ToUnitByGrade(Singleton<GradeDataMgr>.Instance.GetChallengeGrade(StageTypeEnum.Primary)));
            ShowUnitFlag(StageTypeEnum.Medium, GradeTool.ToUnitByGrade(Singleton<GradeDataMgr>.Instance.GetChallengeGrade(StageTypeEnum.Medium)));
            ShowUnitFlag(StageTypeEnum.Advance, GradeTool.ToUnitByGrade(Singleton<GradeDataMgr>.Instance.GetChallengeGrade(StageTypeEnum.Advance)));

            ShowStars(StageTypeEnum.Primary, GradeTool.ToUnitByGrade(Singleton<GradeDataMgr>.Instance.GetChallengeGrade(StageTypeEnum.Primary)));
            ShowStars(StageTypeEnum.Medium, GradeTool.ToUnitByGrade(Singleton<GradeDataMgr>.Instance.GetChallengeGrade(StageTypeEnum.Medium)));
            ShowStars(StageTypeEnum.Advance, GradeTool.ToUnitByGrade(Singleton<GradeDataMgr>.Instance.GetChallengeGrade(StageTypeEnum.Advance)));
        }

        /// <summary>
        /// 设置加载转圈
        /// </summary>
        /// <param name="show"></param>
        private void SetLoading(bool show)
        {
            // Registered with DataMgr as the set-game-mode callback while the panel is entered, so
            // other code can show or hide the map overlay.
            if (show)
            {
                mapLoaing.gameObject.SetActive(true);
            }
            else
            {
                mapLoaing.gameObject.SetActive(false);
            }
        }

        #region UI界面初始化处理

        /// <summary>
        /// 进入
        /// </summary>
        /// <param name="prams"></param>
        public override void OnEnter(params object[] prams)
        {
            // Called each time the panel is pushed. It makes the panel visible, marks the map home
            // as active, takes focus for UIManager, subscribes to DataMgr, restarts the main
            // music, and refreshes every counter and level button before positioning the map.
            base.OnEnter(prams);

            canvasGroup.alpha = 1;

            Log();

            mapLoaing.gameObject.SetActive(false);

            DataMgr.isMapHome = true;
            DataMgr.isOrderPnl = false;

            SingletonMono<UIManager>.Instance.mainUI = transform;
            finger.localScale = Vector3.one;

            // These four subscriptions are removed in OnExit; both lists must stay in step, or
            // callbacks will reach a panel that has exited.
            SingletonMono<DataMgr>.Instance.RegisterHeadImgEvent(HeadImgUpdate);
            SingletonMono<DataMgr>.Instance.RegisterCoinEvent(CoinNumUpdate);
            SingletonMono<DataMgr>.Instance.RegisterNickNameEvent(SetNickName);
            SingletonMono<DataMgr>.Instance.RegisterSetGameModeEvent(SetLoading);

            SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.Map;
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMMain", false, 0.48f);

            ShowLevelUI();
            InitCoinText();
            InitInfo();

            HeadImgUpdate(SingletonMono<DataMgr>.Instance.GetHeadImg());

            // Two or more parameters: a stage plus "first" moves to that stage's first page (1, 3
            // or 5). One parameter: EnterMap for the stage. None or null: focus is restored.
            if (prams != null)
            {
                Debug.Log("map panel: prams.Length:" + prams.Length);
                int parmsLength = prams.Length;
                if (parmsLength > 1)
                {
                    StageTypeEnum stageEnum = (StageTypeEnum)Enum.ToObject(typeof(StageTypeEnum), prams[0]);
                    // The explicit string cast throws InvalidCastException if the second parameter
                    // is not a string; Enum.ToObject needs an integral or enum value.
                    if ("first".Equals((string)prams[1]))
                    {
                        switch (stageEnum)
                        {
                            case StageTypeEnum.Primary:
                                MoveMap(1);
                                break;
                            case StageTypeEnum.Medium:
                                MoveMap(3);
                                break;
                            case StageTypeEnum.Advance:
                                MoveMap(5);
                                break;
                            default:
                                MoveMap(1);
                                break;
                        }
                    }
                }
                else if (parmsLength > 0)
                {
                    StageTypeEnum stageEnum = (StageTypeEnum)Enum.ToObject(typeof(StageTypeEnum), prams[0]);
                    EnterMap(stageEnum);
                }
                else
                {
                    ButtonSelect();
                }
            }
            else
            {
                ButtonSelect();
            }

            // The sign check waits a frame; the activity and update chain only starts from there
            // when the player has already signed.
            StartCoroutine(SignPopUI());

            InitOttMonth();

            ShowFreeImg();

            //获取服务器奖励信息
            Singleton<PrizeDataMgr>.Instance.GetGift(isAPILogined);

        }

        /// <summary>
        /// Focuses the stage's first level button and loads its map. LoadMap gets no callback here,
        /// so this method does not tween mMapBg or change mapPage.
        /// </summary>
        private void EnterMap(StageTypeEnum stageEnum)
        {
            switch (stageEnum)
            {
                case StageTypeEnum.Primary:
                    mBtnLevels[0].Select();
                    LoadMap(1);
                    break;
                case StageTypeEnum.Medium:
                    mBtnLevels[12].Select();
                    LoadMap(2);
                    break;
                case StageTypeEnum.Advance:
                    mBtnLevels[24].Select();
                    LoadMap(3);
                    break;
                default:
                    mBtnLevels[0].Select();
                    LoadMap(1);
                    break;
            }
        }

        /// <summary>
        /// 显示加载
        /// </summary>
        /// <param name="isShow"></param>
        private void ShowMapLoading(bool isShow)
        {
            // The overlay is driven from here only during the first load. The first hide ends that
            // phase for good, and later calls have no effect.
            if (isFirstLoading)
            {
                mapLoaing.gameObject.SetActive(isShow);
            }

            if (!isShow)
            {
                isFirstLoading = false;
            }
        }

        /// <summary>
        /// 显示签到
        /// </summary>
        /// <returns></returns>
        private IEnumerator SignPopUI()
        {
            // Waits one frame so the panel push in progress finishes before the sign panel is
            // pushed on top.
            yield return null;
            if (!SingletonMono<DataMgr>.Instance.IsSign())
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.Sign);
            }
            else
            {
                ShowActivityPnl();
            }
        }

        /// <summary>
        /// 暂停
        /// </summary>
        public override void OnPause()
        {
            // Stops the day-task animation and hides the finger while another panel covers this
            // one; OnResume shows the finger again.
            base.OnPause();
            xgSpine.Stop();
            finger.localScale = Vector3.zero;
        }

        /// <summary>
        /// 返回
        /// </summary>
        public override void OnResume()
        {
            // Repeats OnEnter's refresh, without re-subscribing, when the panel returns to the
            // top. Focus is restored before the level UI is redrawn.
            base.OnResume();
            canvasGroup.alpha = 1;
            Log();
            DataMgr.isMapHome = true;
            DataMgr.isOrderPnl = false;

            SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.Map;
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMMain", false, 0.48f);
            finger.localScale = Vector3.one;

            mapLoaing.gameObject.SetActive(false);


            // Re-evaluated on each resume, so a purchase made in another panel hides shiwanImg.
            if (SingletonMono<GlobalConfig>.Instance.channel.Equals(ChannelEnum.mobile_midador))
            {
                if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
                {
                    shiwanImg.gameObject.SetActive(true);
                }
                else
                {
                    shiwanImg.gameObject.SetActive(false);
                }
            }

            ButtonSelect();

            ShowLevelUI();
            InitCoinText();
            InitInfo();

            ShowActivityPnl();

            InitOttMonth();

            ShowFreeImg();

            //获取服务器奖励信息
            Singleton<PrizeDataMgr>.Instance.GetGift(isAPILogined);
        }

        /// <summary>
        /// 显示免费标志
        /// </summary>
        private void ShowFreeImg()
        {
            // The free image appears only on telecom_zenbeno, and only for players without an
            // order.
            if (ChannelEnum.telecom_zenbeno.Equals(SingletonMono<GlobalConfig>.Instance.channel))
            {
                if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
                {
                    freeImg.gameObject.SetActive(true);
                }
                else
                {
                    freeImg.gameObject.SetActive(false);
                }
            }
            else
            {
                freeImg.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// On monthly pay, the finished day-task flag is forced to false before any decision that
        /// reads GetIsFinishDayTask.
        /// </summary>
        private void InitOttMonth()
        {
            if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
            {
                SingletonMono<DataMgr>.Instance.SetFinishDayTaskForce(false);
            }
        }

        #region 活动页面:政策弹窗

        private void ShowActivityPnl()
        {
            Debug.Log("ShowActivityPnl:start");

            // The activity panel opens at most once while isShowActivity stays false on the
            // channel price manager, and only if activity is enabled for this player's order
            // state.
            if (!BaseJsonRemote<ChannelPriceJsonMgr, ChannelPriceJson>.Instance.isShowActivity)
            {
                Debug.Log("ShowActivityPnl:isShowActivity");
                if (BaseJsonRemote<ChannelPriceJsonMgr, ChannelPriceJson>.Instance.GetActivityEnable(Singleton<OrderDataMgr>.Instance.IsOrderPlayer()))
                {
                    Debug.Log("弹出活动页面！");
                    SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.Activity);
                    BaseJsonRemote<ChannelPriceJsonMgr, ChannelPriceJson>.Instance.isShowActivity = true;
                    return;
                }
            }

            // If no activity panel was pushed, an "order" activity opens the order panel once,
            // guarded by isEnterOrder and skipped when isQuit is set. Otherwise the chain goes on
            // to ShowUpdateInfo.
            if (BaseJsonRemote<ChannelPriceJsonMgr, ChannelPriceJson>.Instance.GetActivityEnable(Singleton<OrderDataMgr>.Instance.IsOrderPlayer()))
            {
                Debug.Log("ShowActivityPnl:GetActivityEnable");
                if (!BaseJsonRemote<ChannelPriceJsonMgr, ChannelPriceJson>.Instance.isQuit)
                {
                    Debug.Log("ShowActivityPnl:!isQuit");
                    if ("order".Equals(BaseJsonRemote<ChannelPriceJsonMgr, ChannelPriceJson>.Instance.ActivityDri))
                    {
                        Debug.Log("ShowActivityPnl:order");
                        if (!BaseJsonRemote<ChannelPriceJsonMgr, ChannelPriceJson>.Instance.isEnterOrder)
                        {
                            PushOrderPanel(false, LogPnlName.order_source_order);
                            BaseJsonRemote<ChannelPriceJsonMgr, ChannelPriceJson>.Instance.isEnterOrder = true;
                            return;
                        }
                    }
                }
            }

            ShowUpdateInfo();
        }

        private void ShowUpdateInfo()
        {
            int flag = PlayerPrefs.GetInt("updateInfo", 1);
            flag = 0;
            if (flag != 0)
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.UpdateTips);
                return;
            }

            isShowUpdateInfo = true;
            // Reached when nothing was pushed, so focus returns to the map.
            ButtonSelect();
        }
        #endregion

        /// <summary>
        /// Restores the remembered focus. With none, it picks the day-task button when
        /// IsAccessDayTask is false, or else the challenge unit's level button; a finished day task
        /// overrides this with PK.
        /// </summary>
        private void ButtonSelect()
        {
            if (null != currectButton)
            {
                currectButton.Select();
            }
            else
            {
                if (!SingletonMono<DataMgr>.Instance.IsAccessDayTask)
                {
                    currectButton = mBtnDayTask;
                }
                else
                {
                    // Index UnitChallenge-1 is the challenge unit's button, so UnitChallenge must
                    // be at least 1 and within the array.
                    mBtnLevels[Singleton<GradeDataMgr>.Instance.UnitChallenge - 1].Select();
                }

                if (SingletonMono<DataMgr>.Instance.GetIsFinishDayTask())
                {
                    currectButton = mBtnPK;
                }

                currectButton.Select();
            }
            Debug.Log("聚焦按钮：" + currectButton.name);
        }

        /// <summary>
        /// Defaults to PK. Order players get the same choice as ButtonSelect, with the choice
        /// focused at once; on monthly pay the first level button replaces it without being
        /// focused.
        /// </summary>
        private void InitButtonSelect()
        {
            currectButton = mBtnPK;

            if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                currectButton = mBtnDayTask;
                if (!SingletonMono<DataMgr>.Instance.IsAccessDayTask)
                {
                    currectButton = mBtnDayTask;
                }
                else
                {
                    mBtnLevels[Singleton<GradeDataMgr>.Instance.UnitChallenge - 1].Select();
                }

                if (SingletonMono<DataMgr>.Instance.GetIsFinishDayTask())
                {
                    currectButton = mBtnPK;
                }

                currectButton.Select();
            }

            if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
            {
                currectButton = mBtnLevels[0];
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        public override void OnExit()
        {
            // Hides the panel through its CanvasGroup, drops the xgSpine reference and removes the
            // four DataMgr callbacks added in OnEnter.
            base.OnExit();
            canvasGroup.alpha = 0;
            xgSpine.Stop();
            xgSpine = null;
            SingletonMono<DataMgr>.Instance.UnRegisterHeadImgEvent(HeadImgUpdate);
            SingletonMono<DataMgr>.Instance.UnRegisterCoinEvent(CoinNumUpdate);
            SingletonMono<DataMgr>.Instance.UnRegisterNickNameEvent(SetNickName);
            SingletonMono<DataMgr>.Instance.UnRegisterSetGameModeEvent(SetLoading);
        }

        private bool IsLoading
        {
            // Reports whether AssetVersionUpdate is loading; used by NotBtnEnter.
            get { return SingletonMono<AssetVersionUpdate>.Instance.IsLoading; }
        }
        #endregion

        #region 地图移动
        /// <summary>
        /// 正在移动
        /// </summary>
        private bool mapMoving;
        /// <summary>
        /// 正在加载
        /// </summary>
        private bool isMapLoading;
        /// <summary> 地图是否加载完成 </summary>
        private bool mapLoad = false;
        #endregion

        #region Update
        /// <summary>
        /// Trace: each interactable frame plays the key sound, clears the flag, then sets it again.
        /// The first non-interactable frame still plays once and then returns with the flag
        /// cleared, so nothing plays until the canvas is interactable again.
        /// </summary>
        private bool isKeySound = true;
        private bool isShowUpdateInfo = false;
        public void Update()
        {
            // Nothing runs until the first map exists, not even the key sound.
            if (isFirstLoading)
            {
                return;
            }

            if (isKeySound)
            {
                SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
                isKeySound = false;
            }

            if (!canvasGroup.interactable)
            {
                return;
            }
            isKeySound = true;

            // Moves the finger pointer to the current selection and turns Enter key presses into
            // clicks.
            Singleton<UITool>.Instance.PointerFinger(finger);
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();

            // Esc asks to quit on telecom_zenbeno and on non-monthly builds. On monthly pay it
            // returns to the home page.
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                if (SingletonMono<GlobalConfig>.Instance.channel.Equals(ChannelEnum.telecom_zenbeno))
                {
                    SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.QuitApp);
                }
                else if (SingletonMono<GlobalConfig>.Instance.payTypeEnum.Equals(PayTypeEnum.MONTH_PAY))
                {
                    SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.HomePage);
                }
                else
                {
                    SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.QuitApp);
                }
            }

            // Per-frame updates for the animated character and the PK tip, run only while the
            // canvas is interactable.
            xgSpine.ChangeXionguoAnimState();
            pkTips.PkTipsUpdate();
        }
        #endregion

        /// <summary>
        /// StopAllCoroutines ends any pending avatar or sign-popup coroutine, and CancelInvoke
        /// drops a pending UnloadDelay so it cannot run after destruction.
        /// </summary>
        private void OnDestroy()
        {
            xgSpine = null;
            StopAllCoroutines();
            CancelInvoke();
        }
    }
}
