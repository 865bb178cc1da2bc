/*
 * Entry page of the activity that routes the main button by the user's order status and reward
 * state. Init, run on enter and on resume, reads whether the user is an order player, shows the
 * matching spine animation, logs an access, and asks the server for this user's reward records;
 * until that answer arrives pause stays true and the main button does nothing for order players.
 * Order players past a fixed cutoff see the over panel, otherwise the got or scan panel depending
 * on isGot; other users go to the pay panel. Start also registers highlight callbacks and writes
 * one activity log with the order type.
 */
using ETHotfix.log;
using System;
using UnityEngine;
using UnityEngine.UI;
namespace ETHotfix
{
        public class MidadorActivityHomePanel : BasePanel
        {
                public new Button btn_mygift;
                public Button btn_pay;
                public Button btn_rule;
                public Transform spine_pay;
                public Transform spine_get;
                /// <summary>
                /// True when the user is an order player; starts true and is overwritten by Init.
                /// </summary>
                private bool isPay = true;
                /// <summary>
                /// True once the first reward record has a non-empty prize.
                /// </summary>
                private bool isGot = false;
                /// <summary>
                /// True while the reward list is loading; the main button ignores order players
                /// until the callback clears it.
                /// </summary>
                private bool pause = true;
                protected override void Start()
                {
                        base.Start();
                        // Each of these buttons needs a ButtonMonoBehavior and a child named
                        // light, since the callbacks below find and scale that child without a
                        // null check.
                        btn_mygift.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnSelect, OnBtnDeselect);
                        btn_pay.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnSelect, OnBtnDeselect);
                        btn_rule.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnSelect, OnBtnDeselect);
                        btn_mygift.onClick.AddListener(() =>
                        {
                                Debug.Log("btn_mygift");
                                UIManager.Instance.PushPanelAsync(UIPanelType.MidadorActivityInfo);
                        });
                        btn_pay.onClick.AddListener(() =>
                         {
                                 Debug.Log("btn_pay");
                                 if (isPay)
                                 {
                                        #region 7.31号12点开始关闭
                                        bool ab = false;
                                         DateTime a = Convert.ToDateTime("2019-7-31");
                                         DateTime b = DateTime.Today;
                                         // Today counts as past the cutoff only when Compare
                                         // returns a positive value, so on the cutoff day itself
                                         // the normal path still runs and from the next day on the
                                         // over panel opens.
                                         int i = DateTime.Compare(b, a);
                                         if (i > 0)
                                         {
                                                 ab = true;
                                         }
                                         if (ab)
                                         {
                                                 UIManager.Instance.PushPanelAsync(UIPanelType.MidadorActivityOver);
                                         } else{
                                        #endregion
                                        // Clicks made while the reward list is loading are
                                        // dropped, not queued.
                                        if (!pause)
                                         {
                                                 // A recorded prize routes to the got panel,
                                                 // otherwise to the scan panel, which records the
                                                 // prize if none exists yet.
                                                 if (isGot)
                                                 {
                                                         UIManager.Instance.PushPanelAsync(UIPanelType.MidadorActivityGot);
                                                 } else
                                                 {
                                                         UIManager.Instance.PushPanelAsync(UIPanelType.MidadorActivityScan);
                                                 }
                                         }}
                                 } else
                                 {
                                         Debug.Log("进入订购页面");
                                         // Non-order players are sent to the pay panel under this
                                         // activity's log name.
                                         LoginModule.Instance.payPanel.PushPayPanel(false, LogPnlName.DGSL_activity);
                                 };
                         });
                        btn_rule.onClick.AddListener(() =>
                        {
                                Debug.Log("btn_rule");
                                UIManager.Instance.PushPanelAsync(UIPanelType.MidadorActivityRule);
                        });
                        btn_pay.Select();
                        // Logged once per Start, with the order type taken from the pay SDK.
                        ActivityLog.AddActivityLog(ID.usrId, LogPnlName.DGSL_activity, LoginModule.Instance.paySdk.GetOrderType());
                }
                private void OnBtnSelect(ButtonMonoBehavior btn)
                {
                        // The light child is shown at full scale while the button is selected;
                        // deselect shrinks it to zero.
                        btn.transform.Find("light").localScale = Vector3.one;
                }

                private void OnBtnDeselect(ButtonMonoBehavior btn)
                {
                        btn.transform.Find("light").localScale = Vector3.zero;
                }
                private void ShowPaySpine(bool isShow)
                {
                        // Exactly one of the two spines is active: the pay spine when isShow is
                        // true, the get spine otherwise.
                        if (isShow)
                        {
                                spine_pay.gameObject.SetActive(true);
                                spine_get.gameObject.SetActive(false);
                        } else
                        {
                                spine_pay.gameObject.SetActive(false);
                                spine_get.gameObject.SetActive(true);
                        }
                }
                private void Init()
                {
                        // Set before the request so clicks wait for fresh data, on resume as well
                        // as on enter.
                        pause = true;
                        ActivityLog.GetRewardLogList(ID.usrId, LogPnlName.DGSL_activity, (string userid, System.Collections.Generic.List<DataList> prizeList) =>
                        {
                                string prize_my = null;
                                if (prizeList != null && prizeList.Count > 0)
                                {
                                        // Only the first record is looked at; any non-empty prize
                                        // there counts as received.
                                        prize_my = prizeList[0].prize;
                                }
                                isGot = false;
                                if (!string.IsNullOrEmpty(prize_my))
                                {
                                        isGot = true;
                                }
                                pause = false;
                        });
                        // Read at once, so the spine choice below does not wait for the reward
                        // list.
                        isPay = OrderDataMgr.Instance.IsOrderPlayer();
                        // Non-order players see the pay spine, order players the get spine.
                        ShowPaySpine(!isPay);
                        // Logs an access under this activity on every enter and resume.
                        WebMgr.AddAccessLog(LogPnlName.DGSL_activity, "column");
                }
                public override void OnEnter(params object[] prams)
                {
                        base.OnEnter(prams);
                        Init();
                }
                public override void OnResume()
                {
                        base.OnResume();
                        // Focus returns to the main button before the data reloads.
                        btn_pay.Select();
                        Init();
                }
                public override void OnPause()
                {
                        base.OnPause();
                }
                public override void OnExit()
                {
                        base.OnExit();
                }
                void Update()
                {
                        // Keys are ignored while the canvas group is not interactable.
                        if (!canvasGroup.interactable)
                        {
                                return;
                        }
                        if (InputMgr.Instance.GetKeyDown(KeyCodeInput.Esc))
                        {
                                UIManager.Instance.PopPanel();
                        }
                }
        }
}
