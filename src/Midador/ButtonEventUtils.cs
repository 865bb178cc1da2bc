/*
 * Shared helpers that hook a button's ButtonMonoBehavior to select and deselect callbacks, which
 * show or hide the button's selectedimg child by scaling it to one or zero.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Midador
{
    public class ButtonEventUtils
    {
        public static void Register(Button btn)
        {
            var comp = btn.GetComponent<ButtonMonoBehavior>();
            // Buttons without a ButtonMonoBehavior are skipped silently.
            if (comp != null)
                comp.RegisterEvent(OnBtnSelectEvent, OnBtnDeselectEvent);
        }

        public static void RegisterBtns(params Button[] btns)
        {
            for (int i = 0; i < btns.Length; i++)
                Register(btns[i]);
        }

        public static void OnBtnSelectEvent(ButtonMonoBehavior btnMono)
        {
            SetBtnUIState(btnMono, true);
        }



        private static void SetBtnUIState(ButtonMonoBehavior btnMono, bool state)
        {
			var sobj = btnMono.transform.Find("selectedimg");
			// A missing selectedimg child leaves the button unchanged.
			if (null != sobj)
				sobj.localScale = state ? Vector3.one : Vector3.zero;
		}

        public static void OnBtnDeselectEvent(ButtonMonoBehavior btnMono)
        {
            SetBtnUIState(btnMono, false);
        }
    }
}
