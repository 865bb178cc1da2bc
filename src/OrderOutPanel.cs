/*
 * Asks the player whether to leave ordering. "Again" closes only this panel, while "out" closes
 * this panel and then the one beneath it on the next frame. Esc records a failed-order log before
 * closing this panel. Update ignores all keys while the inherited canvasGroup is not interactable.
 */
using UnityEngine;
using System.Collections;
using ETHotfix;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Timers;
using LitJson;
using Debug = Debuger;

#region 页面
/// <summary>
/// 退出订购页面
/// 在预制体所有的组件都会实例化成该类
/// </summary>
public class OrderOutPanel:BasePanel
{
    protected override void Start()
    {
        base.Start();
        // Starts the finger's animation once; it needs an Animator on finger or on a child.
        finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
        againBtn.onClick.AddListener(OnAgainBtnClick);
        outBtn.onClick.AddListener(OnOutBtnClick);
    }

    public void OnAgainBtnClick()
    {
        SingletonMono<UIManager>.Instance.PopPanel(true);
    }

    public void OnOutBtnClick()
    {
        StartCoroutine(PopPnl());
    }

    /// <summary>
    /// Pops this panel, waits one frame with yield null, then pops again to close the panel
    /// underneath.
    /// </summary>
    IEnumerator PopPnl()
    {
        SingletonMono<UIManager>.Instance.PopPanel(true);
        yield return null;
        SingletonMono<UIManager>.Instance.PopPanel(true);
    }

	#region UI控件
#pragma warning disable 649  // 忽略字段赋值警告
    public Transform finger;
                                            
    public Button againBtn;
                                            
    public Button outBtn;
#pragma warning restore 649
	#endregion

    #region 声明周期执行的方法
    public override void OnEnter(params object[] prams)
    {
        base.OnEnter(prams);
        // Gives againBtn the UI selection, so keyboard focus starts on it.
        againBtn.Select();
        SingletonMono<SoundMgr>.Instance.StopAllClip();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    private void Update()
    {
        if (!canvasGroup.interactable)
            return;

        // UITool updates finger each frame.
        Singleton<ETHotfix.UITool>.Instance.PointerFinger(finger);

        SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();

        SingletonMono<InputMgr>.Instance.KeyCodeEnterClick(new GameObject[0]);

        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
        {
            // Only the Esc path writes the failed-order log; the again button closes the panel
            // without logging.
            WebMgr.AddOrderFailedLog("free", "User exit", "column", null, null, null);
            SingletonMono<UIManager>.Instance.PopPanel(true);
        }
    }
    #endregion
}
#endregion
