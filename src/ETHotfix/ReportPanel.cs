/*
 * Shows the end-of-unit report: entering the panel picks the unit from the current play mode,
 * reads its scores and study stats, awards coins, loads prize prefabs, fills the "beyond"
 * percentage and the grass progress bar, and may send a report. Start fills the radar chart from
 * five score categories. The animations run on timers: the left side (character, stars, particles)
 * plays at once and the right side starts 4 seconds later. Numbers are counted up by DOTween into
 * the *Temp fields, and Update copies those, and the grass value, into the UI every frame while
 * the canvas is interactable.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// 报告界面
    /// </summary>
    public class ReportPanel : BasePanel
    {
        /// <summary>
        /// Labels along the grass slider; SetGrassSlider sets label i to head*30 + 5*i days.
        /// </summary>
        public Text[] days;

        public Transform radar;

        //能力值trans
        public PolygonImage radarUI;

        /// <summary>
        /// Parents for prize instances, indexed like prizeStr, so it needs one entry for each prize
        /// (up to three).
        /// </summary>
        public Transform[] prizeTrans;
        public Button btn_confirm;

        public Slider grassSlider;

        public Animator dayFlag;

        /// <summary>
        /// Tweened by SetGrassSlider toward grassTargetValue; Update copies it into grassSlider.
        /// </summary>
        private float grassValue = 0;             //草的值
        private float grassTargetValue = 0;
        /// <summary>
        /// Set by SetGrassSlider to 1 plus the fraction of the 30-day block; the grass tween lasts
        /// 3*moveTime seconds, and Update uses the same threshold to stop the day flag animation.
        /// </summary>
        private float moveTime = 0;
        /// <summary>
        /// Adds up deltaTime in Update only while the canvas is interactable, and is compared
        /// against 3*moveTime.
        /// </summary>
        private float timer = 0;

        //右侧数据
        public Transform report;
        public Text learnTimeTxt;          //学习时间
        public Text currectCountTxt;           //正确数
        public Text currectRateTxt;            //正确率
        public Text perLearnTimeTxt;           //平均学习时间

        public Text beyondTxt;                 //超越幼儿：..  ..%小朋友

        //手指trans
        public Transform finger;

        /// <summary>
        /// Prize ids from the unit task config; each id is appended to the prefab path in
        /// InstancePrize.
        /// </summary>
        private string[] prizeStr = null;

        /// <summary>
        /// One level widget per radar category, in the order Observe, Judge, Math, Logic, Memory,
        /// so at least five are needed.
        /// </summary>
        public Transform[] scoreLvl;

        /// <summary>
        /// The first starCount entries are played by ShowStarUI.
        /// </summary>
        public DOTweenAnimation[] starsDotweens;
        public Text unitTxt;
        public Spine.Unity.SkeletonGraphic xgSpine;
        public Transform xgObj;

        public Spine.Unity.SkeletonGraphic mubuSpine;         //木叭spine

        public Transform particle;

        public Text scoreUnitTxt;
        public Text unitCoinTxt;

        public Transform fenxiPnl;

        /// <summary>
        /// Each value below is paired with a *Temp field: the value is the target, and the Temp is
        /// tweened toward it and is what Update displays.
        /// </summary>
        private int unit = 0;
        private int learnTime = 0, learnTimeTemp = 0;   //总时间
        private int currectCount = 0, currectCountTemp = 0;  //正确数
        private float currectRate = 0, currentRateTemp = 0;     //正确率
        private float perLearnTime = 0, perLearnTimeTemp = 0;  //单题平均时间
        private int loginDays = 0;//连续打卡天数
        private int unitScore = 0, unitScoreTemp = 0;    //单元得分
        private int starCount = 0;              //单元所得星数
        private bool enbaleEnterKey = false;

        /// <summary>
        /// Builds the radar chart. The unit is looked up again here with GetUnit, so it matches
        /// OnEnter as long as the play mode has not changed.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            btn_confirm.onClick.AddListener(OnBtnConfirmClick);
            unit = GetUnit();

            PolygonImageEdge imgEdge = radarUI.edgeWeights;
            var tran = radarUI.transform.Find("questionImg");
            if (null != tran)
            {
                // The question mark overlay shows only when no learning time is recorded for the
                // unit.
                if (SingletonMono<ScoreDataMgr>.Instance.LearnTime(unit) > 0)
                    tran.gameObject.SetActive(false);
                else
                    tran.gameObject.SetActive(true);
            }

            //雷达图数据处理
            System.Collections.Generic.List<int> score = new System.Collections.Generic.List<int>
            {
                SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(unit)[ScoreTypeEnum.Observe],
                SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(unit)[ScoreTypeEnum.Judge],
                SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(unit)[ScoreTypeEnum.Math],
                SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(unit)[ScoreTypeEnum.Logic],
                SingletonMono<ScoreDataMgr>.Instance.GetUnitScoreDic(unit)[ScoreTypeEnum.Memory]
            };

            for (int i = 0; i < score.Count; i++)
            {
                Singleton<UITool>.Instance.RadarScoreLvlUI(scoreLvl[i], score[i]);
            }

            for (int i = 0; i < score.Count; i++)
            {
                Debug.Log("单元成绩报告雷达图：" + score[i]);
                // Scores are treated as 0–100 and scaled to radar weights, e.g. 80 becomes 0.8.
                imgEdge.Weights[i] = score[i] / 100f;
            }

            // The analysis panel stays hidden at zero scale until ShowRightPnl scales it back to
            // one.
            fenxiPnl.transform.localScale = Vector3.zero;
        }

        /// <summary>
        /// Accepts 0–3 stars. Counts 0 and 1 play reportStar1, 2 plays reportStar2 and 3 plays
        /// reportStar3. It then plays the first count star tweens and starts the per-star sound
        /// chain.
        /// </summary>
        private void ShowStarUI(int count)
        {
            if (count < 0 || count > 3)
                return;

            int soundIndex = 0;
            if (count <= 1)
            {
                soundIndex = 0;
            }
            else if (count <= 2)
            {
                soundIndex = 1;
            }
            else
            {
                soundIndex = 2;
            }

            SoundMgr.Instance.PlayClip("reportStar" + (soundIndex + 1));
            for (int i = 0; i < count; i++)
            {
                starsDotweens[i].DOPlay();
            }

            StartSound(0.3f, count);
        }

        /// <summary>
        /// Calls itself through delayed callbacks, counting down. For count 3 it plays
        /// EffectWinStar3 at once, EffectWinStar2 0.3 s later and EffectWinStar1 0.3 s after that,
        /// then stops when count reaches 0.
        /// </summary>
        private void StartSound(float delay, int count)
        {
            if (count < 1)
                return;
            SoundMgr.Instance.PlayClip("EffectWinStar" + count);
            SingletonMono<GameTool>.Instance.DelaySeconds(delay, delegate ()
            {
                StartSound(delay, count -= 1);
            });
        }

        //发送报告
        private void SendReport()
        {
            // Nothing is sent under monthly pay or when the day task is not finished. Otherwise it
            // fetches the user info, stores the WeChat bind flag, and sends the QR report only if
            // the account is bound.
            if ((PayTypeEnum.MONTH_PAY.Equals(GlobalConfig.Instance.payTypeEnum) ||
                !DataMgr.Instance.GetIsFinishDayTask()))
                return;

            InfoGetRequest request = new InfoGetRequest();
            request.userid = ID.usrId;
            WebMgr.UsrInfoGet(request, response =>
            {
                if (response.code == 0)
                {
                    DataMgr.Instance.Player.bindWx = response.bindWx;
                    if (DataMgr.Instance.IsWxBind())
                    {
                        QRMgr.SendReport();
                    }
                    else
                        return;
                }
                else
                    return;
            });
        }



        #region 界面按钮事件
        /// <summary>
        /// Hides the map loading view, then leaves: unit review goes to HomePage, challenge mode to
        /// Review, and anything else to MapPrimary. Esc in Update uses the same routing without
        /// hiding the loading view.
        /// </summary>
        private void OnBtnConfirmClick()
        {
            SingletonMono<DataMgr>.Instance.ShowMapLoding(false);
            if (DataMgr.isUnitReview)
            {
                UIManager.Instance.PushPanel(UIPanelType.HomePage);
                return;
            }
            if (GamePlayModeEnum.DayTaskClg.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
            {
                UIManager.Instance.PushPanel(UIPanelType.Review);
            }
            else
            {
                UIManager.Instance.PushPanel(UIPanelType.MapPrimary);
            }
        }


        #endregion

        //游戏开始数据显示
        private void ShowUserInfoUI()
        {
            // Each counter tweens from its current Temp value to its target over 2 seconds; Update
            // formats the Temp values every frame.
            DOTween.To(() => learnTimeTemp, (x) => { learnTimeTemp = x; }, learnTime, 2f);
            DOTween.To(() => currectCountTemp, (x) => { currectCountTemp = x; }, currectCount, 2f);
            DOTween.To(() => currentRateTemp, (x) => { currentRateTemp = x; }, currectRate, 2f);
            DOTween.To(() => perLearnTimeTemp, (x) => { perLearnTimeTemp = x; }, perLearnTime, 2f);
            SingletonMono<SoundMgr>.Instance.PlayClip("EffectWinNum");
        }

        //绘画超越人数
        private void ShowBeyondUI(int day)
        {
            // Maps study days onto a 30-day scale. 30 or more days gives 100 and 0 or fewer gives
            // 0. Otherwise the percent gets random jitter of -4 to +4 (the int Random.Range upper
            // bound is exclusive) and is clamped to 0–100. For example, 12 days gives 40, shown as
            // 36 to 44.
            float quantity = (day) / 30f;
            int num = 0;
            if (quantity >= 1)
            {
                num = 100;
            }
            else if (quantity <= 0)
            {
                num = 0;
            }
            else
            {
                num = (int)(quantity * 100) + Random.Range(-4, 5);
                if (num > 100)
                {
                    num = 100;
                }
                else if (num < 0)
                {
                    num = 0;
                }
            }
            beyondTxt.text = "超过" + num + "%小朋友";
        }

        //绘画进度条以及相关滑动条
        private void SetGrassSlider(int day)
        {
            // Days below 1 are treated as day 1, so the bar always shows at least one day.
            if (day <= 0)
            {
                day = 1;
            }

            //总天数除30，得余数再+1
            int startDay = ((day - 1) % 30) + 1;
            // Number of full 30-day blocks before the current one. For example, day 45 gives
            // startDay 15 and head 1, so the labels read 30, 35, 40…, the target is 0.5, moveTime
            // is 1.5 and the tween lasts 4.5 s.
            int head = (day - 1) / 30;

            for (int i = 0; i < days.Length; i++)
            {
                days[i].text = ((head) * 30 + ((5 * i))) + "天";
            }

            grassTargetValue = startDay / 30f;

            moveTime = 1f + (startDay / 30f);

            DOTween.To(() => grassValue, (x) => { grassValue = x; }, grassTargetValue, 3f * moveTime);
        }

        //获取当前单元成绩
        private void GetUserScore(int unit)
        {
            //学习时间，单位秒
            learnTime = ScoreDataMgr.Instance.LearnTime(unit);
            //正确数
            currectCount = ScoreDataMgr.Instance.GetCurrectCountUnit(unit);
            //正确率
            currectRate = ScoreDataMgr.Instance.currectRate(unit);
            //平均时间
            perLearnTime = ScoreDataMgr.Instance.LeanTimePerQuestion(unit);
            //学习天数
            loginDays = DataMgr.Instance.GetLearnDays();
            // The unit score is divided by 5 before the star thresholds: 91 or more gives 3 stars,
            // 70 or more gives 2 and 30 or more gives 1. For example, a score of 400 becomes 80,
            // which gives 2 stars. starCount must be set before ShowLeftPnl runs.
            unitScore = ScoreDataMgr.GetScoreUnit(unit);
            int unitScore_t = unitScore / 5;
            if (unitScore_t >= 91)
            {
                starCount = 3;
            }
            else if (unitScore_t >= 70)
            {
                starCount = 2;
            }
            else if (unitScore_t >= 30)
            {
                starCount = 1;
            }
            else
            {
                starCount = 0;
            }

            DOTween.To(() => unitScoreTemp, (x) => { unitScoreTemp = x; }, unitScore, 2f);
            SoundMgr.Instance.PlayClip("EffectWinNum");
        }

        //加载奖励
        private void LoadPrize()
        {
            Debuger.Log("本单元报告是：" + unit);
            prizeStr = BaseJson<UnitTaskJsonMgr, UnitTask>.Instance.GetUnitPrize(unit);
            // No prizes are shown when the config returns nothing, an empty list, or more than
            // three ids.
            if (prizeStr == null || prizeStr.Length < 1 || prizeStr.Length > 3)
            {
                return;
            }
            for (int i = 0; i < prizeStr.Length; i++)
            {
                Debuger.Log("获取的奖励：" + prizeStr[i]);
                // Each prize loads in its own coroutine, so they can finish in any order.
                StartCoroutine(InstancePrize(i));
            }
        }

        IEnumerator InstancePrize(int index)
        {
            // Loads "Prefabs/prize/prize" plus the id asynchronously, then instantiates it under
            // the matching prizeTrans at half scale.
            ResourceRequest req = ResourcesMgr.LoadAsync<GameObject>("Prefabs/prize/prize" + prizeStr[index]);
            yield return req;

            GameObject prefabs = req.asset as GameObject;
            req = null;
            ResourcesMgr.InstantiateInstance(prefabs.transform, prizeTrans[index], Vector3.zero, 0.5f * Vector3.one);
        }


        //单元奖励
        private void ShowUnitScore(int playUnit)
        {
            // Base reward is 200 coins. It adds 50 if the unit has any "beyond self" result, 200
            // if all results are, and 100 if learning time is under 900 seconds, for at most 550.
            // For example, some but not all results with 20 minutes of study gives 250. Coins are
            // added each time OnEnter runs.
            int coinCount = 200;
            if (ScoreDataMgr.Instance.IsExistSLvByUnit(playUnit))//该单元是否存在超越自我
            {
                coinCount += 50;
            }
            if (ScoreDataMgr.Instance.IsAllSlvByUnit(playUnit))//该单元是否全是超越自我
            {
                coinCount += 200;
            }
            if (ScoreDataMgr.Instance.LearnTime(playUnit) < 900)//该单元学习时长是否低于15分钟
            {
                coinCount += 100;
            }

            DataMgr.Instance.AddCoin(coinCount);
            unitCoinTxt.text = "+" + coinCount;
        }


        //获取最高进度的单元
        private int GetUnit()
        {
            // Modes other than the three day-task modes fall back to unit 1.
            int unit = 1;
            if (SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.DayTask))
                unit = Singleton<GradeDataMgr>.Instance.Unit;
            else if (SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.DayTaskRestart))
                unit = Singleton<GradeDataMgr>.Instance.CurrentReviewUnit;
            else if (SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.DayTaskClg))
                unit = Singleton<GradeDataMgr>.Instance.ClgUnit;
            return unit;
        }

        #region 生命周期函数

        /// <summary>
        /// The order matters: GetUserScore sets loginDays and starCount, which ShowBeyondUI,
        /// SetGrassSlider and ShowLeftPnl read afterwards.
        /// </summary>
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1f;
            WebMgr.AddAccessLog(LogPnlName.report_button, "column");
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            //获取单元
            unit = GetUnit();
            //获取成绩
            GetUserScore(unit);
            //显示成绩
            ShowUnitScore(unit);
            //获取奖励
            LoadPrize();
            //显示超越信息
            ShowBeyondUI(loginDays);
            //显示进度
            SetGrassSlider(loginDays);
            //发送报告
            SendReport();

            // The day flag animates until Update sees timer pass 3*moveTime.
            dayFlag.SetBool("isPlay", true);
            ShowLeftPnl();

            SingletonMono<GameTool>.Instance.DelaySeconds(3f, delegate () { enbaleEnterKey = true; });
        }

        //载入左侧部分动画
        private void ShowLeftPnl()
        {
            // Starts the character idle loop and hooks the completion handler, shows the unit
            // number and stars, shows particles for 2.5 s, and opens the right side after 4 s.
            xgObj.gameObject.SetActive(true);
            xgSpine.AnimationState.SetAnimation(0, "daiji", true);
            xgSpine.AnimationState.Complete += OnXgSpineComplete;

            unitTxt.text = "第" + unit + "单元";

            ShowStarUI(starCount);

            particle.gameObject.SetActive(true);
            SingletonMono<GameTool>.Instance.DelaySeconds(2.5f, delegate ()
            {
                particle.gameObject.SetActive(false);
            });

            SingletonMono<GameTool>.Instance.DelaySeconds(4f, delegate ()
            {
                ShowRightPnl();
            });
        }

        //载入右侧部分动画
        private void ShowRightPnl()
        {
            // Timeline from the call: the counters start at 0.5 s, the analysis panel appears and
            // plays its child tweens at 0.6 s, and the confirm button is selected at 1.1 s if the
            // canvas is still interactable.
            xgObj.GetComponent<DOTweenAnimation>().DOPlay();

            float time = 0.6f;
            SingletonMono<GameTool>.Instance.DelaySeconds(time, delegate ()
            {
                fenxiPnl.transform.localScale = Vector3.one;
                var doList = fenxiPnl.GetComponentsInChildren<DOTweenAnimation>();
                for (int i = 0; i < doList.Length; i++)
                {
                    doList[i].DOPlay();
                }
            });

            if (SingletonMono<GameTool>.Instance)
            {
                SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, delegate ()
                {
                    ShowUserInfoUI();
                });
            }

            if (SingletonMono<GameTool>.Instance)
            {
                SingletonMono<GameTool>.Instance.DelaySeconds(time + 0.5f, delegate ()
                {
                    if (!canvasGroup.interactable)
                        return;
                    btn_confirm.Select();
                });
            }            
        }

        /// <summary>
        /// Hides the pointer finger by zero scale while another panel covers this one; OnResume
        /// restores it.
        /// </summary>
        public override void OnPause()
        {
            base.OnPause();
            finger.localScale = Vector3.zero;
        }

        public override void OnResume()
        {
            base.OnResume();
            finger.localScale = Vector3.one;
            btn_confirm.Select();
            SingletonMono<SoundMgr>.Instance.StopAllClip();
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0f;
        }
        #endregion

        #region 监测键盘输入



        // Update is called once per frame
        private void Update()
        {
            // Everything below, including the display refresh and Esc handling, is skipped while
            // the canvas is not interactable.
            if (!canvasGroup.interactable)
                return;

            grassSlider.value = grassValue;
            Singleton<UITool>.Instance.PointerFinger(finger);
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();

            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();

            scoreUnitTxt.text = unitScoreTemp.ToString();
            // Learning time is stored in seconds and shown in minutes with one decimal, e.g. 150
            // becomes "2.5". The rate is a fraction shown as a percent, e.g. 0.85 becomes "85.0".
            learnTimeTxt.text = (learnTimeTemp / 60f).ToString("f1");
            currectCountTxt.text = currectCountTemp.ToString();
            currectRateTxt.text = (currentRateTemp * 100).ToString("f1");
            perLearnTimeTxt.text = perLearnTimeTemp.ToString("f1");

            timer += Time.deltaTime;
            if (timer > 3f * moveTime)
            {
                dayFlag.SetBool("isPlay", false);
            }

            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                if (DataMgr.isUnitReview)
                {
                    UIManager.Instance.PushPanel(UIPanelType.HomePage);
                    return;
                }
                if (GamePlayModeEnum.DayTaskClg.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                {
                    UIManager.Instance.PushPanel(UIPanelType.Review);
                }
                else
                {
                    UIManager.Instance.PushPanel(UIPanelType.MapPrimary);
                }
            }
        }

        #endregion

        /// <summary>
        /// When the "bianbianbian" animation finishes, track 0 returns to the looping "daiji" idle.
        /// </summary>
        private void OnXgSpineComplete(Spine.TrackEntry entry)
        {
            if ("bianbianbian".Equals(entry.animation.name))
            {
                xgSpine.AnimationState.SetAnimation(0, "daiji", true);
            }

        }
    }
}
