/*
 * This is an app-upgrade prompt. OnEnter fills in the description and the APK URL from a
 * PlatformAPKUpgradeResponseData and hides Cancel when the strategy is "force". OK downloads the
 * APK to the local APK path through DownloadManager. The progress and completion callbacks run
 * their UI work on the main thread through Loom. A download that succeeds is handed to
 * PlatformCallBack for install. If OnEnter got no data, apkUrl stays empty and OK simply closes
 * the panel.
 */
using System;
using System.ComponentModel;
using System.Net;
using UnityEngine;
using UnityEngine.UI;

namespace ETHotfix
{
    public class UpgradePanel : BasePanel
    {
        public Button okBtn;

        public Button cancelBtn;

        public Text contentText;

        public GameObject progressObj;

        public Image progressFontImage;
        public Text progressText;

        private string apkUrl = string.Empty;

        public UpgradePanel() : base()
        {
        }

        protected override void Awake()
        {
            base.Awake();
        }

        protected override void Start()
        {
            base.Start();
            okBtn.onClick.AddListener(OnBtnOKClick);
            cancelBtn.onClick.AddListener(OnBtnCancelClick);


        }

        private void OnBtnOKClick()
        {
            if (string.IsNullOrEmpty(apkUrl))
            {
                SingletonMono<UIManager>.Instance.PopPanel();
                return;
            }

            progressObj.SetActive(true);
            // Both buttons stay disabled until DownloadCompeleted turns them back on, so a second
            // download cannot start and the panel cannot be closed mid-download.
            okBtn.interactable = false;
            cancelBtn.interactable = false;

            string localPath = SingletonMono<GlobalConfig>.Instance.LocalAPKPath.AppendFileName("NLDMX.apk");
            // The completion lambda captures localPath so the install step knows which file to
            // open.
            Singleton<DownloadManager>.Instance.DownLoadFile(apkUrl, localPath, DownloadChange, (sender, e) => DownloadCompeleted(localPath, e));

        }

        private void OnBtnCancelClick()
        {
            SingletonMono<UIManager>.Instance.PopPanel();
        }

        public override void OnEnter(params object[] prams)
        {
            base.OnEnter(prams);
            // With no arguments, the earlier text and URL stay as they were.
            if (prams.Length > 0)
            {
                PlatformAPKUpgradeResponseData data = (PlatformAPKUpgradeResponseData)prams[0];

                if ("force".Equals(data.updateStrategy))
                {
                    cancelBtn.gameObject.SetActive(false);
                }

                contentText.text = data.description;
                apkUrl = data.apkUrl;
            }
        }

        /// <summary>
        /// 下载进度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DownloadChange(object sender, DownloadProgressChangedEventArgs e)
        {
            // UI updates are queued onto the main thread through Loom and are not applied straight
            // from the download callback.
            Loom.QueueOnMainThread(() =>
            {
                // Progress 45 gives a fill of 0.45 and the text "45/100".
                progressFontImage.fillAmount = e.ProgressPercentage / 100f;
                progressText.text = e.ProgressPercentage + "/100";
            });
        }

        /// <summary>
        /// 下载完成
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="e"></param>
        private void DownloadCompeleted(string localPath, AsyncCompletedEventArgs e)
        {
            Loom.QueueOnMainThread(() =>
            {
                Debug.Log("下载完成 " + localPath + e.Error);

                progressObj.SetActive(false);
                // The install runs only when there is no error and no cancellation. The buttons
                // are turned back on in every case, so a failed download can be retried.
                if (e.Error == null && !e.Cancelled)
                {
                    SingletonMono<PlatformCallBack>.Instance.InstallAPK(localPath);
                }
                okBtn.interactable = true;
                cancelBtn.interactable = true;

            });
        }
    }
}
