/*
 * This is a course-tile button. A click first checks access: a player with no order is sent to the
 * Order panel unless the tile is free, and limit-free tiles allow one play per day. It then acts
 * on the type string: it loads a game, pushes a panel, starts a daily-task challenge or raises a
 * web-panel flag. ResetCornerMarkerState sets the free flags from description and writes the
 * per-day PlayerPrefs record, keyed by the GameObject name, that ClickButtonEvent reads. Without
 * that call isFree stays false, so every click from a player with no order opens the Order panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using DG.Tweening;
using ETHotfix;

public enum SwitchType {
    COLUMN,
    CONTENT,
    CONTENTLIST,
    ALBUM
}

public class AutoUnitManager : MonoBehaviour
{
    public int reviewUnit = 1;
    public int reviewLevel = 1;
    public SwitchType switchType = SwitchType.COLUMN;

    public GameObject cornerMarker;

    public Text cornerMarkerTex;

    public Text name;

    public RawImage rawImage;//截屏图片

    public int buttonRow;

    public bool isFirstRow;

    public UIPanelType uiPanelType = UIPanelType.PKHome;

    public string pictureUrl;//显示图片Url

    public string objectCode;//课程详情CODE

    public string description;//角标

    public string albumCode;//专辑 CODE

    /// <summary>
    /// ClickButtonEvent matches this exactly against "content", "column", "contentlist" and
    /// "album". Any other value does nothing once the access checks pass.
    /// </summary>
    public string type = "content";

    /// <summary>
    /// This is the unit that DayTaskReview gets for the "contentlist" type. It is separate from
    /// reviewUnit, which only the "content" type copies into DataMgr.
    /// </summary>
    public int reViewUnit = 1;

    private Button clickButton;

    /// <summary>
    /// Set to true only in the limit-free case of ResetCornerMarkerState. While it is false, a
    /// player without an order never gets past the first check.
    /// </summary>
    private bool isFree;

    private bool isLimitFree;

    private int limitCount;

    void Start()
    {
        clickButton = GetComponent<Button>();
        // This needs a ButtonMonoBehavior on the same object. The select and deselect callbacks
        // are registered on it.
        gameObject.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnCancelBtnSelectEvent, OnCancelBtnDeselectEvent);
        clickButton.onClick.AddListener(ClickButtonEvent);
    }


    void ClickButtonEvent() {

        // Tiles whose panel type is MapPrimary skip both access checks.
        if (!uiPanelType.Equals(UIPanelType.MapPrimary)) {
            if (!isFree && !Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                ColumnPanel(UIPanelType.Order);
                return;
            }
            // The stored value has the form "<date>#<flag>", and flag "0" means today's play is
            // still open. The code expects ResetCornerMarkerState to have written the key already,
            // because an empty value splits into a single element and has no index 1.
            if (isLimitFree && !Singleton<OrderDataMgr>.Instance.IsOrderPlayer()) {
                string[] todayIsPlay = PlayerPrefs.GetString(gameObject.name).Split('#');
                if (todayIsPlay[1].Equals("0"))
                {
                    Debug.Log("今天没有玩过限免");
                    int day = System.DateTime.Now.Day;//1-31
                    int month = System.DateTime.Now.Month;//1-12
                    int year = System.DateTime.Now.Year;//4位
                    // The date parts are joined with no separators: day 5 of month 3 gives "53"
                    // followed by the year digits, and then "#1" marks today's play as used.
                    string data = day.ToString() + month.ToString() + year.ToString() + "#1";//今天玩过了
                    PlayerPrefs.SetString(gameObject.name, data);
                }
                else
                {
                    Debug.Log("今天玩过限免");
                    ColumnPanel(UIPanelType.Order);
                    return;
                }
            }
        }
        switch (type) {
            case "content":
                SingletonMono<DataMgr>.Instance.reviewUnit = reviewUnit;
                SingletonMono<DataMgr>.Instance.reviewLevel = reviewLevel;

                SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.Home;
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.LoadingGame);
                break;
            case "column":
                SingletonMono<UIManager>.Instance.PushPanel(uiPanelType);
                break;
            case "contentlist":
                DayTaskReview(reViewUnit);
                break;
            case "album":
                // This only raises the static DataMgr.isWebPnl flag and does not open anything
                // here.
                Debug.LogError("打开网页");
                DataMgr.isWebPnl = true;
                break;
            default:
                break;
        }
    }

    // 打开列表数据包栏目
    void ColumnPanel(UIPanelType pnl) {
        // Clicks only ever pass UIPanelType.Order, so they take the else branch: isPkHome is
        // cleared and the panel is pushed asynchronously.
        if (UIPanelType.PKHome.Equals(pnl) || UIPanelType.PKHomeMonth.Equals(pnl))
        {
            DataMgr.isPkHome = true;
            SingletonMono<UIManager>.Instance.PushPkHome();
        }
        else {
            DataMgr.isPkHome = false;
            SingletonMono<UIManager>.Instance.PushPanelAsync(pnl);
        }
    }

    /// <summary>
    /// This sets the unit-review flag and the DayTaskClg mode and records the challenge unit.
    /// SharePanel.GetUnit later reads that unit back as ClgUnit in this mode.
    /// </summary>
    private void DayTaskReview(int unit)
    {
        Debug.Log("^^^^^ DayTaskClg");
            DataMgr.isUnitReview = true;
            SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.DayTaskClg;
            Singleton<GradeDataMgr>.Instance.SetClgUnit(unit);
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.DayTask, false, GamePlayModeEnum.DayTaskClg);
    }

    //判断是否为限免章节
    public void ResetCornerMarkerState() {
        // In the limit-free case, "<date>#0" is written unless today's date is already stored, so
        // the play flag resets once per calendar day. The free, hot and newest descriptions keep
        // the marker and change no state. Any other description hides the marker.
        switch (description)
        {
            case "限免":
                isLimitFree = true;
                isFree = true;
                int day = System.DateTime.Now.Day;//1-31
                int month = System.DateTime.Now.Month;//1-12
                int year = System.DateTime.Now.Year;//4位
                string todayDateStr = day.ToString() + month.ToString() + year.ToString();
                string dataWrite = day.ToString() + month.ToString() + year.ToString() + "#0";//预设每天0次 

                if (PlayerPrefs.HasKey(gameObject.name))
                {
                    string[] todayDate = PlayerPrefs.GetString(gameObject.name).Split('#');
                    // Only the date part is compared. A stored "#1" from today survives, so the
                    // daily play stays used.
                    if (todayDate[0].Equals(todayDateStr))
                    {
                        Debug.Log("今天已经写入过不用写入");
                    }
                    else
                    {
                        Debug.Log("今天没有写入过，要写入");
                        PlayerPrefs.SetString(gameObject.name, dataWrite);
                    }
                }
                else {
                    Debug.Log("从来没有写入过，要写入");
                    PlayerPrefs.SetString(gameObject.name, dataWrite);
                }
                break;
            case "免费":
                break;
            case "热门":
                break;
            case "最新":
                break;
            default:
                if (null != cornerMarker) {
                    cornerMarker.SetActive(false);
                }
                break;
        }
        // The text is written even when the default case has just hidden the marker.
        if (null != cornerMarker) {
            cornerMarkerTex.text = description;
        }
    }

    #region Callback Function
    /// <summary>
    /// Selecting scales the tile to 1.1 over 0.2 seconds and shows its "selected" child by giving
    /// it full scale. Deselecting reverses both steps.
    /// </summary>
    private void OnCancelBtnSelectEvent(ButtonMonoBehavior btn)
    {
        btn.transform.DOScale(1.1f, 0.2f);
        btn.transform.Find("selected").localScale = Vector3.one;
    }

    private void OnCancelBtnDeselectEvent(ButtonMonoBehavior btn)
    {
        btn.transform.DOScale(1f, 0.2f);
        btn.transform.Find("selected").localScale = Vector3.zero;
    }

    #endregion
}
