/*
 * Shows a learner's progress in four tabs: a score tab, and paged grids of medals, achievements
 * and gifts. The score tab has summary texts, a five-axis radar chart and three pages of twelve
 * unit progress bars. Start caches every grid slot button per page and wires the toggles and
 * buttons. OnEnter fills the score texts, starts tweens of the unit rates, and loads prize prefabs
 * into the grids asynchronously through LoadImg before switching to the score tab. Update copies
 * the tweened rates into image fill amounts each frame, and allows Escape to pop the panel only
 * after all five loading flags have cleared. The fields pageIndex, pages and pageMax drive
 * left/right paging for whichever tab is active, and ShowPnl resets them.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// Overrides the BasePanel lifecycle hooks OnEnter, OnPause, OnResume and OnExit. canvasGroup
    /// and currentBtn come from the base class.
    /// </summary>
    public class AchievementPanel : BasePanel
    {
        /// <summary>
        /// Pointer transform that UITool.PointerFinger moves every frame in Update. OnPause hides
        /// it by scaling it to zero.
        /// </summary>
        public Transform finger;

        /// <summary>
        /// The four summary texts are filled in UsrBaseInfoInit: learn days with a 天 suffix, the
        /// overall rate as a percentage, average time with a 秒 suffix, and the learning ability
        /// score.
        /// </summary>
        public Text day;
        public Text rate;
        public Text perTime;
        public Text score;

        public Transform radar;

        /// <summary>
        /// Three groups of twelve bar images, one group per unit stage page. Update sets their
        /// fillAmount from unitRates, unitRates2 and unitRates3 in the same order.
        /// </summary>
        public Image[] unitSliders;
        public Image[] unitSliders2;
        public Image[] unitSliders3;
        /// <summary>
        /// Tweened bar values. They stay null until UsrBaseInfoInit creates them, and Update skips
        /// a group while its array is null.
        /// </summary>
        private float[] unitRates;
        private float[] unitRates2;
        private float[] unitRates3;

        public Toggle tgl_score;
        public Toggle tgl_medal;
        public Toggle tgl_achievement;
        public Toggle tgl_gift;

        public Button btn_send;

        public Transform pnl_score;
        public Transform pnl_medal;
        public Transform pnl_achievement;
        public Transform pnl_gift;

        public Button btnLeft;
        public Button btnRight;

        /// <summary>
        /// Records which tab a toggle last switched to. The same tab is also set in OnEnter.
        /// </summary>
        private AchievementPnlType currentType;
        //当前页码 + 每页奖章容纳数 ==》显示哪些奖章
        private int pageIndex = 1;

        //各树池有7+3格，共10格，10格一页
        public Transform[] medalPages;
        //各树池有3+1格，共4格，4格一页
        public Transform[] achievementPages;

        /// <summary>
        /// Gift pages are built like medal pages, ten slots each, but every slot also has an intro
        /// child and a click handler.
        /// </summary>
        public Transform[] giftPages;
        /// <summary>
        /// Page roots of the active tab. It is null for the score tab, so ShowPage does nothing
        /// there.
        /// </summary>
        private Transform[] pages;

        public PolygonImage radarUI;
        public Transform questionImage;

        /// <summary>
        /// These defaults are overwritten by the Init methods with page counts computed from the
        /// configured prize counts. pageMax holds the value for the active tab and is what
        /// OnBtnRightClick compares against.
        /// </summary>
        private int pageMedalMax = 3;
        private int pageAchieveMax = 3;
        private int pageGiftMax = 5;
        private int pageMax = 3;
        /// <summary>
        /// Slot buttons indexed as [page][slot], both zero-based, filled once in Start. The Init
        /// and Instance methods index into these lists, so Start must have run before OnEnter calls
        /// them.
        /// </summary>
        private List<List<Button>> pagesMedalItemList = new List<List<Button>>();
        private List<List<Button>> pagesAchieveItemList = new List<List<Button>>();
        private List<List<Button>> pagesGiftItemList = new List<List<Button>>();

        /// <summary>
        /// Each page root must contain children named pos1..pos10, or pos1..pos4 for achievements.
        /// A missing child makes Find return null and the GetComponent call fail.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            //天线路灯出现
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            for (int i = 0; i < medalPages.Length; i++)
            {
                List<Button> itemMedalList = new List<Button>();
                for (int j = 0; j < 10; j++)
                {
                    Button item = medalPages[i].Find("pos" + (j + 1)).GetComponent<Button>();
                    itemMedalList.Add(item);
                }
                pagesMedalItemList.Add(itemMedalList);
            }

            for (int i = 0; i < achievementPages.Length; i++)
            {
                List<Button> itemAchieveList = new List<Button>();
                for (int j = 0; j < 4; j++)
                {
                    Button item = achievementPages[i].Find("pos" + (j + 1)).GetComponent<Button>();
                    itemAchieveList.Add(item);
                }
                pagesAchieveItemList.Add(itemAchieveList);
            }

            // Collects the posN/intro children into giftIntro in the same [page][slot] order as
            // the buttons. Every gift button gets OnGiftBtnClick, which later works out the slot
            // from the selected button's name.
            for (int i = 0; i < giftPages.Length; i++)
            {
                List<Button> itemGiftList = new List<Button>();
                List<Transform> itemGiftIntroList = new List<Transform>();
                for (int j = 0; j < 10; j++)
                {
                    Button item = giftPages[i].Find("pos" + (j + 1)).GetComponent<Button>();
                    Transform intro = giftPages[i].Find("pos" + (j + 1) + "/intro");
                    itemGiftIntroList.Add(intro);
                    item.onClick.AddListener(OnGiftBtnClick);
                    itemGiftList.Add(item);
                }
                pagesGiftItemList.Add(itemGiftList);
                giftIntro.Add(itemGiftIntroList);
            }

            // The toggle handlers act only when isOn becomes true. Turning a toggle off changes
            // nothing.
            tgl_score.onValueChanged.AddListener(OnTglScoreValueChanged);
            tgl_medal.onValueChanged.AddListener(OnTglMedalValueChanged);
            tgl_achievement.onValueChanged.AddListener(OnTglAchievementValueChanged);
            tgl_gift.onValueChanged.AddListener(OnTglGiftValueChanged);

            btnLeft.onClick.AddListener(OnBtnLeftClick);
            btnRight.onClick.AddListener(OnBtnRightClick);
            btn_send.onClick.AddListener(OnSendBtnClick);
            nextStagePage.onClick.AddListener(OnNextStagePageClick);
            backStagePage.onClick.AddListener(OnBackStagePageClick);

            // Gives the score toggle UI focus. The tab content itself is switched by ShowPnl in
            // OnEnter.
            tgl_score.Select();

            //成绩雷达图UI初始化
            PolygonImageEdge polygonImageEdge = radarUI.edgeWeights;
            //问号图标
            Transform questionImage = radarUI.transform.Find("questionImg");
            // The question icon appears when LearnTimePer is not above zero, that is, when no
            // average learning time exists yet.
            if (null != questionImage)
            {
                if (SingletonMono<ScoreDataMgr>.Instance.LearnTimePer() > 0f)
                {
                    questionImage.gameObject.SetActive(false);
                }
                else
                {
                    questionImage.gameObject.SetActive(true);
                }
            }

            // The fixed order Observe, Judge, Math, Logic, Memory is what matches scoreLvl[i] and
            // the radar weight index i, so changing the order here moves the values between axes.
            List<int> scoreValue = new List<int>()
            {
               SingletonMono<ScoreDataMgr>.Instance.GetScoreDic()[ScoreTypeEnum.Observe],
               SingletonMono<ScoreDataMgr>.Instance.GetScoreDic()[ScoreTypeEnum.Judge],
               SingletonMono<ScoreDataMgr>.Instance.GetScoreDic()[ScoreTypeEnum.Math],
               SingletonMono<ScoreDataMgr>.Instance.GetScoreDic()[ScoreTypeEnum.Logic],
               SingletonMono<ScoreDataMgr>.Instance.GetScoreDic()[ScoreTypeEnum.Memory]
            };

            // scoreLvl needs at least five entries, one per score in scoreValue.
            for (int i = 0; i < scoreValue.Count; i++)
            {
                UITool.Instance.RadarScoreLvlUI(scoreLvl[i], scoreValue[i]);
            }
            for (int i = 0; i < scoreValue.Count; i++)
            {
                Debuger.Log("总成绩雷达图：" + scoreValue[i]);
                // Scores are scaled into a 0..1 weight, for example 85 becomes 0.85. The 100f
                // divisor forces float division, whereas integer division would give 0.
                polygonImageEdge.Weights[i] = scoreValue[i] / 100f;
                Debuger.Log(scoreValue[i] / 100f);
            }
        }

        /// <summary>
        /// Level display for each of the five radar scores, passed to UITool.RadarScoreLvlUI.
        /// </summary>
        public Transform[] scoreLvl;
        /// <summary>
        /// 单元表格Page
        /// </summary>
        public Transform[] unitTables;
        /// <summary>
        /// Switch between the three unit tables. The back button is hidden by UsrBaseInfoInit.
        /// </summary>
        public Button nextStagePage;
        public Button backStagePage;
        /// <summary>
        /// 单元阶段当前Page
        /// </summary>
        private int stagePageCurrent = 1;

        /// <summary>
        /// Moves to the next unit stage page. At page 3, the last of the three groups of twelve
        /// units, the next button is hidden and focus moves to the back button so that focus never
        /// rests on a hidden control.
        /// </summary>
        private void OnNextStagePageClick()
        {
            stagePageCurrent++;
            ShowUnitStageScore(stagePageCurrent);
            backStagePage.gameObject.SetActive(true);
            if (stagePageCurrent >= 3)
            {
                nextStagePage.gameObject.SetActive(false);
                backStagePage.gameObject.SetActive(true);
                backStagePage.interactable = true;
                backStagePage.Select();
            }
        }

        /// <summary>
        /// Mirror of OnNextStagePageClick. At page 1 the back button is hidden and focus moves to
        /// the next button.
        /// </summary>
        private void OnBackStagePageClick()
        {
            stagePageCurrent--;
            ShowUnitStageScore(stagePageCurrent);
            nextStagePage.gameObject.SetActive(true);
            if (stagePageCurrent <= 1)
            {
                nextStagePage.gameObject.SetActive(true);
                backStagePage.gameObject.SetActive(false);
                nextStagePage.interactable = true;
                nextStagePage.Select();
            }
        }

        /// <summary>
        /// The stage is 1-based. For example, stage 2 scales unitTables[1] to one and every other
        /// table to zero. A stage outside 1..unitTables.Length hides every table. Scale is used
        /// instead of SetActive, so the objects stay active.
        /// </summary>
        private void ShowUnitStageScore(int stage)
        {
            for (int i = 0; i < unitTables.Length; i++)
            {
                if (i == stage - 1)
                {
                    unitTables[i].localScale = Vector3.one;
                }
                else
                {
                    unitTables[i].localScale = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Exits at once when the configured pay type equals MONTH_PAY and does not equal the
        /// ChannelEnum value. OnEnter also hides this button for MONTH_PAY.
        /// </summary>
        private void OnSendBtnClick()
        {
            if (!ChannelEnum.dravinix_tianjin.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum)
                && PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum)
                )
                return;

            // A report exists only after the day's task is finished. Otherwise a popup explains
            // this and nothing is sent.
            if (!SingletonMono<DataMgr>.Instance.GetIsFinishDayTask())
            {
                UIManager.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "您还没有完成今日任务，没有学习报告，请继续学习今日任务的课程哦！");
                return;
            }

            // Fetches the user's current info first, so the WeChat binding state is fresh before
            // the choice between sending and binding. A response code other than 0 does nothing.
            InfoGetRequest request = new InfoGetRequest();
            request.userid = ID.usrId;
            WebMgr.UsrInfoGet(request,
                (response) =>
                {
                    if (response.code == 0)
                    {
                        // bindWx is stored before IsWxBind is called so that the check reads the
                        // value just returned. Unbound users are sent to the binding panel instead
                        // of having the report sent.
                        SingletonMono<DataMgr>.Instance.Player.bindWx = response.bindWx;
                        if (SingletonMono<DataMgr>.Instance.IsWxBind())
                        {
                            //微信发送学习报告
                            QRMgr.SendReport();
                        }
                        else
                        {
                            UIManager.Instance.PushPanel(UIPanelType.WechatBind);
                        }
                    }
                });
        }

        /// <summary>
        /// Intro bubble transforms indexed [page][slot], parallel to pagesGiftItemList. Filled in
        /// Start and texted in GiftPnlInit.
        /// </summary>
        private List<List<Transform>> giftIntro = new List<List<Transform>>();

        /// <summary>
        /// 礼物等项点击
        /// </summary>
        private void OnGiftBtnClick()
        {
            string name = UITool.Instance.GetCurrentSelectedBtnName();
            if (name == null)
            {
                return;
            }
            string[] names = name.Split(new string[] { "pos" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (names == null || names.Length == 0)
            {
                return;
            }
            int index = 0;
            try
            {
                index = System.Convert.ToInt32(names[0]) - 1;
            }
            catch (System.Exception)
            {
                throw;
            }
            if (index < 0)
            {
                return;
            }

            for (int i = 0; i < giftIntro.Count; i++)
            {
                for (int j = 0; j < giftIntro[i].Count; j++)
                {
                    giftIntro[i][j].gameObject.SetActive(false);
                }
            }

            // The local pageIndex is the zero-based form of the field. For example, page 2 with
            // pos3 gives selectedIndex 12, inPageIndex 2 and subIndex 3, so the gift id is 51 + 12
            // = 63. Gift ids are thus expected to run consecutively from 51 in grid order.
            int pageIndex = this.pageIndex - 1;
            int selectedIndex = pageIndex * 10 + index;
            int inPageIndex = (selectedIndex / 10) + 1;
            int subIndex = selectedIndex % 10 + 1;

            int giftId = 51 + selectedIndex;
            // An owned gift opens the GiftPop panel with its configured name, intro, detail and
            // path. A gift not owned shows that slot's intro bubble and restarts its DOTween
            // animations from the start.
            if (Singleton<PrizeDataMgr>.Instance.GiftList.Contains(giftId))
            {
                string title = BaseJson<PrizeJsonMgr, Prize>.Instance.GetNameById(giftId);
                string intro = BaseJson<PrizeJsonMgr, Prize>.Instance.GetIntroById(giftId);
                string detail = BaseJson<PrizeJsonMgr, Prize>.Instance.GetDetailById(giftId);
                string path = BaseJson<PrizeJsonMgr, Prize>.Instance.GetPathById(giftId);
                UIManager.Instance.PushPanel(UIPanelType.GiftPop, false, title, intro, detail, path);
            }
            else
            {
                GameObject go = this.giftIntro[inPageIndex - 1][subIndex - 1].gameObject;
                go.SetActive(true);
                var anims = go.GetComponentsInChildren<DOTweenAnimation>();
                foreach (var anim in anims)
                {
                    Debuger.Log(anim);
                    anim.DORestart(false);
                }
            }
        }

        /// <summary>
        /// Showing the right button first keeps it available whenever the user is not on the last
        /// page. On reaching page 1 the left button is hidden and focus moves to the right button.
        /// </summary>
        private void OnBtnLeftClick()
        {
            btnRight.gameObject.SetActive(true);
            pageIndex--;
            ShowPage(pageIndex);
            if (pageIndex <= 1)
            {
                btnLeft.gameObject.SetActive(false);
                btnRight.gameObject.SetActive(true);
                btnRight.Select();
                return;
            }
        }

        /// <summary>
        /// pageMax was set by ShowPnl for the active tab. On reaching it the right button is hidden
        /// and focus moves to the left button.
        /// </summary>
        private void OnBtnRightClick()
        {
            btnLeft.gameObject.SetActive(true);
            pageIndex++;
            ShowPage(pageIndex);
            if (pageIndex >= pageMax)
            {
                btnRight.gameObject.SetActive(false);
                btnLeft.gameObject.SetActive(true);
                btnLeft.Select();
                return;
            }
        }

        /// <summary>
        /// The index is 1-based: page i+1 is activated and all other pages are deactivated. An
        /// index outside the range deactivates them all.
        /// </summary>
        private void ShowPage(int index)
        {
            if (pages == null || pages.Length == 0)
            {
                return;
            }
            for (int i = 0; i < pages.Length; i++)
            {
                if (index == i + 1)
                {
                    pages[i].gameObject.SetActive(true);
                }
                else
                {
                    pages[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Marks the chosen toggle by scaling its btn_s child to one and the others to zero. The
        /// values 1, 2 and 3 are score, medal and achievement, and any other value selects gift.
        /// </summary>
        private void ShowTglImg(int index)
        {
            if (index == 1)
            {
                Transform tglsScore = tgl_score.transform.Find("btn_s");
                tglsScore.localScale = Vector3.one;

                Transform tglsMedel = tgl_medal.transform.Find("btn_s");
                tglsMedel.localScale = Vector3.zero;

                Transform tglsAchieve = tgl_achievement.transform.Find("btn_s");
                tglsAchieve.localScale = Vector3.zero;

                Transform tglsGift = tgl_gift.transform.Find("btn_s");
                tglsGift.localScale = Vector3.zero;
            }
            else if (index == 2)
            {
                Transform tglsScore = tgl_score.transform.Find("btn_s");
                tglsScore.localScale = Vector3.zero;

                Transform tglsMedel = tgl_medal.transform.Find("btn_s");
                tglsMedel.localScale = Vector3.one;

                Transform tglsAchieve = tgl_achievement.transform.Find("btn_s");
                tglsAchieve.localScale = Vector3.zero;

                Transform tglsGift = tgl_gift.transform.Find("btn_s");
                tglsGift.localScale = Vector3.zero;
            }
            else if (index == 3)
            {
                Transform tglsScore = tgl_score.transform.Find("btn_s");
                tglsScore.localScale = Vector3.zero;

                Transform tglsMedel = tgl_medal.transform.Find("btn_s");
                tglsMedel.localScale = Vector3.zero;

                Transform tglsAchieve = tgl_achievement.transform.Find("btn_s");
                tglsAchieve.localScale = Vector3.one;

                Transform tglsGift = tgl_gift.transform.Find("btn_s");
                tglsGift.localScale = Vector3.zero;

            }
            else
            {
                Transform tglsScore = tgl_score.transform.Find("btn_s");
                tglsScore.localScale = Vector3.zero;

                Transform tglsMedel = tgl_medal.transform.Find("btn_s");
                tglsMedel.localScale = Vector3.zero;

                Transform tglsAchieve = tgl_achievement.transform.Find("btn_s");
                tglsAchieve.localScale = Vector3.zero;

                Transform tglsGift = tgl_gift.transform.Find("btn_s");
                tglsGift.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Toggle handlers pass 1..4 to ShowTglImg in the same order as the enum cases.
        /// </summary>
        private void OnTglScoreValueChanged(bool isOn)
        {
            if (isOn == true)
            {
                currentType = AchievementPnlType.ScorePnl;
                ShowPnl(AchievementPnlType.ScorePnl);
                ShowTglImg(1);
            }
        }

        private void OnTglMedalValueChanged(bool isOn)
        {
            if (isOn == true)
            {
                currentType = AchievementPnlType.MedalPnl;
                ShowPnl(AchievementPnlType.MedalPnl);
                ShowTglImg(2);
            }
        }

        private void OnTglAchievementValueChanged(bool isOn)
        {
            if (isOn == true)
            {
                currentType = AchievementPnlType.AchievementPnl;
                ShowPnl(AchievementPnlType.AchievementPnl);
                ShowTglImg(3);
            }
        }

        private void OnTglGiftValueChanged(bool isOn)
        {
            if (isOn == true)
            {
                currentType = AchievementPnlType.GiftPnl;
                ShowPnl(AchievementPnlType.GiftPnl);
                ShowTglImg(4);
            }
        }

        /// <summary>
        /// Every tab switch returns to page 1, stops all sounds and plays the tab's own clip. The
        /// left button is always hidden because paging restarts on the first page, and the right
        /// button is shown for every paged tab.
        /// </summary>
        private void ShowPnl(AchievementPnlType userPnlType)
        {
            pageIndex = 1;

            switch (userPnlType)
            {
                case AchievementPnlType.ScorePnl:
                    SingletonMono<SoundMgr>.Instance.StopAllClip();
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundAch");
                    pnl_score.gameObject.SetActive(true);
                    pnl_medal.gameObject.SetActive(false);
                    pnl_achievement.gameObject.SetActive(false);
                    pnl_gift.gameObject.SetActive(false);
                    btnLeft.gameObject.SetActive(false);
                    btnRight.gameObject.SetActive(false);
                    pages = null;
                    // The score tab has no pages, so paging state is cleared here.
                    pageMax = 1;
                    break;
                case AchievementPnlType.MedalPnl:
                    SingletonMono<SoundMgr>.Instance.StopAllClip();
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundMedal");
                    pnl_score.gameObject.SetActive(false);
                    pnl_medal.gameObject.SetActive(true);
                    pnl_achievement.gameObject.SetActive(false);
                    pnl_gift.gameObject.SetActive(false);
                    btnLeft.gameObject.SetActive(false);
                    btnRight.gameObject.SetActive(true);
                    pages = medalPages;
                    pageMax = pageMedalMax;
                    break;
                case AchievementPnlType.AchievementPnl:
                    SingletonMono<SoundMgr>.Instance.StopAllClip();
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundAchieve");
                    pnl_score.gameObject.SetActive(false);
                    pnl_medal.gameObject.SetActive(false);
                    pnl_achievement.gameObject.SetActive(true);
                    pnl_gift.gameObject.SetActive(false);
                    btnLeft.gameObject.SetActive(false);
                    btnRight.gameObject.SetActive(true);
                    pages = achievementPages;
                    pageMax = pageAchieveMax;
                    break;
                case AchievementPnlType.GiftPnl:
                    SingletonMono<SoundMgr>.Instance.StopAllClip();
                    SingletonMono<SoundMgr>.Instance.PlayClip("SoundGift");
                    pnl_score.gameObject.SetActive(false);
                    pnl_medal.gameObject.SetActive(false);
                    pnl_achievement.gameObject.SetActive(false);
                    pnl_gift.gameObject.SetActive(true);
                    btnLeft.gameObject.SetActive(false);
                    btnRight.gameObject.SetActive(true);
                    pages = giftPages;
                    pageMax = pageGiftMax;
                    break;
                default:
                    break;
            }
            // Activates page 1 of the new tab, or does nothing for the score tab because pages is
            // null there.
            ShowPage(pageIndex);
        }

        /// <summary>
        /// The page count is the ceiling of the count divided by 10, and inEnd is the number of
        /// used slots on the last page. For example, 23 medals give 3 pages with 3 slots used, so
        /// slots 4..10 of page 3 are hidden. With 10 medals the single page is full. With 0 medals
        /// C# truncation gives 1 page and inEnd 0, so every slot on page 1 is hidden. inPage must
        /// not exceed medalPages.Length.
        /// </summary>
        private void MedalPnlInit()
        {
            int maxMeadl = BaseJson<PrizeJsonMgr, Prize>.Instance.GetCount("medal");
            int inPageMeadl = (maxMeadl - 1) / 10 + 1;
            int inEndMeadl = (maxMeadl - 1) % 10 + 1;

            pageMedalMax = inPageMeadl;

            // White panels start hidden on every slot. InstanceMedal shows them only for owned
            // medals.
            for (int i = 0; i < pagesMedalItemList.Count; i++)
            {
                for (int j = 0; j < pagesMedalItemList[i].Count; j++)
                {
                    pagesMedalItemList[i][j].transform.Find("whitepnl").localScale = Vector3.zero;
                }
            }
            for (int i = inEndMeadl; i < pagesMedalItemList[inPageMeadl - 1].Count; i++)
            {
                pagesMedalItemList[inPageMeadl - 1][i].gameObject.SetActive(false);
            }
            // Two loads run: prefabs for the owned medals from MedalList, and shape placeholders
            // for every configured medal. Each load clears its own flag when it reports finish, or
            // clears it at once when there is nothing to load.
            if (Singleton<PrizeDataMgr>.Instance.MedalList.Count == 0)
            {
                isLoadingMedal = false;
            }
            else
            {
                LoadImg(Singleton<PrizeDataMgr>.Instance.MedalList.Count
                , (index) =>
                {
                    string imgPath = "Prefabs/prize/" + BaseJson<PrizeJsonMgr, Prize>.Instance.GetPathById(Singleton<PrizeDataMgr>.Instance.MedalList[index]);
                    return imgPath;
                }
                , InstanceMedal
                , (isFinish) =>
                {
                    if (isFinish)
                    {
                        isLoadingMedal = false;
                        Debug.Log($"%%%%%%%%%%%%%%isLoadingMedal");
                    }
                }
                );
            }
            if (maxMeadl == 0)
            {
                isLoadingMedalShap = false;
            }
            else
            {
                LoadImg(maxMeadl
                , (index) =>
                {
                    string imgPath = "Prefabs/prize/" + BaseJson<PrizeJsonMgr, Prize>.Instance.GetShape("medal", index);
                    return imgPath;
                }
                , InstanceMedalShape
                , (isFinish) =>
                {
                    if (isFinish)
                    {
                        isLoadingMedalShap = false;
                        Debug.Log("%%%%%%%%%%%%%%isLoadingMedalShap");
                    }
                }
                );
            }
        }

        /// <summary>
        /// The index is the configured medal index. For example, index 13 gives page 2, slot 4,
        /// which is list entry [1][3]. The shape is instantiated under that slot's shape child.
        /// </summary>
        private void InstanceMedalShape(GameObject obj, int index)
        {
            int inPageIndex = (index / 10) + 1;
            int subIndex = index % 10 + 1;
            if (null != pagesMedalItemList[inPageIndex - 1][subIndex - 1])
            {
                Transform parent = pagesMedalItemList[inPageIndex - 1][subIndex - 1].transform;
                Transform shape = parent.Find("shape");
                ResourcesMgr.InstantiateInstance(obj.transform, shape, Vector3.zero, Vector3.one);
            }
        }

        /// <summary>
        /// itemIndex is ignored. The slot is found from the loaded prefab's name through the
        /// configured medal index, and names not found give a negative index and are skipped. An
        /// owned medal hides the placeholder shape, shows the white panel, and places the prize at
        /// 0.6 scale.
        /// </summary>
        private void InstanceMedal(GameObject obj, int itemIndex)
        {
            string prizeName = obj.name;
            int j = BaseJson<PrizeJsonMgr, Prize>.Instance.GetIndex("medal", prizeName);
            if (j < 0)
            {
                return;
            }
            int inPageIndex = (j / 10) + 1;
            int subIndex = j % 10 + 1;
            Transform parent = pagesMedalItemList[inPageIndex - 1][subIndex - 1].transform;
            Transform shape = parent.Find("shape");
            Transform whitePanel = parent.Find("whitepnl");
            Transform prize = parent.Find("prize");
            shape.localScale = Vector3.zero;
            whitePanel.localScale = Vector3.one;
            ResourcesMgr.InstantiateInstance(obj.transform, prize, Vector3.zero, 0.6f * Vector3.one);
        }

        /// <summary>
        /// Same layout as MedalPnlInit with four slots per page. For example, 6 achievements give 2
        /// pages with 2 slots used, so slots 3 and 4 of page 2 are hidden.
        /// </summary>
        private void AchievePnlInit()
        {
            int maxAchieve = BaseJson<PrizeJsonMgr, Prize>.Instance.GetCount("achievement");
            int inPageAchieve = (maxAchieve - 1) / 4 + 1;
            int inEndAchieve = (maxAchieve - 1) % 4 + 1;

            pageAchieveMax = inPageAchieve;

            for (int i = 0; i < pagesAchieveItemList.Count; i++)
            {
                for (int j = 0; j < pagesAchieveItemList[i].Count; j++)
                {
                    pagesAchieveItemList[i][j].transform.Find("whitepnl").localScale = Vector3.zero;
                }
            }
            for (int i = inEndAchieve; i < pagesAchieveItemList[inPageAchieve - 1].Count; i++)
            {
                pagesAchieveItemList[inPageAchieve - 1][i].gameObject.SetActive(false);
            }
            if (Singleton<PrizeDataMgr>.Instance.AchievementList.Count == 0)
            {
                isLoadingAchieve = false;
            }
            else
            {
                LoadImg(Singleton<PrizeDataMgr>.Instance.AchievementList.Count
                , (index) =>
                {
                    string imgPath = "Prefabs/prize/" + BaseJson<PrizeJsonMgr, Prize>.Instance.GetPathById(Singleton<PrizeDataMgr>.Instance.AchievementList[index]);
                    return imgPath;
                }
                , InstanceAchieve
                , (isFinish) =>
                {
                    if (isFinish)
                    {
                        isLoadingAchieve = false;
                    }
                }
                );
            }
            if (maxAchieve == 0)
            {
                isLoadingAchieveShap = false;
            }
            else
            {
                LoadImg(maxAchieve
                , (index) =>
                {
                    string imgPath = "Prefabs/prize/" + BaseJson<PrizeJsonMgr, Prize>.Instance.GetShape("achievement", index);
                    return imgPath;
                }
                , InstanceAchieveShape
                , (isFinish) =>
                {
                    if (isFinish)
                    {
                        isLoadingAchieveShap = false;
                    }
                }
                );
            }
        }

        /// <summary>
        /// Builds the path array by calling func for each index 0..length-1 and hands it to
        /// ResourcesMgr.LoadResArrAsync. For each loaded asset, callBack receives the asset and the
        /// index the loader reports, then finsihCallBack receives the finish flag. Callers clear
        /// their loading flag only when that flag is true.
        /// </summary>
        private void LoadImg(int length, System.Func<int, string> func, System.Action<GameObject, int> callBack, System.Action<bool> finsihCallBack)
        {
            //装成列表
            List<string> loadPath = new List<string>();
            for (int i = 0; i < length; i++)
            {
                string path = func.Invoke(i);
                loadPath.Add(path);
            }
            string[] arrPath = loadPath.ToArray();

            ResourcesMgr.LoadResArrAsync<GameObject>(arrPath,
                (res, isFinish) =>
                {
                    GameObject obj = res.AssetRes as GameObject;
                    int resIndex = (int)res.ResIndex;
                    callBack.Invoke(obj, resIndex);
                    finsihCallBack.Invoke(isFinish);
                });
        }


        /// <summary>
        /// Same page and slot mapping with four slots per page. For example, index 5 gives page 2,
        /// slot 2, which is list entry [1][1].
        /// </summary>
        private void InstanceAchieveShape(GameObject obj, int index)
        {
            int inPageIndex = (index / 4) + 1;
            int subIndex = index % 4 + 1;
            Transform parent = pagesAchieveItemList[inPageIndex - 1][subIndex - 1].transform;
            Transform achievement = parent.Find("shape");
            ResourcesMgr.InstantiateInstance(obj.transform, achievement, Vector3.zero, Vector3.one);
        }

        /// <summary>
        /// Finds the slot by prefab name like InstanceMedal does, and places the prize at 0.9
        /// scale.
        /// </summary>
        private void InstanceAchieve(GameObject obj, int itemIndex)
        {
            string prizeName = obj.name;
            int j = BaseJson<PrizeJsonMgr, Prize>.Instance.GetIndex("achievement", prizeName);
            if (j < 0)
            {
                return;
            }
            int inPageIndex = (j / 4) + 1;
            int subIndex = j % 4 + 1;
            Debug.Log("inPage:" + inPageIndex);
            Debug.Log("inIndex:" + subIndex);

            Transform parent = pagesAchieveItemList[inPageIndex - 1][subIndex - 1].transform;
            Transform shape = parent.Find("shape");
            Transform whitePanel = parent.Find("whitepnl");
            Transform achievement = parent.Find("prize");
            shape.localScale = Vector3.zero;
            whitePanel.localScale = Vector3.one;
            ResourcesMgr.InstantiateInstance(obj.transform, achievement, Vector3.zero, 0.9f * Vector3.one);
        }

        /// <summary>
        /// 礼物界面初始化
        /// </summary>
        private void GiftPnlInit()
        {
            int maxGift = BaseJson<PrizeJsonMgr, Prize>.Instance.GetCount("gift");
            int inPageGift = (maxGift - 1) / 10 + 1;
            int inEndGift = (maxGift - 1) % 10 + 1;

            pageGiftMax = inPageGift;

            for (int i = 0; i < pagesGiftItemList.Count; i++)
            {
                if (i > maxGift - 1)
                {
                    break;
                }
                for (int j = 0; j < pagesGiftItemList[i].Count; j++)
                {
                    // PageTool converts the 1-based page and slot into the configured gift index
                    // that is compared against maxGift below.
                    int index = PageTool.PageConvertToIndex(10, i + 1, j + 1);
                    Button btn = pagesGiftItemList[i][j];
                    btn.transform.Find("whitepnl").localScale = Vector3.zero;
                    if (index <= maxGift - 1)
                    {
                        giftIntro[i][j].Find("Text").GetComponent<Text>().text = BaseJson<PrizeJsonMgr, Prize>.Instance.GetIntro("gift", index);
                    }
                    giftIntro[i][j].gameObject.SetActive(false);
                }
            }
            for (int i = inEndGift; i < pagesGiftItemList[inPageGift - 1].Count; i++)
            {
                pagesGiftItemList[inPageGift - 1][i].gameObject.SetActive(false);
            }
            if (Singleton<PrizeDataMgr>.Instance.GiftList.Count == 0)
            {
                isLoadingGift = false;
            }
            else
            {
                LoadImg(Singleton<PrizeDataMgr>.Instance.GiftList.Count
                , (index) =>
                {
                    string imgPath = "Prefabs/prize/" + BaseJson<PrizeJsonMgr, Prize>.Instance.GetPathById(Singleton<PrizeDataMgr>.Instance.GiftList[index]);
                    return imgPath;
                }
                , InstanceGift
                , (isFinsih) =>
                {
                    if (isFinsih)
                    {
                        isLoadingGift = false;
                    }
                }
                );
            }
        }

        /// <summary>
        /// Finds the slot by prefab name. It shows the white panel and places the prize at 0.8
        /// scale without touching any shape child.
        /// </summary>
        private void InstanceGift(GameObject obj, int itemIndex)
        {
            string prizeName = obj.name;
            int j = BaseJson<PrizeJsonMgr, Prize>.Instance.GetIndex("gift", prizeName);
            if (j < 0)
            {
                return;
            }
            int inPageIndex = (j / 10) + 1;
            int subIndex = j % 10 + 1;

            Transform parent = pagesGiftItemList[inPageIndex - 1][subIndex - 1].transform;
            Transform whitePanel = parent.Find("whitepnl");
            Transform prize = parent.Find("prize");

            whitePanel.localScale = Vector3.one;
            ResourcesMgr.InstantiateInstance(obj.transform, prize, Vector3.zero, 0.8f * Vector3.one);
        }

        /// <summary>
        /// Shows the unit table for the current stage page and hides the back button.
        /// </summary>
        private void UsrBaseInfoInit()
        {
            ShowUnitStageScore(stagePageCurrent);
            backStagePage.gameObject.SetActive(false);
            //成绩
            day.text = SingletonMono<DataMgr>.Instance.GetLearnDays().ToString() + "天";
            // currectRate(0) is formatted with one decimal place after scaling, for example 0.8567
            // becomes "85.7%".
            rate.text = (SingletonMono<ScoreDataMgr>.Instance.currectRate(0) * 100).ToString("f1") + "%";
            perTime.text = SingletonMono<ScoreDataMgr>.Instance.LearnTimePer() + "秒";
            score.text = SingletonMono<ScoreDataMgr>.Instance.GetLearningAbility().ToString();//做项学习力得分
            // Each new array starts at zero, and each entry tweens to its unit's rate over 1.5
            // seconds. unitRates[i] takes unit i+1, unitRates2[i] takes unit i+13 and
            // unitRates3[i] takes unit i+25, covering units 1..36. Update pushes the changing
            // values into the bar images.
            unitRates = new float[12];
            DOTween.To(() => unitRates[0], x => unitRates[0] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(1), 1.5f);
            DOTween.To(() => unitRates[1], x => unitRates[1] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(2), 1.5f);
            DOTween.To(() => unitRates[2], x => unitRates[2] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(3), 1.5f);
            DOTween.To(() => unitRates[3], x => unitRates[3] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(4), 1.5f);
            DOTween.To(() => unitRates[4], x => unitRates[4] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(5), 1.5f);
            DOTween.To(() => unitRates[5], x => unitRates[5] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(6), 1.5f);
            DOTween.To(() => unitRates[6], x => unitRates[6] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(7), 1.5f);
            DOTween.To(() => unitRates[7], x => unitRates[7] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(8), 1.5f);
            DOTween.To(() => unitRates[8], x => unitRates[8] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(9), 1.5f);
            DOTween.To(() => unitRates[9], x => unitRates[9] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(10), 1.5f);
            DOTween.To(() => unitRates[10], x => unitRates[10] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(11), 1.5f);
            DOTween.To(() => unitRates[11], x => unitRates[11] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(12), 1.5f);

            unitRates2 = new float[12];
            DOTween.To(() => unitRates2[0], x => unitRates2[0] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(13), 1.5f);
            DOTween.To(() => unitRates2[1], x => unitRates2[1] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(14), 1.5f);
            DOTween.To(() => unitRates2[2], x => unitRates2[2] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(15), 1.5f);
            DOTween.To(() => unitRates2[3], x => unitRates2[3] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(16), 1.5f);
            DOTween.To(() => unitRates2[4], x => unitRates2[4] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(17), 1.5f);
            DOTween.To(() => unitRates2[5], x => unitRates2[5] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(18), 1.5f);
            DOTween.To(() => unitRates2[6], x => unitRates2[6] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(19), 1.5f);
            DOTween.To(() => unitRates2[7], x => unitRates2[7] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(20), 1.5f);
            DOTween.To(() => unitRates2[8], x => unitRates2[8] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(21), 1.5f);
            DOTween.To(() => unitRates2[9], x => unitRates2[9] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(22), 1.5f);
            DOTween.To(() => unitRates2[10], x => unitRates2[10] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(23), 1.5f);
            DOTween.To(() => unitRates2[11], x => unitRates2[11] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(24), 1.5f);

            unitRates3 = new float[12];
            DOTween.To(() => unitRates3[0], x => unitRates3[0] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(25), 1.5f);
            DOTween.To(() => unitRates3[1], x => unitRates3[1] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(26), 1.5f);
            DOTween.To(() => unitRates3[2], x => unitRates3[2] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(27), 1.5f);
            DOTween.To(() => unitRates3[3], x => unitRates3[3] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(28), 1.5f);
            DOTween.To(() => unitRates3[4], x => unitRates3[4] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(29), 1.5f);
            DOTween.To(() => unitRates3[5], x => unitRates3[5] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(30), 1.5f);
            DOTween.To(() => unitRates3[6], x => unitRates3[6] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(31), 1.5f);
            DOTween.To(() => unitRates3[7], x => unitRates3[7] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(32), 1.5f);
            DOTween.To(() => unitRates3[8], x => unitRates3[8] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(33), 1.5f);
            DOTween.To(() => unitRates3[9], x => unitRates3[9] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(34), 1.5f);
            DOTween.To(() => unitRates3[10], x => unitRates3[10] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(35), 1.5f);
            DOTween.To(() => unitRates3[11], x => unitRates3[11] = x, SingletonMono<ScoreDataMgr>.Instance.currectRate(36), 1.5f);
        }

        /// <summary>
        /// Only units 1..36 are accepted. It uses the questionImage field and shows it when the
        /// unit has zero learning time.
        /// </summary>
        private void SetQuestionImg(int unit)
        {
            if (unit < 1 || unit > 36)
            {
                return;
            }
            if (SingletonMono<ScoreDataMgr>.Instance.LearnTime(unit) == 0)
            {
                Debuger.Log("无成绩");
                questionImage.gameObject.SetActive(true);
            }
            else
            {
                Debuger.Log("有成绩");
                questionImage.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The Init calls compute pageMedalMax, pageAchieveMax and pageGiftMax before any tab
        /// switch reads them, and they start the asynchronous prize loads that the loading flags
        /// track. The panel then opens on the score tab. The send button is hidden for MONTH_PAY.
        /// </summary>
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            // OnEnter makes the panel visible through alpha, and OnExit hides it again by setting
            // alpha to zero.
            canvasGroup.alpha = 1;
            tgl_score.Select();
            WebMgr.AddAccessLog(LogPnlName.personal_column, "column", null, null, null);
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            UsrBaseInfoInit();
            MedalPnlInit();
            AchievePnlInit();
            GiftPnlInit();
            currentType = AchievementPnlType.ScorePnl;
            ShowPnl(AchievementPnlType.ScorePnl);
            ShowTglImg(1);
            if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
            {
                btn_send.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Hides the pointer while another panel is on top. OnResume restores it.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            finger.localScale = Vector3.zero;
        }

        /// <summary>
        /// Restores the pointer and focuses currentBtn from the base class, if one is set.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            finger.localScale = Vector3.one;
            if (null != currentBtn)
            {
                currentBtn.Select();
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
        }

        /// <summary>
        /// True while any of the five prize loads has not reported finish.
        /// </summary>
        private bool IsLoading
        {
            get
            {
                if (isLoadingMedal || isLoadingAchieve || isLoadingGift || isLoadingAchieveShap || isLoadingMedalShap)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Every flag starts true and is cleared only by the Init methods, either at once for an
        /// empty list or in a load's finish callback.
        /// </summary>
        private bool isLoadingMedal = true;
        private bool isLoadingMedalShap = true;
        private bool isLoadingAchieveShap = true;
        private bool isLoadingAchieve = true;
        private bool isLoadingGift = true;

        /// <summary>
        /// Does nothing unless the canvas group is interactable.
        /// </summary>
        private void Update()
        {
            if (!canvasGroup.interactable)
            {
                return;
            }
            UITool.Instance.PointerFinger(finger);
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            InputMgr.Instance.KeyCodeEnterClick(tgl_achievement.gameObject
                , tgl_gift.gameObject, tgl_medal.gameObject, tgl_score.gameObject);
            // The tweens animate plain floats, not the images, so the values are copied into
            // fillAmount every frame. Each group is skipped until both its rate array and its
            // images have at least twelve entries.
            if (null != unitRates && unitRates.Length >= 12 && unitSliders != null && unitSliders.Length >= 12)
            {
                for (int i = 0; i < unitSliders.Length; i++)
                {
                    unitSliders[i].fillAmount = unitRates[i];
                }
            }

            if (null != unitRates2 && unitRates2.Length >= 12 && unitSliders2 != null && unitSliders2.Length >= 12)
            {
                for (int i = 0; i < unitSliders2.Length; i++)
                {
                    unitSliders2[i].fillAmount = unitRates2[i];
                }
            }
            if (null != unitRates3 && unitRates3.Length >= 12 && unitSliders3 != null && unitSliders3.Length >= 12)
            {
                for (int i = 0; i < unitSliders3.Length; i++)
                {
                    unitSliders3[i].fillAmount = unitRates3[i];
                }
            }
            // Escape pops this panel only when no prize load is pending.
            if (Input.GetKeyDown(KeyCode.Escape) && !IsLoading)
            {
                UIManager.Instance.PopPanel();
            }
        }

        /// <summary>
        /// Tabs switched by ShowPnl and recorded in currentType.
        /// </summary>
        private enum AchievementPnlType
        {
            ScorePnl,
            MedalPnl,
            AchievementPnl,
            GiftPnl,
        }
    }
}
