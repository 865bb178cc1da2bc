/*
 * Offers third-party login, WeChat, Apple or Xiaomi, behind a service-agreement toggle. Start
 * shows only the buttons whose platform reports that it is available, and pops the panel at once
 * if none are. Each login click first checks the toggle and, if it is off, pushes a pop-up window
 * instead. Otherwise it calls the matching LoginModule method, which closes this panel on success
 * and uses two further callbacks to show and hide popUpObj. OnEnter shows the close button only
 * when the first parameter is UIPanelType.Pho.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// 登陆面板
    /// </summary>
    public class LoginPanel : BasePanel
    {
        public Button wxLoginBtn;
        public Button appleLoginBtn;
        public Button xiaoMiLoginBtn;
        public Toggle agreeToggle;
        public Button closeBtn;
        public Button serviceBtn;
        public Button privateBtn;
        public GameObject popUpObj;

        protected override void Awake()
        {
            base.Awake();
            // These listeners are added in Awake, while the login listeners are added in Start.
            closeBtn.onClick.AddListener(()=> {
                SingletonMono<UIManager>.Instance.PopPanel();
            });
            serviceBtn.onClick.AddListener(()=> {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.ServiceTip);
            });
            privateBtn.onClick.AddListener(()=> {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PrivateTip);
            });
        }

        protected override void Start()
        {
            base.Start();
            // A stored 1 means the user agreed earlier, so the toggle starts on. Any other value,
            // including the default 0, starts it off.
            int flag = PlayerPrefs.GetInt("AgreeService", 0);
            agreeToggle.isOn = flag == 1 ? true : false;
            wxLoginBtn.gameObject.SetActive(SingletonMono<PlatformCallBack>.Instance.IsWechatInstalled());
            appleLoginBtn.gameObject.SetActive(SingletonMono<PlatformCallBack>.Instance.CanAppleLogin());
            xiaoMiLoginBtn.gameObject.SetActive(SingletonMono<PlatformCallBack>.Instance.CanXiaoMiLogin());
            wxLoginBtn.onClick.AddListener(OnBtnWXLoginClick);
            appleLoginBtn.onClick.AddListener(OnBtnAppleLoginClick);
            xiaoMiLoginBtn.onClick.AddListener(OnBtnXiaoMiLoginClick);
            agreeToggle.onValueChanged.AddListener(OnAgreeToggleChange);
            // The visibility checks rely on the SetActive calls above. With no login method
            // available the panel removes itself.
            if (!wxLoginBtn.gameObject.activeSelf && !appleLoginBtn.gameObject.activeSelf && !xiaoMiLoginBtn.gameObject.activeSelf)
            {
                SingletonMono<UIManager>.Instance.PopPanel();
            }
        }

        private void OnAgreeToggleChange(bool isOn)
        {
            // Only agreement is saved. Turning the toggle off does not clear the stored value, so
            // it starts on again the next time the panel opens.
            if (isOn)
                PlayerPrefs.SetInt("AgreeService", 1);
        }

        private void OnBtnWXLoginClick() {
            if (!agreeToggle.isOn) {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "请阅读并同意《服务协议和隐私协议》");
                return;
            }
            // The success flag closes the panel only when true. The second callback shows popUpObj
            // and the third hides it.
            SingletonMono<LoginModule>.Instance.WXLogin((falg)=> {
                if(falg)SingletonMono<UIManager>.Instance.PopPanel();
            },()=> {
                popUpObj.SetActive(true);
            },()=> {
                popUpObj.SetActive(false);
            });
        }

        private void OnBtnAppleLoginClick()
        {
            if (!agreeToggle.isOn) {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "请阅读并同意《服务协议和隐私协议》");
                return;
            }
            SingletonMono<LoginModule>.Instance.AppleLogin((falg) => {
                if (falg) SingletonMono<UIManager>.Instance.PopPanel();
            },()=> {
                popUpObj.SetActive(true);
            },()=> {
                popUpObj.SetActive(false);
            });
        }

        private void OnBtnXiaoMiLoginClick() {
            if (!agreeToggle.isOn) {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "请阅读并同意《服务协议和隐私协议》");
                return;
            }
            SingletonMono<LoginModule>.Instance.XiaoMiLogin((flag)=> {
                if (flag) SingletonMono<UIManager>.Instance.PopPanel();
            }, () => {
                popUpObj.SetActive(true);
            }, () => {
                popUpObj.SetActive(false);
            });
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            // The close button starts hidden on every entry, so it is shown only when the caller
            // passes UIPanelType.Pho.
            closeBtn.gameObject.SetActive(false);
            if (prams.Length > 0) {
                UIPanelType uIPanel = (UIPanelType)prams[0];
                if (UIPanelType.Pho.Equals(uIPanel)) {
                    closeBtn.gameObject.SetActive(true);
                }
            }
        }
    }
}
