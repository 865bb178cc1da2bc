/*
 * Logs in by phone, as a guest or through Apple, and drives a 60-second countdown on the code
 * button. The phone and guest paths run the same chain of callbacks: clear orders, Authen,
 * LoginGameUsr, a user-info update, setting the head image and fetching coins, and only then save
 * a PlayerPrefs flag and push the MapPrimary panel. Each step starts inside the callback of the
 * step before it, so a step that never calls back stops the rest. Update counts the timer down
 * whenever isAni is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// 登陆手机号面板
    /// </summary>
    public class LoginPhonePanel : BasePanel
    {
        public InputField phoneInput;
        public InputField codeInput;
        public Button btn_login;
        public Button btn_guest;
        public Button btn_appleLogin;
        public Button serviceBtn;
        public Button privateBtn;

        public Button btn_code;
        public Text secondText;//倒计时
        /// <summary>
        /// Seconds gathered toward the next one-second tick of the countdown.
        /// </summary>
        private float timer;
        private int seconds = 60;//60秒
        /// <summary>
        /// True while the countdown runs. The code button is hidden for that time.
        /// </summary>
        private bool isAni;

        protected override void Start()
        {
            base.Start();
            
            btn_appleLogin.gameObject.SetActive(SingletonMono<PlatformCallBack>.Instance.CanAppleLogin());
            btn_login.onClick.AddListener(OnBtnClick);
            btn_appleLogin.onClick.AddListener(OnAppleBtnClick);
            btn_guest.onClick.AddListener(()=> {
                // The guest path does not change ID.usrId, so the update below sends whatever id
                // it already holds.
                SingletonMono<DataMgr>.Instance.Player = new Info();
                Info _info = SingletonMono<DataMgr>.Instance.Player;

                Singleton<OrderDataMgr>.Instance.ClearOrder();
                Singleton<OrderDataMgr>.Instance.Authen((finish) => {
                    SingletonMono<LoginModule>.Instance.LoginGameUsr(_info, () => {
                        WebMgr.UsrInfoUpdate(new UF_InfoUpdateRequest() {
                            appCode = SingletonMono<GlobalConfig>.Instance.appCode,
                            userId = ID.usrId
                        }, (updateRes) => {
                            SingletonMono<DataMgr>.Instance.SetHeadImg(_info.headImg);
                            SingletonMono<DataMgr>.Instance.GetCoin(()=> {
                                PlayerPrefs.SetInt("AppleReviceLogin", 1);
                                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.MapPrimary, true);
                            });
                        });
                    });
                });
            });
            btn_code.onClick.AddListener(()=> {
                btn_code.gameObject.SetActive(false);
                secondText.gameObject.SetActive(true);
                isAni = true;
                // Restarts the count at 60. The label keeps its old text until the first tick
                // writes "59s".
                seconds = 60;
            });

            serviceBtn.onClick.AddListener(()=> {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.ServiceTip);
            });

            privateBtn.onClick.AddListener(() => {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PrivateTip);
            });
        }


        void Update() {
            if (isAni) {
                // The timer resets to 0 instead of subtracting 1, so any time over a second is
                // dropped and the count runs a little slower than real time.
                timer += Time.deltaTime;
                if (timer >= 1) {
                    seconds--;
                    secondText.text = seconds + "s";
                    timer = 0;
                }
                // After 60 ticks, seconds reaches 0. The code button comes back and the countdown
                // stops until it is clicked again.
                if (seconds <= 0) {
                    btn_code.gameObject.SetActive(true);
                    secondText.gameObject.SetActive(false);
                    isAni = false;
                }
            }
        }

        private void OnAppleBtnClick()
        {
            SingletonMono<LoginModule>.Instance.AppleLogin((flag) => {
                // Unlike LoginPanel, a successful Apple login here pushes MapPrimary rather than
                // popping the panel. The pop-up callbacks do nothing.
                if(flag) SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.MapPrimary, true);
            }, () => {
            }, () => {
            });
        }

        private void OnBtnClick() {
            string phone = phoneInput.text;
            string code = codeInput.text;
            // Only one fixed phone and code pair gets past this check. Any other input shows an
            // error pop-up.
            if (!"13012345678".Equals(phone) || !"123456".Equals(code))
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "账号或密码错误！");
                return;
            }
            // A fixed user id is set before the chain runs, because the user-info update reads
            // ID.usrId.
            ID.usrId = "test0000001";
            SingletonMono<DataMgr>.Instance.Player = new Info();
            Info _info = SingletonMono<DataMgr>.Instance.Player;

            Singleton<OrderDataMgr>.Instance.ClearOrder();
            Singleton<OrderDataMgr>.Instance.Authen((finish) =>
            {
                SingletonMono<LoginModule>.Instance.LoginGameUsr(_info, () =>
                {
                    WebMgr.UsrInfoUpdate(new UF_InfoUpdateRequest()
                    {
                        appCode = SingletonMono<GlobalConfig>.Instance.appCode,
                        userId = ID.usrId
                    }, (updateRes) =>
                    {
                        SingletonMono<DataMgr>.Instance.SetHeadImg(_info.headImg);
                        SingletonMono<DataMgr>.Instance.GetCoin(() =>
                        {
                            PlayerPrefs.SetInt("AppleReviceLogin", 1);
                            SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.MapPrimary, true);
                        });
                    });
                });
            });
        }
    }
}
