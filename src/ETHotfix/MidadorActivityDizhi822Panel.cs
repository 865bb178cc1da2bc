/*
 * Shows a simple page that is left through the back button or the Esc key, both of which pop it
 * from the UI manager's stack. Its two buttons get the shared highlight handling from
 * ButtonEventUtils, and the back button takes focus first.
 */
using ETHotfix.log;
using prize.qr;
using UnityEngine;
using UnityEngine.UI;
namespace ETHotfix
{
        public class MidadorActivityDizhi822Panel : BasePanel
        {
                public Button dizhibtn;
                public Button backbtn;
                protected override void Start()
                {
                        base.Start();
                        // Hooks both buttons to the shared select and deselect callbacks, which
                        // scale each button's selectedimg child to show or hide its highlight.
                        Midador.ButtonEventUtils.RegisterBtns(backbtn, dizhibtn);
                        dizhibtn.onClick.AddListener(() =>
                        {
                        });
                        backbtn.onClick.AddListener(() =>
                        {
                                UIManager.Instance.PopPanel();
                        });
                        // Focus starts on the back button rather than on dizhibtn.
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
                        // While the canvas group is not interactable, this frame's key sound and
                        // Esc check are skipped, so the panel does not react to keys.
                        if (!canvasGroup.interactable)
                        {
                                return;
                        }
                        SoundMgr.Instance.PlayKeySoundUpdate();
                        // Esc does the same as the back button.
                        if (InputMgr.Instance.GetKeyDown(KeyCodeInput.Esc))
                        {
                                UIManager.Instance.PopPanel();
                        }
                }

                private void OnDestroy()
                {                      
                        
                }
        }
}
