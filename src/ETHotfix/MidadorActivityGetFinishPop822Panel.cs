/*
 * A pop-up that ItemClick in the prize panel opens for an already claimed prize; its one back
 * button, highlighted through ButtonEventUtils and focused on start, pops it off the UI stack, as
 * does Esc while the canvas group is interactable.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ETHotfix
{
        public class MidadorActivityGetFinishPop822Panel : BasePanel
        {
                public Button backbtn;
                protected override void Start()
                {
                        base.Start();
                        // Uses the single-button form; the highlight scales the button's
                        // selectedimg child if it has one.
                        Midador.ButtonEventUtils.Register(backbtn);
                        backbtn.onClick.AddListener(() =>
                        {
                                Debug.Log("已领取，返回");
                                UIManager.Instance.PopPanel();
                        });
                        backbtn.Select();
                }
                public override void OnEnter(params object[] prams)
                {
                        base.OnEnter(prams);
                }
                public override void OnResume()
                {
                        base.OnResume();
                }
                public override void OnPause()
                {
                        base.OnPause();
                }
                public override void OnExit()
                {
                        base.OnExit();
                }
                void Update()
                {
                        // Skips the key sound and Esc while not interactable, so the pop-up reacts
                        // only when it can take input.
                        if (!canvasGroup.interactable)
                        {
                                return;
                        }
                        SoundMgr.Instance.PlayKeySoundUpdate();
                        if (InputMgr.Instance.GetKeyDown(KeyCodeInput.Esc))
                        {
                                UIManager.Instance.PopPanel();
                        }
                }
                private void OnDestroy()
                {
                        // Drops the button reference on destroy.
                        backbtn = null;
                }
        }
}
