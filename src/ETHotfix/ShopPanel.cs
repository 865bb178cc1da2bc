/*
 * Runs a paged, keyboard-driven shop. Start collects eight buttons per page background. OnEnter
 * subscribes to data events, loads the player's head image and calls Init, which reads the goods
 * list and streams each good's asset bundle into its button slot. A good's list position fixes its
 * slot: index / 8 + 1 is the page and index % 8 + 1 is the slot. Purchases go through DataMgr and
 * PropDataMgr, whose change events call back into the update handlers to refresh counters, fly a
 * copy of the good to its target and mark owned goods. Two loading flags block arrows, purchases
 * and Escape until both loads finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace ETHotfix
{
    public class ShopPanel : BasePanel
    {
        /// <summary>
        /// root用于dotween移动类Prefab的父级
        /// </summary>
        public Transform root;
        /// <summary>
        /// 游标
        /// </summary>
        public Transform finger;
        /// <summary>
        /// 页面背景
        /// </summary>
        public Transform[] pages;
        /// <summary>
        /// 左翻页箭头
        /// </summary>
        public Button leftBtn;
        /// <summary>
        /// 右翻页箭头
        /// </summary>
        public Button rightBtn;

        /// <summary>
        /// 每一页的商品按钮
        /// </summary>
        private List<List<Button>> pagesBtnList = new List<List<Button>>();

        /// <summary>
        /// Filled by Init from the remote goods JSON, and its order decides each good's page and
        /// slot. The tool counter handlers pass list indices 0, 1 and 2 for the strengthen, tips
        /// and protect goods.
        /// </summary>
        private List<ShopGood> goodList;

        /// <summary>
        /// 道具购买后的背包动画飞行目标
        /// </summary>
        public Transform[] bags;
        /// <summary>
        /// 头像上传的动画飞行目标
        /// </summary>
        public Transform pho;
        /// <summary>
        /// 头像图片飞行目标
        /// </summary>
        private Transform phoImg;
        /// <summary>
        /// 头像飞行目标的昵称文本
        /// </summary>
        public Text phoName;

        /// <summary>
        /// 脑力魔法棒数量显示文本
        /// </summary>
        public Text toolStrengthen;
        /// <summary>
        /// 提示药水数量显示文本
        /// </summary>
        public Text toolTips;
        /// <summary>
        /// 保护罩数量显示文本
        /// </summary>
        public Text toolProtect;
        /// <summary>
        /// 金币数量显示文本
        /// </summary>
        public Text coinText;

        /// <summary>
        /// 当前页面索引(从1开始)
        /// </summary>
        private int pageIndex = 1;
        /// <summary>
        /// 最大页数(从1开始)
        /// </summary>
        private int pageMax = 5;

        /// <summary>
        /// Both flags start true, so nothing can be bought before loading ends. isLoadingMyPho
        /// clears when the head image is instantiated, and isLoadingListImg clears when the bundle
        /// loader reports the last good finished.
        /// </summary>
        private bool isLoadingMyPho = true, isLoadingListImg = true;

        /// <summary>
        /// Builds pagesBtnList by finding the children good1 to good8 under every page, so each
        /// page must contain all eight. OnEnter indexes pagesBtnList[0][0], so it relies on this
        /// having run first.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            finger.GetComponentInChildren<Animator>().SetBool("isPlay",true);

            //初始化Page
            for (int i = 0; i < pages.Length; i++)
            {
                List<Button> tempBtnList = new List<Button>();
                for (int j = 0; j < 8; j++)
                {
                    Button tempBtn = pages[i].Find("good" + (j+1)).GetComponent<Button>();
                    // Every good button shares one handler, which works out which good was clicked
                    // from the selected object's name.
                    tempBtn.onClick.AddListener(OnShopGoodBtnClick);
                    tempBtnList.Add(tempBtn);
                }
                pagesBtnList.Add(tempBtnList);
            }

            //按钮添加回调
            leftBtn.onClick.AddListener(OnLeftArrowClick);
            rightBtn.onClick.AddListener(OnRightArrowClick);
        }

        /// <summary>
        /// Steps back one page. At page 1 the left arrow is hidden and focus moves to the right
        /// arrow, so keyboard selection is not left on a hidden button; hiding the arrow is what
        /// keeps pageIndex from going below 1.
        /// </summary>
        private void OnLeftArrowClick()
        {
            if(IsLoading == true)
            {
                return;
            }
            pageIndex--;
            ShowPage(pageIndex);

            if(pageIndex <= 1)
            {
                leftBtn.gameObject.SetActive(false);
                rightBtn.gameObject.SetActive(true);
                rightBtn.Select();
            }
            else
            {
                rightBtn.gameObject.SetActive(true);
            }
        }
        
        /// <summary>
        /// Steps forward one page. At pageMax the right arrow is hidden and focus moves to the left
        /// arrow, which keeps pageIndex from going past pageMax.
        /// </summary>
        private void OnRightArrowClick()
        {
            if(IsLoading == true)
            {
                return;
            }
            pageIndex++;
            ShowPage(pageIndex);

            if(pageIndex >= pageMax)
            {
                leftBtn.gameObject.SetActive(true);
                rightBtn.gameObject.SetActive(false);
                leftBtn.Select();
            }
            else
            {
                leftBtn.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 展示页面
        /// </summary>
        /// <param name="index"></param>
        private void ShowPage(int index)
        {
            // index is 1-based, so index 2 activates pages[1] and hides every other page. An index
            // outside 1..pages.Length hides them all.
            for(int i = 0; i < pages.Length; i++)
            {
                if(index == i + 1)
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
        /// 商品按钮回调
        /// </summary>
        private void OnShopGoodBtnClick()
        {
            // Ignored while either load is running, because goodList and the slot contents may
            // still be incomplete.
            if(IsLoading == true)
            {
                return;
            }

            //记录当前选中对象
            currentBtn = UITool.Instance.GetCurrentSelectedGameObject().GetComponent<Button>();

            // The clicked button is also stored in currentBtn so OnResume can reselect it after a
            // popup. Buttons are named good1 to good8, so splitting "good3" on "good" leaves {"3"}
            // and gives goodNum 3. That number is the slot on the current page, which PageTool
            // combines with pageIndex.
            string tempStrName = EventSystem.current.currentSelectedGameObject.name;

            // 用“good”来分割字符串
            string[] str = tempStrName.Split(new string[] { "good" }, StringSplitOptions.RemoveEmptyEntries);

            if (str == null)
            {
                return;
            }
            if (str.Length < 1)
            {
                return;
            }

            //序号从1开始
            int goodNum = Convert.ToInt32(str[0]);

            //获取**货物的索引
            int index = PageTool.PageConvertToIndex(8, pageIndex, goodNum);

            //商品消耗金币数量
            int payGoldNum = 0;

            try
            {
                // A non-numeric gold value makes Convert.ToInt32 throw, and the catch rethrows it,
                // so the purchase stops here.
                payGoldNum = Convert.ToInt32(goodList[index].gold);
            }
            catch (Exception)
            {
                throw;
            }
            
            int coin = DataMgr.Instance.Coin;

            // Only a strictly greater price is refused. A price equal to the balance goes through
            // and leaves zero coins.
            if(payGoldNum > coin)
            {
                Debuger.Log("金币不足！！！");
                UIManager.Instance.PushPanel(UIPanelType.PopWindow, false, "金币不足，快去完成任务，获取更多金币奖励吧!", "SoundNoCoin");
                return;
            }

            SoundMgr.Instance.PlayClip("EffectShopBuy", false);

            // Unknown type strings fall back to tool. Each branch deducts coins with a negative
            // AddCoin before granting the item.
            GoodType type = ConvertToGoodType(goodList[index].type);
            switch(type)
            {
                case GoodType.tool:
                    DataMgr.Instance.AddCoin(-payGoldNum);
                    // Tool goods are told apart by their display text. Any text other than the
                    // first two names grants a protect shield.
                    if(goodList[index].textContext == "脑力加倍魔法棒")
                    {
                        PropDataMgr.Instance.AddToolStrenghthen(1);
                    }
                    else if(goodList[index].textContext == "提示药水")
                    {
                        PropDataMgr.Instance.AddToolTips(1);
                    }
                    else
                    {
                        PropDataMgr.Instance.AddToolProtect(1);
                    }
                    break;
                case GoodType.pho:
                        int id=1;
                        try
                        {
                            id = Convert.ToInt32(goodList[index].foreign);
                        }
                        catch (Exception)
                        {
                            id = 1;
                            throw;
                        }
                        // A head already in headStore is refused before any coins are taken, so a
                        // repeat purchase costs nothing.
                        if (DataMgr.Instance.Player.headStore.Contains(id))
                        {
                            UIManager.Instance.PushPanel(UIPanelType.PopWindow,false,"您已经购买头像，不能重复购买哦！","SoundGoodBuy");
                            return;
                        }
                        DataMgr.Instance.AddCoin(-payGoldNum);
                        // Adds the head to the owned store and equips it at once.
                        DataMgr.Instance.AddHeadImgItem(id);
                        DataMgr.Instance.SetHeadImg(id);
                    break;
                case GoodType.skin:
                    int skinId=1;
                    try {
                        skinId = Convert.ToInt32(goodList[index].foreign);
                    }
                    catch (Exception) {
                        skinId = 1;
                        throw;
                    }
                    Debug.Log("buy skinId:" + skinId);
                    Debug.Log(DataMgr.Instance.GetSkinStore().Count);
                    // Skins follow the same order as heads: duplicate check, then deduct coins,
                    // add to the store and equip.
                    if (DataMgr.Instance.GetSkinStore().Contains(skinId)) {
                        UIManager.Instance.PushPanel(UIPanelType.PopWindow, false, "您已经购买皮肤，不能重复购买哦！", "SoundGoodBuy");
                        return;
                    }
                    DataMgr.Instance.AddCoin(-payGoldNum);
                    DataMgr.Instance.AddSkinItem(skinId);
                    Debug.Log(DataMgr.Instance.GetSkinStore().Count);
                    DataMgr.Instance.SetSkin(skinId);
                    break;
                default:
                    break;
            }
        }

        private GoodType ConvertToGoodType(string type)
        {
            // Enum.Parse is case-sensitive here, so the string must be exactly tool, pho or skin.
            // A null, empty or unknown value is logged and treated as tool.
            GoodType goodType = GoodType.tool;

            try
            {
                goodType = (GoodType)System.Enum.Parse(typeof(GoodType), type);
            }
            catch(Exception e)
            {
                Debuger.Log(e);
            }
            
            return goodType;
        }

        /// <summary>
        /// Runs on every OnEnter. It reloads the goods list, sets pageMax and hides the unused
        /// slots on the last page. Example with 20 goods: pageNum = 20 / 8 + 1 = 3 and lastIndex =
        /// 20 % 8 + 1 = 5, so slots from index 4 on page 3 (good5 to good8) are hidden.
        /// </summary>
        private void Init()
        {
            //初始化商品
            goodList = BaseJsonRemote<ShopGoodJsonMgr, ShopGood>.Instance.GetShopGoodList();
            int pageNum = goodList.Count / 8 + 1;
            int lastIndex = goodList.Count % 8 + 1;
            pageMax = pageNum;

            //隐藏页面中多余的商品按钮
            for(int i = lastIndex - 1; i < pagesBtnList[pageNum - 1].Count; i++)
            {
                pagesBtnList[pageNum - 1][i].gameObject.SetActive(false);
            }
            
            // The bundle names are the goods' goodName values, which InstanceGood later uses to
            // find each good again.
            List<string> tempStrList = new List<string>();
            for(int i = 0; i < goodList.Count; i++)
            {
                tempStrList.Add(goodList[i].goodName);
            }
            string[] allLoadAssetbundle = tempStrList.ToArray();

            isLoadingListImg = true;
            // The callback runs once per loaded asset. isFinsihAll is true on the final one, which
            // is when isLoadingListImg clears.
            ResourcesMgr.LoadAssetbundleArrServer<GameObject>(allLoadAssetbundle, (AssetAB<GameObject> assetab, bool isFinsihAll) => {
                GameObject go = assetab.AssetRes;
                string name = assetab.AssetName;

                this.InstanceGood(go, name);

                this.isLoadingListImg = !isFinsihAll;
            });
        }

        /// <summary>
        /// Finds the good by name, using index 0 if nothing matches, then fills its slot with the
        /// name, price and a model instance under the slot's good child. Example: index 11 gives
        /// page 11 / 8 + 1 = 2 and slot 11 % 8 + 1 = 4, which is button good4 on the second page.
        /// </summary>
        private void InstanceGood(GameObject goodObj, string name)
        {
            int index = 0;
            for(int i = 0; i < goodList.Count; i++)
            {
                if(name.Equals(goodList[i].goodName))
                {
                    index = i;
                    break;
                }
            }

            int pageNum = index / 8 + 1;
            int barIndex = index % 8 + 1;

            Transform fatherObj = pagesBtnList[pageNum - 1][barIndex - 1].transform;

            Text goodNameText = fatherObj.Find("name").GetComponent<Text>();
            Text goodGoldText = fatherObj.Find("btn_pay/Textgold").GetComponent<Text>();
            Transform goodPosObj = fatherObj.Find("good");

            goodNameText.text = goodList[index].textContext;
            goodGoldText.text = goodList[index].gold;

            //头像商品已购买的情况
            if(goodList[index].type == "pho")
            {
                // Owned heads and skins show the purchased label in place of the price.
                int id = Convert.ToInt32(goodList[index].foreign);
                if(DataMgr.Instance.GetHeadImageStore().Contains(id))
                {
                    goodGoldText.text = "已购买";
                }
            }
            else if(goodList[index].type == "skin") {
                int skinId = Convert.ToInt32(goodList[index].foreign);
                if (DataMgr.Instance.GetSkinStore().Contains(skinId)) {
                    goodGoldText.text = "已购买";
                }
            }

            GameObject goObj = ResourcesMgr.InstantiateInstance(goodObj.transform, goodPosObj).gameObject;
        }

        /// <summary>
        /// Loads the good's asset by name and hands it to MoveGood, which flies a copy from its
        /// slot.
        /// </summary>
        private void ToolNumUpdate(int goodIndex)
        {
            StartCoroutine(ResourcesMgr.Instance.LoadAssetbundleServerCrt<GameObject>(goodList[goodIndex].goodName, MoveGood));
        }

        /// <summary>
        /// Handles UpdateHeadStoreEvent with the new head id. The first pho good whose foreign
        /// value equals that id flies to the head frame. The frame's image is reloaded after 1.2
        /// seconds, once the 1.0 second flight has ended.
        /// </summary>
        private void HeadStoreUpdate(int index)
        {
            for(int i = 0; i < goodList.Count; i++)
            {
                if(goodList[i].type == "pho" && goodList[i].foreign == index.ToString())
                {
                    StartCoroutine(ResourcesMgr.Instance.LoadAssetbundleServerCrt<GameObject>(goodList[i].goodName, MoveGood));
                    break;
                }
            }
            StartCoroutine(LoadHeadImg(index, waitTime: 1.2f));
        }

        /// <summary>
        /// 移动**对象飞向背包
        /// </summary>
        /// <param name="goodObj"></param>
        private void MoveGood(GameObject goodObj, string name)
        {
            // Uses the same name lookup and page/slot arithmetic as InstanceGood, so the flight
            // starts from the good's own button.
            int index = 0;
            for(int i = 0; i < goodList.Count; i++)
            {
                if(name.Equals(goodList[i].goodName))
                {
                    index = i;
                    break;
                }
            }

            int pageNum = index / 8 + 1;
            int barIndex = index % 8 + 1;

            Transform fatherObj = pagesBtnList[pageNum - 1][barIndex - 1].transform;

            Vector3 fromPos = fatherObj.position;
            Vector3 toPos = Vector3.zero;
            GoodType type = ConvertToGoodType(goodList[index].type);
            // Tool goods fly to the bags entry at the good's list index, and heads fly to the head
            // frame. Skins and other types leave the target at Vector3.zero.
            switch(type)
            {
                case GoodType.tool:
                    toPos = bags[index].position;
                    break;
                case GoodType.pho:
                    toPos = pho.position;
                    break;
                default:
                    break;
            }

            // The price text is rewritten, then replaced by the purchased label if the head is
            // owned.
            Text goodGoldText = fatherObj.Find("btn_pay/Textgold").GetComponent<Text>();
            goodGoldText.text = goodList[index].gold;

            if(goodList[index].type == "pho")
            {
                int id = Convert.ToInt32(goodList[index].foreign);
                if(DataMgr.Instance.GetHeadImageStore().Contains(id))
                {
                    goodGoldText.text = "已购买";
                }
            }

            // The copy is parented to root, tweens for 1.0 second and is destroyed after 1.2
            // seconds, so it disappears shortly after arriving.
            var goodTemp = ResourcesMgr.InstantiateInstance(goodObj.transform, root);
            goodTemp.position = fromPos;
            Destroy(goodTemp.gameObject, 1.2f);
            goodTemp.DOMove(toPos, 1.0f);
        }

        /// <summary>
        /// 加载头像图片
        /// </summary>
        /// <param name="headID"></param>
        /// <param name="waitTime"></param>
        /// <returns></returns>
        private IEnumerator LoadHeadImg(int headID, float waitTime=0f)
        {
            // waitTime is 0 on the first load and 1.2 seconds after a head purchase, which lets
            // the flight finish before the frame changes.
            yield return new WaitForSeconds(waitTime);

            phoName.text = DataMgr.Instance.GetNickName();
            
            // Blocks purchases, paging and Escape until the callback below places the new image.
            isLoadingMyPho = true;
            ResourcesMgr resMgr = ResourcesMgr.Instance;
            
            // 请求服务器
            StartCoroutine(resMgr.LoadAssetbundleServerCrt<GameObject>(BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadPrefabPathById(headID),
            (obj, name) => {

                // Only one head image is kept. The previous instance is destroyed before the new
                // one is created under pho at 0.72 scale.
                if(phoImg != null)
                {
                    Destroy(phoImg.gameObject);
                }
                phoImg = ResourcesMgr.InstantiateInstance(obj.transform, pho, Vector3.zero, 0.72f * Vector3.one);
                isLoadingMyPho = false;
            }));
        }

        private void InitHeadImg()
        {
            StartCoroutine(LoadHeadImg(DataMgr.Instance.GetHeadImg()));
        }

        private void InitToolNum()
        {
            // Counters start from the PropDataMgr values, and the update events keep them current
            // afterwards.
            toolStrengthen.text = PropDataMgr.Instance.ToolStrength.ToString();
            toolTips.text = PropDataMgr.Instance.ToolTips.ToString();
            toolProtect.text = PropDataMgr.Instance.ToolProtect.ToString();
        }

        /// <summary>
        /// Each tool counter handler shows the count passed by the event, then animates the good at
        /// its fixed list index: 0 here, 1 for tips, 2 for protect.
        /// </summary>
        private void ToolStrengthenNumUpdate(int num)
        {
            toolStrengthen.text = num.ToString();
            ToolNumUpdate(0);
        }

        private void ToolTipsNumUpdate(int num)
        {
            toolTips.text = num.ToString();
            ToolNumUpdate(1);
        }

        private void ToolProtectNumUpdate(int num)
        {
            toolProtect.text = num.ToString();
            ToolNumUpdate(2);
        }

        /// <summary>
        /// Shows the coin balance passed by the coin event registered in OnEnter.
        /// </summary>
        private void CoinNumUpdate(int coinNum)
        {
            coinText.text = coinNum.ToString();
        }

        private void InitCoinText()
        {
            coinText.text = DataMgr.Instance.Coin.ToString();
        }

        /// <summary>
        /// Names must match the type strings in the goods data exactly, because ConvertToGoodType
        /// parses them by name.
        /// </summary>
        private enum GoodType
        {
            tool,
            pho,
            skin,
        }

        /// <summary>
        /// Handles the skin event. Every skin good whose foreign id equals skinid gets the
        /// purchased label. Its button is located from the good's own id through PageTool with
        /// eight per page, not from its list position, and the local pageIndex shadows the field
        /// without changing the shown page.
        /// </summary>
        private void UpdateSkinState(int skinid) {
            Debug.Log("skinid:" + skinid);
            for (int i = 0; i < goodList.Count; i++) {
                if ("skin".Equals(goodList[i].type)) {
                    int skinId = Convert.ToInt32(goodList[i].foreign);
                    if (skinid == skinId) {
                        int id = Convert.ToInt32(goodList[i].id);
                        int pageIndex = PageTool.ToPage(id, 8);
                        int indexId = PageTool.ToPageIndex(id, 8);
                        Debug.Log("goodId:" + id);
                        Debug.Log("pageNum:" + pageIndex);
                        Debug.Log("indexNum:" + indexId);
                        Button goodBtn = pagesBtnList[pageIndex - 1][indexId - 1];
                        Transform goBtnTransform = goodBtn.transform;
                        Text goodGoldText = goBtnTransform.Find("btn_pay/Textgold").GetComponent<Text>();
                        goodGoldText.text = "已购买";
                    }
                }
            }
        }

        #region 生命周期
        /// <summary>
        /// Focus starts on the first good of page 1 and is stored in currentBtn for OnResume. Each
        /// subscription made here is removed one for one in OnExit.
        /// </summary>
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);

            this.canvasGroup.alpha = 1f;
            WebMgr.AddAccessLog(LogPnlName.store_column, "column");
            
            SoundMgr.Instance.StopAllClip();

            pagesBtnList[0][0].Select();
            currentBtn = pagesBtnList[0][0];

            finger.localScale = Vector3.one;

            DataMgr.Instance.UpdateHeadStoreEvent += HeadStoreUpdate;
            DataMgr.Instance.RegisterSkinEvent(UpdateSkinState);

            PropDataMgr.Instance.UpdateToolStrengthEvent += ToolStrengthenNumUpdate;
            PropDataMgr.Instance.UpdateToolTipsEvent += ToolTipsNumUpdate;
            PropDataMgr.Instance.UpdateToolProtectEvent += ToolProtectNumUpdate;

            DataMgr.Instance.RegisterCoinEvent(CoinNumUpdate);

            InitHeadImg();

            ShowPage(pageIndex);

            Init();

            InitToolNum();

            InitCoinText();

            // 初始化时pageIndex为1
            leftBtn.gameObject.SetActive(false);
            rightBtn.gameObject.SetActive(true);
        }

        /// <summary>
        /// Hides the finger by scaling it to zero while another panel is on top, and OnResume
        /// restores it.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();

            finger.localScale = Vector3.zero;
        }

        /// <summary>
        /// Reselects the last clicked good, so focus returns to it after a popup such as the
        /// insufficient-coins window closes.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            finger.localScale = Vector3.one;

            SoundMgr.Instance.StopAllClip();
            if(null != currentBtn)
            {
                currentBtn.Select();
            }
        }

        /// <summary>
        /// Removes every handler added in OnEnter, so events raised while the panel is closed no
        /// longer update its text or start flights.
        /// </summary>
        public override void OnExit()
        {
            base.OnExit();

            this.canvasGroup.alpha = 0f;

            DataMgr.Instance.UpdateHeadStoreEvent -= HeadStoreUpdate;
            DataMgr.Instance.UnRegisterSkinEvent(UpdateSkinState);

            PropDataMgr.Instance.UpdateToolStrengthEvent -= ToolStrengthenNumUpdate;
            PropDataMgr.Instance.UpdateToolTipsEvent -= ToolTipsNumUpdate;
            PropDataMgr.Instance.UpdateToolProtectEvent -= ToolProtectNumUpdate;

            DataMgr.Instance.UnRegisterCoinEvent(CoinNumUpdate);
        }

        /// <summary>
        /// True while either the head image or the goods list is still loading.
        /// </summary>
        private bool IsLoading
        {
            get
            {
                if(isLoadingMyPho || isLoadingListImg)
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Does nothing while the canvas group is not interactable. Escape pops the panel only once
        /// both loads are done.
        /// </summary>
        private void Update()
        {
            if(!canvasGroup.interactable)
            {
                return;
            }

            UITool.Instance.PointerFinger(finger);
            
            SoundMgr.Instance.PlayKeySoundUpdate();

            InputMgr.Instance.KeyCodeEnterClick();

            if(!IsLoading && Input.GetKeyDown(KeyCode.Escape))
            {
                UIManager.Instance.PopPanel(true);
            }
        }
        
        /// <summary>
        /// Stops this panel's coroutines and those of the shared GameTool, ResourcesMgr and
        /// WebConnector instances. WebConnector is checked first because its instance may not
        /// exist.
        /// </summary>
        private void OnDestroy()
        {
            StopAllCoroutines();
            GameTool.Instance.MyStopAllCoroutine();
            ResourcesMgr.Instance.ResStopAllCoroutine();
            if(WebConnector.Instance)
            {
                WebConnector.Instance.StopAllCoroutines();
            }
        }
        #endregion
    }
}
