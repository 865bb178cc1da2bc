/*
 * Shows the result screen after a PK match. OnEnter reads the result from PkQuestionMgr and passes
 * it to CalcuScore, which updates the winning streak on the server, works out the score change and
 * reports the match end. Only after that callback does it show the win or lose UI and the head
 * image. The prop button spends a strengthen item after a win or a protect item after a loss,
 * guarded by isPressProp. The again button either returns to PK home or opens the PK scene,
 * depending on the free-play flag and the order status.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class PKOverPanel : BasePanel
    {
        public Transform myPho;
        public Text phoName;

        public Text brainScore;
        public Text addScore;
        public Text minusScore;
        /// <summary>
        /// Set inside the CalcuScore callbacks. It is used for the +/- text and passed to the prop
        /// calls, so it holds 0 until the server replies.
        /// </summary>
        private int changeScore;

        public Transform WinUI;
        public Transform LoseUI;

        public Button btn_again;
        public Button btn_rank;

        public Button btn_prop;
        public Transform protect;
        public Transform strengthen;
        public Text propNumText;

        public Transform finger;

        /// <summary>
        /// Once true, a further prop press shows the "already used" popup. It is set only at the
        /// end of OnBtnPropClick, after the popup branches have returned.
        /// </summary>
        private bool isPressProp;

        protected override void Start()
        {
            base.Start();
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            btn_again.onClick.AddListener(OnBtnAgainClick);
            btn_rank.onClick.AddListener(OnBtnTopClick);
            btn_prop.onClick.AddListener(OnBtnPropClick);
        }

        private void OnBtnAgainClick()
        {
            // A non-order player with IsPlayOnceFree true is sent back to PK home; otherwise the
            // PK scene opens directly.
            if (SingletonMono<DataMgr>.Instance.IsPlayOnceFree && !Singleton<OrderDataMgr>.Instance.IsOrderPlayer())//一次免费，且无观影产品
            {
                StartCoroutine(PushPkHome());
            }
            else//没有免费次数
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PKScene);
            }
        }

        private void OnBtnTopClick()
        {
            currentBtn = btn_rank;
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.Rank);
        }

        private void OnBtnPropClick()
        {
            currentBtn = btn_prop;
            // The Null result and unknown values reach the end of the method without using a prop,
            // but they still set isPressProp.
            switch (SingletonMono<PkQuestionMgr>.Instance.PkResult)
            {
                case PkResultTypeEnum.Null:
                    break;
                case PkResultTypeEnum.Win:
                    // Win path: it needs at least one strengthen item, then refuses a second use
                    // and otherwise spends one.
                    if (SingletonMono<PropDataMgr>.Instance.ToolStrength > 0)
                    {
                        if (isPressProp)
                        {
                            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "您已经使用道具，不能重复使用！");
                            return;
                        }
                        else
                        {
                            // Spends one strengthen item against changeScore. The callback
                            // refreshes the displayed item count and the brain score from the
                            // managers.
                            SingletonMono<PropDataMgr>.Instance.UseToolStrenghthen(changeScore, 1, () =>
                             {
                                 SetPropNumUI(SingletonMono<PropDataMgr>.Instance.ToolStrength);
                                 SetBrainScoreUI(Singleton<PkDataMgr>.Instance.GetBrainScore());
                             });
                        }
                    }
                    else
                    {
                        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "脑力加倍数量不足！不能使用！");
                        return;
                    }
                    break;
                case PkResultTypeEnum.Lose:
                    // Loss path: the same checks and refresh, using protect items instead.
                    if (SingletonMono<PropDataMgr>.Instance.ToolProtect > 0)
                    {
                        if (isPressProp)
                        {
                            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "您已经使用道具，不能重复使用！");
                            return;
                        }
                        else
                        {
                            SingletonMono<PropDataMgr>.Instance.UseToolProtect(changeScore, 1, () =>
                              {
                                  SetPropNumUI(SingletonMono<PropDataMgr>.Instance.ToolProtect);
                                  SetBrainScoreUI(Singleton<PkDataMgr>.Instance.GetBrainScore());
                              });
                        }
                    }
                    else
                    {
                        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "免扣脑力道具数量不足！不能使用！");
                        return;
                    }
                    break;
                default:
                    break;
            }
            isPressProp = true;
        }
        /// <summary>
        /// 设置道具数量
        /// </summary>
        /// <param name="num"></param>
        private void SetPropNumUI(int num)
        {
            propNumText.text = num.ToString();
        }
        /// <summary>
        /// 设置脑力值
        /// </summary>
        /// <param name="score"></param>
        private void SetBrainScoreUI(int score)
        {
            brainScore.text = score.ToString();
        }

        /// <summary>
        /// Shows the win or lose group and the matching prop icon by scale, sets the +/- text and
        /// plays the result audio. For Null, num stays 0, so the prop count shows 0.
        /// </summary>
        private void ShowResultUI(PkResultTypeEnum type)
        {
            int num = 0;
            switch (type)
            {
                case PkResultTypeEnum.Null:
                    break;
                case PkResultTypeEnum.Win:
                    WinUI.localScale = Vector3.one;
                    LoseUI.localScale = Vector3.zero;
                    protect.localScale = Vector3.zero;
                    strengthen.localScale = Vector3.one;
                    SingletonMono<SoundMgr>.Instance.PlayBGM(SoundPath.EffectPKWin);
                    addScore.text = "+" + changeScore;
                    num = SingletonMono<PropDataMgr>.Instance.ToolStrength;
                    SingletonMono<SoundMgr>.Instance.PlayClip(SoundPath.SoundPkWin);
                    SingletonMono<SoundMgr>.Instance.PlayClip(SoundPath.EffectPKWin);
                    break;
                case PkResultTypeEnum.Lose:
                    WinUI.localScale = Vector3.zero;
                    LoseUI.localScale = Vector3.one;
                    protect.localScale = Vector3.one;
                    strengthen.localScale = Vector3.zero;
                    SingletonMono<SoundMgr>.Instance.PlayBGM(SoundPath.EffectPKLose);
                    minusScore.text = "-" + changeScore;
                    num = SingletonMono<PropDataMgr>.Instance.ToolProtect;
                    SingletonMono<SoundMgr>.Instance.PlayClip(SoundPath.SoundPkLose);
                    SingletonMono<SoundMgr>.Instance.PlayClip(SoundPath.EffectPKLose);
                    break;
                default:
                    break;
            }
            // The brain score is refreshed for every result, including Null.
            SetBrainScoreUI(Singleton<PkDataMgr>.Instance.GetBrainScore());
            propNumText.text = num.ToString();
        }

        /// <summary>
        /// Changes the server streak by +1 on a win or -1 on a loss. The score is then computed
        /// from the updated cache. Win: 20 + streak × 5, so a cache of 3 gives 35. Loss: 10 +
        /// |streak| × 3, so a cache of -2 gives 16. PkOver receives the change and the win flag,
        /// then runs callBack. For Null nothing is sent and callBack never runs.
        /// </summary>
        private void CalcuScore(PkResultTypeEnum type, Action callBack)
        {
            switch (type)
            {
                case PkResultTypeEnum.Null:
                    break;
                case PkResultTypeEnum.Win:
                    Singleton<PkDataMgr>.Instance.AddWinningStreakWeb(1, () =>
                    {
                        changeScore = 20 + Singleton<PkDataMgr>.Instance.GetWinningStreakCache() * 5;
                        Singleton<PkDataMgr>.Instance.PkOver(changeScore, true, callBack);
                    });
                    break;
                case PkResultTypeEnum.Lose:
                    Singleton<PkDataMgr>.Instance.AddWinningStreakWeb(-1, () =>
                    {
                        changeScore = 10 + Math.Abs(Singleton<PkDataMgr>.Instance.GetWinningStreakCache()) * 3;
                        Singleton<PkDataMgr>.Instance.PkOver(changeScore, false, callBack);
                    });
                    break;
                default:
                    break;
            }
        }

        private void HeadImgUpdate(int index)
        {
            phoName.text = SingletonMono<DataMgr>.Instance.GetNickName();
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(BaseJsonRemote<HeadImageJsonMgr, HeadImage>.Instance.GetHeadPrefabPathById(index), InstanceHeadImge));
        }
        /// <summary>
        /// Places the loaded head under myPho at 1.25 scale.
        /// </summary>
        private void InstanceHeadImge(GameObject obj, string name)
        {
            ResourcesMgr.InstantiateInstance(obj.transform, myPho, Vector3.zero, 1.25f * Vector3.one);
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);

            canvasGroup.alpha = 1;
            // Puts the initial focus on the rank button.
            btn_rank.Select();
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            //计算积分
            CalcuScore(SingletonMono<PkQuestionMgr>.Instance.PkResult, () =>
            {
                ShowResultUI(SingletonMono<PkQuestionMgr>.Instance.PkResult);
                HeadImgUpdate(SingletonMono<DataMgr>.Instance.GetHeadImg());
            });
        }

        public override void OnPause()
        {
            base.OnPause();
            finger.localScale = Vector3.zero;
        }
        /// <summary>
        /// Switches the BGM to BGMNull on return. currentBtn is null-checked because this class
        /// assigns it only in the rank and prop handlers.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            finger.localScale = Vector3.one;
            SingletonMono<SoundMgr>.Instance.PlayBGM(SoundPath.BGMNull);
            if (null != currentBtn)
                currentBtn.Select();
        }
        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
        }
        private void Update()
        {
            if (!canvasGroup.interactable)
            {
                return;
            }
            else
            {
                //控制指针
                Singleton<UITool>.Instance.PointerFinger(finger);
                //播放音效
                SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
                SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
                //退出
                if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
                {
                    StartCoroutine(PushPkHome());
                }
            }
        }

        /// <summary>
        /// Pops this panel, waits one frame, then pushes PK home, so the push happens on the frame
        /// after the pop.
        /// </summary>
        private IEnumerator PushPkHome()
        {
            SingletonMono<UIManager>.Instance.PopPanel();
            yield return null;
            SingletonMono<UIManager>.Instance.PushPkHome();

        }
    }
}
