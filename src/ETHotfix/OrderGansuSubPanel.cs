/*
 * Shows a three-choice question on top of the Gansu order panel. Only bBtn starts payment, with
 * product code "nldmx". aBtn and cBtn push a popup saying the answer is wrong. It subscribes to
 * the PayGanSu result event so any payment result pops this panel, and Update ignores input until
 * isStart turns true 0.5 s after Start.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace ETHotfix
{
    public class OrderGansuSubPanel : BasePanel
    {
        public Button aBtn;
        public Button bBtn;
        public Button cBtn;

        private PayGanSu paySdk;
        /// <summary>
        /// Guards only Update, which means key sounds and Esc; button clicks are not delayed by it.
        /// </summary>
        private bool isStart = false;
        protected override void Start()
        {
            base.Start();
            paySdk = SingletonMono<LoginModule>.Instance.paySdk as PayGanSu;
            if (paySdk != null)
            {
                // Only registered when the SDK is a PayGanSu; OnDestroy removes it with the same
                // check.
                paySdk.RegisterPayResultEvent(PayResult);
            }
            aBtn.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnSelectEvent, OnBtnDeselectEvent);
            bBtn.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnSelectEvent, OnBtnDeselectEvent);
            cBtn.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnSelectEvent, OnBtnDeselectEvent);
            aBtn.onClick.AddListener(()=> {
                // Each button stores itself in currentBtn so OnResume can reselect it after the
                // popup closes.
                currentBtn = aBtn;
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow,false, "小朋友回答错误，再试试看吧！");
            });
            bBtn.onClick.AddListener(() => {
                currentBtn = bBtn;
                // Calls through LoginModule's paySdk rather than the cached paySdk, so the call
                // runs even when the cast in Start gave null.
                SingletonMono<LoginModule>.Instance.paySdk.PayAction("nldmx");
            });
            cBtn.onClick.AddListener(() => {
                currentBtn = cBtn;
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "小朋友回答错误，再试试看吧！");
            });
            aBtn.Select();
            SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, ()=> {
                isStart = true;
            });
        }

        private void PayResult(bool pay,string resultdesp) {
            // Both result values are ignored here; OrderGansuPanel's own handler on the same event
            // shows them.
            SingletonMono<UIManager>.Instance.PopPanel();
        }

        private void OnBtnSelectEvent(ButtonMonoBehavior btn)
        {
            // Scale one shows the child "img" highlight and scale zero hides it.
            btn.transform.Find("img").localScale = Vector3.one;
        }
        private void OnBtnDeselectEvent(ButtonMonoBehavior btn)
        {
            btn.transform.Find("img").localScale = Vector3.zero;
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
        }
        public override void OnResume()
        {
            base.OnResume();
            // Gives focus back to the last clicked button after the wrong-answer popup or a
            // payment screen is popped.
            if (currentBtn != null)
            {
                currentBtn.Select();
            }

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
            // Esc and key sounds are ignored until the 0.5 s delay set in Start has passed.
            if (!isStart)
            {
                return;
            }

            if (!this.canvasGroup.interactable)
            {
                return;
            }

            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
         
            //判断返回按钮
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                SingletonMono<UIManager>.Instance.PopPanel();
            }
        }
        private void OnDestroy()
        {
            if (paySdk != null)
            {
                // Removes the handler added in Start so the SDK stops calling a destroyed panel.
                paySdk.UnRegisterPayResultEvent(PayResult);
            }
        }
    }
}
