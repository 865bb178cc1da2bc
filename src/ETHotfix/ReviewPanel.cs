/*
 * Shows the review album for one unit: a remote background image, title, introduction, five level
 * names and five level images, then lets the player start a level or the unit challenge. The unit
 * and the selected level are read from DataMgr on every enter and resume, and the play mode is set
 * to Review. isLoading blocks level clicks, the challenge button and Esc until all level images
 * have arrived. A level click parses the level number from the selected button's name, may
 * redirect to the order panel for paid levels, and otherwise opens the game loading panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class ReviewPanel : BasePanel
    {
        //手指轨迹
        public Transform finger;

        //按钮集合
        public List<Button> btns_levels;
        /// <summary>
        /// Name of the clicked button, expected in the form "btn_&lt;level&gt;".
        /// </summary>
        private string currectBtnName;

        //背景
        public Transform bgs;
        private Transform bgImge;

        public Button clgBtn;

        private int reviewUnit = 3;
        private int reviewOld = 0;
        /// <summary>
        /// One-based level number; btns_levels is indexed with reviewLevelSelect - 1.
        /// </summary>
        private int reviewLevelSelect = 1;
        //单元介绍板块
        public Transform review_panel;
        //单元标题
        public Text review_title;
        //单元介绍
        public Text review_introduce;
        //小关名1
        public Text levelName1;
        //小关名2
        public Text levelName2;
        //小关名3
        public Text levelName3;

        public Text levelName4;
        public Text levelName5;
        //图片
        public RawImage[] lvImgs;
        public RawImage unitBg;

        public Transform freeImg;                     //免费提示UI

        /// <summary>
        /// Set in Start to the configured openUnit minus one, and used as the upper bound when
        /// choosing which unit's images to load.
        /// </summary>
        private int openUnit = 12;
        private bool isClg = false;
        /// <summary>
        /// Starts true. It is set true when the unit image load begins and false once every level
        /// image has arrived.
        /// </summary>
        private bool isLoading = true;

        public Transform loadingObj;


        #region Mono
        protected override void Start()
        {
            base.Start();

            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            for (int i = 0; i < btns_levels.Count; i++)
            {
                btns_levels[i].onClick.AddListener(OnLevelBtnClick);
            }
            clgBtn.onClick.AddListener(OnClgBtnClick);

            // Preselects the button for the starting level, so the first button when
            // reviewLevelSelect is 1.
            currentBtn = btns_levels[reviewLevelSelect - 1];


            openUnit = SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit - 1;
        }

        /// <summary>
        /// Switches to challenge mode for the current review unit and opens the DayTask panel;
        /// ignored while images are still loading.
        /// </summary>
        private void OnClgBtnClick()
        {
            if (isLoading)
                return;

            isClg = true;
            currentBtn = clgBtn;
            DataMgr.Instance.GamePlayMode = GamePlayModeEnum.DayTaskClg;
            Singleton<GradeDataMgr>.Instance.SetClgUnit(DataMgr.Instance.reviewUnit);
            UIManager.Instance.PushPanel(UIPanelType.DayTask, false, GamePlayModeEnum.DayTaskClg);
        }

        /// <summary>
        /// Called on both enter and resume, before any use of reviewUnit, so the panel follows
        /// whatever unit and level DataMgr currently holds.
        /// </summary>
        void InitData()
        {
            DataMgr.Instance.GamePlayMode = GamePlayModeEnum.Review;
            reviewUnit = DataMgr.Instance.reviewUnit;
            reviewLevelSelect = DataMgr.Instance.reviewLevel;
        }
        #endregion

        private void InitTextContext(int unit)
        {
            review_title.text = BaseJson<ReviewUnitJsonMgr, ReviewUnit>.Instance.GetUnitName(unit);
            review_introduce.text = BaseJson<ReviewUnitJsonMgr, ReviewUnit>.Instance.GetUnitIntroduce(unit);
            // The config text holds a literal backslash-n, which is turned into a real line break
            // here.
            review_introduce.text = review_introduce.text.Replace("\\n", "\n");

            levelName1.text = BaseJson<ReviewUnitJsonMgr, ReviewUnit>.Instance.GetLevelName1(unit);
            levelName2.text = BaseJson<ReviewUnitJsonMgr, ReviewUnit>.Instance.GetLevelName2(unit);
            levelName3.text = BaseJson<ReviewUnitJsonMgr, ReviewUnit>.Instance.GetLevelName3(unit);
            levelName4.text = BaseJson<ReviewUnitJsonMgr, ReviewUnit>.Instance.GetLevelName4(unit);
            levelName5.text = BaseJson<ReviewUnitJsonMgr, ReviewUnit>.Instance.GetLevelName5(unit);
        }

        /// <summary>
        /// Clamps the unit to 1..openUnit. If the background is already showing a texture it
        /// returns without loading, so the callback does not run. Otherwise it loads the remote
        /// bundle "reviewunit&lt;n&gt;", sets the background, fills the texts and passes the
        /// clamped unit to callBack.
        /// </summary>
        private void ShowUnitImage(int unit, System.Action<int> callBack)
        {
            if (unit < 1)
                unit = 1;
            if (unit > openUnit)
                unit = openUnit;

            if (unitBg.IsActive() && null != unitBg.texture)
                return;

            isLoading = true;
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<Texture>(
                "reviewunit" + unit, (img, imgName) =>
                {
                    unitBg.gameObject.SetActive(true);
                    unitBg.texture = img;
                    InitTextContext(unit);
                    callBack?.Invoke(unit);
                },
            -1, false, null, AssetType.REMOTE));
        }

        /// <summary>
        /// Requests the five bundles "reviewlv&lt;n&gt;_1" to "_5". Each result fills the slot at
        /// its ResIndex only if that slot is empty, and isLoading clears when the loader reports
        /// all of them finished.
        /// </summary>
        private void ShowLevelImage(int unit)
        {
            if (unit < 1)
                unit = 1;
            if (unit > openUnit)
                unit = openUnit;

            if (lvImgs == null)
                return;
            string[] res = new string[5] { "reviewlv" + unit + "_1", "reviewlv" + unit + "_2", "reviewlv" + unit + "_3", "reviewlv" + unit + "_4", "reviewlv" + unit + "_5" };
            ResourcesMgr.LoadAssetbundleArrServer<Texture>(res, (assetab, isFinishAll) =>
            {
                if (null == lvImgs[assetab.ResIndex].texture)
                {
                    lvImgs[assetab.ResIndex].texture = assetab.AssetRes;
                    isLoading = !isFinishAll;
                }
            });
        }

        /// <summary>
        /// Only acts on the telecom channel: the free hint shows on unit 1 for players without an
        /// order and is hidden otherwise. Other channels leave it as it is.
        /// </summary>
        private void ShowFreeImg(int unit)
        {
            if (ChannelEnum.telecom_zenbeno.Equals(GlobalConfig.Instance.channel))
            {
                if (unit == 1)
                {
                    if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
                    {
                        if (null != freeImg)
                            freeImg.gameObject.SetActive(false);
                    }
                    else
                    {
                        if (null != freeImg)
                            freeImg.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (null != freeImg)
                        freeImg.gameObject.SetActive(false);
                }
            }
        }

        #region 界面按钮事件


        /// <summary>
        /// 复习界面小关点击
        /// </summary>
        private void OnLevelBtnClick()
        {
            if (isLoading)
                return;

            currectBtnName = Singleton<UITool>.Instance.GetCurrentSelectedBtnName();
            // For example, "btn_3" split on "btn_" with empty entries removed gives ["3"], so
            // level 3. A name that does not parse as a number returns without doing anything.
            string[] temp1 = currectBtnName.Split(new string[] { "btn_" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (temp1 != null && temp1.Length > 0)
            {
                try
                {
                    reviewLevelSelect = System.Convert.ToInt32(temp1[0]);
                }
                catch (System.Exception)
                {
                    return;
                }
            }
            else
            {
                return;
            }
            int gradeId = GradeTool.ToGradeFromUnitAndLevel(reviewUnit, reviewLevelSelect);//当前关卡
            //付费关卡拦截
            if (ChannelEnum.telecom_zenbeno.Equals(GlobalConfig.Instance.channel) && gradeId >= 3
               && !Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                UIManager.Instance.PushPanelAsync(UIType.GetUIType(UIPanelType.Order), false, LogPnlName.order_source_level);
                return;
            }

            // Stores the level and moves currentBtn to it, so the same button is reselected when
            // the panel resumes.
            DataMgr.Instance.reviewLevel = reviewLevelSelect;
            currentBtn = btns_levels[reviewLevelSelect - 1];
            LoadingGame();
        }

        private void LoadingGame()
        {
            UIManager.Instance.PushPanel(UIPanelType.LoadingGame, false);
        }

        #endregion

        #region 生命周期函数

        /// <summary>
        /// Registers this transform with UIManager, resets the challenge flag and loading overlay,
        /// and reloads data. InitData must run before the access log and image load because both
        /// use reviewUnit.
        /// </summary>
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1f;
            UIManager.Instance.reviewUI = this.transform;
            SoundMgr.Instance.StopAllClip();
            SoundMgr.Instance.PlayBGM("BGMReview", false, 0.48f);
            finger.localScale = Vector3.one;
            loadingObj.gameObject.SetActive(false);
            isClg = false;

            InitData();

            WebMgr.AddAccessLog("20180920_unit" + reviewUnit + "_album", LogPnlName.targetTypeAlbum);//复习界面

            // Level images load only from the unit image callback, so they follow the background
            // and use its clamped unit.
            ShowUnitImage(reviewUnit, ShowLevelImage);

            if (null != currentBtn)
                currentBtn.Select();
            ShowFreeImg(reviewUnit);
        }

        /// <summary>
        /// Hides the finger and shows the loading overlay while another panel covers this one.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            finger.localScale = Vector3.zero;
            loadingObj.gameObject.SetActive(true);
        }

        public override void OnResume()
        {
            base.OnResume();
            SoundMgr.Instance.StopAllClip();
            SoundMgr.Instance.PlayBGM("BGMReview", false, 0.48f);
            finger.localScale = Vector3.one;
            loadingObj.gameObject.SetActive(false);
            isClg = false;
            InitData();
            ShowUnitImage(reviewUnit, ShowLevelImage);

            if (null != currentBtn)
                currentBtn.Select();
            ShowFreeImg(reviewUnit);
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0f;
            // Records the unit that was shown when leaving.
            reviewOld = reviewUnit;
        }
        #endregion

        #region 监测键盘输入


        // Update is called once per frame
        void Update()
        {
            if (!canvasGroup.interactable)
                return;

            Singleton<UITool>.Instance.PointerFinger(finger);
            SoundMgr.Instance.PlayKeySoundUpdate();

            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();

            // Esc returns to the map only after loading has finished.
            if (!isLoading && Input.GetKeyDown(KeyCode.Escape))
            {
                UIManager.Instance.PushPanel(UIPanelType.MapPrimary);
            }
        }

        /// <summary>
        /// Pops this panel, waits one frame, then pushes the map.
        /// </summary>
        IEnumerator BackToMap()
        {
            UIManager.Instance.PopPanel();
            yield return null;
            UIManager.Instance.PushPanel(UIPanelType.MapPrimary, false);
        }


        #endregion
        /// <summary>
        /// Drops the scene references and stops coroutines. It also stops every coroutine on the
        /// shared GameTool, ResourcesMgr and WebConnector instances, including ones started by
        /// other objects, and cancels pending Invoke calls.
        /// </summary>
        private void OnDestroy()
        {
            finger = null;
            btns_levels = null;
            bgs = null;
            bgImge = null;
            clgBtn = null;
            review_panel = null;
            review_title = null;
            review_introduce = null;
            levelName1 = null;
            levelName2 = null;
            levelName3 = null;
            levelName4 = null;
            levelName5 = null;
            unitBg = null;
            for (int i = 0; i < lvImgs.Length; i++)
            {
                lvImgs[i] = null;
            }
            StopAllCoroutines();
            SingletonMono<GameTool>.Instance.MyStopAllCoroutine();
            SingletonMono<ResourcesMgr>.Instance.ResStopAllCoroutine();
            if (WebConnector.Instance)
                WebConnector.Instance.StopAllCoroutines();
            CancelInvoke();
        }
    }
}
