/*
 * A Unity UI panel with three tabs: the player's own info, a paged grid of owned head pictures,
 * and owned skins. Start collects eight buttons per page into pagesBtnList and wires every button,
 * and OnEnter opens the person tab. The picture and skin tabs each ask WebMgr.GetOwnedWithCode for
 * owned props, map each image code to its prop code, and hand the codes to WebMgr.PicList, whose
 * callbacks (OnPicBackAction, OnSkinBackAction) build the grid objects. Clicking an owned head
 * saves it through DataMgr.SetHeadImg, and HeadImgeUpdate is registered with DataMgr while the
 * panel is entered. headStoreCount caches the store size so the head grid is rebuilt only when
 * that size changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
	public class PhoPanel_old:BasePanel
	{
		/// <summary>
		/// Remembers the last opened tab so OnResume can reopen it.
		/// </summary>
		private enum PnlType
		{
			PHO,
			SKIN,
			PERSON
		}
		public Button closeBtn;
		public Transform mSkin;
		public Transform mHead;
		public Transform panel;
		public Transform myphoPos;
		public Button btn_exchangAccountBtn;
		public Button btn_weiXinBtn;
        public Button btn_orderBtn;
		/// <summary>
		/// One-based: ShowPage(pageIndex) shows pages[pageIndex - 1].
		/// </summary>
		private int pageIndex = 1;
		/// <summary>
		/// Recomputed as headStore.Count / 8 + 1, so 8 heads give 2 pages, because the slot after
		/// the last head lives on page 2.
		/// </summary>
		private int pageMax = 5;
		/// <summary>
		/// One list per page holding buttons pho1..pho8 in order; every row/column calculation in
		/// this class assumes exactly eight slots per page.
		/// </summary>
		private List<List<Button>>  pagesBtnList = new List<List<Button>>();
		public Transform panel_pho;
		public Transform panel_skin;
		public Transform panel_person;
		public Button btn_left;
		public Button btn_right;

		public Button btn_person;
		public Button btn_pho;
		public Button btn_skin;

		public Image person_headImage;
		public Text person_nickNameText;
		public Text person_uidText;
		public Text person_timeText;
		private string currentHead;
		/// <summary>
		/// Head store size at the last rebuild; InitPho returns at once while DataMgr reports the
		/// same count.
		/// </summary>
		private int headStoreCount;



		private List<string> headStore = new List<string>();
		/// <summary>
		/// Copy of headStore in the same order, so IndexOf gives a head's slot index.
		/// </summary>
		private List<string> headList = new List<string>();
		private List<GameObject> headOrigList = new List<GameObject>();


		public Transform[] pages;
		public Transform[] pages_skin;

		public Transform[] skinItems;
		/// <summary>
		/// Starts true and only WaitLoading sets it false; PopPanel does nothing until then.
		/// </summary>
		private bool isLoading = true;
		private PnlType pnlType;

		//存放url---皮肤code的对应关系
		private Dictionary<string, string> urlCodeSkinDic;
		/// <summary>
		/// Maps the "img0" image code from a head's JSON to its prop code; recreated on every
		/// successful head response.
		/// </summary>
		private Dictionary<string,string> urlCodeHeadDic;

		/// <summary>
		/// Keys are the image codes passed to PicList; InstanceGood uses a key's position while
		/// enumerating this dictionary as its grid slot.
		/// </summary>
		private Dictionary<string,Action<string, Texture,WebMgr.InfoHelp>> dicAction = new Dictionary<string, Action<string, Texture, WebMgr.InfoHelp>>();
		private Dictionary<string,Action<string, Texture,WebMgr.InfoHelp>> dicSkinAction = new Dictionary<string, Action<string, Texture, WebMgr.InfoHelp>>();


		private List<SkinCell> skins = new List<SkinCell>();
		/// <summary>
		/// Next free index into skinItems; InitSkins resets it and each created SkinCell advances
		/// it.
		/// </summary>
		private int count;

		private static Action<bool> fbw;


		protected override void Start ()
		{
			base.Start ();

			for (int i = 0; i < pages.Length; i++)
			{
				List<Button> tmplist = new List<Button> ();
				for (int j = 0; j < 8; j++) 
				{	
					// Each page must have children named pho1 to pho8; if Find returns null,
					// GetComponent on it throws.
					Button tmpBtn = pages [i].Find ("pho" + (j + 1)).GetComponent <Button> ();
					tmpBtn.onClick.AddListener (OnHeadBtnClick);
					tmplist.Add (tmpBtn);
				}
				pagesBtnList.Add (tmplist);
			}

			btn_left.onClick.AddListener (OnLeftArrowClick);
			btn_right.onClick.AddListener (OnRightArrowClick);

			btn_person.onClick.AddListener (OnBtnPersonClick);
			btn_pho.onClick.AddListener (OnBtnPhoClick);
			btn_skin.onClick.AddListener (OnBtnSkinClick);

			btn_exchangAccountBtn.onClick.AddListener (OnExchangeAccountClick);
			btn_weiXinBtn.onClick.AddListener (OnWeiXinClick);
            btn_orderBtn.onClick.AddListener(OnOrderClick);

			closeBtn.onClick.AddListener (OnCloseClick);
		}

		private void OnCloseClick()
		{
			UIManager.Instance.PopPanel (true);
		}

		/// <summary>
		/// The back key closes the panel the same way the close button does.
		/// </summary>
		public override void OnBackHandler ()
		{
			OnCloseClick ();
		}


		#region 菜单列表

		/// <summary>
		/// Each tab handler records pnlType, marks only its own button, shows only its own panel,
		/// then loads that tab's content.
		/// </summary>
		private void OnBtnPersonClick()
		{
			pnlType = PnlType.PERSON;
			BtnSelected (btn_person);
			BtnUnselected (btn_pho);
			BtnUnselected (btn_skin);
			panel_person.gameObject.SetActive (true);
			panel_pho.gameObject.SetActive (false);
			panel_skin.gameObject.SetActive (false);		
			InitPerson ();
		}

		private void OnBtnPhoClick()
		{
			pnlType = PnlType.PHO;
			BtnSelected (btn_pho);
			BtnUnselected (btn_person);
			BtnUnselected (btn_skin);
			panel_pho.gameObject.SetActive (true);
			panel_skin.gameObject.SetActive (false);
			panel_person.gameObject.SetActive (false);
			InitPho ();
			if (headStoreCount == DataMgr.Instance.GetHeadImageStore().Count)
				return;
			pageMax = headStore.Count / 8 + 1;
			if (pageMax <= 1){
				btn_left.gameObject.SetActive (false);
				btn_right.gameObject.SetActive (false);
			}
			else{
				btn_left.gameObject.SetActive (false);
				btn_right.gameObject.SetActive (true);
			}
		}

		private void OnBtnSkinClick()
		{
			pnlType = PnlType.SKIN;
			BtnSelected (btn_skin);
			BtnUnselected (btn_pho);
			BtnUnselected (btn_person);
			panel_skin.gameObject.SetActive (true);
			panel_pho.gameObject.SetActive (false);
			panel_person.gameObject.SetActive (false);
			InitSkins ();
		}
		#endregion

		/// <summary>
		/// Selection is shown by scaling the button's "Image" child to one or zero instead of
		/// deactivating it.
		/// </summary>
		private void BtnSelected(Button btn)
		{
			btn.transform.Find ("Image").localScale = Vector3.one;
		}

		private void BtnUnselected(Button btn)
		{
			btn.transform.Find ("Image").localScale = Vector3.zero;
		}

		private void OnExchangeAccountClick()
		{
			// Without WeChat installed this does nothing; otherwise it opens Login with the Pho
			// panel type as an extra argument.
			if (PlatformCallBack.Instance.IsWechatInstalled ())
				UIManager.Instance.PushPanelAsync (UIPanelType.Login, false, UIPanelType.Pho);
		}

		private void OnWeiXinClick()
		{
			// The login result is ignored by the empty callback.
			LoginModule.Instance.WXLogin (delegate(bool flag) {  }, null, null);
		}

        private void OnOrderClick()
        {
			UIManager.Instance.PushPanelAsync (UIPanelType.Order, false);
        }

		/// <summary>
		/// Uses the currently selected object as the clicked button. A slot with no "headGood"
		/// child holds no owned head and opens the Shop. Otherwise the child's name is the prop
		/// code set in OnPicBackAction. Re-choosing the current head does nothing; any other choice
		/// hides every inUse marker, shows this slot's marker and saves the code.
		/// </summary>
		private void OnHeadBtnClick()
		{
			currentBtn = Singleton<UITool>.Instance.GetCurrentSelectedGameObject().GetComponent<Button>();
			Transform goodTrans = currentBtn.transform.Find ("headGood");
			if (goodTrans == null) {
                //没有购买
                UIManager.Instance.PushPanel(UIPanelType.Shop, false);
				return;
			}
			string clickImgName =goodTrans.GetChild (0).transform.name;
			if (clickImgName == null) {
				UIManager.Instance.PushPanel(UIPanelType.Shop, false);
				return;
			}
			if (clickImgName == DataMgr.Instance.GetHeadImg ())
				return;
			
			for (int i = 0; i < pagesBtnList.Count; i++) 
			{
				for (int j = 0; j < pagesBtnList [i].Count; j++) 
				{
					pagesBtnList [i] [j].transform.Find ("inUse").localScale = Vector3.zero;
				}
			}
			// Moving inUse to the last sibling draws it above the slot's other children.
			goodTrans.parent.Find ("inUse").SetAsLastSibling ();
			goodTrans.parent.Find ("inUse").localScale = Vector3.one;
			DataMgr.Instance.SetHeadImg (clickImgName);
		}

		/// <summary>
		/// Refreshes the person tab, then marks the slot of headCode. Index 10 gives row 2, column
		/// 3, so pagesBtnList[1][2]. An unknown code gives IndexOf -1, hence row 1 and column 0; no
		/// j equals -1, so every marker is hidden.
		/// </summary>
		public void HeadImgeUpdate(string headCode)
		{
			InitPerson();
			int index = headList.IndexOf(headCode);
			int row = index / 8 + 1;
			int col = index % 8 + 1;
			for (int i = 0; i < pagesBtnList.Count; i++)
			{
				for (int j = 0; j < pagesBtnList[i].Count;j++)
				{
					if (i == row - 1 && j == col - 1)
					{
						pagesBtnList[i][j].transform.Find("inUse").localScale = Vector3.one;
						// Puts the marker at child index 5 among the slot's children.
						pagesBtnList[i][j].transform.Find("inUse").transform.SetSiblingIndex(5);
					}
					else
					{
						pagesBtnList[i][j].transform.Find("inUse").localScale = Vector3.zero;
					}
				}
			}
		}

		/// <summary>
		/// Downloads url, clones mHead with the downloaded texture as its sprite, and passes the
		/// clone and code to callback.
		/// </summary>
		private IEnumerator DoCopyMoveObj(string url,string code,Action<GameObject,string> callback)
		{
			// Start a download of the given URL  
			WWW www = new WWW(url);  
			// Wait for download to complete  
			yield return www; 
			Texture2D texture2D = www.texture;
			texture2D.wrapMode = TextureWrapMode.Repeat;
			GameObject go = GameObject.Instantiate(this.mHead.gameObject);
			go.SetActive(true);
			Image image = go.GetComponent<Image>();
			if(image == null)
			{
				image = go.AddComponent<Image>();
			}
			// The sprite covers the whole texture with a centred pivot.
			image.sprite = Sprite.Create(texture2D,new Rect(0,0,texture2D.width,texture2D.height),new Vector2(0.5f,0.5f));
			if(callback!=null)
			{
				callback(go,code);
			}
			yield return null;
		}

		/// <summary>
		/// Marks the slot of nameCode as in use, then clones goodObj under panel at that slot and
		/// tweens it to myphoPos over one second. Destroying after 1.2 seconds lets the tween
		/// finish first.
		/// </summary>
		private void MovePho(GameObject goodObj,string nameCode)
		{
			int index = headList.IndexOf(nameCode);
			int row = index / 8 + 1;
			int col = index % 8 + 1;
			Transform _pho = pagesBtnList[row-1][col-1].transform;
			Vector3 targetPos = _pho.position;
			Vector3 headPos = myphoPos.position;
			for (int i = 0; i < pagesBtnList.Count; i++)
			{
				for (int j = 0; j < pagesBtnList[i].Count;j++)
				{
					if (i == row-1 && j == col - 1)
					{
						pagesBtnList[i][j].transform.Find("inUse").localScale = Vector3.one;
					}
					else
					{
						pagesBtnList[i][j].transform.Find("inUse").localScale = Vector3.zero;
					}
				}
			}
			Transform mHeadNew = ResourcesMgr.InstantiateInstance(goodObj.transform, panel, Vector3.zero, Vector3.one);
			mHeadNew.position = targetPos;
			Destroy(mHeadNew.gameObject, 1.2f);
			mHeadNew.DOMove(headPos, 1f, false);
		}

		/// <summary>
		/// The left arrow is hidden on page 1 and never decrements past it. Selection moves to the
		/// right arrow so focus does not stay on a hidden button.
		/// </summary>
		private void OnLeftArrowClick()
		{
			pageIndex--;
			ShowPage (pageIndex);
            if (pageIndex <= 1) {
				btn_left.gameObject.SetActive (false);
				btn_right.gameObject.SetActive (true);
				btn_right.Select ();
			}
            else
            {
                btn_right.gameObject.SetActive(true);
            }
		}

		/// <summary>
		/// Mirror of OnLeftArrowClick: at pageMax the right arrow hides and selection moves to the
		/// left one.
		/// </summary>
		private void OnRightArrowClick()
		{
			pageIndex++;
			ShowPage (pageIndex);
			if (pageIndex >= pageMax) {
				btn_left.gameObject.SetActive (true);
				btn_right.gameObject.SetActive (false);
				btn_left.Select ();
			}
            else
            {
                btn_left.gameObject.SetActive(true);
            }

		}

		private void OnConfirmBtnClick()
		{
			PopPanel ();
		}

		private void PopPanel()
		{
			if (isLoading)
				return;
			UIManager.Instance.PopPanel (true);
		}

		/// <summary>
		/// Only the page whose one-based number equals index is active; an index outside
		/// 1..pages.Length hides them all.
		/// </summary>
		private void ShowPage(int index)
		{
			for (int i = 0; i < pages.Length; i++) {
				if (index == i + 1)
					pages [i].gameObject.SetActive (true);
				else
					pages [i].gameObject.SetActive (false);
			}
		}

		/// <summary>
		/// Destroys the previous skin cells, resets count and requests owned skins. Each entry's
		/// imageUrl is a JSON string whose "img0" field is the image code. Dictionary.Add throws if
		/// two entries share that code.
		/// </summary>
		private void InitSkins()
		{
			count = 0;
			for (int i = 0; i < skins.Count; i++) 
			{
				Destroy (skins [i].obj);
				skins [i].obj = null;
			}
			skins.Clear ();
			dicSkinAction.Clear ();
            WebMgr.GetOwnedWithCode(new OwnedWithCodeRequest { appCode = GlobalConfig.Instance.appCode, userId = ID.usrId, code = "skin" }, resp =>{
				if (resp.code == 0 && resp.data != null)
				{
					urlCodeSkinDic = new Dictionary<string, string>();
					for (int i = 0; i < resp.data.Count; i++) {
						JsonData jd = LitJson.JsonMapper.ToObject<JsonData>(resp.data[i].imageUrl);
						string skinNameCode = jd["img0"].ToString();
						urlCodeSkinDic.Add(skinNameCode, resp.data[i].propCode);
						dicSkinAction.Add(skinNameCode, OnSkinBackAction);
					}

					// A "default" skin cell always takes skinItems[0] before any downloaded skin.
					GameObject goSkin = GameObject.Instantiate(this.mSkin.gameObject);
					goSkin.SetActive(true);
					SkinCell skin = new SkinCell(goSkin, skinItems[count], DataMgr.Instance, skins, "default");
					count++;
					skins.Add(skin);
					// While the current skin id is "default", a cell with its skin0 image hidden
					// and a null code goes into the next slot.
					if (DataMgr.Instance.GetSkinId().Equals("default"))
					{
						GameObject goSkin_1 = GameObject.Instantiate(this.mSkin.gameObject);
						goSkin_1.transform.Find("skin/skin0").gameObject.SetActive(false);
						goSkin_1.SetActive(true);
						SkinCell cell = new SkinCell(goSkin_1, skinItems[count], DataMgr.Instance, skins, null);
						count++;
						skins.Add(cell);
					}

					// PicList calls OnSkinBackAction once per downloaded code.
					WebMgr.PicList(new List<string>(dicSkinAction.Keys), dicSkinAction);
				}
			});
		}

		/// <summary>
		/// A WX-bound account hides the WeChat button; other accounts hide the switch-account
		/// button. Both are hidden without WeChat installed. A stored head containing "http" is
		/// loaded directly. Anything else is treated as a prop code, whose image URL comes from
		/// GetPropInfoByCode plus imageUrlPrefix.
		/// </summary>
		private void InitPerson()
		{
			if (DataMgr.Instance.GetBindType() == BindType.WX)
				btn_weiXinBtn.gameObject.SetActive (false);
			else
				btn_exchangAccountBtn.gameObject.SetActive (false);
			if (!PlatformCallBack.Instance.IsWechatInstalled ()) {
				btn_weiXinBtn.gameObject.SetActive (false);
				btn_exchangAccountBtn.gameObject.SetActive (false);
			}
			string imageUrl = DataMgr.Instance.GetHeadImg ();
			person_nickNameText.text = DataMgr.Instance.GetNickName ();
			//      当前用户的Id 
			person_uidText.text = ID.usrId;

			if (imageUrl.Contains ("http")) {
				StartCoroutine (loadurlimage (imageUrl));
			} else {
                WebMgr.GetPropInfoByCode(new UF_GetPropDetailsRequest { appCode = GlobalConfig.Instance.appCode, propCode = DataMgr.Instance.GetHeadImg() }, res =>
				{
					if (res.code == 0)
					{
						string url = WebMgr.imageUrlPrefix + res.Image1Url;
						StartCoroutine(loadurlimage(url));
					}
				});
			}
			QueryAuthList ();
		}

		/// <summary>
		/// Any fee point counts as paid, and the date shown is the last entry's. Substring(0, 10)
		/// needs that date to have at least ten characters, or it throws.
		/// </summary>
		private void QueryAuthList()
		{
			WebMgr.AuthenList(new AuthenListRequest(){productCode = "nldmx", userId = ID.usrId},
				rsp => {
					bool isPay = false;
					string expiredTime = string.Empty;
					if (rsp.code == 0 && rsp.feepointList != null) {
						for (int i = 0; i < rsp.feepointList.Length; i++)
						{
							isPay = true;
							expiredTime =rsp.feepointList[i].expiredDate;
						}
					}
					if (isPay)
						person_timeText.text = "有效期: " + expiredTime.Substring (0, 10);
				    else
						person_timeText.text = "您还没有订购哦！";
			    }, null
                );		
		}

		/// <summary>
		/// Loads the picture at url into the person tab's head image.
		/// </summary>
		IEnumerator loadurlimage(string url)
		{
			WWW www = new WWW(url);
			yield return www;
			Texture2D texture2D = www.texture;
			texture2D.wrapMode = TextureWrapMode.Repeat;
			person_headImage.sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
		}

		/// <summary>
		/// Rebuilds only when the store size changed. Every slot is reset: shown, pay mark on,
		/// marker hidden, placeholder on, old headGood destroyed. With 10 heads, row is 2 and col
		/// is 3. Slots [1][3..7] are hidden, and slot [1][2] loses its pay mark and placeholder.
		/// pages must hold at least headStore.Count / 8 + 1 pages.
		/// </summary>
		private void InitPho()
		{
			if (headStoreCount == DataMgr.Instance.GetHeadImageStore().Count)
				return;
			
			if (headOrigList != null && headOrigList.Count > 0) {
				for (int i = 0; i < headOrigList.Count; i++) {
					Destroy (headOrigList [i]);
				}
				headOrigList.Clear ();
			}
			for (int i = 0; i < pagesBtnList.Count; i++) {	
				for (int j = 0; j < pagesBtnList [i].Count; j++) {	
					Transform tmpBtnTrans = pagesBtnList [i] [j].transform;
					tmpBtnTrans.gameObject.SetActive (true);
					tmpBtnTrans.Find ("phoPay").gameObject.SetActive (true);
					tmpBtnTrans.Find ("inUse").localScale = Vector3.zero;
					tmpBtnTrans.Find ("pho").gameObject.SetActive (true);
					Transform headTrans = tmpBtnTrans.transform.Find ("headGood");
					if (headTrans != null)
						Destroy (headTrans.gameObject);
				}
			}
			currentHead = DataMgr.Instance.GetHeadImg ();
			headStore = DataMgr.Instance.GetHeadImageStore ();
			headStoreCount = headStore.Count;
			pageMax = headStore.Count / 8 + 1;
			int row = headStore.Count / 8 + 1;
			int col = headStore.Count % 8 + 1;
			for (int i = col; i < pagesBtnList [row - 1].Count; i++) {
				pagesBtnList [row - 1] [i].gameObject.SetActive (false);
			}

			Transform btnTrans = pagesBtnList [row - 1] [col - 1].transform;
			btnTrans.Find ("phoPay").gameObject.SetActive (false);
			btnTrans.Find ("inUse").localScale = Vector3.zero;
			btnTrans.Find ("pho").gameObject.SetActive (false);


			headList.Clear ();
			for (int i = 0; i < headStore.Count; i++) {
				headList.Add (headStore [i]);
			}
			dicAction.Clear ();
            // Same request as InitSkins but for "head" props; each code is registered with
            // OnPicBackAction.
            WebMgr.GetOwnedWithCode(new OwnedWithCodeRequest { appCode = GlobalConfig.Instance.appCode, userId = ID.usrId, code = "head" }, resp => {
				if (resp.code == 0 && resp.data != null) {


					urlCodeHeadDic = new Dictionary<string, string> ();
					for (int i = 0; i < resp.data.Count; i++) {
						JsonData jd = LitJson.JsonMapper.ToObject<JsonData> (resp.data [i].imageUrl);
						string headNameCode = jd ["img0"].ToString ();
						dicAction.Add (headNameCode, OnPicBackAction);
						urlCodeHeadDic.Add (headNameCode, resp.data [i].propCode);
					}

					WebMgr.PicList (new List<string> (dicAction.Keys), dicAction);
				}
            });
		}

		/// <summary>
		/// Recovers the image code by stripping imageUrlPrefix from url, so the url must start with
		/// it. The rest must be a key of urlCodeSkinDic, or the lookup throws.
		/// </summary>
		private void OnSkinBackAction(string url, Texture res ,WebMgr.InfoHelp param)
		{
			Debug.Log("index-----------------  " + param.index + "  skinstorecount "+ DataMgr.Instance.GetSkinStore().Count);
			GameObject goSkin = GameObject.Instantiate(this.mSkin.gameObject);
			if (res != null) {
				goSkin.transform.Find("skin/skin0").GetComponent<Image>().sprite = Sprite.Create((Texture2D)res, new Rect(0, 0, res.width, res.height), new Vector2(0.5f, 0.5f));
			}
			goSkin.SetActive(true);
			string skinNameCode = url.Substring(WebMgr.imageUrlPrefix.Length);
			Debug.Log("goodName: " + skinNameCode + "  count " + count);
			SkinCell skin = new SkinCell(goSkin, skinItems[count], DataMgr.Instance, skins, urlCodeSkinDic[skinNameCode]);
			count++;
			skins.Add(skin);
			// Adds the trailing blank cell after the last callback. With 3 skins and a non-default
			// current skin, count runs 1, 2, 3, 4. At 4, which is at least 3 + 1, a blank cell
			// takes skinItems[4].
			if (count >= dicSkinAction.Count + 1)
			{
				GameObject goSkin_1 = GameObject.Instantiate(this.mSkin.gameObject);
				goSkin_1.transform.Find("skin/skin0").gameObject.SetActive(false);
				goSkin_1.SetActive(true);
				SkinCell cell = new SkinCell(goSkin_1, skinItems[count], DataMgr.Instance, skins, null);
				count++;
				skins.Add(cell);
			}
		}

		/// <summary>
		/// Wraps a clone of mHead in a new "headGood" object. The clone is named with the prop
		/// code, which OnHeadBtnClick and InstanceGood read back through GetChild(0).name.
		/// </summary>
		private void OnPicBackAction(string url, Texture res, WebMgr.InfoHelp param)
		{
			string goodName = url.Substring(WebMgr.imageUrlPrefix.Length);
			Debug.Log("goodName: " + goodName);

			GameObject headObj = new GameObject("headGood");
			GameObject headG = GameObject.Instantiate(this.mHead.gameObject, headObj.transform);
			headG.name = urlCodeHeadDic[goodName];
			if (res != null) {
				headG.GetComponent<Image>().sprite = Sprite.Create((Texture2D)res, new Rect(0, 0, res.width, res.height), new Vector2(0.5f, 0.5f));
			}
			headG.transform.localPosition = new Vector3(-12, 2, 0);
			headG.transform.localScale = Vector3.one;
			headG.SetActive(true);

			InstanceGood(headObj, goodName);
		}

		/// <summary>
		/// Places goodObj in the slot given by name's position among dicSkinAction keys; an unknown
		/// name falls back to slot 0.
		/// </summary>
		private void InstanceGoodSkin(GameObject goodObj,string name)
		{
			int index = 0;
            int count = 0;

			foreach(var v in dicSkinAction)
			{
				if (name.Equals(v.Key))
				{
					index = count;
					break;
				}
				count++;
			}
			
			int row = index / 8 + 1;
			int col = index % 8 + 1;
			Transform pageTrans = pagesBtnList[row - 1][col - 1].transform;
			goodObj.transform.parent = pageTrans.transform;
			goodObj.transform.localPosition = Vector3.up * 10;
			goodObj.transform.localScale = Vector3.one;
			// Child index 3 among the slot's children.
			goodObj.transform.SetSiblingIndex(3);
			Transform payTrans = pageTrans.Find("phoPay");
			Transform inUseTrans = pageTrans.Find("inUse");
			Transform phoTrans = pageTrans.Find("pho");

			payTrans.gameObject.SetActive(true);
			
		}

		/// <summary>
		/// The slot is name's position among dicAction keys: the fifth key gives index 4, row 1,
		/// column 5, so pagesBtnList[0][4]. An unknown name falls back to slot 0.
		/// </summary>
		private void InstanceGood(GameObject goodObj, string name)
		{
			int index = 0;
			int count = 0;
			foreach(var v in dicAction)
			{
				if (name.Equals(v.Key))
				{
					index = count;
					break;
				}
				count++;
			}

			int row = index / 8 + 1;
			int col = index % 8 + 1;
			Transform pageTrans = pagesBtnList[row - 1][col - 1].transform;
			goodObj.transform.parent = pageTrans.transform;
			goodObj.transform.localPosition = Vector3.up * 10;
			goodObj.transform.localScale = Vector3.one;
			Transform payTrans = pageTrans.Find("phoPay");
			Transform inUseTrans = pageTrans.Find("inUse");
			Transform phoTrans = pageTrans.Find("pho");
			string pointName = pageTrans.transform.Find("headGood").GetChild(0).transform.name;
			Debug.Log("headId: "+pointName +"  comp " + DataMgr.Instance.GetHeadImg());
            // Shows this slot's inUse marker, drawn on top, only when its prop code is the current
            // head.
            if (DataMgr.Instance.GetHeadImg().Equals(pointName))
			{
				inUseTrans.localScale = Vector3.one;
				inUseTrans.SetAsLastSibling();
			}
			else
			{
				inUseTrans.localScale = Vector3.zero;
			}

            // Removes "NL_prop_head" from the prop code and parses the rest as an integer. Numbers
            // up to 6 hide the pay mark and larger ones show it. A non-numeric remainder makes
            // int.Parse throw.
            string[] gooNnames = pointName.Split(new string[] {"NL_prop_head"}, StringSplitOptions.RemoveEmptyEntries);
			int num = int.Parse(gooNnames[0]);
			if (num <= 6)
			payTrans.gameObject.SetActive(false);
			else 
			payTrans.gameObject.SetActive(true);
		}

		/// <summary>
		/// Shows the pay mark of headName's slot when HeadImageJsonMgr reports it as paid.
		/// </summary>
		private void LoadHead(GameObject headObj, string headName)
		{
			int index = headList.IndexOf(headName);
			int row = index / 8 + 1;
			int col = index % 8 + 1;

			Transform pageTrans = pagesBtnList[row - 1][col - 1].transform;
			Transform payTrans = pageTrans.Find("phoPay");
			Transform inUseTrans = pageTrans.Find("inUse");
			Transform phoTrans = pageTrans.Find("pho");
            if (BaseJson<HeadImageJsonMgr, HeadImage>.Instance.IsPay(headName))
                payTrans.gameObject.SetActive(true);
            else
			    payTrans.gameObject.SetActive(false);
		}

		/// <summary>
		/// Lets PopPanel work once time seconds have passed.
		/// </summary>
		private IEnumerator WaitLoading(float time)
		{
			yield return new WaitForSeconds (time);
			isLoading = false;
		}

		#region 生命周期函数
		/// <summary>
		/// Makes the panel visible, logs the visit, stops all sound and registers HeadImgeUpdate,
		/// which OnExit unregisters. It sets the arrows from pageMax, then opens the person tab.
		/// </summary>
		public override void OnEnter (params object[] prams)
		{
			base.OnEnter (prams);
			this.canvasGroup.alpha = 1;
			WebMgr.AddAccessLog (LogPnlName.head_column);
			SoundMgr.Instance.StopAllClip ();
			DataMgr.Instance.RegisterHeadImgEvent(HeadImgeUpdate);
			ShowPage (pageIndex);
			if (pageMax <= 1)
			{
				btn_left.gameObject.SetActive(false);
				btn_right.gameObject.SetActive(false);
			}
			else
			{
				btn_left.gameObject.SetActive(false);
				btn_right.gameObject.SetActive(true);
			}
			OnBtnPersonClick ();
		}
		public override void OnPause ()
		{
			base.OnPause ();
		}

		/// <summary>
		/// Restores the selected head button, logs the visit again and reopens the tab in pnlType.
		/// The PHO branch clears each button's listeners before adding OnHeadBtnClick, so a click
		/// raises it only once.
		/// </summary>
		public override void OnResume ()
		{
			base.OnResume ();
	
			Debug.Log("phoPanel-onresume");
			if (null != currentBtn)
				currentBtn.Select();
			WebMgr.AddAccessLog (LogPnlName.head_column);
			if (PnlType.SKIN.Equals (pnlType))
				OnBtnSkinClick ();
			else if (PnlType.PHO.Equals(pnlType)) {
				for (int i = 0; i < pages.Length; i++) {	
					List<Button> tmplist = new List<Button> ();
					for (int j = 0; j < 8; j++) {	
						Button tmpBtn = pages [i].Find ("pho" + (j + 1)).GetComponent <Button> ();
						tmpBtn.onClick.RemoveAllListeners ();
						tmpBtn.onClick.AddListener (OnHeadBtnClick);
						tmplist.Add (tmpBtn);
					}
					pagesBtnList.Add (tmplist);
				}
				OnBtnPhoClick ();
			}
			else if (PnlType.PERSON.Equals(pnlType))
				OnBtnPersonClick ();
			else {
				ShowPage (pageIndex);
				InitPho ();
				btn_pho.Select ();
			}
		}

		/// <summary>
		/// Hides the panel through alpha and stops receiving head image updates.
		/// </summary>
		public override void OnExit ()
		{
			base.OnExit ();
			this.canvasGroup.alpha = 0;
			DataMgr.Instance.UnRegisterHeadImgEvent (HeadImgeUpdate);
		}

		/// <summary>
		/// Stops coroutines on this panel and on the shared managers. WebConnector is touched only
		/// when its instance exists.
		/// </summary>
		private void OnDestroy()
		{
			StopAllCoroutines ();
			GameTool.Instance.MyStopAllCoroutine ();
			ResourcesMgr.Instance.ResStopAllCoroutine ();
			if (WebConnector.Instance) {
				WebConnector.Instance.StopAllCoroutines ();
			}
		}
		#endregion
	}
}
