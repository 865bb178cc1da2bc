/*
 * Drives a settings screen with three tabs (profile info, account management, about) that is
 * navigated by remote-style keys and a pointer finger. Toggle handlers record the current tab,
 * switch the visible sub-panel and light its tab marker. The profile tab lets the user roll a
 * server-suggested nickname, pick a gender and edit a birthday, then send all three in one update.
 * Birthday editing is a modal state: a date button turns off panel interactivity, Update then
 * reads Left/Right/Enter, and a 0.3 second timer restarted by DateUpdate spaces out those key
 * actions. The management tab asks the server whether the account is bound and shows either a
 * bound view or a downloaded QR code.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class SetPanel : BasePanel
    {
        Toggle currentTgl;
        public Transform finger;
        public Transform panelInfo;
        public Transform panelMgr;
        public Transform panelAbout;
        public Transform panelBang;
        public Transform panelBack;
        public Toggle tglInfo;
        public Toggle tglMgr;
        public Toggle tglAbout;
        public Toggle tglBoy;
        public Toggle tglGirl;
        public Text usrName;
        public Text account;
        public Text txtYear;
        public Text txtMonth;
        public Text txtDay;
        public Button btnYear;
        public Button btnMonth;
        public Button btnDay;
        public Text txtId;
        public Text appVersionTxt;
        public Button btnWechat;
        public Button btnBack;
        public Button btnRoll;
        public Button btnConfirm;
        public RawImage qrImage;
        bool isLoadingQR = false;
        public Transform savelbl;
        PanelType currentPanelType;
        int year = 2018;
        int month = 1;
        int day = 1;
        /// <summary>
        /// Day counts for January to December in a non-leap year; GetMonthDay adds the leap-year
        /// February.
        /// </summary>
        int[] monthDay = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };
        /// <summary>
        /// Which date field Left/Right change while editing; stays Null until a date button is
        /// first clicked.
        /// </summary>
        DateBtnType dateBtnType;
        bool isBoy;
        string nickName;
        public Image aboutTxtOtt;
        public Transform aboutTxtZenbeno;
        public Image aboutTxtMonth;
        public Transform about_pos;
        public Button cancelBtn;

        /// <summary>
        /// Set while another panel covers this one (OnPause), so Update skips all key handling
        /// until OnResume clears it.
        /// </summary>
        bool isPop;
        //年月日
        int GetMonthDay(int month, int year = 2007)
        {
            // Out-of-range months give -1 rather than throwing; the date helpers below only pass
            // months kept in 1..12.
            if (month < 1 || month > 12)
            {
                return -1;
            }
            // The default year 2007 is not a leap year, so a call without a year gives 28 for
            // February; with year 2020 it gives 29.
            if (month == 2 && DateTime.IsLeapYear(year))
            {
                return 29;
            }
            return monthDay[month - 1];
        }

        /// <summary>
        /// Listeners are added once here; OnEnter can run many times and only refreshes state.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            tglInfo.onValueChanged.AddListener(OnTglInfoValueChanged);
            tglMgr.onValueChanged.AddListener(OnTglMgrValueChanged);
            tglAbout.onValueChanged.AddListener(OnTglAboutValueChanged);
            tglBoy.onValueChanged.AddListener(OnTglBoyValueChanged);
            tglGirl.onValueChanged.AddListener(OnTglGirlValueChanged);
            btnConfirm.onClick.AddListener(OnBtnConfirmClick);
            btnRoll.onClick.AddListener(OnBtnRollClick);
            btnYear.onClick.AddListener(OnBtnYearClick);
            btnMonth.onClick.AddListener(OnBtnMonthClick);
            btnDay.onClick.AddListener(OnBtnDayClick);
        }

        void OnBtnConfirmClick()
        {
            // Remembers what has focus so OnResume can reselect it if another panel covers this
            // one; GetComponent yields null when the selected object lacks that component.
            currentBtn = Singleton<UITool>.Instance.GetCurrentSelectedGameObject().GetComponent<Button>();
            currentTgl = Singleton<UITool>.Instance.GetCurrentSelectedGameObject().GetComponent<Toggle>();
            // The birthday is sent unpadded, e.g. 1999/3/7; the save label and its DOTween
            // animations restart only when the update's callback runs.
            SingletonMono<DataMgr>.Instance.UsrInfoUpdate(nickName, year + "/" + month + "/" + day, isBoy, () => {
                savelbl.gameObject.SetActive(true);
                var tweens = savelbl.GetComponentsInChildren<DOTweenAnimation>();
                foreach (var item in tweens)
                {
                    item.DORestart();
                }
            });
            
        }

        void OnBtnRollClick()
        {
            // Asks the server for a nickname matching the gender (1 for boy, 0 for girl); it is
            // only shown and held in nickName, and is stored when Confirm is pressed.
            WebMgr.GetNick(new GetNickRequest
            {
                sex = isBoy ? 1 : 0
            },
            (response) =>
            {
                // A non-zero code leaves the previous nickname in place.
                if (response.code == 0)
                {
                    nickName = response.nickName;
                    usrName.text = nickName;
                }
            });
        }

        void OnBtnWechatClick()
        {

        }

        void OnBtnBackClick()
        {
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.LogOff, false);
        }

        /// <summary>
        /// Index 1, 2 or 3 lights the Info, Mgr or About tab by scaling its "light" child to one
        /// and the other two to zero; any other index changes nothing.
        /// </summary>
        void ShowMgrImg(int index)
        {
            if (index == 1)
            {
                var tranInfo = tglInfo.transform.Find("light");
                tranInfo.localScale = Vector3.one;
                var tranMgr = tglMgr.transform.Find("light");
                tranMgr.localScale = Vector3.zero;
                var tranAbout = tglAbout.transform.Find("light");
                tranAbout.localScale = Vector3.zero;
            }
            else if (index == 2)
            {
                var tranInfo = tglInfo.transform.Find("light");
                tranInfo.localScale = Vector3.zero;
                var tranMgr = tglMgr.transform.Find("light");
                tranMgr.localScale = Vector3.one;
                var tranAbout = tglAbout.transform.Find("light");
                tranAbout.localScale = Vector3.zero;
            }
            else if (index == 3)
            {
                var tranInfo = tglInfo.transform.Find("light");
                tranInfo.localScale = Vector3.zero;
                var tranMgr = tglMgr.transform.Find("light");
                tranMgr.localScale = Vector3.zero;
                var tranAbout = tglAbout.transform.Find("light");
                tranAbout.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// The three tab handlers clear currentBtn so OnResume restores focus to the tab, and only
        /// act on the toggle being turned on, ignoring the matching off event.
        /// </summary>
        void OnTglInfoValueChanged(bool isOn)
        {
            currentBtn = null;
            currentTgl = tglInfo;
            if (isOn)
            {
                currentPanelType = PanelType.Info;
                ShowPnl(currentPanelType);
                ShowMgrImg(1);
            }
        }

        void OnTglMgrValueChanged(bool isOn)
        {
            currentBtn = null;
            currentTgl = tglMgr;
            if (isOn)
            {
                currentPanelType = PanelType.Mgr;
                ShowPnl(currentPanelType);
                ShowMgrImg(2);
            }
        }

        void OnTglAboutValueChanged(bool isOn)
        {
            currentBtn = null;
            currentTgl = tglAbout;
            if (isOn)
            {
                currentPanelType = PanelType.About;
                ShowPnl(currentPanelType);
                ShowMgrImg(3);
            }
        }

        /// <summary>
        /// Shows the gender marker by scaling the "light" child of the chosen toggle to one and the
        /// other to zero.
        /// </summary>
        void ShowSexImg(bool isBoy)
        {
            if (isBoy)
            {
                var tranBoy = tglBoy.transform.Find("light");
                tranBoy.localScale = Vector3.one;
                var tranGirl = tglGirl.transform.Find("light");
                tranGirl.localScale = Vector3.zero;
            }
            else
            {
                var tranBoy = tglBoy.transform.Find("light");
                tranBoy.localScale = Vector3.zero;
                var tranGirl = tglGirl.transform.Find("light");
                tranGirl.localScale = Vector3.one;
            }
        }

        void OnTglBoyValueChanged(bool isOn)
        {
            if (isOn)
            {
                isBoy = true;
                ShowSexImg(isBoy);
            }
        }

        void OnTglGirlValueChanged(bool isOn)
        {
            if (isOn)
            {
                isBoy = false;
                ShowSexImg(isBoy);
            }
        }

        /// <summary>
        /// Sets both toggles so their handlers see a consistent isBoy, then lights the marker
        /// directly as well.
        /// </summary>
        void ShowGender(bool isBoy)
        {
            tglBoy.isOn = isBoy;
            tglGirl.isOn = !isBoy;
            ShowSexImg(isBoy);
        }

        void ShowPnl(PanelType panelType)
        {
            // Activates exactly one sub-panel and turns its toggle on; Toggle raises
            // onValueChanged only when the value really changes, so the handler's call back into
            // here stops after one round.
            switch (panelType)
            {
                case PanelType.Info:
                    panelInfo.gameObject.SetActive(true);
                    panelMgr.gameObject.SetActive(false);
                    panelAbout.gameObject.SetActive(false);
                    tglInfo.isOn = true;
                    break;
                case PanelType.Mgr:
                    panelInfo.gameObject.SetActive(false);
                    panelMgr.gameObject.SetActive(true);
                    panelAbout.gameObject.SetActive(false);
                    // Entering the management tab re-queries the bound state each time.
                    ShowMgrPnl();
                    tglMgr.isOn = true;
                    break;
                case PanelType.About:
                    panelInfo.gameObject.SetActive(false);
                    panelMgr.gameObject.SetActive(false);
                    panelAbout.gameObject.SetActive(true);
                    tglAbout.isOn = true;
                    break;
                default:
                    break;
            }
        }

        //选择按钮
        void OnBtnYearClick()
        {
            // The three date buttons are ignored while the 0.3 second timer from the last
            // DateUpdate runs, including just after the panel opens.
            if (dateSetTimerStart)
            {
                return;
            }
            currentBtn = btnYear;
            ShowDateBtn(btnYear, true);
            StartCoroutine(SetDate(DateBtnType.Year));
        }
        void OnBtnMonthClick()
        {
            if (dateSetTimerStart)
            {
                return;
            }
            currentBtn = btnMonth;
            ShowDateBtn(btnMonth, true);
            StartCoroutine(SetDate(DateBtnType.Month));
        }
        void OnBtnDayClick()
        {
            if (dateSetTimerStart)
            {
                return;
            }
            currentBtn = btnDay;
            ShowDateBtn(btnDay, true);
            StartCoroutine(SetDate(DateBtnType.Day));
        }

        /// <summary>
        /// The switch to editing is deferred one frame, so the editing branch of Update first reads
        /// keys in the frame after the click; then the panel goes non-interactable, the finger
        /// hides and Left/Right target the chosen field.
        /// </summary>
        IEnumerator SetDate(DateBtnType type)
        {
            yield return null;
            SetPanelInteractable(false);
            finger.localScale = Vector3.zero;
            dateBtnType = type;
        }
        void ShowDateBtnArrow(Button btn, string arrow)
        {
            // Looks up the child named by arrow ("left" or "right") and replays its "arrowScale"
            // animation, stopping any clip already playing.
            Animation anim = btn.transform.Find(arrow).GetComponent<Animation>();
            anim.Play("arrowScale", PlayMode.StopAll);
        }
        void ShowDateBtn(Button btn, bool isShow)
        {
            // Convert.ToInt32 turns the flag into 1 or 0, so both arrows are half size when shown
            // and scaled to nothing when hidden.
            btn.transform.Find("left").localScale = 0.5f * Convert.ToInt32(isShow) * Vector3.one;
            btn.transform.Find("right").localScale = 0.5f * Convert.ToInt32(isShow) * Vector3.one;

        }
        void DateBtnInit()
        {
            ShowDateBtn(btnYear, false);
            ShowDateBtn(btnMonth, false);
            ShowDateBtn(btnDay, false);
        }

        /// <summary>
        /// Loads name, gender and birthday from DataMgr into the fields that Confirm later sends
        /// back.
        /// </summary>
        void InitInfo()
        {
            nickName = SingletonMono<DataMgr>.Instance.GetNickName();
            isBoy = SingletonMono<DataMgr>.Instance.IsBoy();
            SingletonMono<DataMgr>.Instance.GetBirthday(out year, out month, out day);
            // The user id is shown at once; under OTT pay it is replaced by the user code when the
            // request returns, or set back to the id on an error code.
            account.text = ID.usrId;
            //账户ID读取userCode
            if (PayTypeEnum.OTT_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum)) //OTT
            {
                Singleton<WebMgr>.Instance.GetUserCode(new GetUserCodeRequest { userid = ID.usrId }, (response) =>
                {
                    if (response.code == 0)
                    {
                        account.text = response.userCode;
                    }
                    else
                    {
                        account.text = ID.usrId;
                    }
                });
            }
            // txtId may be left unassigned in the layout, so it is checked before use.
            if (null != txtId)
            {
                txtId.text = ID.usrId;
            }
            usrName.text = nickName;
            DateUpdate();
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;
            // Lights the Info marker even if currentPanelType is another tab; ShowPnl below then
            // shows the remembered tab, which is Info on first entry.
            ShowMgrImg(1);
            WebMgr.AddAccessLog(LogPnlName.set_column, "column", null, null, null);
            // InitInfo must run before ShowGender and the date refresh, since it loads isBoy and
            // year/month/day.
            InitInfo();
            tglInfo.Select();
            DateBtnInit();
            // Also restarts the 0.3 second timer, so date buttons do not react during the first
            // 0.3 seconds after entering.
            DateUpdate();
            ShowPnl(currentPanelType);
            ShowGender(isBoy);
            // The Zenbeno telecom channel hides the management tab and moves the about tab into its
            // place. The monthly-pay branch below does the same.
            if (ChannelEnum.telecom_zenbeno.Equals(SingletonMono<GlobalConfig>.Instance.channel))
            {
                aboutTxtZenbeno.gameObject.SetActive(true);
                tglMgr.gameObject.SetActive(false);
                tglAbout.transform.position = about_pos.transform.position;
            }
            //包月
            else if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
            {
                aboutTxtMonth.gameObject.SetActive(true);
                //退订
                if (SingletonMono<GlobalConfig>.Instance.channel.Equals(ChannelEnum.mobile_dalrelio))
                {
                    cancelBtn.gameObject.SetActive(true);
                    cancelBtn.onClick.AddListener(() =>
                    {
                        Debug.Log("退订！！！！");
                        SingletonMono<LoginModule>.Instance.paySdk.CancelOrder();
                    });
                }
                tglMgr.gameObject.SetActive(false);
                tglAbout.transform.position = about_pos.transform.position;
            }
            else//ott
            {
                // Under OTT pay the management tab stays visible and the app version is shown on
                // the about panel.
                aboutTxtOtt.gameObject.SetActive(true);
                appVersionTxt.text = Application.version;
            }
        }
        public override void OnPause()
        {
            base.OnPause();
            // The finger is hidden and key handling paused while a panel such as the pop-up window
            // is on top.
            finger.localScale = Vector3.zero;
            isPop = true;
        }
        public override void OnResume()
        {
            base.OnResume();
            finger.localScale = Vector3.one;
            isPop = false;
            // Both are tried in order, so when both are set the toggle ends up selected.
            if (null != currentBtn)
            {
                currentBtn.Select();
            }
            if (null != currentTgl)
            {
                currentTgl.Select();
            }
            // Re-showing the current tab refreshes the management view, which reloads the bound
            // state and QR code.
            ShowPnl(currentPanelType);
        }
        void ShowMgrPnl()
        {
            // Monthly pay hides the management tab in OnEnter, so no user-info request is made for
            // it.
            if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
            {
                return;
            }
            WebMgr.UsrInfoGet(new InfoGetRequest { userid = ID.usrId },
            (response) =>
            {
                if (response.code == 0)
                {
                    // The response's bind flag is stored on the player before IsWxBind reads it
                    // back.
                    SingletonMono<DataMgr>.Instance.Player.bindWx = response.bindWx;
                    if (SingletonMono<DataMgr>.Instance.IsWxBind())
                    {
                        panelBack.gameObject.SetActive(true);
                        panelBang.gameObject.SetActive(false);
                    }
                    else
                    {
                        panelBack.gameObject.SetActive(false);
                        panelBang.gameObject.SetActive(true);
                        // While true, Esc shows a warning instead of closing the panel; the
                        // success callback clears it.
                        isLoadingQR = true;
                        SingletonMono<QRMgr>.Instance.QrDownLoad(qrImage, () =>
                        {
                            isLoadingQR = false;
                        }, () =>
                        {
                            Debug.Log("微信二维码失效，请返回重新进入账号管理生成微信二维码！");
                            if (null != qrImage)
                            {
                                // The failure path records focus, clears the stale texture and
                                // opens a pop-up, whose OnPause/OnResume cycle restores that
                                // focus.
                                currentBtn = Singleton<UITool>.Instance.GetCurrentSelectedGameObject().GetComponent<Button>();
                                currentTgl = Singleton<UITool>.Instance.GetCurrentSelectedGameObject().GetComponent<Toggle>();
                                qrImage.texture = null;
                                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "微信二维码失效，请返回重新进入账号管理生成微信二维码！");
                            }
                        });
                    }
                }
            });
      
        }
    
        public override void OnExit()
        {
            base.OnExit();
            // Alpha is set to 1 again in OnEnter.
            canvasGroup.alpha = 0;
        }
        //日期更新及数据
        void DateUpdate()
        {
            txtYear.text = year.ToString();
            txtMonth.text = month.ToString();
            txtDay.text = day.ToString();
            // Every refresh restarts the 0.3 second timer; while it runs, date buttons and Enter
            // are ignored, so confirming a date has to wait 0.3 seconds after the last Left/Right
            // press.
            dateSetTimer = 0;
            dateSetTimerStart = true;
        }
        /// <summary>
        /// Years wrap within 2000..2030, e.g. 2030 + 1 gives 2000 and 2000 - 1 gives 2030; the day
        /// is then clamped, so 2024/2/29 moved to 2025 becomes 2025/2/28.
        /// </summary>
        void AddYear(int change)
        {
            year += change;
            if (year > 2030)
            {
                year = 2000;
            }
            if (year < 2000)
            {
                year = 2030;
            }
            int maxDay = GetMonthDay(month, year);
            if (day > maxDay)
            {
                day = maxDay;
            }
        }
        /// <summary>
        /// Months wrap 12 to 1 and 1 to 12, then the day is clamped, e.g. 2019/1/31 plus one month
        /// becomes 2019/2/28.
        /// </summary>
        void AddMonth(int change)
        {
            month += change;
            if (month > 12)
            {
                month = 1;
            }
            if (month < 1)
            {
                month = 12;
            }
            int maxDay = GetMonthDay(month, year);
            if (day > maxDay)
            {
                day = maxDay;
            }
        }
        /// <summary>
        /// Days wrap inside the current month instead of carrying into the next one: in April, 30 +
        /// 1 gives 1 and 1 - 1 gives 30.
        /// </summary>
        void AddDay(int change)
        {
            day += change;
            int maxDay = GetMonthDay(month, year);
            if (day > maxDay)
            {
                day = 1;
            }
            if (day < 1)
            {
                day = maxDay;
            }
        }
        bool dateSetTimerStart;
        float dateSetTimer;
        /// <summary>
        /// Each frame advances the timer, stops if a panel is on top, and otherwise handles either
        /// normal navigation (interactable) or birthday editing (not interactable).
        /// </summary>
        void Update()
        {
            if (dateSetTimerStart)
            {
                // The timer stops once more than 0.3 seconds have passed since DateUpdate last
                // started it.
                dateSetTimer += Time.deltaTime;
                if (dateSetTimer > 0.3f)
                {
                    dateSetTimerStart = false;
                    dateSetTimer = 0;
                }
            }
            if (isPop)
            {
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            // The five toggles passed here are the objects that InputMgr's Enter handling is given
            // for this panel.
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick(tglAbout.gameObject, tglInfo.gameObject, tglMgr.gameObject, tglBoy.gameObject, tglGirl.gameObject);
            if (canvasGroup.interactable)//日期滚动可操作状态
            {
                Singleton<UITool>.Instance.PointerFinger(finger);
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
                {
                    // Leaving while the QR code downloads is refused with a pop-up.
                    if (isLoadingQR)
                    {
                        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "二维码正在加载中，不能返回！");
                        return;
                    }
                    SingletonMono<UIManager>.Instance.PopPanel(true);

                }
            }
            else
            {
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
                {
                    if (dateSetTimerStart)
                    {
                        return;
                    }
                    // Ending the edit restores interactivity and the finger, hides the arrows and
                    // gives focus back to the date button recorded on click.
                    SetPanelInteractable(true);
                    finger.localScale = Vector3.one;
                    DateBtnInit();
                    currentBtn.Select();
                }
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Left))
                {
                    switch (dateBtnType)
                    {
                        // With no field chosen, Left/Right change nothing but still refresh the
                        // texts and restart the timer.
                        case DateBtnType.Null:
                            break;
                        case DateBtnType.Year:
                            ShowDateBtnArrow(btnYear, "left");
                            AddYear(-1);
                            break;
                        case DateBtnType.Month:
                            ShowDateBtnArrow(btnMonth, "left");
                            AddMonth(-1);
                            break;
                        case DateBtnType.Day:
                            ShowDateBtnArrow(btnDay, "left");
                            AddDay(-1);
                            break;
                        default:
                            break;
                    }
                    DateUpdate();
                }
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Right))
                {
                    switch (dateBtnType)
                    {
                        case DateBtnType.Null:
                            break;
                        case DateBtnType.Year:
                            ShowDateBtnArrow(btnYear, "right");
                            AddYear(1);
                            break;
                        case DateBtnType.Month:
                            ShowDateBtnArrow(btnMonth, "right");
                            AddMonth(1);
                            break;
                        case DateBtnType.Day:
                            ShowDateBtnArrow(btnDay, "right");
                            AddDay(1);
                            break;
                        default:
                            break;
                    }
                    DateUpdate();
                }
            }
        }

        /// <summary>
        /// Null means no date field is being edited.
        /// </summary>
        enum DateBtnType
        {
            Null = 0,
            Year = 1,
            Month = 2,
            Day = 3,
        }

        /// <summary>
        /// Info is 0, so it is the tab shown on the first OnEnter, before any tab handler has run.
        /// </summary>
        enum PanelType
        {
            Info = 0,
            Mgr = 1,
            About = 2,
        }

    }
}
