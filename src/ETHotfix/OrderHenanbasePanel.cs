/*
 * Runs an order screen that has a main panel and an order-confirmation panel and is driven by key
 * navigation. Start sets a 0.5-second guard during which the button handlers and Quit do nothing,
 * wires the buttons, and routes the payment result to ShowHeNanOrderResult when the login module's
 * pay SDK is a PayHeNanBase. Confirming the order calls PayAction and shows the finish panel. The
 * result then shows success or failure text and pops the panel after 1.5 seconds. Esc and the back
 * button both leave through Quit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class OrderHenanbasePanel : BasePanel
    {
        public Button btn_henan_order;                               //订购
        public Button btn_henan_back;                              //返回
        public Button btn_henan_push_order;                               
        public Button btn_henan_push_back;                             

        public Button btn_henan_class;                                 //套餐详情
        
        /// <summary>
        /// Highlight objects indexed to match the cases in ShowHeNanBtnLightUpdate: 0 order, 1
        /// back, 2 push back, 3 push order, 4 class.
        /// </summary>
        public Transform[] btn_henans;
        public Transform velvovioPnl;
        public Transform velvovioPushPnl;
        public Transform velvovioFinshPnl;

        public Text phoneNumTxt;
        public Text henan_finish;
        public Text henan_failure;

        /// <summary>
        /// Starts true and is cleared by a delayed call 0.5 s after Start; IsLoading reads it.
        /// </summary>
        bool isFirstLoading = true;

        /// <summary>
        /// Holds the SDK only when it is a PayHeNanBase; otherwise it is null and no result handler
        /// is registered.
        /// </summary>
        PayHeNanBase pay;

        protected override void Start()
        {
            base.Start();
            isFirstLoading = true;
            SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, () =>
            {
                isFirstLoading = false;
            });
            //初始化
            velvovioPnl.gameObject.SetActive(true);
            velvovioPnl.GetComponent<CanvasGroup>().interactable = true;

            btn_henan_order.onClick.AddListener(OnBtnHenanOrderClick);
            btn_henan_back.onClick.AddListener(OnBtnHenanBackClick);
            btn_henan_push_back.onClick.AddListener(OnBtnHenanPushBackClick);
            btn_henan_push_order.onClick.AddListener(OnBtnHenanPushOrderClick);
            btn_henan_class.onClick.AddListener(OnBtnHenanClassClick);

            btn_henan_order.Select();

            //支付结果返回
            pay = SingletonMono<LoginModule>.Instance.paySdk as PayHeNanBase;
            if (null != pay) {
                Debug.Log("注册成功！pay.payResultEvent");
                // Plain assignment replaces any handler already stored in payResultEvent rather
                // than adding to it.
                pay.payResultEvent = ShowHeNanOrderResult;
            }
        }

        #region 按钮相关
        /// <summary>
        /// Opens the confirmation panel, disables the three main-panel buttons so focus stays
        /// inside it, and moves the selection to its back button; OnBtnHenanPushBackClick undoes
        /// these steps.
        /// </summary>
        void OnBtnHenanOrderClick()
        {
            if (IsLoading == true) return;
            velvovioPushPnl.gameObject.SetActive(true);
            velvovioPushPnl.GetComponent<CanvasGroup>().interactable = true;
            btn_henan_order.interactable = false;
            btn_henan_back.interactable = false;
            btn_henan_class.interactable = false;
            btn_henan_push_back.Select();

            // Fills in the phone number only while the text is still empty, taking the SDK's
            // phoneNum when the SDK is a PayHeNanBase.
            if (string.IsNullOrEmpty(phoneNumTxt.text))
            {
                var pay = SingletonMono<LoginModule>.Instance.paySdk as PayHeNanBase;
                if (null != pay) {
                    phoneNumTxt.text = pay.phoneNum;
                }
            }
        }
        void OnBtnHenanBackClick()
        {
            if (IsLoading == true) return;
            Quit();
        }
        void OnBtnHenanPushBackClick()
        {
            if (IsLoading == true) return;
            velvovioPushPnl.gameObject.SetActive(false);
            btn_henan_order.interactable = true;
            btn_henan_back.interactable = true;
            btn_henan_class.interactable = true;
            btn_henan_order.Select();
        }

        //点击订购按钮   支付
        void OnBtnHenanPushOrderClick()
        {
            if (IsLoading == true) return;
            // Clears the order-panel flag, requests payment with a null argument, then shows the
            // finish panel and calls SetPanelInteractable(false).
            DataMgr.isOrderPnl = false;
            SingletonMono<LoginModule>.Instance.paySdk.PayAction(null);
            velvovioFinshPnl.gameObject.SetActive(true);
            SetPanelInteractable(false);
        }

        //点击套餐详情按钮
        void OnBtnHenanClassClick()
        {
            if (IsLoading == true) return;
            // Remembers the details button so that OnResume can select it again once the pushed
            // details panel is popped.
            currentBtn = btn_henan_class;
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.OrderDsc);
        }

        //支付结果返回
        public void ShowHeNanOrderResult(bool isSuccess)
        {
            // Either outcome pops this panel after 1.5 s through PopToMapHome; the result text is
            // not hidden again here.
            Debug.Log("ShowHeNanOrderResult("+isSuccess+")");
            if (isSuccess == true)
            {
                henan_finish.gameObject.SetActive(true);
            }
            else
            {
                henan_failure.gameObject.SetActive(true);
            }
            StartCoroutine(PopToMapHome());
        }

        private IEnumerator PopToMapHome()
        {
            yield return new WaitForSeconds(1.5f);
            Debug.Log("PopPanel");
            SingletonMono<UIManager>.Instance.PopPanel();
        }


        //按钮效果
        void ShowHeNanBtnLightUpdate()
        {
            // Maps the selected button's name to a highlight index; names not listed leave the
            // current highlight unchanged.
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
        /// Turns on only btn_henans[index] and turns the rest off; for example, index 1 lights
        /// element 1 and hides 0, 2, 3 and 4, and an index beyond the array hides all of them.
        /// </summary>
        void ShowHeNanBtnLightImage(int index)
        {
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
        #endregion

        #region 公共方法
        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;
            DataMgr.isOrderPnl = false;
            SingletonMono<SoundMgr>.Instance.StopAllClip();

            // The first parameter, if present, is stored as the source panel name; a value that is
            // not a string stores null because of the as cast.
            if (prams != null && prams.Length > 0)
            {
                Debug.Log("add OrderSourcePnl log:" + prams[0]);
                DataMgr.orderSourcePnlName = prams[0] as string;
            }
            WebMgr.AddAccessLog(LogPnlName.briskorder_column, "column");

            // Sound starts after a 0.2 s delay; StopAllClip above first silences anything still
            // playing.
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
            DataMgr.isOrderPnl = false;
            // currentBtn is set only by the details button, so focus returns there; when it is
            // null the selection is left as it is.
            if(null!=currentBtn) currentBtn.Select();
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            StartCoroutine(SoundPlayPatHelp());
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
            DataMgr.isOrderPnl = false;
        }
        #endregion

        #region update相关
        void BtnLightUpdate()
        {
            ShowHeNanBtnLightUpdate();
        }
        bool IsLoading
        {
            get
            {
                if (isFirstLoading == true) return true;
                return false;
            }
        }
        void Update()
        {
            // Key sounds, the enter key, highlights and Esc are handled only while the panel's
            // CanvasGroup is interactable.
            if (!canvasGroup.interactable) return;
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
            BtnLightUpdate();

            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc)) {
                Quit();
            }
        }
        void Quit()
        {
            if (IsLoading == true)
                return;
            
            // A failed-order log is written only when OrderDataMgr reports that the player has not
            // ordered; the panel is popped in either case.
            if (false == Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                WebMgr.AddOrderFailedLog("free", "主动离开订购页面", "column");
            }
            SingletonMono<UIManager>.Instance.PopPanel();
        }
        #endregion

        #region 内存相关
        /// <summary>
        /// Drops the references to the scene objects when this component is destroyed.
        /// </summary>
        void OnDestroy()
        {
            btn_henan_order = null;
            btn_henan_back = null;
            btn_henan_push_order = null;
            btn_henan_push_back = null;


            btn_henan_class = null;

            btn_henans = null;
            velvovioPnl = null;
            velvovioPushPnl = null;
            velvovioFinshPnl = null;

            phoneNumTxt = null;
            henan_finish = null;
            henan_failure = null;
        }
        #endregion
    }
}
