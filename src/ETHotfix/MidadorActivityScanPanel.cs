/*
 * Shows a QR code for the user and makes sure the activity prize is recorded. On each OnEnter it
 * downloads a code for a fixed page address followed by the user id into qrImg, then reads this
 * user's reward records and, when the first record has no prize, adds a reward log with a fixed
 * prize name. The button and Esc both pop the panel; Esc is ignored while the canvas group is not
 * interactable.
 */
using ETHotfix.log;
using prize.qr;
using UnityEngine;
using UnityEngine.UI;
namespace ETHotfix
{
        public class MidadorActivityScanPanel : BasePanel
        {
                public Button btn;
                public new RawImage qrImg;
                protected override void Start()
                {
                        base.Start();
                        btn.Select();
                        btn.onClick.AddListener(() =>
                        {
                                UIManager.Instance.PopPanel();
                        });
                }
                
                public override void OnEnter(params object[] prams)
                {
                        base.OnEnter(prams);
                        string url = "http://203.0.113.21:8011/health-v3-ott/activity/nl_activity/index.jsp?userid=";
                       
                        // The download and the reward request start back to back, and their
                        // callbacks may arrive in either order.
                        QRCreater.Instance.Download(url+ID.usrId, (Texture2D t2d) =>
                        {
                                qrImg.texture = t2d;
                        });
                        ActivityLog.GetRewardLogList(ID.usrId, LogPnlName.DGSL_activity, (string userid, System.Collections.Generic.List<DataList> prizeList) =>
                        {
                                string prize = null;
                                if (prizeList != null && prizeList.Count > 0)
                                {
                                        prize = prizeList[0].prize;
                                }
                                // Records the prize only when none is on file, so visits after the
                                // record exists add nothing; a null or empty list counts as none.
                                if (string.IsNullOrEmpty(prize))
                                {
                                        ActivityLog.AddRewardLog(ID.usrId, LogPnlName.DGSL_activity, "早教识字卡");
                                }
                        });

                }
                public override void OnResume()
                {
                        base.OnResume();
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
