/*
 * Shows the user's own prize and a scrolling list of prize winners. Start asks for this user's
 * reward records; the callback fills in the account and, when the first record has a prize, shows
 * it with a tip and a QR code fetched for a fixed page address plus the user id. The list is built
 * once from the MidadorPrize data, capped at 100 rows, and RollInfo scrolls it upward without end,
 * each pass starting at a random height.
 */
using DG.Tweening;
using ETHotfix.log;
using prize.qr;
using System;
using UnityEngine;
using UnityEngine.UI;
namespace ETHotfix
{
        public class MidadorActivityInfoPanel : BasePanel
        {
                public Button btn_tuichu;
                public GameObject item;
                public Transform contain;
                public Text account_my;
                public Text prize_my;
                public new RawImage qrImg;
                public Text tips;
                protected override void Start()
                {
                        base.Start();
                        btn_tuichu.onClick.AddListener(() =>
                        {
                                UIManager.Instance.PopPanel();
                        });
                        ActivityLog.GetRewardLogList(ID.usrId, LogPnlName.DGSL_activity, (string userid, System.Collections.Generic.List<DataList> prizeList) =>
                        {
                                // This local hides the prize_my field, so the field is reached
                                // through this.prize_my below.
                                string prize_my = null;
                                if (prizeList != null&& prizeList.Count > 0)
                                {
                                        prize_my = prizeList[0].prize;
                                }
                                account_my.text = userid;
                                if (!string.IsNullOrEmpty(prize_my))
                                {
                                        tips.gameObject.SetActive(true);
                                        this.prize_my.text = prize_my;
                                        string url = "http://203.0.113.21:8011/health-v3-ott/activity/nl_activity/index.jsp?userid=";

                                        // Downloads the code asynchronously; the callback tests
                                        // qrImg, which Unity reports as null once its object is
                                        // destroyed, before making the image visible.
                                        QRCreater.Instance.Download(url + ID.usrId, (Texture2D t2d) =>
                                        {
                                                if (qrImg != null)
                                                {
                                                        qrImg.gameObject.SetActive(true);
                                                        qrImg.texture = t2d;
                                                }
                                         });

                                }
                        });
                        InitGrid();
                        RollInfo();
                }

                private void InitGrid()
                {
                        // At most 100 rows are made: 250 entries give 100 rows, 40 give 40.
                        int num = BaseJson<MidadorPrizeMgr, MidadorPrize>.Instance.Count();
                        if (num > 100)
                        {
                                num = 100;
                        }
                        for (int i = 0; i < num; i++)
                        {
                                // Each row is a copy of item placed under contain and needs
                                // children named account and prize.
                                var obj = Instantiate(item, contain);
                                obj.name = "item" + i;
                                Text account = obj.transform.Find("account").GetComponent<Text>();
                                Text prize = obj.transform.Find("prize").GetComponent<Text>();
                                // Rows are taken by index from 0, so the first num entries are
                                // shown.
                                MidadorPrize itemInfo = BaseJson<MidadorPrizeMgr, MidadorPrize>.Instance.GetInfo(i);
                                account.text = itemInfo.userid;
                                prize.text = itemInfo.prizeName;
                        }
                }
                private void RollInfo()
                {
                        // Values are local heights of contain: max is the top target, and val is a
                        // random start from 0 to 1999, since the integer overload of Random.Range
                        // excludes its upper bound.
                        int max = 3750;
                        int val = UnityEngine.Random.Range(0, 2000);
                        int max_val = max - val;
                        // The duration scales with the remaining distance so the speed stays 3750
                        // / 150 = 25 units per second; with val 750, the remaining 3000 units take
                        // 150 * 0.8 = 120 seconds. The 1f factor forces float division.
                        float dur = 150f * (1f * max_val / max);
                        contain.transform.localPosition = new Vector3(contain.transform.localPosition.x, val);
                        // On completion the method calls itself, restarting from a new random
                        // height, so the scroll repeats.
                        contain.transform.DOLocalMoveY(max, dur).SetEase(Ease.Linear).OnComplete(() =>
                            {
                                    RollInfo();
                            });
                }
                public override void OnEnter(params object[] prams)
                {
                        base.OnEnter(prams);
                        // Focus goes to the exit button on every enter.
                        btn_tuichu.Select();
                }
                public override void OnResume()
                {
                        base.OnResume();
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
