/*
 * Daily-task popup panel. The start button checks the challenge unit against the stage limit and
 * lesson purchases, then either shows a tip, opens the pay panel or pushes the DayTask panel.
 * OnEnter and OnResume stop all sounds and, one frame later, play the daily-task tip and mark the
 * mascot as talking. Update then polls whether that talk clip is still playing to drive the idle
 * timer, and it also moves the pointer finger, handles key sounds and Enter, and closes the panel
 * on Escape.
 */
#region 引用
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
#endregion
namespace ETHotfix
{
    public class DayTaskPopPanel : BasePanel
    {
        public Transform finger;

        public Button btnStart;
        private bool isXiongGuoTalk = false;
        private float xiongGuoIdleTimer = 0;
        private float xiongGuoIdelTime = 3;
        protected override void Start()
        {
            base.Start();

            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            btnStart.onClick.AddListener(OnBtnStartClick);


        }

        public void OnBtnStartClick()
        {
            // Once the challenge unit reaches the configured openUnit, the stage is treated as
            // finished. For example, with openUnit 37 and UnitChallenge 37, the tip coroutine runs
            // and nothing is started.
            if (Singleton<GradeDataMgr>.Instance.UnitChallenge >= SingletonMono<GlobalConfig>.Instance.gameNormal.openUnit)
            {
                StartCoroutine(PopOpenTipsWindow());
                return;
            }

            Debug.Log("当前阶段：" + SingletonMono<DataMgr>.Instance.stageTypeCurrent);
            Debug.Log("当前等级：" + Singleton<GradeDataMgr>.Instance.Grade);
            Debug.Log("当前单元：" + Singleton<GradeDataMgr>.Instance.Unit);

            Debug.Log("挑战等级：" + Singleton<GradeDataMgr>.Instance.GradeChallenge);
            Debug.Log("挑战单元：" + Singleton<GradeDataMgr>.Instance.UnitChallenge);

            //大于等于第25单元需要查询高级课程是否购买了，大于等于第13单元需要查询中级课程是否购买了
            if (Singleton<GradeDataMgr>.Instance.UnitChallenge >= 25)
            {
                // Unit 30 checks only the Advance purchase, because the else-if is then skipped.
                // Units 13 through 24 reach the Medium check, and units below 13 start with no
                // purchase check.
                if (!Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Advance))
                {
                    PushOrderPanel(false, LogPnlName.order_source_dayTask);
                    return;
                }
            }
            else if (Singleton<GradeDataMgr>.Instance.UnitChallenge >= 13)
            {
                if (!Singleton<OrderDataMgr>.Instance.IsBuyLesson(StageTypeEnum.Medium))
                {
                    PushOrderPanel(false, LogPnlName.order_source_dayTask);
                    return;
                }
            }

            // The mode is set on DataMgr and also passed to the DayTask panel as its enter
            // argument.
            SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.DayTask;
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.DayTask, true, GamePlayModeEnum.DayTask);
        }
        private void PushOrderPanel(bool ds, string src)
        {
            SingletonMono<LoginModule>.Instance.payPanel.PushPayPanel(ds, src);
        }

        IEnumerator PopOpenTipsWindow()
        {
            // Popping first and waiting one frame means the PopWindow is pushed in a later frame
            // than the pop of this panel.
            SingletonMono<UIManager>.Instance.PopPanel(true);
            yield return null;
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "您已经完成本阶段的课程，请继续下一阶段的课程学习吧！");
        }

        public void XiongGuoPlayTalk()
        {
            int num = Random.Range(1, 3);
            isXiongGuoTalk = true;
        }

        public void XiongGuoPlayIdle()
        {
            int num = Random.Range(1, 5);

            float next = Random.Range(2f, 4.2f);
        }
        public bool IsXiongGuoTalking()
        {
            return SingletonMono<SoundComponent>.Instance.IsPlaying("xiongguotalk");
        }
        /// <summary>
        /// Idle logic runs only while the talk clip is silent. On the first silent frame after
        /// talking, idle plays at once and the flag clears. After that, idle plays whenever the
        /// silent time passes 3 seconds, and the timer resets. The timer keeps its value while
        /// talking.
        /// </summary>
        void XiongGuoPlayingIdle()
        {
            if (!IsXiongGuoTalking())
            {
                if (isXiongGuoTalk)
                {
                    //熊果已经说话结束了
                    XiongGuoPlayIdle();
                    isXiongGuoTalk = false;
                }
                xiongGuoIdleTimer += Time.deltaTime;
                if (xiongGuoIdleTimer > xiongGuoIdelTime)
                {
                    XiongGuoPlayIdle();
                    xiongGuoIdleTimer = 0;
                }
            }
        }
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;
            btnStart.Select();

            WebMgr.AddAccessLog(LogPnlName.todaytask_button, "column");

            //按键音，确保播play_today音频处于播放状态
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            // Waiting one frame keeps the tip and the talking flag after StopAllClip has run.
            SingletonMono<GameTool>.Instance.DelayFrame(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayXGDayTaskTips();
                XiongGuoPlayTalk();
            });
            // Escape is ignored in Update until this fires, 0.5 seconds after entering.
            SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () => { isEnable = true; });
        }
        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();
            btnStart.Select();

            // Resume restarts the tip sound the same way as OnEnter, but it logs no access and
            // does not repeat the Escape delay.
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            SingletonMono<GameTool>.Instance.DelayFrame(() =>
            {
                SingletonMono<SoundMgr>.Instance.PlayXGDayTaskTips();
                XiongGuoPlayTalk();
            });
        }
        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
        }
        void Update()
        {
            // While the panel isn't interactable, nothing here runs, so the idle timer does not
            // advance.
            if (!canvasGroup.interactable)
                return;
            XiongGuoPlayingIdle();
            Singleton<UITool>.Instance.PointerFinger(finger);
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
            if (!isEnable)
                return;
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                SingletonMono<UIManager>.Instance.PopPanel(true);
            }
        }
        private void OnDestroy()
        {
            // A PopOpenTipsWindow run may still be waiting its frame when the panel is destroyed.
            StopAllCoroutines();
            SingletonMono<GameTool>.Instance.MyStopAllCoroutine();
        }
    }
}
