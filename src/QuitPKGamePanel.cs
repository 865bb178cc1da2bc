/*
 * A confirmation panel for leaving a PK match. Confirm shows loading, pops the game, and then
 * chains two PkDataMgr calls through callbacks before returning to the PK home screen. Cancel and
 * Esc just pop this panel. The isEnable flag is set on enter and checked by both buttons and by
 * the Esc key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using ETHotfix;

public class QuitPKGamePanel : BasePanel
{
    public Button btn_cancel;
    public Button btn_confirm;
    public Transform finger;

    protected override void Start()
    {
        base.Start();
        Debug.Log("QuitPKGamePanel-Start");
        finger.GetComponentInChildren<Animator>().SetBool("isPlay",true);
        btn_cancel.onClick.AddListener(OnBtnCancelClick);
        btn_confirm.onClick.AddListener(OnBtnConfirmClick);
    }

    void OnBtnCancelClick()
    {
        if (!isEnable) return;
        SingletonMono<UIManager>.Instance.PopPanel();
        Debug.Log("QuitPKGamePanel-OnBtnCancelClick");
    }

    void OnBtnConfirmClick()
    {
        if (!isEnable) return;
        Debug.Log("QuitPKGamePanel-OnBtnConfirmClick");
        if (Time.timeScale != 1f)
        {
            Debug.Log("QuitPKGamePanel-Time.timeScale!=1");
            Time.timeScale = 1f;
        }
        SingletonMono<PkQuestionMgr>.Instance.ShowLoding(true);
        StartCoroutine(QuitGame());
    }

    IEnumerator QuitGame()
    {
        Debug.Log("QuitPKGamePanel-QuitGame");
        SingletonMono<UIManager>.Instance.PopGame();
        yield return null;
        // PkOver runs only from the completion callback of AddWinningStreakWeb. The order is
        // therefore: streak update, then PK result, then navigation.
        Singleton<PkDataMgr>.Instance.AddWinningStreakWeb(-1, () =>
        {
            Debug.Log("QuitPKGamePanel-AddWinningStreakWeb");
            // oneNum grows with the size of the cached streak, whatever its sign. A cached value
            // of -2 gives 10 + 2*3 = 16, and so does +2.
            var oneNum = 10 + System.Math.Abs(Singleton<PkDataMgr>.Instance.GetWinningStreakCache()) * 3;
            Singleton<PkDataMgr>.Instance.PkOver(oneNum, false, () =>
            {
                SingletonMono<PkQuestionMgr>.Instance.SetPkOver();
                // Navigation is started as a coroutine on this panel from inside the PkOver
                // callback.
                StartCoroutine(PkHome());
            });
        });

    }

    /// <summary>
    /// Pops the top panel, waits one frame, then pushes the PK home screen.
    /// </summary>
    IEnumerator PkHome()
    {
        Debug.Log("QuitPKGamePanel-PkHome");
        SingletonMono<UIManager>.Instance.PopPanel();
        yield return null;
        SingletonMono<UIManager>.Instance.PushPkHome();

    }

    public override void OnEnter(params object[] prams)
    {
        base.OnEnter(prams);
        btn_cancel.Select();
        isEnable = true;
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

    /// <summary>
    /// Pointer, key-sound and Enter handling run every frame with no canvas-group check. Only the
    /// Esc branch checks isEnable.
    /// </summary>
    void Update()
    {
        Singleton<ETHotfix.UITool>.Instance.PointerFinger(finger);
        SoundMgr.Instance.PlayKeySoundUpdate();
        InputMgr.Instance.KeyCodeEnterClick();
        if (InputMgr.Instance.GetKeyDown(KeyCodeInput.Esc))
        {
            if (!isEnable) return;
            Debug.Log("QuitPKGamePanel-Esc");
            SingletonMono<UIManager>.Instance.PopPanel();
        }
    }
}
