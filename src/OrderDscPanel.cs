/*
 * Shows a scrollable description page whose scrollbar is kept within a fixed range and starts at
 * its upper bound. Entering stops all playing clips and writes an access log entry; Escape pops
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class OrderDscPanel : BasePanel
{
    public Scrollbar scrollBar;
    public Image[] imgs1, imgs2;
    /// <summary>
    /// Bounds for scrollBar.value; Update pulls any value outside them back to the nearest bound
    /// each frame.
    /// </summary>
    float min = 0.01800002f;
    float max = 0.792f;
    protected override void Start()
    {
        base.Start();
    }

    public override void OnEnter(params object[] prams)
    {
        canvasGroup.alpha = 1;
        base.OnEnter(prams);
        scrollBar.value = max;
        scrollBar.Select();
        SingletonMono<SoundMgr>.Instance.StopAllClip();

        // One access log entry per entry into the panel, with only the page and "column" filled
        // in.
        WebMgr.AddAccessLog(LogPnlName.briskkljs_column, "column", null, null, null);
    }

    public override void OnExit()
    {
        base.OnExit();
        canvasGroup.alpha = 0;
    }

    private void Update()
    {
        // Clamping and input handling run only while the canvas group is interactable.
        if (!canvasGroup.interactable) return;
        if (scrollBar.value < min)
        {
            scrollBar.value = min;
        }
        if (scrollBar.value > max)
        {
            scrollBar.value = max;
        }
        SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
        SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
        {
            SingletonMono<UIManager>.Instance.PopPanel();
        }
    }
}
