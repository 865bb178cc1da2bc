/*
 * Rule page of the activity, opened from the home page: its one button takes focus on start and,
 * like the Esc key, pops the panel; Esc is skipped while the canvas group is not interactable.
 */
using UnityEngine;
using UnityEngine.UI;
namespace ETHotfix
{
        public class MidadorActivityRulePanel : BasePanel
        {
                public Button btn;
                protected override void Start()
                {
                        base.Start();
                        btn.Select();
                        // The listener is attached in Start, which runs once, so repeated entries
                        // do not add more pop handlers.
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
