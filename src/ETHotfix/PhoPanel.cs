/*
 * Shows the player's owned head images on pages of eight buttons, plus a second tab with the owned
 * skins, and lets the player pick a head. InitPho loads each head prefab from the asset server,
 * and LoadHead places it in the slot given by its index in headList, marking paid and in-use
 * heads; the slot right after the last head is left empty and opens the shop when clicked.
 * isLoading stays true until the final load reports finished, and the arrows, head clicks and
 * PopPanel do nothing until then. While entered or resumed the panel listens for head changes
 * through DataMgr, and each change flies a copy of the new head from its slot to myphoPos.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;
using System;

namespace ETHotfix
{
    public class PhoPanel : BasePanel
    {
        /// <summary>
        /// Which tab is open; OnResume uses it to rebuild that tab.
        /// </summary>
        private enum PnlType
        {
            PHO,
            SKIN,
        }

        public Transform panel;
        /// <summary>
        /// Target position that a newly chosen head flies to in MovePho.
        /// </summary>
        public Transform myphoPos;

        public Transform panel_pho;
        public Transform panel_skin;

        public Button btn_left;
        public Button btn_right;

        public Button btn_pho;
        public Button btn_skin;

        public Transform[] pages;

        public Transform finger;

        /// <summary>
        /// Head id in use when InitPho last rebuilt; LoadHead compares against it to set the inUse
        /// marker.
        /// </summary>
        private int currentHead;
        /// <summary>
        /// Owned-head count at the last rebuild; InitPho skips its work while the store still holds
        /// this many heads.
        /// </summary>
        private int headStoreCount;

        public Transform[] pages_skin;
        public Transform[] skinItems;

        private PnlType pnlType;

        /// <summary>
        /// Head buttons by page, outer index page minus one, inner index slot; Start fills eight
        /// per page.
        /// </summary>
        private List<List<Button>> pagesBtnList = new List<List<Button>>();
        /// <summary>
        /// Current page, counted from 1 as ShowPage expects.
        /// </summary>
        private int pageIndex = 1;
        /// <summary>
        /// Number of pages in use; InitPho sets it to count / 8 + 1, so 8 heads give 2 pages, the
        /// second holding only the empty slot.
        /// </summary>
        private int pageMax = 5;
        private List<int> headStore = new List<int>();
        /// <summary>
        /// Lowercase prefab paths of owned heads in store order; a head's position here fixes its
        /// page and slot.
        /// </summary>
        private List<string> headList = new List<string>();
        /// <summary>
        /// Head copies placed into slots, destroyed on the next rebuild.
        /// </summary>
        private List<GameObject> headOrigList = new List<GameObject>();

        /// <summary>
        /// Starts true, so input waits for the first head load to finish.
        /// </summary>
        bool isLoading = true;


        /// <summary>
        /// Cells of the skin tab; InitSkins destroys and refills them.
        /// </summary>
        List<SkinCell> skins = new List<SkinCell>();


        protected override void Start()
        {
            base.Start();

            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            //初始化头像
            for (int i = 0; i < pages.Length; i++)
            {
                var pageChange = new List<Button>();
                for (int j = 0; j < 8; j++)
                {
                    // Buttons must be named pho1 to pho8; OnHeadBtnClick parses the number back
                    // out of the name.
                    var btn = pages[i].Find("pho" + (j + 1)).GetComponent<Button>();
                    btn.onClick.AddListener(OnHeadBtnClick);
                    pageChange.Add(btn);
                }
                pagesBtnList.Add(pageChange);
            }

            btn_left.onClick.AddListener(OnLeftArrowClick);
            btn_right.onClick.AddListener(OnRightArrowClick);

            btn_pho.onClick.AddListener(OnBtnPhoClick);
            btn_skin.onClick.AddListener(OnBtnSkinClick);
        }

        private void OnBtnPhoClick()
        {
            pnlType = PnlType.PHO;

            btn_pho.transform.Find("Image").localScale = Vector3.one;
            btn_skin.transform.Find("Image").localScale = Vector3.zero;

            panel_pho.gameObject.SetActive(true);
            panel_skin.gameObject.SetActive(false);

            InitPho();
        }

        private void OnBtnSkinClick()
        {
            pnlType = PnlType.SKIN;

            btn_pho.transform.Find("Image").localScale = Vector3.zero;
            btn_skin.transform.Find("Image").localScale = Vector3.one;

            panel_skin.gameObject.SetActive(true);
            panel_pho.gameObject.SetActive(false);


            InitSkins();
        }


        private void OnHeadBtnClick()
        {
            if(isLoading)
            {
                return;
            }

            currentBtn = Singleton<UITool>.Instance.GetCurrentSelectedGameObject().GetComponent<Button>();

            var name = EventSystem.current.currentSelectedGameObject.name;

            // A name like "pho3" splits to "3", the slot number on the current page.
            var strs = name.Split(new string[] { "pho" }, StringSplitOptions.RemoveEmptyEntries);
            if (strs == null) { return; }
            if (strs.Length < 1) { return; }
           
            var pageNum = Convert.ToInt32(strs[0]);
            // PageTool turns the current page and slot number into an index in headList.
            var index = PageTool.PageConvertToIndex(8, pageIndex, pageNum);

            // An index past the last owned head is the empty slot that follows them, which opens
            // the shop.
            if (index > headList.Count - 1)
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.Shop);
                return;
            }

            var headId = BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadIdByNamePath(headList[index]);

            // Picking the head already in use returns early, so SetHeadImg is not called.
            if(headId == SingletonMono<DataMgr>.Instance.GetHeadImg())
            {
                return;
            }

            SingletonMono<DataMgr>.Instance.SetHeadImg(headId);
        }

        /// <summary>
        /// Registered with DataMgr in OnEnter and OnResume; loads the new head's prefab and hands
        /// it with its name to MovePho.
        /// </summary>
        public void HeadImgeUpdate(int headId)
        {
            string prefabPath = BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadPrefabPathById(headId);

            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(prefabPath, MovePho));
        }

        private void MovePho(GameObject goodObj, string name)
        {
            // Same slot arithmetic as LoadHead: index 9 gives page 2, slot 2. This local pageIndex
            // leaves the field unchanged.
            var index = headList.IndexOf(name);
            var pageIndex = index / 8 + 1;
            var maxPageItemIndex = index % 8 + 1;

            var pageChangeBtn = pagesBtnList[pageIndex - 1][maxPageItemIndex - 1].transform;

            var startPos = pageChangeBtn.position;
            var endPos = myphoPos.position;

            // Moves the inUse marker to the new head's slot and clears it on every other slot.
            for (int i = 0; i < pagesBtnList.Count; i++)
            {
                for (int j = 0; j < pagesBtnList[i].Count; j++)
                {
                    if (i == pageIndex - 1 && j == maxPageItemIndex - 1)
                    {
                        pagesBtnList[i][j].transform.Find("inUse").localScale = Vector3.one;
                    }
                    else
                    {
                        pagesBtnList[i][j].transform.Find("inUse").localScale = Vector3.zero;
                    }
                }
            }

            var good = ResourcesMgr.InstantiateInstance(goodObj.transform, panel, Vector3.zero, Vector3.one);

            good.position = startPos;

            // The copy is destroyed at 1.2 s, just after its 1 s move to myphoPos ends.
            Destroy(good.gameObject, 1.2f);

            good.DOMove(endPos, 1f);
        }

        private void OnLeftArrowClick()
        {
            if (isLoading)
            {
                return;
            }

            pageIndex--;
            ShowPage(pageIndex);

            // On the first page the left arrow hides and focus moves to the right arrow, so focus
            // does not stay on a hidden button.
            if (pageIndex <= 1)
            {
                btn_left.gameObject.SetActive(false);
                btn_right.gameObject.SetActive(true);
                btn_right.Select();
            }
            else
            {
                btn_right.gameObject.SetActive(true);
            }
        }

        private void OnRightArrowClick()
        {
            if (isLoading)
            {
                return;
            }

            pageIndex++;
            ShowPage(pageIndex);

            // The same at the last page, with the arrows swapped.
            if (pageIndex >= pageMax)
            {
                btn_left.gameObject.SetActive(true);
                btn_right.gameObject.SetActive(false);
                btn_left.Select();
            }
            else
            {
                btn_left.gameObject.SetActive(true);
            }
        }


        private void OnConfirmBtnClick()
        {
            PopPanel();
        }


        private void PopPanel()
        {
            if (isLoading)
            {
                return;
            }

            SingletonMono<UIManager>.Instance.PopPanel(true);
        }


        /// <summary>
        /// Pages are 1-based: index 1 shows pages[0]; an index outside the range hides them all.
        /// </summary>
        private void ShowPage(int index)
        {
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

        private void InitSkins()
        {
            // Old cells are destroyed first, so repeated calls from OnBtnSkinClick and OnResume do
            // not pile up skin copies.
            foreach (var item in skins)
            {
                Destroy(item.obj);
                item.obj = null;
            }
            skins.Clear();

            List<int> skinStore = SingletonMono<DataMgr>.Instance.GetSkinStore();

            Debug.Log("^^^^skinStore.Count^^^^^:" + skinStore.Count);

            // This local list of skin names hides the field of the same name, which keeps its head
            // paths.
            List<string> headList = new List<string>();

            for (int i = 0; i < skinStore.Count; i++)
            {
                headList.Add(BaseJsonRemote<SkinJsonMgr, SkinJson>.Instance.GetPrefabNameById(skinStore[i]).ToLower());
            }

            // The extra "skinadd" entry, appended after the owned skins, becomes a cell with id
            // -1.
            headList.Add("skinadd");

            string[] skin = headList.ToArray();

            // count pairs each callback with skinStore and skinItems by arrival order, so the n-th
            // asset delivered goes into skinItems[n] and takes the n-th stored id.
            int count = 0;
            ResourcesMgr.LoadAssetbundleArrServer<GameObject>(skin, (assetInfo, isFinishAll) =>
            {
                GameObject skinObj = assetInfo.AssetRes;
                string skinName = assetInfo.AssetName;
                Debug.Log(skinName);
                var skinCopy = Instantiate<GameObject>(skinObj);

                int id = 1;
                if ("skinadd".Equals(skinName))
                {
                    id = -1;
                }
                else
                {
                    id = skinStore[count];
                }

                SkinCell skinCell = new SkinCell(skinCopy, skinItems[count], SingletonMono<DataMgr>.Instance, skins, id);
                count++;
                skins.Add(skinCell);

                if (isFinishAll)
                {
                    Debug.Log("loadSkin finish!");
                }
            });
        }

        private void InitPho()
        {
            // Skips the rebuild when the owned-head count has not changed since the last one;
            // isLoading then keeps its current value.
            if (headStoreCount == SingletonMono<DataMgr>.Instance.GetHeadImageStore().Count)
            {
                return;
            }

            if (null != headOrigList && headOrigList.Count > 0)
            {
                for (int j = 0; j < headOrigList.Count; j++)
                {
                    Destroy(headOrigList[j]);
                }
                headOrigList.Clear();
            }

            // Resets every slot to visible, paid marker on, inUse off and image holder on before
            // the owned heads are laid out.
            for (int i = 0; i < pagesBtnList.Count; i++)
            {
                for (int j = 0; j < pagesBtnList[i].Count; j++)
                {
                    var item = pagesBtnList[i][j].transform;
                    item.gameObject.SetActive(true);
                    item.Find("phoPay").gameObject.SetActive(true);
                    item.Find("inUse").localScale = Vector3.zero;
                    item.Find("pho").gameObject.SetActive(true);

                }
            }


            currentHead = SingletonMono<DataMgr>.Instance.GetHeadImg();
            headStore = SingletonMono<DataMgr>.Instance.GetHeadImageStore();
            headStoreCount = headStore.Count;

            // With 10 heads: pageMax 2, page 2, slot 3; slots 4 to 8 on page 2 are hidden, and
            // slot 3 becomes the empty slot with no image and no paid marker.
            pageMax = headStore.Count / 8 + 1;

            var pageIndex = headStore.Count / 8 + 1;
            var maxPageItemIndex = headStore.Count % 8 + 1;

            for (int i = maxPageItemIndex; i < pagesBtnList[pageIndex - 1].Count; i++)
            {
                pagesBtnList[pageIndex - 1][i].gameObject.SetActive(false);
            }

            var lastItem = pagesBtnList[pageIndex - 1][maxPageItemIndex - 1].transform;
            lastItem.Find("phoPay").gameObject.SetActive(false);
            lastItem.Find("inUse").localScale = Vector3.zero;
            lastItem.Find("pho").gameObject.SetActive(false);

            headList.Clear();
            for (int i = 0; i < headStore.Count; i++)
            {
                 headList.Add(BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadPrefabPathById(headStore[i]).ToLower());
            }

            List<string> headList2 = new List<string>();
            for (int i = 0; i < headList.Count; i++)
            {
                headList2.Add(headList[i]);
            }
            string[] heads = headList2.ToArray();

            // Set before the load starts; a callback sets it back to false only when isFinishAll
            // reports the last asset.
            isLoading = true;
            ResourcesMgr.LoadAssetbundleArrServer<GameObject>(heads, (assetInfo, isFinishAll) =>
            {
                GameObject headObj = assetInfo.AssetRes;
                string headName = assetInfo.AssetName;
                LoadHead(headObj, headName);
                isLoading = !isFinishAll;
            });
        }

        void LoadHead(GameObject headObj, string headName)
        {
            // The asset name is looked up in headList, which holds the same lowercase paths, to
            // find the slot.
            var index = headList.IndexOf(headName);
            var pageIndex = index / 8 + 1;
            var maxPageItemIndex = index % 8 + 1;

            var pageChangeBtn = pagesBtnList[pageIndex - 1][maxPageItemIndex - 1].transform;
            var phoPay = pageChangeBtn.Find("phoPay");
            var inUse = pageChangeBtn.Find("inUse");
            var pho = pageChangeBtn.Find("pho");
            // The phoPay marker shows only for heads that IsPay reports as paid.
            if (BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.IsPay(headName))
            {
                phoPay.gameObject.SetActive(true);
            }
            else
            {
                phoPay.gameObject.SetActive(false);
            }

            //update inUse
            if (headName.Equals(BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadPrefabPathById(currentHead)))
            {
                inUse.transform.localScale = Vector3.one;
            }
            else
            {
                inUse.transform.localScale = Vector3.zero;
            }

            // Each copy is kept in headOrigList so the next InitPho can destroy it.
            var headCopy = ResourcesMgr.InstantiateInstance(headObj.transform, pho, Vector3.zero, Vector3.one);
            var headCopyGo = headCopy.gameObject;
            headOrigList.Add(headCopyGo);
        }

        IEnumerator WaitLoading(float time)
        {
            yield return new WaitForSeconds(time);
            isLoading = false;
        }


        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);

            canvasGroup.alpha = 1;

            WebMgr.AddAccessLog(LogPnlName.head_column, "column");

            SingletonMono<SoundMgr>.Instance.StopAllClip();

            SingletonMono<DataMgr>.Instance.RegisterHeadImgEvent(HeadImgeUpdate);

            ShowPage(pageIndex);
            InitPho();
            // Focus starts on the head tab button.
            btn_pho.Select();
            if (pageMax <= 1)//大于1页的时候，才会显示箭头
            {
                btn_left.gameObject.SetActive(false);
                btn_right.gameObject.SetActive(false);
            }
            else
            {
                btn_left.gameObject.SetActive(false);
                btn_right.gameObject.SetActive(true);
            }
        }

        public override void OnPause()
        {
            base.OnPause();
            // Stops head-change events while another panel covers this one; OnResume registers
            // again.
            SingletonMono<DataMgr>.Instance.UnRegisterHeadImgEvent(HeadImgeUpdate);
        }

        public override void OnResume()
        {
            base.OnResume();

            if (null != currentBtn)
            {
                currentBtn.Select();
            }

            SingletonMono<DataMgr>.Instance.RegisterHeadImgEvent(HeadImgeUpdate);

            // Rebuilds whichever tab was open before the panel was covered.
            if (PnlType.SKIN.Equals(pnlType))
            {
                InitSkins();
                btn_skin.Select();
            }
            else
            {
                ShowPage(pageIndex);
                InitPho();
                btn_pho.Select();
            }
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
            SingletonMono<DataMgr>.Instance.UnRegisterHeadImgEvent(HeadImgeUpdate);
        }


        private void Update()
        {
            if (!canvasGroup.interactable)
            {
                return;
            }

            //手指显示
            Singleton<UITool>.Instance.PointerFinger(finger);

            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();

            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();

            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                // Esc closes the panel directly, without the isLoading check that PopPanel makes.
                SingletonMono<UIManager>.Instance.PopPanel(true);
            }
        }


        private void OnDestroy()
        {
            // Stops coroutines on this panel and on the shared GameTool, ResourcesMgr and
            // WebConnector singletons; WebConnector is checked first because its instance may not
            // exist.
            this.StopAllCoroutines();
            SingletonMono<GameTool>.Instance.MyStopAllCoroutine();
            SingletonMono<ResourcesMgr>.Instance.ResStopAllCoroutine();
            if (SingletonMono<WebConnector>.Instance)
            {
                SingletonMono<WebConnector>.Instance.StopAllCoroutines();
            }
        }
    }
}
