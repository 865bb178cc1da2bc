/*
 * Drives the home screen: it fills a featured grid, five column panels built on first use and a
 * row of unit buttons, and answers focus changes by sliding containers with DOTween tweens. Start
 * sets up the channel-specific top button and registers select and deselect handlers on the button
 * arrays. OnEnter logs the player in, then fills user info and the unit buttons, while InitGrid
 * and LoadHomePageMainUI fill the featured grid from HomePageConfigJson. Focusing a menu button
 * slides panel_main_horizon by 1280 per panel and calls LoadColumn, which builds a column once and
 * then loads its icons one after another. The shared flags isTop, isJingXuanPnl and
 * isPanel1_subPanel_btns are set by the focus handlers and decide what Esc and the Down key do in
 * Update.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// 首页
    /// </summary>
    public class HomePagePanel : BasePanel
    {
        /// <summary>
        /// Scrolling caption, read from ParentTalkJsonMgr in Start and shown in talkTxt.
        /// </summary>
        public string talkStr = string.Empty;

        /// <summary>
        /// Template that LoadColumn clones once for every column entry.
        /// </summary>
        public Transform buttonPrefab;
        public Text phoneTxt;
        public Transform bg;
        public Text talkTxt;
        public Transform mask;
        public Transform AvatarParent;
        /// <summary>
        /// Avatar instance made by InitUsrInfo; it is kept so that a later call can destroy it
        /// before adding a new one.
        /// </summary>
        private Transform myPho;
        public Text nickName;
        public Text scoreTxt;
        public Text dayTxt;
        public Transform back;
        public Transform topInfo;

        /// <summary>
        /// 退订
        /// </summary>
        public Button cancelBtn;

        public Button caidan_btn_0;

        /// <summary>
        /// Column menu buttons; the name suffix after the first underscore is the 1-based panel
        /// number, and caidan_btns[n - 1] goes with panel_contains[n - 1].
        /// </summary>
        public Button[] caidan_btns;
        /// <summary>
        /// Featured grid buttons; InitGrid maps config entries 0-4, 5 and 12 onward onto them, and
        /// the name suffix of each button's parent picks a vertical stop in panel1_locations.
        /// </summary>
        public Button[] game_btns;

        /// <summary>
        /// These take config entries 7 to 11 in InitGrid; focusing one hides top_normal.
        /// </summary>
        public Button[] game_top_btns;
        public Transform top_normal;

        #region 场景一
        /// <summary>
        /// panel1的父容器
        /// </summary>
        public Transform panel1_contain;
        /// <summary>
        /// panel1位置坐标
        /// </summary>
        public Transform[] panel1_locations;


        /// <summary>
        /// Holds the unit buttons; OnBtnSubPnl1SelectEvent moves it to one of panel1_sub_locations,
        /// chosen by the row of four that the focused unit sits in.
        /// </summary>
        public Transform panel1_sub;

        /// <summary>
        /// panel1_sub位置坐标
        /// </summary>
        public Transform[] panel1_sub_locations;
        /// <summary>
        /// panel1_sub按钮
        /// </summary>
        public Button[] panel1_subPanel_btns;

        /// <summary>
        /// True while a unit button under panel1_sub has focus; Update checks the Down key only in
        /// that state.
        /// </summary>
        private bool isPanel1_subPanel_btns;

        #endregion

        /// <summary>
        /// Indexed by panel number minus 2; OnBtnCaidanSelectEvent disables the entry for the
        /// chosen column.
        /// </summary>
        public Button[] pnl_btns;

        /// <summary>
        /// Strip that holds every panel side by side; its local x is -1280 times (panel number -
        /// 1).
        /// </summary>
        public Transform panel_main_horizon;

        /// <summary>
        /// Index 0 is the featured panel and 1 to 5 are the column containers;
        /// OnBtnCaidanSelectEvent addresses indices up to 5, so at least six entries are needed.
        /// </summary>
        public Transform[] panel_contains;

        /// <summary>
        /// Parents for the loaded grid artwork, indexed by each config entry's locationIndex.
        /// </summary>
        public Transform[] hpBtnImgs;

        /// <summary>
        /// Set true by focus on a top-row, menu or grid button and false by a unit button; together
        /// with isJingXuanPnl it decides whether Esc leaves the page or sends focus back to menu 1.
        /// </summary>
        bool isTop = true;
        /// <summary>
        /// True only while panel 1, the featured panel, is the selected menu; focus on a column
        /// entry clears it.
        /// </summary>
        bool isJingXuanPnl = true;
        /// <summary>
        /// Debounce for the order button: a click clears it and a delayed callback sets it again
        /// 0.5 s later, so clicks in between do nothing.
        /// </summary>
        bool isBtnOrder = true;

        /// <summary>
        /// 加载状态
        /// </summary>
        private List<bool> loadedColumnFlags = new List<bool>{
            false, false, false,false, false
        };

        List<HomePageButtomItem> homePageButtomItems = new List<HomePageButtomItem>();
        List<HomePageMainPnlItem> main_pnl_items = new List<HomePageMainPnlItem>();
        List<HomePagePnlBtnItem> pnl_2_items = new List<HomePagePnlBtnItem>();
        List<HomePagePnlBtnItem> pnl_3_items = new List<HomePagePnlBtnItem>();
        List<HomePagePnlBtnItem> pnl_4_items = new List<HomePagePnlBtnItem>();
        List<HomePagePnlBtnItem> pnl_5_items = new List<HomePagePnlBtnItem>();
        List<HomePagePnlBtnItem> pnl_6_items = new List<HomePagePnlBtnItem>();

        /// <summary>
        /// Start fills this in the order pnl_2 to pnl_6, so entry containIndex - 1 holds the
        /// buttons of panel_contains[containIndex]; for example containIndex 2 uses pnl_3_items.
        /// </summary>
        private List<List<HomePagePnlBtnItem>> pnl_items = new List<List<HomePagePnlBtnItem>>();

        /// <summary>
        /// 加载中...
        /// </summary>
        public Transform loding;

        /// <summary>
        /// Asset source chosen per channel in Start and passed to every bundle load for grid
        /// artwork and column icons.
        /// </summary>
        AssetType assetType;

        protected override void Start()
        {
            base.Start();
            // Blocks Esc handling until EscUpdate has counted 0.8 s.
            isResume = false;

            //根据渠道获取列表资源类型
            assetType = ChannelConfigJsonMgr.Instance.HomepageAssetType(GlobalConfig.Instance.channel);

            // The channel decides what cancelBtn does; only the first two branches register its
            // select handlers, and the other branches hide the button.
            if (GlobalConfig.Instance.channel.Equals(ChannelEnum.evlania))
            {
                phoneTxt.text = "客服电话：0000-0000000";

                // In this branch the button reads as an unsubscribe entry and opens the
                // cancel-order panel.
                Text txt = this.cancelBtn.transform.Find("txt").GetComponent<Text>();
                txt.text = "退订";

                this.cancelBtn.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnCancelBtnSelectEvent, OnCancelBtnDeselectEvent);
                this.cancelBtn.onClick.AddListener(() =>
                {
                    UIManager.Instance.PushPanelAsync(UIPanelType.CancleOrderGansu);
                });
            }
            else if (GlobalConfig.Instance.channel.Equals(ChannelEnum.mobile_dalrelio))
            {
                // In this branch the same button becomes an order entry that calls the pay SDK
                // hook.
                Text txt = this.cancelBtn.transform.Find("txt").GetComponent<Text>();
                txt.text = "订购";

                this.cancelBtn.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnCancelBtnSelectEvent, OnCancelBtnDeselectEvent);
                this.cancelBtn.onClick.AddListener(() =>
                {

                    // The first click clears isBtnOrder, and the 0.5 s delayed callback restores
                    // it before another click is accepted.
                    if (isBtnOrder)
                    {
                        UnityEngine.Debug.Log("订购页面 OrderPnlBeforeEnter");
                        LoginModule.Instance.paySdk.BeforeEnterOrderPnl();
                        isBtnOrder = false;
                        GameTool.Instance.DelaySeconds(0.5f, () =>
                        {
                            isBtnOrder = true;
                        });
                    }
                });
            }
            else if (GlobalConfig.Instance.channel.Equals(ChannelEnum.lormero_jiangsu))
            {
                phoneTxt.text = "客服电话：4000000000";
                this.cancelBtn.gameObject.SetActive(false);
            }
            else
            {
                this.cancelBtn.gameObject.SetActive(false);
            }

            // This order sets the mapping that LoadColumn and LoadColumnImg rely on: pnl_items[k]
            // belongs to panel_contains[k + 1].
            pnl_items.Add(pnl_2_items);
            pnl_items.Add(pnl_3_items);
            pnl_items.Add(pnl_4_items);
            pnl_items.Add(pnl_5_items);
            pnl_items.Add(pnl_6_items);

            this.caidan_btn_0.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnCaidanBtn0SelectEvent, OnCaidanBtn0DeselectEvent);
            this.caidan_btn_0.onClick.AddListener(OnCaidanBtn0Click);

            for (int i = 0; i < this.caidan_btns.Length; i++)
            {
                this.caidan_btns[i].GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnCaidanSelectEvent, OnBtnCaidanDeselectEvent);
            }

            for (int i = 0; i < this.game_btns.Length; i++)
            {
                this.game_btns[i].GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnGameSelectEvent, OnBtnGameDeselectEvent);
            }

            for (int i = 0; i < this.game_top_btns.Length; i++)
            {
                this.game_top_btns[i].GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnGameTopSelectEvent, OnBtnGameTopDeselectEvent);
            }


            for (int i = 0; i < this.panel1_subPanel_btns.Length; i++)
            {
                this.panel1_subPanel_btns[i].GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnSubPnl1SelectEvent, OnBtnSubPnl1DeselectEvent);
            }

            talkStr = ParentTalkJsonMgr.Instance.GetTalking();
            talkTxt.text = talkStr;
            RollParentTalk();

            // The first column menu button gets the initial focus.
            caidan_btns[0].Select();

            //去除福建的电话号码
            if (GlobalConfig.Instance.channel.Equals(ChannelEnum.mobile_midador))
            {
                this.phoneTxt.gameObject.SetActive(false);
                // One channel hides the phone text and, after 0.1 s, moves focus to game_btns[1],
                // which replaces the initial selection.
                GameTool.Instance.DelaySeconds(0.1f,() =>
                {
                    game_btns[1].Select();
                });
                
            }
        }

        /// <summary>
        /// 滚动家长总动员话术
        /// </summary>
        private void RollParentTalk()
        {
            // The caption starts again at local x 3937.03, moves linearly to -3951 over 150 s and
            // calls this method on completion, so the scroll repeats for as long as the tween
            // finishes.
            this.talkTxt.transform.localPosition = new Vector3(3937.03f, this.talkTxt.transform.localPosition.y);
            this.talkTxt.transform.DOLocalMoveX(-3951.00f, 150.00f).SetEase(Ease.Linear).OnComplete(()=> {
                RollParentTalk();
            });
        }

        /// <summary>
        /// 彩蛋按钮
        /// </summary>
        /// <param name="btn"></param>
        private void OnPnlBtnsSelect(ButtonMonoBehavior btn)
        {
            // The button's whole name has to parse as an integer: a name "3" marks column 3 at
            // once and focuses caidan_btns[2] one frame later.
            int index = Convert.ToInt32(btn.name);

            SelectedCaidanUI(index);

            GameTool.Instance.DelayFrame(() =>
            {
                caidan_btns[index - 1].Select();
            });
        }

        private void OnPnlBtnsUnSelect(ButtonMonoBehavior btn)
        {
            int index = Convert.ToInt32(btn.name);
        }

        private void OnCaidanBtn0Click()
        {
            // Remembered so that OnEnter and OnResume can give focus back to this button.
            currentBtn = caidan_btn_0;

            UIManager.Instance.PushPanelAsync(UIPanelType.Achievement);
        }

        /// <summary>
        /// “精选”按钮选择
        /// </summary>
        private void OnCaidanBtn0SelectEvent(ButtonMonoBehavior btn)
        {
            isTop = true;

            btn.transform.Find("selected").localScale = Vector3.one;

            // The loop starts at 1, so every panel except the featured one stops taking input.
            for (int i = 1; i < panel_contains.Length; i++)
            {
                CanvasGroup cancvasGroup = panel_contains[i].GetComponent<CanvasGroup>();
                cancvasGroup.interactable = false;
            }
        }

        /// <summary>
        /// “精选”按钮取消选择
        /// </summary>
        private void OnCaidanBtn0DeselectEvent(ButtonMonoBehavior btn)
        {
            btn.transform.Find("selected").localScale = Vector3.zero;
        }

        private void OnCancelBtnSelectEvent(ButtonMonoBehavior btn)
        {
            // Focus here counts as the top area, so a later Esc takes the quit branch of
            // EscUpdate.
            isTop = true;
            btn.transform.Find("selected").localScale = Vector3.one;
        }

        private void OnCancelBtnDeselectEvent(ButtonMonoBehavior btn)
        {
            btn.transform.Find("selected").localScale = Vector3.zero;
        }

        private void OnBtnCaidanSelectEvent(ButtonMonoBehavior btn)
        {
            isTop = true;
            this.isPanel1_subPanel_btns = false;

            // Menu focus turns the top button back on after grid and column focus have disabled
            // it.
            this.cancelBtn.interactable = true;

            // The focused menu button grows to 1.1, and its icon is swapped for the selected
            // marker, whose inner image is scaled to one.
            btn.transform.DOScale(1.1f, 0.2f).SetEase(Ease.InOutCubic);
            this.top_normal.gameObject.SetActive(true);

            btn.transform.Find("icon").localScale = Vector3.zero;
            btn.transform.Find("selected").localScale = Vector3.one;

            Image img = btn.transform.Find("selected").GetComponentInChildren<Image>();
            img.transform.localScale = Vector3.one;

            string panelName = btn.gameObject.name;
            // The suffix after the first underscore is the 1-based panel number; a name ending in
            // _3 gives argIndex 3, x = -1280 * 2 = -2560, data index 1 and container index 2.
            string str = panelName.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries)[1];
            int argIndex = Convert.ToInt32(str);
            // pnl_btns starts at panel 2, hence the offset of 2; panel 1 has no entry.
            if (argIndex >= 2)
            {
                pnl_btns[argIndex - 2].GetComponent<Button>().interactable = false;
            }

            if (argIndex == 1)
            {
                isJingXuanPnl = true;
            }
            else
            {
                isJingXuanPnl = false;
            }

            //横向移动
            float xLoc = -1280 * (argIndex - 1);
            this.panel_main_horizon.DOLocalMoveX(xLoc, 0.15f);

            //一级菜单横线纵向移动
            this.panel1_contain.DOLocalMoveY(panel1_locations[0].localPosition.y, 0.4f);

            bg.DOMoveY(panel1_locations[0].position.y, 0.8f);

            //二级菜单按钮横线纵向移动
            this.panel1_sub.DOLocalMoveY(panel1_sub_locations[0].localPosition.y, 0.4f);

            // Scrolls columns 1 to 5 back to their top.
            for (int i = 1; i < 6; i++)
            {
                panel_contains[i].DOLocalMoveY(0, 0.5f);
            }

            // Only the chosen panel's CanvasGroup takes input, so only buttons in that panel
            // respond.
            for (int i = 0; i < panel_contains.Length; i++)
            {
                CanvasGroup cancvasGroup = panel_contains[i].GetComponent<CanvasGroup>();
                if (i == argIndex - 1)
                {
                    cancvasGroup.interactable = true;
                }
                else
                {
                    cancvasGroup.interactable = false;
                }
            }

            // -1 makes caidan_btn_0 and every menu button interactable again. The LoadColumn call
            // that follows gets data index argIndex - 2, which is -1 for the featured panel, so
            // nothing is loaded there.
            SetCaidanInterable(-1);

            //载入题目列项
            LoadColumn(argIndex - 2, argIndex - 1, GetColumnItemLength(argIndex - 2));
        }

        /// <summary>
        /// Waits frame by frame until the transform's world x minus locationX drops below 0.1, then
        /// runs callback once.
        /// </summary>
        IEnumerator Wait(Transform panel_main_horizon, float locationX, System.Action callback)
        {
            yield return new WaitUntil(() =>
            {
                return (panel_main_horizon.position.x - locationX) < 0.1f;
            });

            callback();
        }

        /// <summary>
        /// Maps data index 0-4 to the logic, math, judge, memory and observe configs; any other
        /// index, such as -1 for the featured panel, returns 0.
        /// </summary>
        int GetColumnItemLength(int columnIndex)
        {
            int length = 0;
            switch (columnIndex)
            {
                case 0:
                    length = HomePageLogicConfigJson.Instance.Length();
                    break;
                case 1:
                    length = HomePageMathConfigJson.Instance.Length();
                    break;
                case 2:
                    length = HomePageJudgeConfigJson.Instance.Length();
                    break;
                case 3:
                    length = HomePageMemoryConfigJson.Instance.Length();
                    break;
                case 4:
                    length = HomePageObserveConfigJson.Instance.Length();
                    break;
            }

            return length;
        }

        /// <summary>
        /// 载入栏目[column: 逻辑专区, 数学专区, 判断推测, 记忆翻转, 观察思考]
        /// </summary>
        /// <param name="columnIndex">数据下标</param>
        /// <param name="containIndex">容器下标</param>
        /// <param name="length"></param>
        void LoadColumn(int columnIndex, int containIndex, int length)
        {
            //加载重复调用
            if (columnIndex < 0 || loadedColumnFlags[columnIndex])
            {
                // A negative index stands for the featured panel, and a set entry in
                // loadedColumnFlags means the column is already built; without this check each
                // menu focus would add another set of buttons.
                return;
            }

            UnityEngine.Debug.Log("Start load " + columnIndex + "column pnl");

            int index = 0;
            // Every button goes under the container's row_0 child and starts non-interactable;
            // each gets a HomePagePnlBtnItem with its config text, link and pay data, added to
            // this container's list.
            for (index = 0; index < length; index++)
            {
                HomePageConfig info = GetHomePageConfigInfo(containIndex, index);
                Transform parent = panel_contains[containIndex].Find("row_0");
                Transform btnTr = ResourcesMgr.InstantiateInstance(buttonPrefab.transform, parent, Vector3.zero, Vector3.one);
                Button btn = btnTr.GetComponent<Button>();
                HomePagePnlBtnItem pnl_btn_item = new HomePagePnlBtnItem(this, btn, containIndex, index, info.btnText, info.functionLink, info.pay);
                btn.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnColumnBtnItemSelectEvent, OnColumnBtnDeselectEvent);
                btn.interactable = false;
                pnl_items[containIndex - 1].Add(pnl_btn_item);
            }

            // Starts the icon chain at entry 0; the chain runs asynchronously, so the code below
            // goes on before any icon arrives.
            LoadColumnImg(containIndex, 0, length);

            // 刷新渲染
            for (int i = 0; i < pnl_items[containIndex - 1].Count; i++)
            {
                // The buttons become interactable only once the whole set exists.
                pnl_items[containIndex - 1][i].GetBtn().interactable = true;
            }
            CanvasGroup cg = panel_contains[containIndex].GetComponent<CanvasGroup>();
            // If the container is not interactable at this point, its group is switched on for one
            // frame and then off again, so the end state does not change.
            if (!cg.interactable)
            {
                UnityEngine.Debug.Log("^^^^^^^^^^^^^^^^^^^^^^^^^^^");
                cg.interactable = true;

                GameTool.Instance.DelayFrame(() =>
                {
                    cg.interactable = false;
                });
            }
           

            // The flag is set before the icons finish loading, so a later focus never starts the
            // chain again.
            loadedColumnFlags[columnIndex] = true;
        }

         /// <summary>
         /// Loads icons one at a time: it requests the bundle for entry index, wraps that bundle's
         /// icon/img texture in a new sprite centred on the matching button, and only then requests
         /// entry index + 1. With length 3 the requests go 0, 1, 2 and then the completion log; if
         /// a callback never arrives, the later entries are never requested.
         /// </summary>
         void LoadColumnImg(int containIndex, int index, int length)
        {
            if (index < length)
            {
                HomePageConfig info = GetHomePageConfigInfo(containIndex, index);

                SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServer<GameObject>(info.imgName, (obj1, objName) =>
                {
                    // Reads pnl_items[containIndex - 1][index], so LoadColumn has to add the
                    // buttons before the chain starts.
                    Transform btnTr = pnl_items[containIndex - 1][index].GetBtn().transform;
                    Image iconImg = btnTr.Find("icon/img").GetComponent<Image>();
                    Texture2D texture = obj1.transform.Find("icon/img").GetComponent<Image>().sprite.texture;
                    iconImg.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

                    index++;

                    LoadColumnImg(containIndex, index, length);
                }, -1, false, null, assetType);
            }
            else
            {
                UnityEngine.Debug.Log("栏目" + containIndex + "加载完成");
            }
        }

        /// <summary>
        /// Container index 1-5 follows the same config order as GetColumnItemLength's 0-4; any
        /// other value returns null.
        /// </summary>
        HomePageConfig GetHomePageConfigInfo(int containIndex, int index)
        {
            HomePageConfig info = null;
            switch (containIndex)
            {
                case 1:
                    info = HomePageLogicConfigJson.Instance.GetInfo(index);
                    break;
                case 2:
                    info = HomePageMathConfigJson.Instance.GetInfo(index);
                    break;
                case 3:
                    info = HomePageJudgeConfigJson.Instance.GetInfo(index);
                    break;
                case 4:
                    info = HomePageMemoryConfigJson.Instance.GetInfo(index);
                    break;
                case 5:
                    info = HomePageObserveConfigJson.Instance.GetInfo(index);
                    break;
            }

            return info;
        }

        private void OnBtnCaidanDeselectEvent(ButtonMonoBehavior btn)
        {
            btn.transform.DOScale(1.0f, 0.2f);
            btn.transform.Find("icon").localScale = Vector3.one;
            btn.transform.Find("selected").localScale = Vector3.zero;
        }

        private void OnBtnGameSelectEvent(ButtonMonoBehavior btn)
        {
            isTop = true;

            // Grid focus disables the top button, and menu focus turns it on again.
            this.cancelBtn.interactable = false;

            this.isPanel1_subPanel_btns = false;

            btn.transform.DOScale(1.1f, 0.2f).SetEase(Ease.InOutQuart);
            this.top_normal.gameObject.SetActive(true);

            btn.transform.Find("selected").localScale = Vector3.one;

            // The row number comes from the parent's name suffix; a parent ending in _2 uses stop
            // panel1_locations[2].
            string panelName = btn.transform.parent.name;
            string str = panelName.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries)[1];
            int argIndex = Convert.ToInt32(str);

            this.panel1_contain.DOLocalMoveY(panel1_locations[argIndex].localPosition.y, 0.5f);

            bg.DOMoveY(panel1_locations[argIndex].position.y, 1f);

            // Rows 0 and 1 leave the menu usable and deeper rows disable it, but
            // SetCaidanInterable(1) below runs last and leaves only caidan_btns[0] enabled.
            bool flag = argIndex < 2 ? true : false;
            this.caidan_btn_0.interactable = flag;

            for (int i = 0; i < caidan_btns.Length; i++)
            {
                caidan_btns[i].interactable = flag;
            }

            // Grid focus always shows panel 1 and marks menu 1 as current.
            this.MoveHorizon(1);

            SetCaidanInterable(1);
            SelectedCaidanUI(1);
        }

        /// <summary>
        /// An index of 0 enables only caidan_btn_0, and a negative index enables every menu button.
        /// A positive n disables caidan_btn_0 and enables only caidan_btns[n - 1], so 3 enables
        /// caidan_btns[2]. A positive n above the array length leaves every menu button disabled.
        /// </summary>
        void SetCaidanInterable(int index)
        {
            if (index == 0)
            {
                this.caidan_btn_0.interactable = true;

                for (int i = 0; i < caidan_btns.Length; i++)
                {
                    this.caidan_btns[i].interactable = false;
                }
            }
            else if (index < 0)
            {
                this.caidan_btn_0.interactable = true;
                for (int i = 0; i < caidan_btns.Length; i++)
                {
                    this.caidan_btns[i].interactable = true;
                }
            }
            else
            {
                this.caidan_btn_0.interactable = false;
                for (int i = 0; i < caidan_btns.Length; i++)
                {
                    if (i == index - 1)
                    {
                        this.caidan_btns[i].interactable = true;
                    }
                    else
                    {
                        this.caidan_btns[i].interactable = false;
                    }
                }
            }
        }

        private void OnBtnGameDeselectEvent(ButtonMonoBehavior btn)
        {
            btn.transform.DOScale(1.0f, 0.2f);
            btn.transform.Find("selected").localScale = Vector3.zero;
        }

        private void OnBtnGameTopSelectEvent(ButtonMonoBehavior btn)
        {
            isTop = true;

            // Top-row focus hides top_normal; the menu enabling set by the row flag below stays,
            // because no SetCaidanInterable call follows.
            this.top_normal.gameObject.SetActive(false);

            btn.transform.Find("selected").localScale = Vector3.one;

            this.MoveHorizon(1);

            string panelName = btn.transform.parent.name;
            UnityEngine.Debug.Log("row:" + panelName);
            string str = panelName.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries)[1];
            int argIndex = Convert.ToInt32(str);

            this.panel1_contain.DOLocalMoveY(panel1_locations[argIndex].localPosition.y, 0.5f);

            bg.DOMoveY(panel1_locations[argIndex].position.y, 1f);

            bool flag = argIndex < 2 ? true : false;

            this.caidan_btn_0.interactable = flag;

            for (int i = 0; i < caidan_btns.Length; i++)
            {
                caidan_btns[i].interactable = flag;
            }

            SelectedCaidanUI(1);
        }

        private void OnBtnGameTopDeselectEvent(ButtonMonoBehavior btn)
        {
            btn.transform.Find("selected").localScale = Vector3.zero;
        }

        private void OnBtnSubPnl1SelectEvent(ButtonMonoBehavior btn)
        {
            // Unit buttons are not the top area, so Esc on the featured panel sends focus back to
            // the menu instead of leaving.
            isTop = false;

            this.top_normal.gameObject.SetActive(false);

            btn.transform.DOScale(1.1f, 0.2f);
            btn.transform.Find("selected").localScale = Vector3.one;

            this.MoveHorizon(1);

            string panelName = btn.transform.parent.name;
            string str = panelName.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries)[1];
            int argIndex = Convert.ToInt32(str);

            this.panel1_contain.DOLocalMoveY(panel1_locations[argIndex].localPosition.y, 0.5f);

            bg.DOMoveY(panel1_locations[argIndex].position.y, 1f);

            bool flag = argIndex < 2 ? true : false;

            this.caidan_btn_0.interactable = flag;

            for (int i = 0; i < caidan_btns.Length; i++)
            {
                caidan_btns[i].interactable = flag;
            }

            string btnName = btn.gameObject.name;
            string btnStr = btnName.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries)[1];
            int btnIndex = Convert.ToInt32(btnStr);
            // Units sit in rows of four: a name ending in _9 gives (9 - 1) / 4 = 2 and stop 1, _13
            // gives 3 and stop 2, and the first two rows both use stop 0.
            int temp = (btnIndex - 1) / 4;
            int locationIndex = (temp <= 1) ? 0 : temp - 1;
            this.panel1_sub.DOLocalMoveY(panel1_sub_locations[locationIndex].localPosition.y, 0.5f);

            // Turns on the Down-key check in Update.
            isPanel1_subPanel_btns = true;

            SelectedCaidanUI(1);
        }

        private void OnBtnSubPnl1DeselectEvent(ButtonMonoBehavior btn)
        {
            btn.transform.DOScale(1.0f, 0.2f);
            btn.transform.Find("selected").localScale = Vector3.zero;

        }

        private void MoveHorizon(int panelIndex)
        {
            // Panel 1 sits at x 0 and each later panel 1280 further left; panel 4 goes to -3840.
            var xLoc = -1280 * (panelIndex - 1);

            this.panel_main_horizon.DOLocalMoveX(xLoc, 0.4f);
        }

        private void OnColumnBtnItemSelectEvent(ButtonMonoBehavior btn)
        {
            isJingXuanPnl = false;

            //禁止顶部按钮
            this.cancelBtn.interactable = false;

            btn.transform.DOScale(1.1f, 0.2f);
            btn.transform.Find("selected").localScale = Vector3.one;

            // Three levels up is the column container; its name suffix is the panel number used
            // for the slide, the menu state and the column's vertical scroll.
            string panelName = btn.transform.parent.parent.parent.name;
            string str = panelName.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries)[1];
            int argIndex = Convert.ToInt32(str);

            this.MoveHorizon(argIndex);

            // The direct parent is a row; LoadColumn places every button under row_0, which gives
            // index 0 and the first vertical stop.
            string panelName2 = btn.transform.parent.name;
            string str2 = panelName2.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries)[1];
            int index = Convert.ToInt32(str2);

            this.panel1_contain.DOLocalMoveY(panel1_locations[index].localPosition.y, 0.5f);

            bg.DOMoveY(panel1_locations[index].position.y, 1f);

            bool flag = index < 2 ? true : false;

            this.caidan_btn_0.interactable = flag;

            for (int i = 0; i < caidan_btns.Length; i++)
            {
                caidan_btns[i].interactable = flag;
            }

            // Runs after the flag loop, so only this column's menu button stays enabled.
            SetCaidanInterable(argIndex);

            string moveName = btn.gameObject.name;
            string moveStr = moveName.Split(new char[] { '_' }, StringSplitOptions.RemoveEmptyEntries)[1];
            int moveIndex = Convert.ToInt32(moveStr);
            // Scrolls the column by rows of four: items 1-8 keep y 0, item 9 gives row 2 and y
            // 126, and item 13 gives row 3 and y 326.
            int moveTemp = (moveIndex - 1) / 4;
            int yLoc = ((moveTemp - 2) < 0) ? 0 : 126 + 200 * (moveTemp - 2);
            panel_contains[argIndex - 1].DOLocalMoveY(yLoc, 0.5f);
            //菜单隐藏，侧边栏显示
            for (int i = 0; i < caidan_btns.Length; i++)
            {
                if (i == argIndex - 1)
                {
                    caidan_btns[argIndex - 1].transform.Find("icon").localScale = Vector3.zero;
                    caidan_btns[argIndex - 1].transform.Find("selected").localScale = Vector3.one;
                }
                else
                {
                    caidan_btns[i].transform.Find("icon").localScale = Vector3.one;
                    caidan_btns[i].transform.Find("selected").localScale = Vector3.zero;
                }
            }

            // Repeats the icon and marker switch and also hides the marker's inner image.
            SelectedCaidanUI(argIndex);
        }

        /// <summary>
        /// Marks menu panelIndex as current: its icon is hidden and its selected marker shown,
        /// while the first Image on or under that marker is scaled to zero; the focus handler
        /// scales that image to one instead. Every other menu button shows its icon again, and a
        /// panelIndex outside 1 to the array length resets them all.
        /// </summary>
        private void SelectedCaidanUI(int panelIndex)
        {
            for (int i = 0; i < caidan_btns.Length; i++)
            {
                if (i == panelIndex - 1)
                {
                    caidan_btns[panelIndex - 1].transform.Find("icon").localScale = Vector3.zero;
                    caidan_btns[panelIndex - 1].transform.Find("selected").localScale = Vector3.one;

                    Image img = caidan_btns[panelIndex - 1].transform.Find("selected").GetComponentInChildren<Image>();
                    img.transform.localScale = Vector3.zero;
                }
                else
                {
                    caidan_btns[i].transform.Find("icon").localScale = Vector3.one;
                    caidan_btns[i].transform.Find("selected").localScale = Vector3.zero;
                }
            }
        }

        private void OnColumnBtnDeselectEvent(ButtonMonoBehavior btn)
        {
            btn.transform.DOScale(1.0f, 0.2f);
            btn.transform.Find("selected").localScale = Vector3.zero;
        }

        /// <summary>
        /// mask遮罩
        /// </summary>
        /// <param name="show"></param>
        private void ShowLoding(bool show)
        {
            // Shows or hides the loading overlay; DataMgr calls it through the handler that
            // OnEnter registers.
            loding.gameObject.SetActive(show);
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            // Entering restarts the 0.8 s Esc lockout counted in EscUpdate.
            isResume = false;
            resumeCount = 0;

            SingletonMono<SoundMgr>.Instance.StopAllClip();

            //赋值
            UIManager.Instance.homePage = transform;
            //上传日志
            WebMgr.AddAccessLog(LogPnlName.home_column, "column");
            //背景音乐
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMMain",false,0.48f);

            // Sets home mode and then registers ShowLoding with DataMgr, so other code can toggle
            // the overlay; OnExit removes the same handler.
            DataMgr.Instance.GamePlayMode = GamePlayModeEnum.Home;

            //在首页先做公共数据初始化，再设置其他页面是否显示遮罩
            DataMgr.Instance.RegisterSetGameModeEvent(ShowLoding);

            //停止显示占位符
            ShowLoding(false);
            loding.gameObject.SetActive(false);
            
            // Coming back from a PK or a unit review only clears both flags and focuses the last
            // button again; login, user info and grid setup are skipped.
            if (DataMgr.isPkHome || DataMgr.isUnitReview)
            {
                DataMgr.isPkHome = false;
                DataMgr.isUnitReview = false;
                if (null != currentBtn)
                {
                    currentBtn.Select();
                }
            }
            else
            {
                // User info, unit buttons and their locks wait for the login callback, and
                // achievements are requested 0.2 s after that.
                LoginModule.Instance.LoginGameUsr(DataMgr.Instance.Player, () =>
                {
                    InitUsrInfo();
                    InitButtomBtns();
                    InitButtomBtnsLock();
                    GameTool.Instance.DelaySeconds(0.2f, () =>
                    {
                        LoginModule.Instance.GetAchieveDataAPI(DataMgr.Instance.Player);
                    });
                });

                // The grid does not wait for login and starts loading at once.
                InitGrid();
            }
        }

        /// <summary>
        /// Pairs each HomePageConfigJson entry with a grid button: entries 0-4 use game_btns[0-4],
        /// entry 5 uses game_btns[8], entry 6 gets no item, entries 7-11 use game_top_btns[0-4],
        /// and entries from 12 on use game_btns[i - 7], so entry 12 uses game_btns[5].
        /// </summary>
        void InitGrid()
        {
            int length = HomePageConfigJson.Instance.Length();
            for (int i = 0; i < length; i++)
            {
                HomePageConfig info = HomePageConfigJson.Instance.GetInfo(i);
                //第一行
                Button btn = null;
                if (i <= 4)
                {
                    btn = game_btns[i];
                }
                else if (i <= 5)
                {//空着一格
                    btn = game_btns[8];
                }
                else if (i <= 6)
                {//主群
                    continue;
                }
                else if (i <= 11)
                {
                    btn = game_top_btns[i - 7];
                }
                else
                {
                    btn = game_btns[i - 7];
                }

                main_pnl_items.Add(new HomePageMainPnlItem(this, btn, info.locationIndex, info.btnText, info.functionLink, info.pay));
            }
            // Three chains load artwork for entries 0-4, 5-9 and 10 up to length; each chain loads
            // one entry at a time, and the three run side by side.
            LoadHomePageMainUI(0, 5);
            LoadHomePageMainUI(5, 10);
            LoadHomePageMainUI(10, length);
        }

        void InitButtomBtnsLock()
        {
            var challenge = Singleton<GradeDataMgr>.Instance.UnitChallenge;
            for (int i = 0; i < panel1_subPanel_btns.Length; i++)
            {
                Transform lockTr = panel1_subPanel_btns[i].transform.Find("lock");
                // Locks are hidden on every button when the player has no order or the pay type is
                // monthly. Otherwise the first challenge buttons are unlocked: challenge 3 unlocks
                // indices 0-2 and locks the rest, and challenge 0 locks them all.
                if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer() || GlobalConfig.Instance.payTypeEnum.Equals(PayTypeEnum.MONTH_PAY))
                {
                    lockTr.localScale = Vector3.zero;
                }
                else
                {
                    if (i <= challenge - 1)
                    {
                        lockTr.localScale = Vector3.zero;
                    }
                    else
                    {
                        lockTr.localScale = Vector3.one;
                    }
                }
            }
        }

        /// <summary>
        /// Loads entry index, places its bundle object under hpBtnImgs[locationIndex], fills the
        /// text label when btnText is set and switches the Spine SkeletonGraphic shaders, then
        /// calls itself with index + 1 until it reaches length.
        /// </summary>
        void LoadHomePageMainUI(int index, int length)
        {
            Debug.Log("LoadHomePageMainUI:" + index);
            if (index < length)
            {
                HomePageConfig hpc = HomePageConfigJson.Instance.GetInfo(index);
                SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServer<GameObject>(hpc.imgName, (obj, objName) =>
                {
                    //放背景
                    ResourcesMgr.InstantiateInstance(obj.transform, hpBtnImgs[hpc.locationIndex], Vector3.zero, Vector3.one);
                    if (!string.IsNullOrEmpty(hpc.btnText))
                    {
                        // The label is the sibling named text of the image parent, and it is
                        // skipped when absent.
                        Transform parent = hpBtnImgs[hpc.locationIndex].parent.Find("text");
                        if (null != parent)
                        {
                            parent.localScale = Vector3.one;
                            parent.GetComponentInChildren<Text>().text = hpc.btnText;
                        }
                    }

                    var graphics = obj.GetComponentsInChildren<Spine.Unity.SkeletonGraphic>();
                    for (int i = 0; i < graphics.Length; i++)
                    {
                        graphics[i].material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
                    }

                    LoadHomePageMainUI(++index, length);
                }, -1, false, null, assetType);
            }
            else
            {
                Debug.Log("loaded!");
            }
        }

        /// <summary>
        /// Pairs config entry i with panel1_subPanel_btns[i], so the config cannot list more
        /// entries than there are unit buttons.
        /// </summary>
        void InitButtomBtns()
        {
            for (int i = 0, loopLength = HomePageButtomBtnsConfigJson.Instance.Length(); i < loopLength; i++)
            {
                HomePageButtomBtn info = HomePageButtomBtnsConfigJson.Instance.GetInfo(i);
                homePageButtomItems.Add(new HomePageButtomItem(this, panel1_subPanel_btns[i], info.unit, info.btnText, info.pay));
            }
        }

        public void InitUsrInfo()
        {
            nickName.text = DataMgr.Instance.GetNickName();
            int headImgIndex = DataMgr.Instance.GetHeadImg();
            // The head prefab is requested as a remote asset, not with the grid's per-channel
            // assetType.
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(HeadImageJsonMgr.Instance.GetHeadPrefabPathById(headImgIndex), (obj, name) =>
            {
                // Destroying the previous avatar first keeps only one under AvatarParent when the
                // method runs more than once.
                if (null != myPho)
                {
                    GameObject.Destroy(myPho.gameObject);
                }
                myPho = ResourcesMgr.InstantiateInstance(obj.transform, this.AvatarParent, Vector3.zero, 0.57f * Vector3.one);

            }, -1, false, null, AssetType.REMOTE));

            scoreTxt.text = PkDataMgr.Instance.GetBrainScore().ToString();
            dayTxt.text = DataMgr.Instance.GetLearnDays().ToString() + "天";
        }

        /// <summary>
        /// False means Esc is ignored; Start, OnEnter and OnResume clear it, and EscUpdate sets it
        /// again after 0.8 s.
        /// </summary>
        bool isResume = true;
        public override void OnResume()
        {
            base.OnResume();
            // Resume repeats the lockout reset, overlay, log and music of OnEnter, then focuses
            // currentBtn again and rebuilds the locks from the current order and challenge data.
            isResume = false;
            resumeCount = 0;

            //停止显示占位符
            ShowLoding(false);
            //上传日志
            WebMgr.AddAccessLog(LogPnlName.home_column, "column");
            //背景音乐
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMMain", false, 0.48f);

            if (null != currentBtn)
            {
                currentBtn.Select();
            }

            //刷新锁
            InitButtomBtnsLock();
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnExit()
        {
            base.OnExit();

            // Undoes the registration made in OnEnter.
            DataMgr.Instance.UnRegisterSetGameModeEvent(ShowLoding);
        }

        /// <summary>
        /// Set once an Esc press is handled; EscUpdate then ignores input for 0.2 s.
        /// </summary>
        bool isStartCount = false;
        float resumeCount = 0;
        float escUpdateTimer = 0;
        /// <summary>
        /// Works in three stages: for the 0.8 s after enter or resume it only counts time, for the
        /// 0.2 s after a handled press it only counts time, and otherwise it acts on a new Esc
        /// press.
        /// </summary>
        void EscUpdate()
        {
            if (!isResume)
            {
                resumeCount += Time.deltaTime;
                if (resumeCount > 0.8f)
                {
                    resumeCount = 0;
                    isResume = true;
                }

                return;
            }

            if (isStartCount)
            {
                escUpdateTimer += Time.deltaTime;
                if (escUpdateTimer > 0.2f)
            {
                escUpdateTimer = 0;
                isStartCount = false;
            }

                return;
            }

            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {//退出应用
                //1.判断是否精选面板
                if (isJingXuanPnl)
                {
                    if (isTop)
                    {
                        // In the featured panel's top area, Esc quits unless the page was reached
                        // from the map on a non-monthly plan, in which case it goes back to the
                        // map panel. The channel config decides whether the quit happens at once
                        // or through a confirmation panel.
                        if (!DataMgr.isMapHome || GlobalConfig.Instance.payTypeEnum.Equals(PayTypeEnum.MONTH_PAY))
                        {
                            if (ChannelConfigJsonMgr.Instance.HomepageForceQuitApp(GlobalConfig.Instance.channel))
                            {
                                UnityEngine.Debug.Log("退出应用");
                                HomeQuit.Instance.QuitApp();
                            }
                            else
                            {
                                UIManager.Instance.PushPanel(UIPanelType.QuitApp, false);
                            }
                        }
                        else
                        {
                            UIManager.Instance.PushPanelAsync(UIPanelType.MapPrimary, true);
                        }
                    }
                    else
                    {
                        // Below the top area of the featured panel, Esc first gives focus back to
                        // menu 1.
                        caidan_btns[0].Select();
                    }
                    isStartCount = true;
                }
                else
                {
                    // From any column, Esc focuses menu 1 again.
                    caidan_btns[0].Select();
                    isStartCount = true;
                }
            }
        }

        private void OnDestroy()
        {
            //加载资源管理器也销毁
            if (SingletonMono<ResourcesMgr>.Instance)
            {
                // Stops every coroutine on the shared ResourcesMgr, not only the ones this panel
                // started; the Unity object check skips this when the manager is already
                // destroyed.
                SingletonMono<ResourcesMgr>.Instance.StopAllCoroutines();
            }
            StopAllCoroutines();
        }

        void Update()
        {
            // While the panel's CanvasGroup is not interactable, key sounds, Esc and the Down
            // check are all skipped.
            if (!this.canvasGroup.interactable)
            {
                return;
            }

            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();

            EscUpdate();

            // 当按键按下
            if (this.isPanel1_subPanel_btns && SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Down))
            {
                string btnName = UITool.Instance.GetCurrentSelectedBtnName();
                // Only unit_29 and unit_30 trigger the hint.
                if ("unit_29".Equals(btnName) || "unit_30".Equals(btnName))
                {
                    UnityEngine.Debug.Log("按一下返回键，返回页面顶部！");
                    // The y < 200 test stops the hint from starting again: after the snap to 200
                    // the panel waits 2.5 s and then slides to -20 over 0.5 s, and presses during
                    // that wait are ignored. Any running topInfo tween is killed first so that it
                    // cannot undo the snap.
                    if (this.topInfo.localPosition.y < 200)
                    {
                        this.back.DOShakePosition(1.5f, 8f, 10, 90f, false, true);
                        this.topInfo.transform.DOKill();
                        this.topInfo.localPosition = new Vector3(this.topInfo.localPosition.x, 200f);
                        this.topInfo.DOLocalMoveY(-20f, 0.5f).SetDelay(2.5f);
                    }
                }
            }
        }
    }
}
