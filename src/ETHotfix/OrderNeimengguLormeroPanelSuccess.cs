/*
 * Success result panel with the same flow as the failure panel, except that it plays the confirm
 * sound before closing on a confirm key or Esc; closing pops it off the UIManager stack.
 */
using ETHotfix;
using UnityEngine;
using UnityEngine.UI;
//*******************************
//
// 内蒙咪咕、
//
//*******************************
namespace ETHotfix
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No)]
    public class OrderNeimengguLormeroPanelSuccess : BasePanel
    {
        public GameObject finger;

        protected override void Start()
        {
            base.Start();
            // finger must be set before Start and carry an Animator with an isPlay bool, or this
            // line throws.
            finger.GetComponent<Animator>().SetBool("isPlay", true);
        }

        // Update is called once per frame
        public void Update()
        {
            if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown((KeyCode)10) || Input.GetKeyDown(KeyCode.Space) ||
                Input.GetKeyDown(KeyCode.JoystickButton0))
            {
                // The sound is triggered before PopPanel so it plays as the panel closes; OnChoice
                // itself stays silent, so direct callers of it get no sound.
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                OnChoice();            
            }
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                SingletonMono<SoundMgr>.Instance.PlayEffectConfirm();
                SingletonMono<UIManager>.Instance.PopPanel();
            }
        }

        public void OnChoice()
        {
            SingletonMono<UIManager>.Instance.PopPanel();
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
    }
}
