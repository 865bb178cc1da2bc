/*
 * Shows a user-id error popup: it starts the finger animation and, each frame, moves the pointer
 * finger and plays key sounds. Pressing Enter quits the application.
 */
using UnityEngine;

namespace ETHotfix
{
    public class PopUseridErrorPanel : BasePanel
    {
        public Transform finger;


        protected override void Start()
        {
            base.Start();
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;

        }

        public override void OnExit()
        {
            base.OnExit();
        }



        /// <summary>
        /// Has no interactable check, so the finger, key sounds and Enter handling run every frame
        /// the object is active.
        /// </summary>
        private void Update()
        {
            Singleton<UITool>.Instance.PointerFinger(finger);
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Enter))
            {
                SingletonMono<GameApplication>.Instance.Quit();
            }
        }
    }
}
