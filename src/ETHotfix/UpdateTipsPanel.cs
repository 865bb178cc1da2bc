/*
 * Shows the update notes for the current channel, read from the update-info JSON, with one button.
 * Both that button and Esc pop the panel, and each entry writes 0 to the "updateInfo" PlayerPrefs
 * key.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class UpdateTipsPanel : BasePanel
    {

        public Transform finger;
        public Button btn;
        public Text msg;


        public UpdateTipsPanel() { }

        protected override void Start()
        {
            base.Start();
            finger.GetComponentInChildren<Animator>().SetBool("isPlay", true);
            btn.onClick.AddListener(OnBtnClick);
        }
        private void OnBtnClick()
        {
            Quit();
        }

        private void Quit()
        {
            SingletonMono<UIManager>.Instance.PopPanel(true);
        }




        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            canvasGroup.alpha = 1;
            // The single button takes focus on entry, so Enter can confirm it through
            // KeyCodeEnterClick.
            btn.Select();
            PlayerPrefs.SetInt("updateInfo", 0);
            msg.text = BaseJson<UpdateInfoJsonMgr, UpdateInfoJson>.Instance.GetInfo(SingletonMono<GlobalConfig>.Instance.channel);
        }

        public override void OnPause()
        {
            base.OnPause();
        }
        public override void OnResume()
        {
            base.OnResume();
            canvasGroup.alpha = 1;
        }

        public override void OnExit()
        {
            base.OnExit();
            canvasGroup.alpha = 0;
        }

        private void Update()
        {
            if (!canvasGroup.interactable)
                return;
            Singleton<UITool>.Instance.PointerFinger(finger);
            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            SingletonMono<InputMgr>.Instance.KeyCodeEnterClick();
            // Esc pops the panel the same way the button does, but only while the panel is
            // interactable.
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                Quit();
            }
        }


    }
}
