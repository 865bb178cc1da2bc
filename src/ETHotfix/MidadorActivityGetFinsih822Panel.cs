/*
 * Shows the panel reached after a prize is claimed. One button pushes the MidadorActivityScan822
 * panel and the other pops back, both through the shared UIManager stack. dizhibtn holds focus on
 * start and after every resume.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using Debuger = ETModel.Debuger;
using Midador;
using ETHotfix.log;

namespace ETHotfix
{
    public class MidadorActivityGetFinsih822Panel:BasePanel
    {
        public Button backbtn;
        public Button dizhibtn;
        public MidadorActivityGetFinsih822Panel()
        {

        }

        protected override void Start()
        {
            base.Start();
            ButtonEventUtils.RegisterBtns(new Button[] { backbtn, dizhibtn });

            dizhibtn.onClick.AddListener(() =>
            {
                currentBtn = dizhibtn;
                Debug.Log("领取成功，填写地址");
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.MidadorActivityScan822);
            });

            backbtn.onClick.AddListener(() =>
            {
                currentBtn = backbtn;
                Debug.Log("领取成功，返回");
                SingletonMono<UIManager>.Instance.PopPanel();
            });
            dizhibtn.Select();
        }



        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
        }
        public override void OnResume()
        {
            base.OnResume();
            // Focus always returns to dizhibtn when a panel above this one is popped, even if
            // backbtn was the last button to set currentBtn.
            dizhibtn.Select();
        }
        public override void OnPause()
        {
            base.OnPause();
        }

        public override void OnExit()
        {
            base.OnExit();

        }

        private void Update()
        {
            // While canvasGroup is not interactable, this returns early, so neither the key sound
            // nor the Esc pop runs. Otherwise Esc behaves like backbtn.
            if (!this.canvasGroup.interactable)
                return;

            SingletonMono<SoundMgr>.Instance.PlayKeySoundUpdate();
            if (SingletonMono<InputMgr>.Instance.GetKeyDown(KeyCodeInput.Esc))
            {
                SingletonMono<UIManager>.Instance.PopPanel();
            }
        }
        private void OnDestroy()
        {
        }
    }
}
