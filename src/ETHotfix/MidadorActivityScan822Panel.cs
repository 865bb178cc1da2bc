/*
 * Shows a QR code built from a fixed page address, with ID.usrId appended as the userid query
 * parameter. The download callback puts the resulting texture into qrImg. The back button and Esc
 * both pop the panel. The back button is selected in Start without being registered with
 * ButtonEventUtils.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using Debuger = ETModel.Debuger;
using Midador;
using prize.qr;

namespace ETHotfix
{
    /// <summary>
    /// 填写活动领取地址面板
    /// </summary>
    public class MidadorActivityScan822Panel : BasePanel
    {
        public Button backbtn;
        public RawImage qrImg;
        /// <summary>
        /// Maps short prize keys to display names.
        /// </summary>
        private Dictionary<string, string> prize_dic = new Dictionary<string, string>() {
            {"szk", "识字卡一套"},
            {"dmts", "彩色科普动漫图书"},
            {"qwwj","趣味玩具"},
            {"xcmwj","熊出没玩具一套"},
        };
        public MidadorActivityScan822Panel()
        {

        }

        protected override void Start()
        {
            base.Start();
            this.backbtn.Select();
            backbtn.onClick.AddListener(()=> {
                SingletonMono<UIManager>.Instance.PopPanel();
            });
        }

        private void LoadQRImg(string userid)
        {
            string main_url = "http://203.0.113.10:8011/health-v3-ott/activity/nl_activity/index.jsp";
            string param = string.Format("?userid={0}", userid);
            Singleton<prize.qr.QRCreater>.Instance.Download(main_url + param, (Texture2D t2d) =>
            {
                qrImg.texture = t2d;
            });
        }

        /// <summary>
        /// Builds a longer query carrying userid, code, and prize as prizeEN, and applies the
        /// texture the same way as the single-argument overload.
        /// </summary>
        private void LoadQRImg(string userid, string code, string name, string prize, string prizeZH)
        {
            string main_url = "http://203.0.113.10:8011/health-v3-ott/activity/nl_activity/index.jsp";
            string param = string.Format("?userid={0}&code={1}&prizeEN={2}", userid, code, prize);
            Singleton<prize.qr.QRCreater>.Instance.Download(main_url + param, (Texture2D t2d) =>
            {
                qrImg.texture = t2d;
            });
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            // Because the download starts in OnEnter rather than Start, the image is requested
            // again each time the panel is entered.
            this.LoadQRImg(ID.usrId);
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

        private void Update()
        {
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
