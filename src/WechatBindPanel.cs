/*
 * Shows the WeChat binding state: a success view when DataMgr reports a bound account, otherwise a
 * downloaded QR code to scan. isLoadingQR is set while the QR is downloading and blocks Esc with a
 * popup until the success callback clears it. OnResume switches to the success view if the account
 * became bound while another panel was on top.
 */
using UnityEngine;
using UnityEngine.UI;
using ETModel;
using ETHotfix;

/// <summary>
/// 绑定微信面板
/// </summary>
public class WechatBindPanel : BasePanel
{
    public RawImage qrImage;
    public Transform bindPnl;
    public Transform successPnl;


    /// <summary>
    /// Set before the QR download starts and cleared in its success callback; Update reads it to
    /// refuse Esc.
    /// </summary>
    private bool isLoadingQR;

    public Transform loadingTxt;

    public WechatBindPanel() { }

    protected override void Start()
    {
        base.Start();
    }

    void ShowQrPnl()
    {
        Debuger.Log("是否绑定微信：" + SingletonMono<DataMgr>.Instance.IsWxBind());
        Debuger.Log("微信账号：" + SingletonMono<DataMgr>.Instance.WxId());

        if (SingletonMono<DataMgr>.Instance.IsWxBind())
        {
            successPnl.gameObject.SetActive(true);
            bindPnl.gameObject.SetActive(false);
        }
        else
        {
            successPnl.gameObject.SetActive(false);
            bindPnl.gameObject.SetActive(true);

            //显示二维码
            isLoadingQR = true;
            // The first callback runs on success and hides the loading text. The second runs when
            // the QR has expired: it clears the image and tells the player to generate a new code
            // from the score report.
            SingletonMono<QRMgr>.Instance.QrDownLoad(qrImage, () =>
            {
                isLoadingQR = false;
                loadingTxt.gameObject.SetActive(false);
            }, () =>
            {
                Debuger.Log("微信二维码失效，请返回成绩报告重新生成微信二维码！");
                if (null != qrImage)
                {
                    qrImage.texture = null;
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "微信二维码失效，请返回成绩报告重新生成微信二维码！");
                }
            });
        }
    }

    public override void OnEnter(params object[] prams)
    {
        base.OnEnter(prams);
        WebMgr.AddAccessLog(LogPnlName.bind_button, "column");
        ShowQrPnl();
    }
    public override void OnPause()
    {
        base.OnPause();
    }

    public override void OnResume()
    {
        base.OnResume();
        // Only the switch to the success view is made here; an unbound account keeps the current
        // QR view.
        if (SingletonMono<DataMgr>.Instance.IsWxBind())
        {
            successPnl.gameObject.SetActive(true);
            bindPnl.gameObject.SetActive(false);
        }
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
        SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
        {
            // While the QR is loading, Esc shows a "still loading, can't go back" popup instead of
            // popping the panel.
            if (isLoadingQR)
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "二维码正在加载中，不能返回！");
            }
            else
            {
                SingletonMono<UIManager>.Instance.PopPanel(true);
            }
        }
    }
}
