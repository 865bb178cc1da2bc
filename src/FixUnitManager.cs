/*
 * Drives one clickable tile on a home or column screen. ResetCornerMarkerState splits description
 * on '@' to set a corner badge and a free, limited-free or paid state, and for limited-free tiles
 * it writes a per-day play record to PlayerPrefs, keyed by gameObject.name. ClickButtonEvent reads
 * and updates that record, then opens a game, a column panel or the order panel. Start wires the
 * click handler and the select/deselect visuals. LoadSpineAni downloads a Spine animation bundle
 * and places it under spinePos.
 */
using DG.Tweening;
using ETHotfix;
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class FixUnitManager : MonoBehaviour
{
    /// <summary>
    /// When true, select and deselect also swap selectRawImage's texture between hasTextTexture2D
    /// and noTextTexture2D.
    /// </summary>
    public bool isIPFirst;

    /// <summary>
    /// The unit and level handed to DataMgr before a game loads; they are also used as the order
    /// source and for the unit-ownership check on click.
    /// </summary>
    public int reviewUnit = 1;

    public int reviewLevel = 1;

	//当前统筹栏目  课、一单元
	public SwitchType switchType = SwitchType.COLUMN;

	//跳转面板
	public UIPanelType uiPanelType = UIPanelType.PKHome;

	public string type = "content";

	public Button leaveNormal;

	/// <summary>
	/// 角标标记
	/// </summary>
	public GameObject cornerMarker;

    public Texture2D noTextTexture2D;

    public Texture2D hasTextTexture2D;

    public RawImage normalRawImage;

    public RawImage selectRawImage;

	public GameObject loadingObj;

	/// <summary>
	/// 文字标记
	/// </summary>
	public Text cornerMarkerTex;

	/// <summary>
	/// 游戏名字
	/// </summary>
	public Text name;

	/// <summary>
	/// 大图控件
	/// </summary>
	public RawImage rawImage;

	public bool isFirstRowButton = false;

    public bool isLastRowButton = false;

    /// <summary>
    /// 图片URl
    /// </summary>
    public string pictureUrl;
	/// <summary>
	/// 游戏ID
	/// </summary>
	public string objectCode;

	/// <summary>
	/// 简介
	/// </summary>
	public string description;

	/// <summary>
	/// 专辑编码
	/// </summary>
	public string albumCode;

	/// <summary>
	/// 所在排
	/// </summary>
	public int buttonRow;

	/// <summary>
	/// 是否为第一排
	/// </summary>
	public bool isFirstRow;


	/// <summary>
	/// spine动画名
	/// </summary>
	public string spineName;


	/// <summary>
	/// spine动画位置
	/// </summary>
	public Transform spinePos;

	/// <summary>
	/// 横缩放大小
	/// </summary>
	public float rectX;
		
	/// <summary>
	/// 竖缩放大小
	/// </summary>
	public float rectY;

	private Button clickButton;

    /// <summary>
    /// 是测试的一个按钮
    /// </summary>
    public bool isTestButton = false;


    public GameObject lockGO;

    /// <summary>
    /// Passed only to OnBtnClick on the paid contentlist path; the free check uses reviewUnit
    /// instead.
    /// </summary>
    public int reViewUnit=1;
    /// <summary>
    /// Daily play allowance for a limited-free tile, taken from the second '@' part of description,
    /// or 1 if that part is missing or not a number.
    /// </summary>
    public int limitCount = 1;

        /// <summary>
        /// Starts true, so a tile whose ResetCornerMarkerState has not run counts as free when
        /// clicked.
        /// </summary>
        private bool isFree=true;
    /// <summary>
    /// Only the '是' branch of ResetCornerMarkerState sets this; the other branches leave it
    /// unchanged.
    /// </summary>
    private bool isLimitFree = false;

    /// <summary>
    /// Needs a Button and a ButtonMonoBehavior on the same GameObject; if either is missing, this
    /// throws.
    /// </summary>
    private void Start()
	{
		clickButton = GetComponent<Button>();
		clickButton.onClick.AddListener(ClickButtonEvent);

		gameObject.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnCancelBtnSelectEvent, OnCancelBtnDeselectEvent);
	}


	/// <summary>
	/// Each click passes one of three gates: free (the global free flag, isFree, or an opened
	/// reviewUnit), limited-free, or paid. Free clicks and limited-free clicks within the allowance
	/// reach the type switch at the end; paid clicks always return before it.
	/// </summary>
	private void ClickButtonEvent()
	{
       UnityEngine.Debug.LogError("免费图标表示这个是免费的，可以任意完" + (SingletonMono<GlobalConfig>.Instance.free)+"::"+ isFree+":::"+ Singleton<OrderDataMgr>.Instance.IsOpenUnit(reviewUnit));
        if(SingletonMono<GlobalConfig>.Instance.free || isFree || Singleton<OrderDataMgr>.Instance.IsOpenUnit(reviewUnit))
        {
            Debug.Log("免费图标表示这个是免费的，可以任意完");
        }
        else if (isLimitFree)
        {
            UnityEngine.Debug.LogError("RRRRRRRRRRRRRRRRRR");
            // The record is the day, month and year digits joined, then '#' and a count. With no
            // stored key, GetString returns an empty string and parts[1] throws.
            string[] parts=PlayerPrefs.GetString( this.gameObject.name).Split('#');
            int usedCount = int.Parse(parts[1]);
            // With limitCount 2: a stored count of 1 plays and saves 2, a count of 2 plays and
            // saves 3, and a count of 3 is refused, so limitCount plays fit in one day.
            if (usedCount <= limitCount)
            {
                Debug.Log("今天这是第" + usedCount + "次玩这个限免游戏");
                    usedCount += 1;
                    int day = DateTime.Now.Day;
                    int month = DateTime.Now.Month;
                    int year = DateTime.Now.Year;
                    SingletonMono<DataMgr>.Instance.isLimitCountUseOver = false;
                    // Keeps the date prefix that ResetCornerMarkerState compares, so the count
                    // lasts until the date changes.
                    string str = day.ToString() + month.ToString() + year.ToString() + "#" + usedCount.ToString();
                    PlayerPrefs.SetString(this.gameObject.name, str);
            }
            else
            {
                SingletonMono<DataMgr>.Instance.isLimitCountUseOver = true;
                Singleton<OrderSourceLog>.Instance.SetGameCode(reviewUnit, reviewLevel);
                Debug.Log("今天玩过限免次数，请明天再来玩");
                // An over-limit contentlist tile still falls through to the switch below, which
                // sets isFreePlay; other types go to the order panel with this game as order
                // source.
                if (type.Equals("contentlist"))
                {
                    Debug.Log("表示是limit");
                }
                else
                {
                    Singleton<OrderSourceLog>.Instance.SetGameCode(reviewUnit, reviewLevel);
                    ColumnPanel(UIPanelType.Order);
                    return;
                }
            }
        }
        else
        {
            UnityEngine.Debug.LogError("wwwwwwwwwwwwwwwwwwwwwww::::::"+ type);
            switch (type)
            {
                // Paid contentlist tiles mark the review as not free and go to OnBtnClick instead
                // of the order panel.
                case "contentlist":
                    SingletonMono<DataMgr>.Instance.isFreePlay = false;
                    DataMgr.isUnitReview = true;
                    SingletonMono<DataMgr>.Instance.objectCode = this.objectCode;
                    OnBtnClick(reViewUnit,isFree);
                    return;
                default:
                    break;
            }
            // Every other paid type logs an access for objectCode and opens the order panel with
            // this unit and level as order source.
            WebMgr.AddAccessLog(objectCode);
            UnityEngine.Debug.LogError(reviewUnit + ":::::"+reviewLevel);
            Singleton<OrderSourceLog>.Instance.SetGameCode(reviewUnit, reviewLevel);
            ColumnPanel(UIPanelType.Order);
            return;
        }
        
       switch (type)
        {
        	//表示游戏按钮
        	case "content":
                // When GetDownLoadState is false, the DataMgr setup and the LoadingGame push are
                // wrapped in task and handed to the DownloadTips panel instead of running now.
                if (!DataMgr.Instance.GetDownLoadState())
        		{
        			Action task = () =>
        			{
        				//需要加载资源
        				SingletonMono<DataMgr>.Instance.reviewUnit = reviewUnit;
        				SingletonMono<DataMgr>.Instance.reviewLevel = reviewLevel;
        				SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.Home;
        				SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.LoadingGame, false);
        			};
        			//特殊情况那么我就用下载
        			SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.DownloadTips, false, task);
        		}
        		else
        		{
        			SingletonMono<DataMgr>.Instance.reviewUnit = reviewUnit;
        			SingletonMono<DataMgr>.Instance.reviewLevel = reviewLevel;
        			SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.Home;
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.LoadingGame, false);
                }
                break;
        	case "column":
        		ColumnPanel(uiPanelType);
        		break;
        	case "contentlist":
        		DataMgr.isUnitReview = true;
                SingletonMono<DataMgr>.Instance.isFreePlay = true;
                SingletonMono<DataMgr>.Instance.objectCode = this.objectCode;
				break;
        	case "album":
            // Depends on a scene object named mengbanTang that carries a RawImage.
            UnityEngine.Debug.LogError("打开网页" + albumCode);
        	GameObject.Find("mengbanTang").GetComponent<RawImage>().enabled = true;
        		break;
        	default:
        		break;
        }
	}
		
     private void OnBtnClick(int unit,bool free)
	{
	}
		

	/// <summary>
	/// 根据单元课判断是否有权限
	/// </summary>
	private bool GetContainUnit(int unit)
	{
		return Singleton<OrderDataMgr>.Instance.IsOpenUnit(unit);
	}

	/// <summary>
	/// 跳转面板
	/// </summary>
	/// <param name="pnl">界面</param>
	private void ColumnPanel(UIPanelType pnl)
	{ 
        // MapPrimary does nothing. PKHome and PKHomeMonth set isPkHome and use PushPkHome. Every
        // other panel clears isPkHome and is pushed asynchronously.
        if (UIPanelType.MapPrimary.Equals(pnl))
        {
        }
		else if (UIPanelType.PKHome.Equals(pnl) || UIPanelType.PKHomeMonth.Equals(pnl))
		{
			//日常版常规(单元)PK地图
            DataMgr.isPkHome = true;
			SingletonMono<UIManager>.Instance.PushPkHome();
		}
		else
		{
			//其他模式
			DataMgr.isPkHome = false;
			SingletonMono<UIManager>.Instance.PushPanelAsync(pnl, false);
		}
	}

	/// <summary>
	/// 开始每日一练
	/// </summary>
	private void DayTask()
	{
		Debug.Log("^^^^^ DayTask");
		DataMgr.isUnitReview = true;
		SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.DayTask;
		SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.DayTask, false, GamePlayModeEnum.DayTask);
	}

	/// <summary>
	/// 各单元内 每日一练
	/// </summary>
	private void DayTaskReview(int unit)
	{
		Debug.Log("^^^^^ DayTaskClg");
		DataMgr.isUnitReview = true;
		SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.DayTaskClg;
		// The challenge unit is stored in GradeDataMgr before the DayTask panel opens in
		// DayTaskClg mode.
		Singleton<GradeDataMgr>.Instance.SetClgUnit(unit);
		SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.DayTask, false, GamePlayModeEnum.DayTaskClg);
	}

	/// <summary>
	/// 跳转购买面板
	/// </summary>
	/// <param name="unit"></param>
	private void PushPay(int unit)
	{
		Debug.Log("PushPay");
		// GetOrderSourceCode falls back to a default code when nothing has been set.
		SingletonMono<LoginModule>.Instance.payPanel.PushPayPanel(false, Singleton<OrderSourceLog>.Instance.GetOrderSourceCode(), unit);
	}

	//加载Spine动画
	public void LoadSpineAni()
	{
		StartCoroutine(LoadSpineAni_IE());

	}

	private IEnumerator LoadSpineAni_IE()
	{
		// The bundle URL is assetbundleServer plus spineName plus ".ab"; the using block disposes
		// the request at the end.
		using (WWW  www = new WWW(PathUtility.assetbundleServer + spineName + ".ab"))
		{
			yield return www;
			if (null != www.error)
			{
				Debug.Log("加载动画Spine出错" + www.error);

			}
			else
			{

				// Assigning transform.parent keeps the world position, so afterwards the copy is
				// moved to spinePos's origin and scaled by rectX and rectY.
				GameObject obj = Instantiate(www.assetBundle.mainAsset as GameObject);
				obj.transform.parent = spinePos;

				obj.transform.localScale = new Vector3(rectX, rectY, 1);
				obj.transform.localPosition = Vector3.zero;

				if (null != obj.GetComponent<SkeletonGraphic>())
				{
					// The root and the first child SkeletonGraphic both get the
					// premultiplied-alpha Spine shader; when the root has one,
					// GetComponentInChildren returns that same component.
					obj.GetComponent<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
				}

				if (null != obj.GetComponentInChildren<SkeletonGraphic>())
				{
					obj.GetComponentInChildren<SkeletonGraphic>().material.shader = Shader.Find("Spine/SkeletonGraphic (Premultiply Alpha)");
				}

				//解决重新加载遮罩失效问题。
				if (null != spinePos.gameObject.GetComponent<Mask>())
				{
					spinePos.gameObject.GetComponent<Mask>().enabled = false;
					spinePos.gameObject.GetComponent<Mask>().enabled = true;
				}


			}

			// Unload(false) releases the bundle while the instantiated copy keeps the assets it
			// already uses.
			www.assetBundle.Unload(false);

			
		}
	}



	/// <summary>
	/// 策划请求的角标规则 a@b@c
	/// </summary>
	public void ResetCornerMarkerState()
	{
		// For example, "是@3@Hot" splits into three parts, so the marker shows "Hot" and the tile
		// becomes limited-free with limitCount 3. One part, or more than three, hides the marker.
		string[] cornerContents = Cornerparsing(description);

        if (cornerContents.Length > 3)
		{
			if (null != cornerMarker)
			{
				cornerMarker.SetActive(false);
			}
		}
		else if (cornerContents.Length <=1)
        {
            if (null != cornerMarker)
            {
                cornerMarker.SetActive(false);
            }
        }
        else if (cornerContents.Length == 3 && null !=cornerMarker && cornerMarker)
		{
            cornerMarker.SetActive(true);
            cornerMarkerTex.text = cornerContents[2];
            
        }

        switch (cornerContents[0])
		{
            
			case "是":
                UnityEngine.Debug.Log("表示收费！！！！！");
                isLimitFree =true;
                isFree = false;

                int day = DateTime.Now.Day;
                int month = DateTime.Now.Month;
                int year = DateTime.Now.Year;
                try
                {
                    limitCount = int.Parse(cornerContents[1]);
                    
                }
                catch
                {
                    limitCount = 1;
                }
                string str = day.ToString() + month.ToString() + year.ToString();
                // The key stores today's date plus "#1". A record from an earlier day is
                // overwritten, which restarts the count, while a record from today is kept.
                string str2 = day.ToString() + month.ToString() + year.ToString() + "#1";
                //判断之前有没有存取过
                if (PlayerPrefs.HasKey(gameObject.name))
                {
                    string[] show = PlayerPrefs.GetString(gameObject.name).Split('#');
                    Debug.Log(show[0]);
                    if (show[0].Equals(str))
                    {
                        Debug.Log("今天已经写入过不用写入");
                    }
                    else {

                        Debug.Log("今天没有写入过，要写入");
                        //不存在昨天游戏的记录，直接存储
                        PlayerPrefs.SetString(gameObject.name, str2);
                       
                    }
                }
                else
                {
                    Debug.Log("从来没有写入过，要写入");
                    PlayerPrefs.SetString(gameObject.name, str2);
                }
                if (null != lockGO)
                {
                    lockGO.SetActive(false);
                }
                break;
            case "否":
                isFree = true;
                if (null != lockGO)
                {
                    HideLockGo();
                }
                // Free tiles drop any stored play record.
                if (PlayerPrefs.HasKey(gameObject.name))
                {
                    PlayerPrefs.DeleteKey(gameObject.name);
                }
                break;
            default:
                // Any other first part makes the tile paid.
                isFree = false;
                break;

		}
	}
    /// <summary>
    /// 隐藏
    /// </summary>
    private void HideLockGo()
    {
       if (null != lockGO)
        {
            lockGO.SetActive(false);
        }
    }

	/// <summary>
	/// 角标内容解析
	/// </summary>
	/// <returns></returns>
	private string[] Cornerparsing(string _contet)
	{
		try
		{
			// A null description throws here and the five-part fallback is returned. That array
			// hides the marker and, with "L" first, makes the tile paid.
			string[] cornerContents = _contet.Split('@');
			return cornerContents;
		}
		catch (Exception e)
		{

			string[] cornerContents = new string[] { "L", "T", "W" ,"L","T"};
			return cornerContents;
		}
	}

	private void OnCancelBtnSelectEvent(ButtonMonoBehavior btn)
	{
		// Scales up to 1.1 over 0.2 seconds and shows the child named selected, which must exist.
		// selectRawImage must be assigned whenever normalRawImage is.
		btn.transform.DOScale(1.1f, 0.2f);
		btn.transform.Find("selected").localScale = Vector3.one;
		if (null != normalRawImage)
		{
			normalRawImage.enabled = false;
			selectRawImage.enabled = true;
		}

		if (null != leaveNormal)
		{
			// The leaveNormal tile is put into its selected look here, and also on deselect.
			leaveNormal.gameObject.GetComponent<FixUnitManager>().selectRawImage.enabled = true;
			leaveNormal.gameObject.GetComponent<FixUnitManager>().normalRawImage.enabled = false;
		}

		if (isIPFirst)
		{
			selectRawImage.texture = hasTextTexture2D;
		}
	}

	private void OnCancelBtnDeselectEvent(ButtonMonoBehavior btn)
	{

		// Reverses the select visuals, except that leaveNormal keeps its selected look.
		btn.transform.DOScale(1f, 0.2f);
		btn.transform.Find("selected").localScale = Vector3.zero;
		if (null != normalRawImage)
		{
			normalRawImage.enabled = true;
			selectRawImage.enabled = false;
		}

		if (null != leaveNormal)
		{
			leaveNormal.gameObject.GetComponent<FixUnitManager>().selectRawImage.enabled = true;
			leaveNormal.gameObject.GetComponent<FixUnitManager>().normalRawImage.enabled = false;

		}

		if (isIPFirst)
		{
			selectRawImage.texture = noTextTexture2D;
		}

	}

    private void PopWindow(string info, string sound)
	{
		SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, info,sound);
	}


	public void Reset()
	{
		loadingObj.SetActive(true);

		// name is this Text field, not gameObject.name; gameObject.name stays the PlayerPrefs key.
		name.text = string.Empty;
	}


}
