/*
 * Static helpers that hook a button's ButtonMonoBehavior select and deselect callbacks so that a
 * child named selectedimg is shown by scaling it to one and hidden by scaling it to zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace ETHotfix
{
    public class ButtonEventUtils
    {

        private static System.Action<ButtonMonoBehavior> OnBtnSelect;
        private static System.Action<ButtonMonoBehavior> OnBtnDeselect;

        public static void Register(Button btn)
        {
            // Buttons without a ButtonMonoBehavior are skipped silently.
            var btnMono = btn.GetComponent<ButtonMonoBehavior>();
            if (btnMono != null)
            {
                btnMono.RegisterEvent(OnBtnSelectEvent, OnBtnDeselectEvent);
            }
            
        }
      

        public static void RegisterBtns(params Button[] btns)
        {
            for (var i = 0; i < btns.Length; i++)
            {
                Register(btns[i]);
            }
        }

        public static void OnBtnSelectEvent(ButtonMonoBehavior btnMono)
        {
            SetBtnUIState(btnMono, true);
        }

        private static void SetBtnUIState(ButtonMonoBehavior btnMono,bool state)
        {
            // Transform.Find with a plain name searches only direct children; if there is no
            // selectedimg child, the button is left unchanged.
            var selectGo = btnMono.transform.Find("selectedimg");
            if (null != selectGo)
            {
                selectGo.localScale = state ? Vector3.one : Vector3.zero;

            }
        }

        public static void OnBtnDeselectEvent(ButtonMonoBehavior btnMono)
        {
            SetBtnUIState(btnMono, false);
            return;
        }
    }
}
