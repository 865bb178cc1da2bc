/*
 * Offers the player one tips prop before a PK match. Confirm spends one prop through PropDataMgr,
 * and in its callback sets PkQuestionMgr.isNeedTips, shows the new count and closes the panel
 * automatically. Cancel or Esc clears isNeedTips and pops the panel at once. isUsing locks the
 * confirm button, the cancel button and Esc once confirm has been pressed, so a prop cannot be
 * spent twice and the panel cannot close while the use is in progress.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using ETHotfix;

public class PropTipsPanel : BasePanel
{
    public Button btn_confirm;
    public Button btn_cancel;
    public Transform finger;

    public Transform minusNum;//减号

    public Text propTipsTxt;

    private bool isUsing;//已经使用


    protected override void Start()
    {
        base.Start();
        finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
        btn_confirm.onClick.AddListener(OnBtnConfirmClick);
        btn_cancel.onClick.AddListener(OnBtnCancelClick);
    }

    private void OnBtnConfirmClick()
    {
        if (isUsing)
        {
            return;
        }
        isUsing = true;
        // The minus sign appears at once, before PropDataMgr reports that the prop was used.
        minusNum.gameObject.SetActive(true);
        SingletonMono<PropDataMgr>.Instance.UseToolTips(1, () =>
        {
            //道具:提示
            SingletonMono<PkQuestionMgr>.Instance.isNeedTips = true;
            // Flags the match to show tips, and only after PropDataMgr's callback.
            StartCoroutine(AutoPop());
        });
    }

    private void OnBtnCancelClick()
    {
        if (isUsing)
        {
            return;
        }
        SingletonMono<PkQuestionMgr>.Instance.isNeedTips = false;
        SingletonMono<UIManager>.Instance.PopPanel(true);
    }

    /// <summary>
    /// 自动关闭界面
    /// </summary>
    IEnumerator AutoPop()
    {
        // Waits one frame plus 0.5 seconds, shows the reduced count and disables both buttons,
        // then waits another 1.2 seconds before popping. That makes about 1.7 seconds in all.
        yield return null;
        yield return new WaitForSeconds(0.5f);
        propTipsTxt.text = SingletonMono<PropDataMgr>.Instance.ToolTips.ToString();
        btn_confirm.interactable = false;
        btn_cancel.interactable = false;
        yield return new WaitForSeconds(1.2f);
        SingletonMono<UIManager>.Instance.PopPanel(true);
    }
    
    public override void OnEnter(params object[] prams)
    {
        base.OnEnter(prams);
        btn_confirm.Select();
        // Shows the current prop count each time the panel opens.
        propTipsTxt.text = SingletonMono<PropDataMgr>.Instance.ToolTips.ToString();

    }

    public override void OnPause()
    {
        base.OnPause();
    }

    public override void OnResume()
    {
        base.OnResume();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    private void Update()
    {
        if (!canvasGroup.interactable)
        {
            return;
        }
        Singleton<UITool>.Instance.PointerFinger(finger);
        SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
        SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
        {
            // Esc is ignored once a prop is being used, so the automatic close handles the pop.
            if (!isUsing)
            {
                SingletonMono<UIManager>.Instance.PopPanel(true);
            }
        }
    }
}
