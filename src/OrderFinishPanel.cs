/*
 * Shows a completion screen whose back button returns two panels down the stack, while Escape pops
 * only this one. The pointer finger follows the selection, and Update handles input only while the
 * canvas group is interactable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OrderFinishPanel : BasePanel
{
    public Transform finger;
    public Button btn_back;
    protected override void Start()
    {
        base.Start();
        finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
        btn_back.onClick.AddListener(OnBackHomeClick);
    }

    private void OnBackHomeClick()
    {
        StartCoroutine(PopToHome());
    }

    /// <summary>
    /// Pops this panel, waits one frame, then pops the panel beneath it.
    /// </summary>
    private IEnumerator PopToHome()
    {
        SingletonMono<UIManager>.Instance.PopPanel();
        yield return null;
        SingletonMono<UIManager>.Instance.PopPanel();
    }

    public override void OnEnter(params object[] prams)
    {
        base.OnEnter(prams);
        // Selecting the back button on entry gives it the UI focus.
        btn_back.Select();
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    private void Update()
    {
        if (!canvasGroup.interactable) return;
        Singleton<ETHotfix.UITool>.Instance.PointerFinger(finger);
        SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
        SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
        {
            SingletonMono<UIManager>.Instance.PopPanel();
        }
    }
}
