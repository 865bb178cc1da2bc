/*
 * Shows a gift pop-up whose name, condition and detail come from the first three OnEnter
 * parameters, and loads the prize prefab named by the fourth under prizeObj at 0.7 scale. The
 * panel closes by popping the top panel on Escape or the Enter input.
 */
using ETHotfix;
using UnityEngine;
using UnityEngine.UI;

public class GiftPopPanel : BasePanel
{
    public Text nameTxt;
    public Text conditionTxt;
    public Text detailTxt;
    public Transform prizeObj;
    private string nameStr;
    private string conditionStr;
    private string detailStr;
    private string pathStr;

    protected override void Start()
    {
        base.Start();
    }

    public override void OnEnter(params object[] prams)
    {
        base.OnEnter(prams);
        // With fewer than four parameters the method returns before touching the texts, which keep
        // their previous values; a parameter that is not a string becomes null through the as
        // cast.
        if (prams != null && prams.Length >= 4)
        {
            nameStr = prams[0] as string;
            conditionStr = prams[1] as string;
            detailStr = prams[2] as string;
            pathStr = prams[3] as string;
        }
        else
        {
            return;
        }

        nameTxt.text = nameStr;
        conditionTxt.text = "获得条件：" + conditionStr;
        detailTxt.text = detailStr;

        StartCoroutine(
           ResourcesMgr.LoadAsync<UnityEngine.GameObject>("Prefabs/prize/" + pathStr,
                (GameObject obj, int itemIndex) =>
                {
                    ResourcesMgr.InstantiateInstance(obj.transform, prizeObj, Vector3.zero, 0.7f * Vector3.one);
                }));
    }

    public override void OnExit()
    {
        base.OnExit();
    }

    private void Update()
    {
        // Key handling runs only while the canvas group is interactable.
        if (!canvasGroup.interactable)
            return;

        SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
        SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();

        if (Input.GetKeyDown(KeyCode.Escape)
            || SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
        {
            SingletonMono<UIManager>.Instance.PopPanel();
        }
    }
}
