/*
 * Panel the activity home page opens once the activity is past its cutoff; its single button,
 * focused on start, and the Esc key both pop it. Esc is ignored while the canvas group is not
 * interactable.
 */
using ETHotfix.log;
using prize.qr;
using UnityEngine;
using UnityEngine.UI;
namespace ETHotfix
{
        public class MidadorActivityOverPanel : BasePanel
        {
                public Button btn;
                protected override void Start()
                {
                        base.Start();
                        btn.Select();
                    
                        btn.onClick.AddListener(() =>
                        {
                                UIManager.Instance.PopPanel();
                        });
                }
                
                public override void OnEnter(params object[] prams)
                {
                        base.OnEnter(prams);
                }
                public override void OnExit()
                {
                        base.OnExit();
                }
                void Update()
                {
                        // Only an interactable panel reacts to Esc.
                        if (!canvasGroup.interactable)
                        {
                                return;
                        }
                        if (InputMgr.Instance.GetKeyDown(KeyCodeInput.Esc))
                        {
                                UIManager.Instance.PopPanel();
                        }
                }
        }
}
