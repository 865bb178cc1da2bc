/*
 * Shows a generic message popup. The first OnEnter parameter is the text, and an optional second
 * parameter names a sound clip that replaces all playing sounds. The confirm button or Esc pops
 * the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using ETHotfix;

public class PopWindowPanel : BasePanel
{
    public Button btn_confirm;
    public Transform finger;
    public Text msg;

    protected override void Start()
    {
        base.Start();
        finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);

        btn_confirm.onClick.AddListener(OnBtnConfirmClick);
    }

    private void OnBtnConfirmClick()
    {
        SingletonMono<UIManager>.Instance.PopPanel(true);

    }

    public override void OnEnter(params object[] prams)
    {
        base.OnEnter(prams);
        canvasGroup.alpha = 1;
        // Selects the confirm button so it starts with keyboard focus.
        btn_confirm.Select();

        if (null != prams && prams.Length > 0)
        {
            // A first parameter that is not a string becomes null through as, which leaves the
            // text empty.
            msg.text = prams[0] as string;
        }
        //IsSound
        if (null != prams && prams.Length > 1)
        {
            // Other sounds are stopped only when a clip name is passed, so the popup's clip plays
            // alone.
            SingletonMono<SoundMgr>.Instance.StopAllClip();
            string clipName = prams[1] as string;
            SingletonMono<SoundMgr>.Instance.PlayClip(clipName);
        }
    }

    public override void OnExit()
    {
        base.OnExit();
        canvasGroup.alpha = 0;
    }



    private void Update()
    {
        // While the panel is not interactable, the finger, sounds and Esc are all ignored.
        if (!canvasGroup.interactable)
        {
            return;
        }
        Singleton<UITool>.Instance.PointerFinger(finger);
        SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
        SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
        if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
        {
            SingletonMono<UIManager>.Instance.PopPanel(true);


        }
    }
}
