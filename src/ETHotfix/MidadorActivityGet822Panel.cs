/*
 * Lets the user claim one of four prizes by collecting stars. On entry and on resume InitInfo
 * shows the cached star total, asks the server for the prizes this user already claimed (GetPrize)
 * and, for each prize, how many have been handed out (InitNone); both answers arrive through
 * callbacks. The claimed list drives the got-marker images, and the handed-out counts drive the
 * noneImgs and nonePrizeState. A prize click goes through ItemClick, which picks one of four
 * follow-up panels and records a claim only when the user has enough stars and the prize is
 * neither sold out nor already claimed.
 */
using DG.Tweening;
using ETHotfix.log;
using Spine;
using Spine.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace ETHotfix
{
        public class MidadorActivityGet822Panel : BasePanel
        {
                public Button gobtn;
                public Button dizhibtn;
                public Button backbtn;
                public Button przbtn1;
                public Button przbtn2;
                public Button przbtn3;
                public Button przbtn4;
                /// <summary>
                /// Sold-out flag per prize name, false until a count callback from InitNonePrizeImg
                /// sets it; ItemClick reads it with the indexer, so every name passed to ItemClick
                /// must be a key here or the lookup throws.
                /// </summary>
                private Dictionary<string, bool> nonePrizeState = new Dictionary<string, bool>()
                {
                    {"识字卡一套",false },
                    {"彩色科普动漫图书",false },
                    {"趣味玩具",false },
                    {"熊出没玩具一套",false },
                };
                /// <summary>
                /// Maps each prize name to its got-marker image; filled in Start by pairing
                /// ednames[i] with edimgs[i], so edimgs needs at least as many entries as ednames,
                /// and a repeated name would make Add throw.
                /// </summary>
                public Dictionary<string, Transform> edimg_dic = new Dictionary<string, Transform>();
                /// <summary>
                /// Sold-out images, indexed 0 to 3 in the same order as the prize buttons and
                /// ednames.
                /// </summary>
                public Transform[] noneImgs;
                public Transform[] edimgs;
                /// <summary>
                /// Prize names in button order; ContainPrize(index) and the marker dictionary both
                /// rely on this order.
                /// </summary>
                public List<string> ednames = new List<string>()
                {
                        "识字卡一套","彩色科普动漫图书","趣味玩具","熊出没玩具一套"
                };

                /// <summary>
                /// Star total read once in Start; InitInfo only redisplays it, so it is not read
                /// again on resume.
                /// </summary>
                private int stars;
                public Text starsTxt;
                /// <summary>
                /// Names of prizes this user has already claimed, without duplicates, rebuilt by
                /// each GetPrize call.
                /// </summary>
                List<string> get_prize_dic = new List<string>();
                /// <summary>
                /// Stars needed per prize, in button order.
                /// </summary>
                private int[] condition = new int[] { 15, 30, 45, 60 };
                public Text[] conditionTxts;
                /// <summary>
                /// Gate for the prize buttons: false while GetPrize waits for the claimed list and
                /// true once the list has been applied; it starts false, so clicks before the first
                /// answer are dropped.
                /// </summary>
                private bool can;
                protected override void Start()
                {
                        base.Start();
                        for (int i = 0; i < ednames.Count; i++)
                        {
                                edimg_dic.Add(ednames[i], edimgs[i]);
                        }
                        // Labels read X15, X30 and so on; conditionTxts may have at most four
                        // entries because each index is also used on condition.
                        for (int i = 0; i < conditionTxts.Length; i++)
                        {
                                conditionTxts[i].text = "X" + condition[i];
                        }
                        stars = ScoreDataMgr.GetStars();
                        Midador.ButtonEventUtils.RegisterBtns(gobtn, backbtn, dizhibtn, przbtn1, przbtn2, przbtn3, przbtn4);
                        gobtn.onClick.AddListener(() =>
                        {
                                // Remembered so that OnResume can select this button again.
                                currentBtn = gobtn;
                                Debug.Log("goBtn");
                                // Forces the MapPrimary panel, handing over the home page, the
                                // activity home and this panel's types as a list.
                                UIManager.Instance.PushPnlForce(UIPanelType.MapPrimary, new UIPanelType[] { UIPanelType.HomePage, UIPanelType.MidadorActivityHome822, UIPanelType.MidadorActivityGet822 });
                        });
                        backbtn.onClick.AddListener(() =>
                        {
                                currentBtn = backbtn;
                                Debug.Log("backBtn");
                                UIManager.Instance.PopPanel();
                        });
                        dizhibtn.onClick.AddListener(() =>
                        {
                                currentBtn = dizhibtn;
                                Debug.Log("dizhiBtn");
                                // Opens the scan panel of this activity.
                                UIManager.Instance.PushPanel(UIPanelType.MidadorActivityScan822);
                        });
                        przbtn1.onClick.AddListener(() =>
                        {
                                // Ignored until GetPrize has applied the claimed list.
                                if (!can)
                                {
                                        return;
                                }
                                currentBtn = przbtn1;
                                Debug.Log("btn1");
                                // Each prize button passes its own star threshold, claimed state
                                // and name; the four handlers differ only in index and name.
                                ItemClick(stars, condition[0], ContainPrize(0), "识字卡一套");
                        });
                        przbtn2.onClick.AddListener(() =>
                        {
                                if (!can)
                                {
                                        return;
                                }
                                currentBtn = przbtn2;
                                Debug.Log("btn2");
                                ItemClick(stars, condition[1], ContainPrize(1), "彩色科普动漫图书");
                        });
                        przbtn3.onClick.AddListener(() =>
                        {
                                if (!can)
                                {
                                        return;
                                }
                                currentBtn = przbtn3;
                                Debug.Log("btn3");
                                ItemClick(stars, condition[2], ContainPrize(2), "趣味玩具");
                        });
                        przbtn4.onClick.AddListener(() =>
                        {
                                if (!can)
                                {
                                        return;
                                }
                                currentBtn = przbtn4;
                                Debug.Log("btn4");
                                ItemClick(stars, condition[3], ContainPrize(3), "熊出没玩具一套");
                        });
                        przbtn1.Select();
                }
                private void AddPrize(string prizeName)
                {
                        // Records the claim on the server under this activity's log name; nothing
                        // local changes until GetPrize runs again.
                        ActivityLog.AddRewardLog(ID.usrId, LogPnlName.XRCGYL_activity, prizeName);
                }
                private bool ContainPrize(int index)
                {
                        // True when the prize at this index in ednames is in the claimed list.
                        return get_prize_dic.Contains(ednames[index]);
                }
                private void InitNone()
                {
                        // Starts four separate count requests, one per prize, whose callbacks may
                        // finish in any order.
                        InitNonePrizeImg("识字卡一套", 0);
                        InitNonePrizeImg("彩色科普动漫图书", 1);
                        InitNonePrizeImg("趣味玩具", 2);
                        InitNonePrizeImg("熊出没玩具一套", 3);
                }

                private void InitNonePrizeImg(string prize, int index)
                {
                        GetRewardCount(prize, (int count) =>
                        {
                                // The count is compared with the configured maximum: with a
                                // maximum of 50, a count of 50 or more marks the prize sold out
                                // and shows its noneImgs entry, while 49 hides it.
                                int maxNum = SingletonMono<MidadorPrizeCountConfig>.Instance.GetPrizeMaxCount(prize);

                                if (count >= maxNum)
                                {
                                        Debug.LogError("ERROR!!!抢光了," + prize);
                                        noneImgs[index].gameObject.SetActive(true);
                                } else
                                {
                                        noneImgs[index].gameObject.SetActive(false);
                                }
                                // Stored so ItemClick can refuse the prize; a name not yet in the
                                // dictionary is added rather than throwing.
                                bool state = count >= maxNum ? true : false;
                                if (nonePrizeState.ContainsKey(prize))
                                {
                                        nonePrizeState[prize] = state;
                                } else
                                {
                                        nonePrizeState.Add(prize, state);
                                }
                        });
                }
                private void GetRewardCount(string prize, Action<int> callback)
                {
                        Debug.LogError("Get");
                        // Passes a fixed first argument and this activity's log name; the count is
                        // delivered through the callback, not returned.
                        ActivityLog.GetRewardGetCount("hd", LogPnlName.XRCGYL_activity, prize, callback);
                }
                private void GetPrize()
                {
                        // Blocks prize clicks until the new list is in, and empties the old list
                        // so stale claims do not survive.
                        can = false;
                        get_prize_dic.Clear();
                        ActivityLog.GetRewardLogList(ID.usrId, LogPnlName.XRCGYL_activity, (string userid, System.Collections.Generic.List<DataList> prizeList) =>
                        {
                                // A null or empty list leaves the claimed set empty, so every
                                // marker below is hidden.
                                if (prizeList != null && prizeList.Count > 0)
                                {
                                        for (int i = 0; i < prizeList.Count; i++)
                                        {
                                                if (!get_prize_dic.Contains(prizeList[i].prize))
                                                {
                                                        get_prize_dic.Add(prizeList[i].prize);
                                                }
                                        }
                                }

                                // Shows the marker of each claimed prize and hides the rest, so
                                // the images match the latest list.
                                foreach (KeyValuePair<string, Transform> v in edimg_dic)
                                {
                                        if (get_prize_dic.Contains(v.Key))
                                        {
                                                v.Value.gameObject.SetActive(true);

                                        } else
                                        {
                                                v.Value.gameObject.SetActive(false);
                                        }
                                }
                                // Only the claimed-list request reopens clicks; the sold-out flags
                                // may still hold earlier values until their own callbacks arrive.
                                can = true;
                        });
                }
                /// <summary>
                /// The stars parameter is whatever the caller passes; the button handlers pass the
                /// cached field.
                /// </summary>
                private void ItemClick(int stars, int conditionStar, bool isGet, string prizeName)
                {
                        bool fullstar = false;
                        if (stars >= conditionStar)
                        {
                                fullstar = true;
                        }
                        // Order of checks: sold out wins over already claimed, which wins over
                        // enough stars. With 32 stars, the 30-star prize, if neither sold out nor
                        // claimed, is recorded and the finish panel opens, while the 45-star prize
                        // opens the not-enough-stars panel.
                        if (nonePrizeState[prizeName])
                        {
                                UIManager.Instance.PushPanel(UIPanelType.MidadorActivityNoEnough822);
                        } else if (isGet)
                        {
                                UIManager.Instance.PushPanel(UIPanelType.MidadorActivityGetFinishPop822);
                        } else if (fullstar)
                        {
                                // Recorded before the finish panel opens; get_prize_dic still
                                // lacks this name until GetPrize reruns.
                                AddPrize(prizeName);
                                UIManager.Instance.PushPanel(UIPanelType.MidadorActivityGetFinsih822);
                        } else
                        {
                                UIManager.Instance.PushPanel(UIPanelType.MidadorActivityStarsNo822);
                        }
                }
                public override void OnEnter(params object[] prams)
                {
                        base.OnEnter(prams);
                        Debug.Log("MidadorActivityGet822Panel_onEnter");
                        InitInfo();
                }

                private void InitInfo()
                {
                        // Sets the star label, then starts the claimed-list and count requests;
                        // both callbacks update the view later.
                        starsTxt.text = stars.ToString();
                        GetPrize();
                        InitNone();
                }

                public override void OnPause()
                {
                        base.OnPause();
                }
                public override void OnResume()
                {
                        base.OnResume();
                        // Reselects the button clicked last, if any, before the data reloads.
                        if (currentBtn != null)
                        {
                                currentBtn.Select();

                        }
                        // Reloads claims and stock so a claim made from this panel shows up.
                        InitInfo();
                }
                public override void OnExit()
                {
                        base.OnExit();
                }
                void Update()
                {
                        // While the canvas group is not interactable, keys are ignored this frame.
                        if (!canvasGroup.interactable)
                        {
                                return;
                        }
                        SoundMgr.Instance.PlayKeySoundUpdate();
                        if (InputMgr.Instance.GetKeyDown(KeyCodeInput.Esc))
                        {
                                UIManager.Instance.PopPanel();
                        }
                }
                private void OnDestroy()
                {
                        // Clears the button references when the panel is destroyed.
                        gobtn = null;
                        dizhibtn = null;
                        backbtn = null;
                        przbtn1 = null;
                        przbtn2 = null;
                        przbtn3 = null;
                        przbtn4 = null;

                }
        }
}
