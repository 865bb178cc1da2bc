/*
 * Shows a confirmation dialog for cancelling an order through the login module's payment SDK. The
 * OK button asks the SDK to cancel. When the SDK is a PayGanSu, the result reaches CancelFinish,
 * which swaps in a success or failure view, locks both choice buttons and moves focus to that
 * view's close button. Esc and every button other than OK pop the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class CancleOrderGansuPanel : BasePanel
    {
        public Button cancleBtn;
        public Button okBtn;

        public Button successBtn;
        public Button faileBtn;

        public Transform success;
        public Transform faile;

        PayGanSu paySdk;

        public Text resultdespTxt;
        public Text useridTxt;

        protected override void Start()
        {
            base.Start();

            // Selecting a choice button shows its 'img' child at full scale, and deselecting
            // shrinks it to zero; this acts as the focus highlight.
            cancleBtn.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnSelectEvent, OnBtnDeselectEvent);
            okBtn.GetComponent<ButtonMonoBehavior>().RegisterEvent(OnBtnSelectEvent, OnBtnDeselectEvent);

            cancleBtn.onClick.AddListener(() => SingletonMono<UIManager>.Instance.PopPanel(true));
            okBtn.onClick.AddListener(() => SingletonMono<LoginModule>.Instance.paySdk.CancelOrder());

            successBtn.onClick.AddListener(() => SingletonMono<UIManager>.Instance.PopPanel(true));
            faileBtn.onClick.AddListener(() => SingletonMono<UIManager>.Instance.PopPanel(true));


            // Only a PayGanSu SDK delivers results here. With another SDK, OK still calls
            // CancelOrder, but the dialog never shows a result.
            paySdk = SingletonMono<LoginModule>.Instance.paySdk as PayGanSu;
            if (paySdk != null)
            {
                // Paired with the unregister in OnDestroy, which uses the same method group, so
                // the SDK stops calling into the destroyed panel.
                paySdk.RegisterCancelOrderEvent(CancelFinish);
            }

            cancleBtn.Select();
        }


        void CancelFinish(bool isSuccess, string resultdesp)
        {
            if (isSuccess)
            {
                success.gameObject.SetActive(true);
                faile.gameObject.SetActive(false);

                cancleBtn.interactable = false;
                okBtn.interactable = false;

                successBtn.Select();
            }
            else
            {
                success.gameObject.SetActive(false);
                faile.gameObject.SetActive(true);

                cancleBtn.interactable = false;
                okBtn.interactable = false;

                faileBtn.Select();

                // On failure, the account id is shown alongside the SDK's description.
                useridTxt.text = "我的账号：" + ID.usrId;
                resultdespTxt.text = resultdesp;
            }
        }

        void OnBtnSelectEvent(ButtonMonoBehavior btn)
        {
            btn.transform.Find("img").localScale = Vector3.one;
        }

        void OnBtnDeselectEvent(ButtonMonoBehavior btn)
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
            if (!canvasGroup.interactable)
                return;


            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();

            if ((SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc)))
            {

                SingletonMono<UIManager>.Instance.PopPanel(true);

            }
        }

        private void OnDestroy()
        {
            if (paySdk != null)
            {
                paySdk.UnRegisterCancelOrderEvent(CancelFinish);
            }
        }
    }

}
