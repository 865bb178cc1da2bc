/*
 * Runs a two-step order flow. The order button opens a confirmation panel (velvovioPushPnl) and
 * locks the main buttons, and confirming calls the payment SDK and shows the finish panel. A
 * PayHeNan SDK reports the result through payResultEvent, set in Start, which shows success or
 * failure text and pops the panel 1.5 s later. Every action is ignored in the first 0.5 s after
 * Start. Update lights one of btn_henans from the selected button's name, and Back or Esc leave
 * through Quit.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

namespace ETHotfix
{
    public class OrderHenanPanel : BasePanel
    {
        public Button btn_henan_order;
        public Button btn_henan_back;
        public Button btn_henan_push_order;
        public Button btn_henan_push_back;
        public Button btn_henan_class;
        /// <summary>
        /// Highlights indexed 0 to 4 for the selected names btn_order, btn_back, btn_push_back,
        /// btn_push_order and btn_class.
        /// </summary>
        public Transform[] btn_henans;
        public Transform velvovioPnl;
        public Transform velvovioPushPnl;
        public Transform velvovioFinshPnl;

        public Text phoneNumTxt;
        public Text henan_finish;
        public Text henan_failure;
        /// <summary>
        /// True for 0.5 s after Start; IsLoading reads only this flag.
        /// </summary>
        private bool isFirstLoading = true;
        protected override void Start()
        {
            base.Start();
            this.isFirstLoading = true;
            SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () =>
            {
                this.isFirstLoading = false;
            });
            this.velvovioPnl.gameObject.SetActive(true);
            this.velvovioPnl.GetComponent<CanvasGroup>().interactable = true;
            this.btn_henan_order.onClick.AddListener(OnBtnHenanOrderClick);
            this.btn_henan_back.onClick.AddListener(OnBtnHenanBackClick);
            this.btn_henan_push_back.onClick.AddListener(OnBtnHenanPushBackClick);
            this.btn_henan_push_order.onClick.AddListener(OnBtnHenanPushOrderClick);
            this.btn_henan_class.onClick.AddListener(OnBtnHenanClassClick);
            this.btn_henan_order.Select();
            PayHeNan pay = SingletonMono<LoginModule>.Instance.paySdk as PayHeNan;
            if (pay != null)
            {
                Debug.Log("注册成功！pay.payResultEvent");
                // Assigned with = rather than +=, so it replaces any handler set earlier, e.g. by
                // a previous instance of this panel.
                pay.payResultEvent = ShowHeNanOrderResult;
            }
        }

        void OnBtnHenanOrderClick()
        {
            if (IsLoading)
            {
                return;
            }
            this.velvovioPushPnl.gameObject.SetActive(true);
            this.velvovioPushPnl.GetComponent<CanvasGroup>().interactable = true;
            // The main buttons are disabled so navigation stays inside the confirmation panel
            // until its back button restores them.
            this.btn_henan_order.interactable = false;
            this.btn_henan_back.interactable = false;
            this.btn_henan_class.interactable = false;
       
            this.btn_henan_push_back.Select();
            // The phone number is copied from a PayHeNan SDK only while the text is still empty,
            // so it is fetched once.
            if (string.IsNullOrEmpty(phoneNumTxt.text))
            {
                PayHeNan pay = SingletonMono<LoginModule>.Instance.paySdk as PayHeNan;
                if (pay != null)
                {
                    phoneNumTxt.text = pay.phoneNum;
                }
            }
        }

        void OnBtnHenanBackClick()
        {
            if (IsLoading)
            {
                return;
            }
            Quit();
        }

        void OnBtnHenanPushBackClick()
        {
            if (IsLoading)
            {
                return;
            }
            // Hides the confirmation panel, re-enables the three main buttons and puts focus back
            // on the order button.
            this.velvovioPushPnl.gameObject.SetActive(false);
            this.btn_henan_order.interactable = true;
            this.btn_henan_back.interactable = true;
            this.btn_henan_class.interactable = true;
            this.btn_henan_order.Select();
        }
        void OnBtnHenanPushOrderClick()
        {
            if (IsLoading)
            {
                return;
            }
            // The shared flag is cleared before paying, and the SDK is called with a null product.
            DataMgr.isOrderPnl = false;
            SingletonMono<LoginModule>.Instance.paySdk.PayAction(null);
            this.velvovioFinshPnl.gameObject.SetActive(true);
            //未知原因买完警提示然后跳转到观看视频就会出现订购按钮亮的情况，这里就直接禁用按钮
            SetPanelInteractable(false);
        }
        void OnBtnHenanClassClick()
        {
            if (IsLoading)
            {
                return;
            }
            // Remembered so OnResume can reselect it after the OrderDsc panel is popped.
            currentBtn = btn_henan_class;
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.OrderDsc);
        }

        public void ShowHeNanOrderResult(bool isSuccess)
        {
            if (isSuccess)
            {
                this.henan_finish.gameObject.SetActive(true);
            }
            else
            {
                this.henan_failure.gameObject.SetActive(true);
            }
           // Both outcomes pop the panel after the same delay.
           StartCoroutine(PopToMapHome());
        }

        IEnumerator PopToMapHome()
        {
            // The result text stays on screen for 1.5 s before the panel is popped.
            yield return new WaitForSeconds(1.5f);
            Debug.Log("PopPanel");
            SingletonMono<UIManager>.Instance.PopPanel();
        }

        private void ShowHeNanBtnLightUpdate()
        {
            // An unmatched name, such as no selection, leaves the highlights unchanged.
            switch (Singleton<UITool>.Instance.GetCurrentSelectedBtnName())
            {
                case "btn_order":
                    ShowHeNanBtnLightImage(0);
                    break;
                case "btn_back":
                    ShowHeNanBtnLightImage(1);
                    break;
                case "btn_push_back":
                    ShowHeNanBtnLightImage(2);
                    break;
                case "btn_push_order":
                    ShowHeNanBtnLightImage(3);
                    break;
                case "btn_class":
                    ShowHeNanBtnLightImage(4);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 隐藏没有被选中的高亮
        /// </summary>
        /// <param name="index"></param>
        private void ShowHeNanBtnLightImage(int index)
        {
            // Exactly one highlight is shown; an index past the array end hides all, e.g. index 4
            // with four entries.
            for (int i = 0; i < btn_henans.Length; i++)
            {
                if (index == i)
                {
                    btn_henans[i].gameObject.SetActive(true);
                }
                else
                {
                    btn_henans[i].gameObject.SetActive(false);
                }
            }
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            //在view动画的开始就设置透明度，结束用DoFade;
            this.canvasGroup.alpha = 1;
            // Clearing the flag on entry matches OnResume and OnExit; here it is set nowhere else
            // but OnBtnHenanPushOrderClick, which also clears it.
            DataMgr.isOrderPnl = false;
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            if (prams != null && prams.Length > 0)
            {
                Debuger.Log("add OrderSourcePnl log:" + prams[0]);
                // A non-string first parameter is stored as null through the as cast.
                DataMgr.orderSourcePnlName = prams[0] as string;
            }
            WebMgr.AddAccessLog(LogPnlName.briskorder_column, "column");

            //该代码延迟播放是因为:
            //主界面ExitLogic "currentBgSound.Stop(SoundMgr.instance.muteMusic);" 中途停止了mainMusic声音
            //但在另一个线程中的unity API中断,则声音状态为isPlaying,但unity又没有实际播放,导致死锁
            ///进入该界面调用OnEnter中途也停止了BgSound此时也会导致死锁
            StartCoroutine(SoundPlayPatHelp());
        }

        IEnumerator SoundPlayPatHelp()
        {
            yield return new WaitForSeconds(0.2f);
            SingletonMono<SoundMgr>.Instance.PlaySoundOrderPanel();
        }

        public override void OnPause()
        {
            base.OnPause();
        }
        public override void OnResume()
        {
            base.OnResume();
            // On resume focus returns to the remembered button, and the order sound restarts after
            // the same 0.2 s delay.
            DataMgr.isOrderPnl = false;
            if (currentBtn != null)
            {
                currentBtn.Select();
            }
            SingletonMono<SoundMgr>.Instance.StopAllClip();

            StartCoroutine(SoundPlayPatHelp());
        }
        public override void OnExit()
        {
            base.OnExit();
            //在view动画的开始就设置透明度，结束用DoFade;
            this.canvasGroup.alpha = 0;
            // The flag is cleared on exit as well, so no order state remains after leaving.
            DataMgr.isOrderPnl = false;
        }
        private void BtnLightUpdate()
        {
            ShowHeNanBtnLightUpdate();
        }

        /// <summary>
        /// 判断是否正在加载
        /// </summary>
        private bool IsLoading
        {
            get
            {
                // IsLoading mirrors isFirstLoading and turns false permanently once the startup
                // delay has passed.
                if (isFirstLoading)
                {
                    return true;
                }
                return false;
            }
        }
        void Update()
        {
            // Input, key sounds and highlights are processed only while this panel's CanvasGroup
            // is interactable.
            if (!this.canvasGroup.interactable)
            {
                return;
            }
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
            // Highlights are refreshed every frame after Enter handling, so they follow the
            // current selection.
            BtnLightUpdate();
           if(SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                Quit();
            }
        }

        void Quit()
        {
            // Quit checks the flag directly, with the same effect as IsLoading.
            if (this.isFirstLoading)
            {
                return;
            }
            // With MONTH_PAY the panel always pops. Otherwise a player without an order is shown
            // the OrderOut panel instead, and a player with one pops.
            if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
            {
                SingletonMono<UIManager>.Instance.PopPanel();
            }
            else
            {
                if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
                {
                    // currentBtn becomes null when the selected object has no Button, and OnResume
                    // then skips reselection.
                    currentBtn = Singleton<UITool>.Instance.GetCurrentSelectedGameObject().GetComponent<Button>();
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.OrderOut);
                }
                else
                {
                    SingletonMono<UIManager>.Instance.PopPanel();
                }
            }
        }

        private void OnDestroy()
        {
        }

    }
}
