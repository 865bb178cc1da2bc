/*
 * A confirmation panel for leaving a running game. In game mode, confirm quits the whole
 * application. Otherwise it hides map loading, pops the game and resets the time scale. It then
 * picks a return path from DataMgr.GamePlayMode and runs a coroutine that pops a panel, waits one
 * frame, and then pops again or pushes a target panel. Cancel and Esc only pop this panel. Update
 * handles pointer, key-sound and Enter input only while the canvas group is interactable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
namespace ETHotfix
{
    public class QuitGamePanel : BasePanel
    {
        public Button btn_cancel;
        public Button btn_confirm;
        public Transform finger;

        protected override void Start()
        {
            base.Start();
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            btn_cancel.onClick.AddListener(OnBtnCancelClick);
            btn_confirm.onClick.AddListener(OnBtnConfirmClick);
        }

        void OnBtnCancelClick()
        {
            SingletonMono<UIManager>.Instance.PopPanel();
        }

        void OnBtnConfirmClick()
        {
            // In game mode the app quits at once, so none of the loading, pop, time-scale or
            // navigation steps below run.
            if (SingletonMono<LoginModule>.Instance.isGameMode)
            {
                SingletonMono<GameApplication>.Instance.Quit();
                return;
            }
            SingletonMono<DataMgr>.Instance.ShowMapLoding(false);
            SingletonMono<UIManager>.Instance.PopGame();
            // A slowed or paused game, such as one with timeScale 0, goes back to normal speed
            // before leaving.
            if (Time.timeScale != 1f)
            {
                Time.timeScale = 1f;
            }
            switch (SingletonMono<DataMgr>.Instance.GamePlayMode)
            {
                case GamePlayModeEnum.Home:
                    StartCoroutine(PopPop());
                    break;
                case GamePlayModeEnum.Review:
                    StartCoroutine(BackToPnl(UIPanelType.Review, GamePlayModeEnum.Review));
                    break;
                case GamePlayModeEnum.DayTask:
                    StartCoroutine(BackToPnl(UIPanelType.DayTask, GamePlayModeEnum.DayTask));
                    break;
                case GamePlayModeEnum.DayTaskRestart:
                    StartCoroutine(BackToPnl(UIPanelType.DayTask, GamePlayModeEnum.DayTaskRestart));
                    break;
                case GamePlayModeEnum.DayTaskClg:
                    StartCoroutine(BackToPnl(UIPanelType.DayTask, GamePlayModeEnum.DayTaskClg));
                    break;
                // Other modes start no coroutine, so this method pops and pushes no further panels
                // for them.
                default:
                    break;
            }
        }

        /// <summary>
        /// Pops two panels, one per frame. The yield between the pops lets the first removal finish
        /// a frame before the second.
        /// </summary>
        IEnumerator PopPop()
        {
            SingletonMono<UIManager>.Instance.PopPanel();
            yield return null;
            SingletonMono<UIManager>.Instance.PopPanel();
        }
        /// <summary>
        /// Pops the top panel, waits one frame, then pushes pnl with the mode as its only enter
        /// argument. For example, DayTaskClg reopens the DayTask panel with mode DayTaskClg.
        /// </summary>
        IEnumerator BackToPnl(UIPanelType pnl, GamePlayModeEnum mode)
        {
            SingletonMono<UIManager>.Instance.PopPanel();
            yield return null;
            SingletonMono<UIManager>.Instance.PushPanel(pnl, true, new object[] { mode });
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1f;
            // Cancel is selected again on every enter, so focus always starts on the option that
            // stays in the game.
            btn_cancel.Select();
        }

        public override void OnPause()
        {
            base.OnPause();
            canvasGroup.alpha = 0f;
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0f;
        }

        void Update()
        {
            if (!canvasGroup.interactable)
                return;
            UITool.Instance.PointerFinger(finger);
            SoundMgr.Instance.PlayKeySoundUpdate();
            InputMgr.Instance.KeyCodeEnterClick();
            // Unlike QuitAppPanel, Esc here closes the panel with no startup delay.
            if (InputMgr.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                SingletonMono<UIManager>.Instance.PopPanel();
            }
        }
    }
}
