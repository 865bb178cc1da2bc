/*
 * Shows the end screen for a day-task run. On entry it uses the challenge grade to pick one of two
 * follow-ups: replaying review through the day-task panel, or going to PK. When the day task is
 * finished, it also shows the unit to be repeated. Esc closes the screen only after a half-second
 * delay. Returning from the achievement panel refocuses the score button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class DayTaskFinishPanel : BasePanel
    {
        public Transform finger;
        public Button btn_again, btn_pk, btn_score;
        public Text unitTxt;
        public Image text_1;
        public Image text_2;

        protected override void Start()
        {
            base.Start();
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            btn_again.onClick.AddListener(OnBtnAgainClick);
            btn_pk.onClick.AddListener(OnPkClick);
            btn_score.onClick.AddListener(OnBtnScoreClick);
        }

        void OnBtnAgainClick()
        {
            // Resets the review grade first. In the Normal access type with isTestPlayAgain on,
            // four AddReviewGrade calls follow the reset.
            GradeDataMgr.Instance.ResetReviewGrade();
            if (GlobalConfig.Instance.gameAccessEnum.Equals(GameAccessTypeEnum.Normal) && SingletonMono<GlobalConfig>.Instance.gameNormal.isTestPlayAgain)
            {
                //继续下一单元（需求3，测试版）
                GradeDataMgr.Instance.AddReviewGrade();
                GradeDataMgr.Instance.AddReviewGrade();
                GradeDataMgr.Instance.AddReviewGrade();
                GradeDataMgr.Instance.AddReviewGrade();
            }
            SingletonMono<DataMgr>.Instance.GamePlayMode = GamePlayModeEnum.DayTaskRestart;
            // The mode is stored in DataMgr and also passed as the push parameter, which
            // DayTaskPanel.OnEnter reads as its first parameter.
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.DayTask, true, GamePlayModeEnum.DayTaskRestart);
        }

        void OnPkClick()
        {
            SingletonMono<UIManager>.Instance.PushPkHome(true);
        }

        void OnBtnScoreClick()
        {
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.Achievement, false);
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;

            // The test is strictly greater than 150: a grade of 151 shows the PK path and hides
            // replay, while 150 shows replay and hides PK.
            if (GradeDataMgr.Instance.ChallengeClgGrade > 150)
            {
                text_1.gameObject.SetActive(false);
                btn_again.gameObject.SetActive(false);

                btn_pk.Select();
            }
            else {
                text_2.gameObject.SetActive(false);
                btn_pk.gameObject.SetActive(false);

                btn_again.Select();
            }

            //如果是完成最后一单元，显示再次挑战单元
            if (DataMgr.Instance.GetIsFinishDayTask())
            {
                int repeatUnit = GradeDataMgr.Instance.GetResetReviewUnit();
                unitTxt.text = repeatUnit.ToString();
            }

            // isEnable turns true half a second later, so an Esc pressed within the first half
            // second is ignored.
            SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () => isEnable = true);
        }

        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnResume()
        {
            base.OnResume();

            btn_score.Select();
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

            UITool.Instance.PointerFinger(finger);
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();

            if (isEnable && SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                SingletonMono<UIManager>.Instance.PopPanel(true);
            }
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
            // Also stops the coroutines on the GameTool singleton through MyStopAllCoroutine, not
            // only this panel's own.
            SingletonMono<GameTool>.Instance.MyStopAllCoroutine();
        }
    }

}
