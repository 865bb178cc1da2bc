/*
 * Shows the day-task start screen for one unit. OnEnter sets the shared play mode from its first
 * parameter, picks the unit for that mode, fills in the unit name, introduction and prize icons,
 * and starts the main music. Start draws a five-axis radar chart of the unit's scores and marks
 * untouched units with a question image. The start button pushes the unit title panel. After a
 * half-second delay, Esc leaves for the home, review or primary map panel, depending on review
 * state and mode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class DayTaskPanel : BasePanel
    {
        public Transform radar;
        public PolygonImage radarUI;

        PolygonImageEdge polyEdge;

        public Button startBtn;

        public Text introduceTitleTxt;

        public Text dayTaskIntroduceTxt;

        /// <summary>
        /// 单元奖励
        /// </summary>
        public Transform[] prizes;
        public Transform finger;

        private string[] prizeStr;

        public Transform[] scoreLvl;

        protected override void Start()
        {
            base.Start();
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

            startBtn.onClick.AddListener(OnStartBtnClick);

            int DayTaskUnit = 1;
            // Unit choice mirrors OnEnter: DayTask uses UnitChallenge, DayTaskRestart the review
            // unit, DayTaskClg the challenge unit, and any other mode unit 1. It reads whatever
            // mode DataMgr holds when Start runs.
            if (SingletonMono<DataMgr>.Instance.GamePlayMode.Equals( GamePlayModeEnum.DayTask))
            {
                DayTaskUnit = GradeDataMgr.Instance.UnitChallenge;
            }
            else if (SingletonMono<DataMgr>.Instance.GamePlayMode.Equals( GamePlayModeEnum.DayTaskRestart))
            {
                DayTaskUnit = GradeDataMgr.Instance.ChallengeReviewUnit;
            }
            else if (SingletonMono<DataMgr>.Instance.GamePlayMode.Equals(GamePlayModeEnum.DayTaskClg))
            {
                DayTaskUnit = GradeDataMgr.Instance.ChallengeClgUnit;
            }

            polyEdge = radarUI.edgeWeights;

            Transform questionImg = radarUI.transform.Find("questionImg");
            if (null != questionImg)
            {
                // A unit with no learning time yet shows the question-mark image over the radar.
                if (ScoreDataMgr.Instance.LearnTime(DayTaskUnit) > 0)
                {
                    questionImg.gameObject.SetActive(false);
                }
                else
                {
                    questionImg.gameObject.SetActive(true);
                }
            }


            List<int> scoreList = new List<int>();

            // This order fixes the radar axes: indices 0 to 4 are Observe, Judge, Math, Logic and
            // Memory. The same indices are used for scoreLvl and the polygon weights, so both need
            // at least five entries.
            scoreList.Add(ScoreDataMgr.Instance.GetUnitScoreDic(DayTaskUnit)[ScoreTypeEnum.Observe]);
            scoreList.Add(ScoreDataMgr.Instance.GetUnitScoreDic(DayTaskUnit)[ScoreTypeEnum.Judge]);
            scoreList.Add(ScoreDataMgr.Instance.GetUnitScoreDic(DayTaskUnit)[ScoreTypeEnum.Math]);
            scoreList.Add(ScoreDataMgr.Instance.GetUnitScoreDic(DayTaskUnit)[ScoreTypeEnum.Logic]);
            scoreList.Add(ScoreDataMgr.Instance.GetUnitScoreDic(DayTaskUnit)[ScoreTypeEnum.Memory]);

            for (int i = 0; i < scoreList.Count; i++)
                UITool.Instance.RadarScoreLvlUI(scoreLvl[i], scoreList[i]);

            for (int i = 0; i < scoreList.Count; i++)
            {
                Debuger.Log("第" + DayTaskUnit + "单元任务雷达图成绩：" + scoreList[i]);
                // Scores are out of 100, so a score of 75 becomes an edge weight of 0.75.
                polyEdge.Weights[i] = scoreList[i] / 100f;
            }
        }
        

        void OnStartBtnClick()
        {
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.UnitTitle, true);
        }

        // 显示单元简介及单元奖励
        void InitUnitInfoUI(int unit)
        {
            introduceTitleTxt.text = UnitTaskJsonMgr.Instance.GetUnitName(unit);
            dayTaskIntroduceTxt.text = UnitTaskJsonMgr.Instance.GetUnitIntroduce(unit);
            // The stored text holds literal backslash-n pairs, which are turned into real line
            // breaks.
            dayTaskIntroduceTxt.text = dayTaskIntroduceTxt.text.Replace("\\n", "\n");

            prizeStr = UnitTaskJsonMgr.Instance.GetUnitPrize(unit);
            if (prizeStr == null || prizeStr.Length == 0)
                return;
            // Each prize id loads in its own coroutine and lands in the prizes slot with the same
            // index, so prizes needs one slot per id.
            for (int i = 0; i < prizeStr.Length; i++)
            {
                StartCoroutine(InstancePrize(i));
            }
        }

        IEnumerator InstancePrize(int index)
        {
            ResourceRequest req = ResourcesMgr.LoadAsync<GameObject>("Prefabs/prize/prize" + prizeStr[index]);
            yield return req;
            GameObject obj = req.asset as GameObject;
            req = null;

            // Prize icons are drawn at half size inside their slot.
            ResourcesMgr.InstantiateInstance(obj.transform, prizes[index], Vector3.zero, 0.5f * Vector3.one);
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;

            // Shows the map loading overlay on entry. Within this panel it is hidden again only on
            // the Esc path in Update.
            SingletonMono<DataMgr>.Instance.ShowMapLoding(true);

            WebMgr.AddAccessLog(LogPnlName.dayTask_column, "column", null, null, null);

            SingletonMono<SoundMgr>.Instance.StopAllClip();
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMMain", false, 0.48f);

            startBtn.Select();

#region  处理gameplaymode
            GamePlayModeEnum gamePlayMode = GamePlayModeEnum.DayTask;
            if (prams != null)
            {
                // Enum.ToObject accepts either an enum value or its integer. Without parameters,
                // the mode stays DayTask.
                gamePlayMode = (GamePlayModeEnum)System.Enum.ToObject(typeof(GamePlayModeEnum),  prams[0]);
                Debug.Log("进入今日任务页面，playmode:" + gamePlayMode);
                SingletonMono<DataMgr>.Instance.GamePlayMode = gamePlayMode;
            }
            // Set even when prams is null, so entering without parameters resets the shared mode
            // to DayTask.
            SingletonMono<DataMgr>.Instance.GamePlayMode = gamePlayMode;
            Debug.Log("GamePlayMode:" + gamePlayMode);

            SingletonMono<DataMgr>.Instance.NpcType = NpcTypeEnum.UnitStartNpc;
            
            int unit = 1;
            if (gamePlayMode == GamePlayModeEnum.DayTask)
            {
                unit = GradeDataMgr.Instance.UnitChallenge;
            }
            else if (gamePlayMode == GamePlayModeEnum.DayTaskRestart)
            {
                unit = GradeDataMgr.Instance.ChallengeReviewUnit;
            }
            else if (gamePlayMode == GamePlayModeEnum.DayTaskClg)
            {
                unit = GradeDataMgr.Instance.ChallengeClgUnit;
            }
            InitUnitInfoUI(unit);



            SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () => isEnable = true);
#endregion
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();

            startBtn.Select();

            SingletonMono<DataMgr>.Instance.NpcType = NpcTypeEnum.UnitStartNpc;

            SingletonMono<SoundMgr>.Instance.StopAllClip();
            SingletonMono<SoundMgr>.Instance.PlayBGM("BGMMain", false, 0.48f);

            // On resume, the unit info is rebuilt from UnitChallenge whatever the current mode is.
            InitUnitInfoUI(GradeDataMgr.Instance.UnitChallenge);
        }
        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
        }

        void Update()
        {
            if (!canvasGroup.interactable)
                return;

            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();

            // Esc is read directly from Unity's Input and is honoured only once isEnable turns
            // true, half a second after entry.
            if (isEnable && Input.GetKeyDown(KeyCode.Escape))
            {
                // Hides the map loading before leaving. Unit review goes home, the challenge mode
                // goes to review, and anything else goes to the primary map.
                SingletonMono<DataMgr>.Instance.ShowMapLoding(false);
                if (DataMgr.isUnitReview)
                {
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.HomePage, true);
                }
                else
                {
                    if (GamePlayModeEnum.DayTaskClg.Equals(SingletonMono<DataMgr>.Instance.GamePlayMode))
                    {
                        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.Review, true);
                    }
                    else
                    {
                        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.MapPrimary, true);
                    }
                }
            }
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            SingletonMono<GameTool>.Instance.MyStopAllCoroutine();
        }
    }

}
