/*
 * Runs a leaderboard screen with a country tab and a region tab, five-row pages, a top-three
 * podium, the player's own rank line, and a like button on each row. Entering the panel, switching
 * tabs or paging all go through ShowPnl, which asks RankPlayerMgr for one page and, in its
 * callback, refreshes the page arrows, the player's line, the podium and the row avatars. Three
 * loading flags are set while avatars download, and IsLoading blocks tab, arrow, like and Escape
 * input until the loaders clear them. A like starts a short cooldown that Update counts down each
 * frame, and enableLike is held off briefly after entering or resuming.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

namespace ETHotfix
{
    /// <summary>
    /// Fills in the BasePanel lifecycle hooks: OnEnter shows the panel and loads page 1, OnPause
    /// and OnResume hide and restore the pointer finger and focus, and OnExit hides the panel and
    /// resets RankPlayerMgr.
    /// </summary>
    public class RankPanel : BasePanel
    {
        /// <summary>
        /// Row buttons of one page, in display order. A row's index must match its position in
        /// RankPlayerMgr.rankList and the ResIndex of its loaded avatar. Each row is named "item_N"
        /// with N counted from 1.
        /// </summary>
        public Button[] itemBtnList;
        public Toggle tgl_country;
        public Toggle tgl_region;
        public Button backBtn;
        public Button nextBtn;

        /// <summary>
        /// Starts as Country, but InitPnl switches it to Region on month-pay setups; ShowPnl
        /// rewrites it on every fetch.
        /// </summary>
        private PnlType currentType = PnlType.Country;

        public Transform pnl_country;
        public Transform pnl_region;

        /// <summary>
        /// One-based page number that the async callbacks read; pageMax is replaced by
        /// RankPlayerMgr.pageMax after each fetch.
        /// </summary>
        private int pageIndex = 1;
        private int pageMax = 20;

        //头像
        public Transform[] topThreeCountrys;//0 1 2
        /// <summary>
        /// Podium slots for ranks one to three; ShowTopThreeUI hides slots from index 2 downward
        /// when fewer than three entries come back.
        /// </summary>
        public Transform[] topThreeRegions;//0 1 2
        /// <summary>
        /// The non-local lists serve the country podium and the "_local_" lists serve the region
        /// podium, each indexed 0 to 2 in parallel with topThreeCountrys or topThreeRegions.
        /// </summary>
        public List<Transform> top_pho_trans_list;
        public List<Transform> top_gender_trans_list;
        public List<Text> top_name_txt_list;
        public List<Text> top_score_txt_list;
        public List<Transform> top_pho_local_trans_list;
        public List<Transform> top_gender_local_trans_list;
        public List<Text> top_name_local_txt_list;
        public List<Text> top_score_local_txt_list;

        public Transform mypho;

        public Text mytop;
        public Text myname;
        public Text myscore;
        public Text mycoin;
        public Text mylike;

        public Transform finger;

        private Toggle currentTgl;

        /// <summary>
        /// Stays false for 0.5 s after OnEnter and 1 s after OnResume, so the key press that opened
        /// or returned to the panel does not also like a row.
        /// </summary>
        private bool enableLike = false;
        /// <summary>
        /// Like cooldown: StartLike sets isStartLike, and LikeUpdate clears it once startLikeTime
        /// passes startLikeTimer (0.5 s), so at most one like goes through per half second.
        /// </summary>
        private bool isStartLike = false;
        private float startLikeTime = 0;
        private float startLikeTimer = 0.5f;

        /// <summary>
        /// All three flags start true, so input stays blocked until each loader first reports that
        /// it is done.
        /// </summary>
        private bool isLoadingMyPho = true;
        private bool isLoadingListPho = true;
        private bool isLoadingTopPho = true;

        protected override void Start()
        {
            base.Start();

            // Starts the pointer finger's looping animation; Update moves the finger onto the
            // selected control every frame.
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            InitPnl();

            tgl_country.onValueChanged.AddListener(OnTglCountryValueChanged);
            tgl_region.onValueChanged.AddListener(OnTglRegionValueChanged);
            backBtn.onClick.AddListener(OnBackArrowClick);
            nextBtn.onClick.AddListener(OnNextArrowClick);

            // Every row shares one handler, which works out the clicked row from the currently
            // selected object instead of from the listener.
            for (int i = 0; i < itemBtnList.Length; i++)
            {
                itemBtnList[i].onClick.AddListener(OnItemBtnClick);
            }
        }

        private void InitPnl()
        {
            // Month-pay setups only show the region board: the country toggle is hidden and region
            // is preselected.
            if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
            {
                tgl_region.gameObject.SetActive(true);
                tgl_country.gameObject.SetActive(false);

                tgl_region.isOn = true;
                tgl_region.Select();
                currentType = PnlType.Region;
            }
            else
            {
                tgl_region.gameObject.SetActive(true);
                tgl_country.gameObject.SetActive(true);
                tgl_country.Select();
                currentType = PnlType.Country;
            }
        }

        /// <summary>
        /// Guards run in order: no likes while avatars load, during the enable delay after enter or
        /// resume, or within the 0.5 s cooldown.
        /// </summary>
        private void OnItemBtnClick()
        {
            if (IsLoading)
            {
                return;
            }
            if(!enableLike)
            {
                return;
            }
            if (isStartLike)
            {
                return;
            }
            // The clicked row is read from the object UITool reports as selected, so a row is only
            // found this way when navigation focus is on it. The row is also stored in
            // currentBtn/currentTgl so OnResume can restore focus there.
            currentBtn = Singleton<UITool>.Instance.GetCurrentSelectedGameObject().GetComponent<Button>();
            currentTgl = Singleton<UITool>.Instance.GetCurrentSelectedGameObject().GetComponent<Toggle>();
            Transform userSelectItem = Singleton<UITool>.Instance.GetCurrentSelectedGameObject().transform;
            //1.喜欢按钮点击效果
            Text likeTxt = userSelectItem.Find("like").GetComponent<Text>();
            Transform likeImg = userSelectItem.Find("likepnl/like");
            Transform addNum = userSelectItem.Find("addNum");
            string itemName = userSelectItem.name;
            // The row name gives the rank slot: "item_3" splits to ["3"], converts to 3 and
            // becomes id 2. A name that does not parse falls back to id 0, the first row.
            string[] fName = itemName.Split(new string[] { "item_" }, StringSplitOptions.RemoveEmptyEntries);

            int id = 0;
            if (null != fName)
            {
                if (fName.Length > 0)
                {
                    try
                    {
                        id = Convert.ToInt32(fName[0]);
                        id--;//排名从0开始
                    }
                    catch (Exception)
                    {
                        id = 0;
                    }
                }
            }

            // Sends the like for that row. The first callback gets the row's new like total, shows
            // the heart and plays every DOTween animation on the "+N" label. The second callback
            // gets the player's own like count for the bottom bar.
            Singleton<RankPlayerMgr>.Instance.Like(id,(int likeCount) => { 
            
                //1.喜欢图标
                likeTxt.text = likeCount.ToString();
                likeImg.localScale = Vector3.one;
                //2.飘字
                addNum.localScale = Vector3.one;
                DOTweenAnimation[] doTweenAnimations = addNum.GetComponents<DOTweenAnimation>();
                for (int i = 0; i < doTweenAnimations.Length; i++)
                {
                    doTweenAnimations[i].DOPlayForward();
                }


            }, 
            (int mylikeNum) => {

                mylike.text = mylikeNum.ToString() + "赞";
                  
            });

            // The cooldown starts at click time, before the server answers, so quick repeated
            // presses are dropped even while a request is still pending.
            StartLike();
        }

        /// <summary>
        /// index 1 highlights the country tab and 2 the region tab, by scaling each tab's "btn_s"
        /// child to one or zero; any other value changes nothing.
        /// </summary>
        private void ShowTglImg(int index)
        {
            if (1 == index)
            {
                Transform cSelect = tgl_country.transform.Find("btn_s");
                cSelect.localScale = Vector3.one;
                Transform rSelect = tgl_region.transform.Find("btn_s");
                rSelect.localScale = Vector3.zero;
            }
            else if (2 == index)
            {
                Transform cSelect = tgl_country.transform.Find("btn_s");
                cSelect.localScale = Vector3.zero;
                Transform rSelect = tgl_region.transform.Find("btn_s");
                rSelect.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Turning a tab on always restarts at page 1 with only the next arrow showing. The tab-off
        /// event is ignored because the other tab's on event does the work.
        /// </summary>
        private void OnTglCountryValueChanged(bool isOn)
        {
            if (IsLoading)
            {
                return;
            }
            if (isOn)
            {
                // 获取排行榜
                backBtn.gameObject.SetActive(false);
                nextBtn.gameObject.SetActive(true);
                nextBtn.Select();

                currentType = PnlType.Country;
                ShowPnl(currentType, 1, true);
                //增加log
                Debuger.Log("进入全国排名");

                ShowTglImg(1);
            }
        }

        private void OnTglRegionValueChanged(bool isOn)
        {
            if (IsLoading)
            {
                return;
            }
            if (isOn)
            {
                // 获取排行榜
                backBtn.gameObject.SetActive(false);
                nextBtn.gameObject.SetActive(true);
                nextBtn.Select();

                currentType = PnlType.Region;
                ShowPnl(currentType, 1, true);
                //增加log
                Debuger.Log("进入地区排名");

                ShowTglImg(2);
            }
        }

        /// <summary>
        /// 注意：只改变数据源就可以
        /// </summary>
        private void ShowPnl(PnlType userPnlType, int page, bool isNext)
        {
            // Both fields are stored before the request because the callbacks and LoadPageRankList
            // read pageIndex, not the parameter.
            this.currentType = userPnlType;
            this.pageIndex = page;
            switch (userPnlType)
            {
                case PnlType.Country:
                    pnl_country.gameObject.SetActive(true);
                    pnl_region.gameObject.SetActive(false);
                    break;
                case PnlType.Region:
                    pnl_country.gameObject.SetActive(false);
                    pnl_region.gameObject.SetActive(true);
                    break;
            }

            //销毁图片
            for (int i = 0; i < itemBtnList.Length; i++)
            {
                Image im = itemBtnList[i].transform.Find("phopnl_s/list_pho").GetComponentInChildren<Image>();
                if (null != im)
                {
                    UnityEngine.Object.Destroy(im.gameObject);
                }
            }

            // Request type: 0 for the country board, 1 for the region board.
            int type = currentType.Equals(PnlType.Country) ? 0 : 1;
            //获取排行列表
            Singleton<RankPlayerMgr>.Instance.RankListGet(type, pageIndex , () => {

                pageMax = Singleton<RankPlayerMgr>.Instance.pageMax;
                if (pageIndex == 1)
                {
                    backBtn.gameObject.SetActive(false);
                    nextBtn.gameObject.SetActive(true);
                }
                // pageMax goes in as both the total and pageMaxThis, so ShowPageBtn compares the
                // current page against the server's page count.
                ShowPageBtn(userPnlType, isNext, pageMax, pageIndex, pageMax);
                ShowUserInfoUI();
                ShowTopThreeUI();

                List<RankInfo> rankList = Singleton<RankPlayerMgr>.Instance.rankList;
                // Hides every row, then shows only as many as the page returned (a last page of 2
                // shows rows 0 and 1). rankList must not hold more entries than there are rows.
                for (int i = 0; i < itemBtnList.Length; i++)
                {
                    itemBtnList[i].gameObject.SetActive(false);
                }
                for (int i = 0; i < rankList.Count; i++)
                {
                    itemBtnList[i].gameObject.SetActive(true);
                }
                //加载头像
                LoadPageRankList();
            });                      
        }

        /// <summary>
        /// Builds avatar paths in rankList order and loads them as one batch. The per-asset
        /// callback fills the row at ResIndex, so rows fill in whatever order the downloads finish.
        /// </summary>
        private void LoadPageRankList()
        {
            List<RankInfo> rankList = Singleton<RankPlayerMgr>.Instance.rankList;
            List<string> rankHeadImgList = new List<string>();
            for (int i = 0; i < rankList.Count; i++)
            {
                string headid = rankList[i].headImage;
                string pathHead = HeadImageJsonMgr.Instance.GetHeadPrefabPathByIdStr(headid);
                rankHeadImgList.Add(pathHead);
            }
            string[] pathHeadArr = rankHeadImgList.ToArray();

            isLoadingListPho = true;
            ResourcesMgr.LoadAssetbundleArrServer<GameObject>(pathHeadArr, (assetab, isFinishAll) =>
            {
                int index = assetab.ResIndex;
                GameObject phoObj = assetab.AssetRes;
                Transform itemSps = itemBtnList[index].transform;

                Text num = itemSps.Find("round/list_num").GetComponent<Text>();
                // Overall rank from page and row at five rows per page: page 3, row index 1 gives
                // (3 - 1) * 5 + 2 = 12.
                int Index = (pageIndex - 1) * 5 + ( index + 1);
                num.text = Index.ToString();

                //1.头像图标
                Transform list_pho = itemSps.Find("phopnl_s/list_pho");
                ResourcesMgr.InstantiateInstance(phoObj.transform, list_pho, Vector3.zero, 0.5f * Vector3.one);
                //2.性别
                Transform gender = itemSps.Find("gender");
                // sex 0 selects the boy icon and any other value the girl icon.
                bool isBoy = rankList[index].sex == 0 ? true : false;
                SetGenderIcon(gender, isBoy);
                //3.姓名
                Text name = itemSps.Find("name").GetComponent<Text>();
                name.text = rankList[index].nickname;
                //4.分数
                Text score = itemSps.Find("score").GetComponent<Text>();
                score.text = rankList[index].brainScore.ToString();
                //5.喜欢
                bool isLiked = rankList[index].isLikesed == 0 ? true : false;
                SetLikeIcon(itemSps.Find("likepnl/like"), isLiked);
                //6.喜欢数目
                Text like = itemSps.Find("like").GetComponent<Text>();
                like.text = rankList[index].likes.ToString();

                // The list flag clears only when the batch reports that it has finished, so input
                // stays blocked until the last row's avatar is placed.
                isLoadingListPho = !isFinishAll;
            });
        }

        private void OnBackArrowClick()
        {
            if (IsLoading)
            {
                return;
            }
            // The page drops before the fetch. The back arrow is hidden on page 1 both here and in
            // the fetch callback, so in normal use it is only reachable from page 2 upward.
            pageIndex--;
            Debuger.Log("RankPanel-->current pageIndex:" + pageIndex);
            ShowPnl(currentType, pageIndex, false);
            if (pageIndex <= 1)
            {
                backBtn.gameObject.SetActive(false);
                nextBtn.gameObject.SetActive(true);
                nextBtn.Select();
            }
            else
            {
                nextBtn.gameObject.SetActive(true);
            }
        }

        private void OnNextArrowClick()
        {
            if (IsLoading)
            {
                return;
            }
            // Already on the last page (say page 4 of 4): show only the back arrow, move focus to
            // it, and skip the fetch.
            if (pageIndex >= pageMax)
            {
                backBtn.gameObject.SetActive(true);
                nextBtn.gameObject.SetActive(false);
                backBtn.Select();
                return;
            }

            backBtn.gameObject.SetActive(true);
            pageIndex++;
            Debuger.Log("RankPanel-->current pageIndex:" + pageIndex);
            ShowPnl(currentType, pageIndex, true);
        }

        /// <param name="isNext">表示按下哪个按钮,true|表示next按钮,false|表示back按钮</param>
        private void ShowPageBtn(PnlType userPnlType, bool isNext, int pageMax, int currentPage, int pageMaxThis=1)
        {
            // With one page or none, both arrows are hidden and focus returns to the active tab,
            // so keyboard focus never rests on a hidden button.
            if (pageMax <= 1)
            {
                backBtn.gameObject.SetActive(false);
                nextBtn.gameObject.SetActive(false);
                switch (userPnlType)
                {
                    case PnlType.Country:
                        tgl_country.Select();
                        break;
                    case PnlType.Region:
                        tgl_region.Select();
                        break;
                }
                return;
            }

            if (isNext)
            {
                //回到第一页操作
                if (currentPage == 1)
                {
                    backBtn.gameObject.SetActive(false);
                    nextBtn.gameObject.SetActive(true);
                    nextBtn.Select();
                    return;
                }
                if (pageMaxThis == 1)
                {
                    backBtn.gameObject.SetActive(false);
                    nextBtn.gameObject.SetActive(true);
                    nextBtn.Select();
                }
                else if (pageIndex >= pageMaxThis)
                {
                    backBtn.gameObject.SetActive(true);
                    nextBtn.gameObject.SetActive(false);
                    backBtn.Select();
                }
                else
                {
                    backBtn.gameObject.SetActive(true);
                    nextBtn.gameObject.SetActive(true);
                    nextBtn.Select();
                }
            }
        }

        /// <summary>
        /// Runs as a coroutine on this panel so its StopAllCoroutines in OnDestroy ends it.
        /// isLoadingMyPho clears only after the player's avatar has been instantiated.
        /// </summary>
        private void LoadMyPho()
        {
            isLoadingMyPho = true;
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(HeadImageJsonMgr.Instance.GetHeadPrefabPathById(SingletonMono<DataMgr>.Instance.GetHeadImg()), (obj, str) =>
            {
                ResourcesMgr.InstantiateInstance(obj.transform, mypho, Vector3.zero, Vector3.one);
                isLoadingMyPho = false;
            }, -1, false, null, AssetType.REMOTE));
        }

        #region 抽象父类方法
        /// <summary>
        /// Always opens on the country tab highlight and page 1 of currentType. The own avatar load
        /// starts after the list fetch is requested, and likes unlock 0.5 s later.
        /// </summary>
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);

            ShowTglImg(1);

            WebMgr.AddAccessLog(LogPnlName.rank_column, "column", null, null, null);

            canvasGroup.alpha = 1;

            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMTop", false, 0.48f);

            ShowPnl(currentType, 1, true);
            LoadMyPho();
            enableLike = false;
            SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () =>
            {
                enableLike = true;
            });
        }

        public override void OnPause()
        {
            base.OnPause();

            // The pointer finger is hidden by scaling, so it does not hover over the panel that
            // covers this one.
            finger.localScale = Vector3.zero;
        }

        public override void OnResume()
        {
            base.OnResume();

            finger.localScale = Vector3.one;
            // Returns focus to the control stored at the last like click, preferring a toggle over
            // a button; without one, focus is left as it is.
            if (null != currentTgl)
            {
                currentTgl.Select();
            }
            else if (null != currentBtn)
            {
                currentBtn.Select();
            }
            enableLike = false;
            SingletonMono<GameTool>.Instance.DelaySeconds(1f, () =>
            {
                enableLike = true;
            });
        }

        /// <summary>
        /// Hides the panel and calls RankPlayerMgr.Init, so the next OnEnter fetches fresh data.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;

            Singleton<RankPlayerMgr>.Instance.Init();
        }
        #endregion
        #region 内部方法
        /// <summary>
        /// 显示自己信息
        /// </summary>
        private void ShowUserInfoUI()
        {
            //从RankPlayerMgr可以获取自己的信息
            myname.text = SingletonMono<DataMgr>.Instance.GetNickName();
            myscore.text = Singleton<PkDataMgr>.Instance.GetBrainScore().ToString();
            mycoin.text = SingletonMono<DataMgr>.Instance.Coin.ToString();
            mylike.text = Singleton<RankPlayerMgr>.Instance.myRank.likes + "赞";
            // The rank shown depends on the active tab: countryNum for country, regionNum for
            // region.
            switch (currentType)
            {
                case PnlType.Country:
                    if (null != Singleton<RankPlayerMgr>.Instance.myRank)
                    {
                        SetMyTopTxt(Singleton<RankPlayerMgr>.Instance.myRank.countryNum);
                    }
                    break;
                case PnlType.Region:
                    if (null != Singleton<RankPlayerMgr>.Instance.myRank)
                    {
                        SetMyTopTxt(Singleton<RankPlayerMgr>.Instance.myRank.regionNum);
                    }
                    break;
            }

        }

        /// <summary>
        /// Ranks above 999 show as "999+": 1000 becomes "999+", while 999 stays "999".
        /// </summary>
        private void SetMyTopTxt(int top)
        {
            string strTop = "999+";
            if (top <= 999)
            {
                strTop = top.ToString();
            }
            mytop.text = strTop;
        }

        /// <summary>
        /// Fills the podium for the active tab from RankPlayerMgr.topList. Names, scores and gender
        /// are set at once; avatars follow from a batch load, and isLoadingTopPho stays true until
        /// that batch finishes.
        /// </summary>
        private void ShowTopThreeUI()
        {

            List<RankInfo> topList = Singleton<RankPlayerMgr>.Instance.topList;
            Transform[] topThrees;
            List<Text> name_txt_list;
            List<Text> score_txt_list;
            List<Transform> gender_trans_list;
            List<Transform> top_pho_list;
            //初始化模板
            if (currentType.Equals(PnlType.Country))
            {
                topThrees = topThreeCountrys;
                name_txt_list = this.top_name_txt_list;
                score_txt_list = this.top_score_txt_list;
                gender_trans_list = this.top_gender_trans_list;
                top_pho_list = this.top_pho_trans_list;
            }
            else//PnlType.Region
            {
                topThrees = topThreeRegions;
                name_txt_list = this.top_name_local_txt_list;
                score_txt_list = this.top_score_local_txt_list;
                gender_trans_list = this.top_gender_local_trans_list;
                top_pho_list = this.top_pho_local_trans_list;
            }
            //0.把多余的清除掉
            int len = 3;
            // With fewer than three entries, the unused slots are hidden from the bottom up: two
            // entries give len 2 and hide slot 2; none gives len 0 and hides all three.
            if (topList.Count < 3)
            {
                len = topList.Count;
                for (int i = 0; i < 3 - len; i++)
                {
                    topThrees[2 - i].localScale = Vector3.zero;
                }
            }
            //1.呈现名字
            for (int i = 0; i < len; i++)
            {
                name_txt_list[i].text = topList[i].nickname;
            }
            //2.呈现成绩
            for (int i = 0; i < len; i++)
            {
                Debuger.Log("我的成绩：" + topList[i].brainScore.ToString());
                score_txt_list[i].text = topList[i].brainScore.ToString();
            }
            //3.呈现性别
            for (int i = 0; i < len; i++)
            {
                Debuger.Log("我的性别：" + topList[i].sex);
                SetGenderIcon(gender_trans_list[i], topList[i].sex == 0 ? true : false);
            }
            //4.先整理“路径”，后“实例化”
            List<string> rankHeadImgList = new List<string>();
            for (int i = 0; i < len; i++)
            {
                rankHeadImgList.Add(HeadImageJsonMgr.Instance.GetHeadPrefabPathByIdStr(topList[i].headImage));
            }
            string[] pathHeadArr = rankHeadImgList.ToArray();

            isLoadingTopPho = true;
            ResourcesMgr.LoadAssetbundleArrServer<GameObject>(pathHeadArr, (assetab, isFinishAll) =>
            {
                int index = assetab.ResIndex;
                GameObject phoObj = assetab.AssetRes;
                // ResIndex follows the order of pathHeadArr, which follows topList, so each avatar
                // lands in its own podium slot.
                Transform top_phos = top_pho_list[index];

                ResourcesMgr.InstantiateInstance(phoObj.transform, top_phos, Vector3.zero, Vector3.one);

                isLoadingTopPho = !isFinishAll;
            });
        }

        /// <summary>
        /// Shows one of the "boy"/"girl" children by scaling. It returns quietly, leaving both
        /// icons as they are, when the transform or either child is missing.
        /// </summary>
        private void SetGenderIcon(Transform genderTrans, bool isBoy)
        {
            if (null == genderTrans)
            {
                return;
            }
            if (null == genderTrans.Find("boy") || null == genderTrans.Find("girl"))
            {
                return;
            }
            if (isBoy)
            {
                genderTrans.Find("boy").localScale = Vector3.one;
                genderTrans.Find("girl").localScale = Vector3.zero;
            }
            else
            {
                genderTrans.Find("boy").localScale = Vector3.zero;
                genderTrans.Find("girl").localScale = Vector3.one;
            }
        }

        private void SetLikeIcon(Transform likeIcon, bool isLike)
        {
            if (null == likeIcon)
            {
                return;
            }
            if (isLike)
            {
                likeIcon.localScale = Vector3.one;
            }
            else
            {
                likeIcon.localScale = Vector3.zero;
            }
        }

        /// <summary>
        /// True while any of the own-avatar, row-avatar or podium-avatar loads is still running;
        /// tab, arrow, like and Escape input all check it.
        /// </summary>
        private bool IsLoading
        {
            get
            {
                if (isLoadingMyPho || isLoadingListPho || isLoadingTopPho)
                {
                    return true;
                }
                return false;
            }
        }

        #endregion
        #region 小方法
        private void StartLike()
        {
            isStartLike = true;
            startLikeTime = 0;
        }
        /// <summary>
        /// Called from Update only while the canvas group is interactable, so the cooldown does not
        /// count down while the panel is inactive.
        /// </summary>
        private void LikeUpdate()
        {
            if (isStartLike)
            {
                startLikeTime += Time.deltaTime;
                if (startLikeTime > startLikeTimer)
                {
                    startLikeTime = 0;
                    isStartLike = false;
                }
            }
        }
        #endregion

        private void Update()
        {
            // A non-interactable canvas group makes this panel skip the like timer, key sounds,
            // Enter handling, the finger and Escape.
            if (!canvasGroup.interactable)
            {
                return;
            }
            LikeUpdate();

            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();

            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();

            Singleton<UITool>.Instance.PointerFinger(finger);

            //判断如果按下Esc返回键逻辑
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (IsLoading)
                {
                    return;
                }
                SingletonMono<UIManager>.Instance.PopPanel(true);
            }
        }

        private void OnDestroy()
        {
            // The Unity object check skips GameTool once it has been destroyed. This stops every
            // coroutine on GameTool and ResourcesMgr, including those other panels started, as
            // well as this panel's own.
            if (SingletonMono<GameTool>.Instance)
            {
                SingletonMono<GameTool>.Instance.StopAllCoroutines();
            }
            SingletonMono<ResourcesMgr>.Instance.StopAllCoroutines();
            StopAllCoroutines();
        }

        private enum PnlType
        {
            Country = 0,
            Region = 1,
        }
    }
}
