/*
 * Panel the activity home page opens when a prize is already recorded; it has no buttons and is
 * left only through the Esc key.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
namespace ETHotfix
{
        public class MidadorActivityGotPanel : BasePanel
        {

                protected override void Start()
                {
                        base.Start();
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
                        // Unlike the other activity panels, Esc is checked without testing
                        // canvasGroup.interactable, so it pops even while the panel is not
                        // interactable.
                        if (InputMgr.Instance.GetKeyDown(KeyCodeInput.Esc))
                        {
                                UIManager.Instance.PopPanel();
                        }
                }
        }
}
