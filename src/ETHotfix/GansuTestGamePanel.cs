/*
 * Drives a manual test screen that installs and manages packages through the Pay singleton. Each
 * row of buttons stands for one package slot, and every button first writes that slot's array
 * position into the shared index field, then calls a common handler. The handlers read
 * packageName, apkName and url at that position, so they rely on index having just been set. A
 * download goes from DownloadAPK, which picks the URL and a file in persistentDataPath, through
 * SaveAssetsAsync to GetResponseCallBack, which writes the body to disk and invokes the completion
 * callback. Results are reported through LogInfo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Net;
using System;
namespace ETHotfix
{


    public class GansuTestGamePanel : BasePanel
    {         
        /// <summary>
        /// Status line shown on screen; LogInfo overwrites it with each message, so only the most
        /// recent result stays visible.
        /// </summary>
        public Text info;
        public Button initBtn;
        public Button isConnectedBtn;
        /// <summary>
        /// Seven action buttons per package slot; the digit in each name is the slot number, and
        /// Start maps slot n to array position n - 1 before calling the shared handler.
        /// </summary>
        public Button downloadAPKBtn1, checkAPKFileBtn1, isPluginPackageBtn1, checkPluginExistedBtn1, installPackageBtn1, deletePackageBtn1, startPackageBtn1,
        downloadAPKBtn2, checkAPKFileBtn2, isPluginPackageBtn2, checkPluginExistedBtn2, installPackageBtn2, deletePackageBtn2, startPackageBtn2,
        downloadAPKBtn3, checkAPKFileBtn3, isPluginPackageBtn3, checkPluginExistedBtn3, installPackageBtn3, deletePackageBtn3, startPackageBtn3,
        downloadAPKBtn4, checkAPKFileBtn4, isPluginPackageBtn4, checkPluginExistedBtn4, installPackageBtn4, deletePackageBtn4, startPackageBtn4,
        downloadAPKBtn5, checkAPKFileBtn5, isPluginPackageBtn5, checkPluginExistedBtn5, installPackageBtn5, deletePackageBtn5, startPackageBtn5,
        downloadAPKBtn6, checkAPKFileBtn6, isPluginPackageBtn6, checkPluginExistedBtn6, installPackageBtn6, deletePackageBtn6, startPackageBtn6,
        downloadAPKBtn7, checkAPKFileBtn7, isPluginPackageBtn7, checkPluginExistedBtn7, installPackageBtn7, deletePackageBtn7, startPackageBtn7,
        downloadAPKBtn8, checkAPKFileBtn8, isPluginPackageBtn8, checkPluginExistedBtn8, installPackageBtn8, deletePackageBtn8, startPackageBtn8;

        /// <summary>
        /// Parallel arrays read at position index: url[i], packageName[i] and apkName[i] describe
        /// the same package, so an entry added to one has to go at the same position in the others.
        /// </summary>
        private string[] packageName, url, apkName, apkPath;
        /// <summary>
        /// Directory prefix ending in a separator; appending apkName[i] gives the local APK path
        /// used by the check and install handlers.
        /// </summary>
        private string apkPathBase;

        /// <summary>
        /// Selected slot shared by every handler; each listener writes it immediately before
        /// calling its handler, so the handler reads the slot of the button just pressed.
        /// </summary>
        private int index = 0;
        protected override void Start()
        {
            base.Start();

            // Set before any listener is registered, because the check and install handlers build
            // their paths from it.
            apkPathBase = Application.persistentDataPath + Path.DirectorySeparatorChar;
            // Five entries each; DownloadAPK builds slot i's download address from url[i], a
            // separator and apkName[i].
            url = new string[] { "http://203.0.113.61:62187/apk_game/test4.1", "https://cdn-package.example/ott_game/mxly/game/common", "https://cdn-package.example/ott_game/mxly/game/common", "https://cdn-resource.example/mxly/game/apk/common", "http://172.16.1.113:9998/apk_game/test4.1/4.1" };
            packageName = new string[] { "com.belbero.tankwar", "com.dyf.hypkfree", "com.tj.bwlbfree", "com.tj.kxxxlfree", "com.belbero.molifangjing" };
            apkName = new string[] { "com.belbero.tankwar.apk", "com.dyf.hypkfree.apk", "com.tj.bwlbfree.apk", "com.tj.kxxxlfree.apk", "com.belbero.molifangjing.apk" };

            // Initialises the Pay host service; the status line only confirms the click, not the
            // outcome of the call.
            initBtn.onClick.AddListener(() =>
            {
                LogInfo("initHostService btn");
                Pay.Instance.initHostService();
            }
            );
            // Shows the bool returned by Pay.Instance.isConnected as text, for example True or
            // False.
            isConnectedBtn.onClick.AddListener(() =>
            {
                LogInfo(Pay.Instance.isConnected().ToString());
            });

            // Slot 1 uses array position 0; the listeners below repeat this pattern with the
            // position written in each one.
            downloadAPKBtn1.onClick.AddListener(() =>
            {
                index = 0;
                OnDownloadAPKBtnClick();
            }
            );
            checkAPKFileBtn1.onClick.AddListener(() =>
            {
                index = 0;
                OnCheckAPKFileBtnClick();
            }
            );
            isPluginPackageBtn1.onClick.AddListener(() =>
            {
                index = 0;
                OnIsPluginPackageBtnClick();
            }
            );
            checkPluginExistedBtn1.onClick.AddListener(() =>
            {
                index = 0;
                OnCheckPluginExistedBtnClick();
            }
            );
            installPackageBtn1.onClick.AddListener(() =>
            {
                index = 0;
                OnInstallPackageBtnClick();
            }
            );
            deletePackageBtn1.onClick.AddListener(() =>
            {
                index = 0;
                OnDeletePackageBtnClick();
            }
            );
            startPackageBtn1.onClick.AddListener(() =>
            {
                index = 0;
                OnStartPackageBtnClick();
            }
            );

            downloadAPKBtn2.onClick.AddListener(() =>
            {
                index = 1;
                OnDownloadAPKBtnClick();
            }
            );
            checkAPKFileBtn2.onClick.AddListener(() =>
            {
                index = 1;
                OnCheckAPKFileBtnClick();
            }
            );
            isPluginPackageBtn2.onClick.AddListener(() =>
            {
                index = 1;
                OnIsPluginPackageBtnClick();
            }
            );
            checkPluginExistedBtn2.onClick.AddListener(() =>
            {
                index = 1;
                OnCheckPluginExistedBtnClick();
            }
            );
            installPackageBtn2.onClick.AddListener(() =>
            {
                index = 1;
                OnInstallPackageBtnClick();
            }
            );
            deletePackageBtn2.onClick.AddListener(() =>
            {
                index = 1;
                OnDeletePackageBtnClick();
            }
            );
            startPackageBtn2.onClick.AddListener(() =>
            {
                index = 1;
                OnStartPackageBtnClick();
            }
            );

            downloadAPKBtn3.onClick.AddListener(() =>
            {
                index = 2;
                OnDownloadAPKBtnClick();
            }
            );
            checkAPKFileBtn3.onClick.AddListener(() =>
            {
                index = 2;
                OnCheckAPKFileBtnClick();
            }
            );
            isPluginPackageBtn3.onClick.AddListener(() =>
            {
                index = 2;
                OnIsPluginPackageBtnClick();
            }
            );
            checkPluginExistedBtn3.onClick.AddListener(() =>
            {
                index = 2;
                OnCheckPluginExistedBtnClick();
            }
            );
            installPackageBtn3.onClick.AddListener(() =>
            {
                index = 2;
                OnInstallPackageBtnClick();
            }
            );
            deletePackageBtn3.onClick.AddListener(() =>
            {
                index = 2;
                OnDeletePackageBtnClick();
            }
            );
            startPackageBtn3.onClick.AddListener(() =>
            {
                index = 2;
                OnStartPackageBtnClick();
            }
            );

            downloadAPKBtn4.onClick.AddListener(() =>
            {
                index = 3;
                OnDownloadAPKBtnClick();
            }
            );
            checkAPKFileBtn4.onClick.AddListener(() =>
            {
                index = 3;
                OnCheckAPKFileBtnClick();
            }
            );
            isPluginPackageBtn4.onClick.AddListener(() =>
            {
                index = 3;
                OnIsPluginPackageBtnClick();
            }
            );
            checkPluginExistedBtn4.onClick.AddListener(() =>
            {
                index = 3;
                OnCheckPluginExistedBtnClick();
            }
            );
            installPackageBtn4.onClick.AddListener(() =>
            {
                index = 3;
                OnInstallPackageBtnClick();
            }
            );
            deletePackageBtn4.onClick.AddListener(() =>
            {
                index = 3;
                OnDeletePackageBtnClick();
            }
            );
            startPackageBtn4.onClick.AddListener(() =>
            {
                index = 3;
                OnStartPackageBtnClick();
            }
            );

            downloadAPKBtn5.onClick.AddListener(() =>
            {
                index = 4;
                OnDownloadAPKBtnClick();
            }
            );
            checkAPKFileBtn5.onClick.AddListener(() =>
            {
                index = 4;
                OnCheckAPKFileBtnClick();
            }
            );
            isPluginPackageBtn5.onClick.AddListener(() =>
            {
                index = 4;
                OnIsPluginPackageBtnClick();
            }
            );
            checkPluginExistedBtn5.onClick.AddListener(() =>
            {
                index = 4;
                OnCheckPluginExistedBtnClick();
            }
            );
            installPackageBtn5.onClick.AddListener(() =>
            {
                index = 4;
                OnInstallPackageBtnClick();
            }
            );
            deletePackageBtn5.onClick.AddListener(() =>
            {
                index = 4;
                OnDeletePackageBtnClick();
            }
            );
            startPackageBtn5.onClick.AddListener(() =>
            {
                index = 4;
                OnStartPackageBtnClick();
            }
            );

            downloadAPKBtn5.onClick.AddListener(() =>
            {
                index = 4;
                OnDownloadAPKBtnClick();
            }
            );
            checkAPKFileBtn5.onClick.AddListener(() =>
            {
                index = 4;
                OnCheckAPKFileBtnClick();
            }
            );
            isPluginPackageBtn5.onClick.AddListener(() =>
            {
                index = 4;
                OnIsPluginPackageBtnClick();
            }
            );
            checkPluginExistedBtn5.onClick.AddListener(() =>
            {
                index = 4;
                OnCheckPluginExistedBtnClick();
            }
            );
            installPackageBtn5.onClick.AddListener(() =>
            {
                index = 4;
                OnInstallPackageBtnClick();
            }
            );
            deletePackageBtn5.onClick.AddListener(() =>
            {
                index = 4;
                OnDeletePackageBtnClick();
            }
            );
            startPackageBtn5.onClick.AddListener(() =>
            {
                index = 4;
                OnStartPackageBtnClick();
            }
            );




            downloadAPKBtn7.onClick.AddListener(() =>
            {
                index = 6;
                OnDownloadAPKBtnClick();
            }
            );
            checkAPKFileBtn7.onClick.AddListener(() =>
            {
                index = 6;
                OnCheckAPKFileBtnClick();
            }
            );
            isPluginPackageBtn7.onClick.AddListener(() =>
            {
                index = 6;
                OnIsPluginPackageBtnClick();
            }
            );
            checkPluginExistedBtn7.onClick.AddListener(() =>
            {
                index = 6;
                OnCheckPluginExistedBtnClick();
            }
            );
            installPackageBtn7.onClick.AddListener(() =>
            {
                index = 6;
                OnInstallPackageBtnClick();
            }
            );
            deletePackageBtn7.onClick.AddListener(() =>
            {
                index = 6;
                OnDeletePackageBtnClick();
            }
            );
            startPackageBtn7.onClick.AddListener(() =>
            {
                index = 6;
                OnStartPackageBtnClick();
            }
            );

            downloadAPKBtn8.onClick.AddListener(() =>
            {
                index = 7;
                OnDownloadAPKBtnClick();
            }
            );
            checkAPKFileBtn8.onClick.AddListener(() =>
            {
                index = 7;
                OnCheckAPKFileBtnClick();
            }
            );
            isPluginPackageBtn8.onClick.AddListener(() =>
            {
                index = 7;
                OnIsPluginPackageBtnClick();
            }
            );
            checkPluginExistedBtn8.onClick.AddListener(() =>
            {
                index = 7;
                OnCheckPluginExistedBtnClick();
            }
            );
            installPackageBtn8.onClick.AddListener(() =>
            {
                index = 7;
                OnInstallPackageBtnClick();
            }
            );
            deletePackageBtn8.onClick.AddListener(() =>
            {
                index = 7;
                OnDeletePackageBtnClick();
            }
            );
            startPackageBtn8.onClick.AddListener(() =>
            {
                index = 7;
                OnStartPackageBtnClick();
            }
            );

            // Gives the init button initial focus so key navigation has a starting point.
            initBtn.Select();
        }
        /// <summary>
        /// Sends each message both to the Unity console and to the on-screen text; msg must not be
        /// null, because ToString is called on it.
        /// </summary>
        void LogInfo(object msg)
        {
            Debug.Log(msg);
            info.text = msg.ToString();
        }
        /// <summary>
        /// Copies the file name into name before the asynchronous download starts, so the finish
        /// message names the right APK even if index changes afterwards.
        /// </summary>
        void OnDownloadAPKBtnClick()
        {
            LogInfo("download...");
            string name = apkName[index];
            DownloadAPK(name, () =>
            {
                LogInfo("finish download" + name);
            });
        }
        /// <summary>
        /// Checks the same path that DownloadAPK saves to, since apkPathBase equals
        /// persistentDataPath plus a separator, and logs an exists or not-exists message with the
        /// path.
        /// </summary>
        void OnCheckAPKFileBtnClick()
        {
            string path = apkPathBase + apkName[index];
            if (File.Exists(path))
            {
                LogInfo("存在" + path);
            }
            else
            {
                LogInfo("不存在" + path);
            }
        }
        /// <summary>
        /// Both Pay queries take the package name, not the APK file name, and show the returned
        /// value's ToString on screen.
        /// </summary>
        void OnIsPluginPackageBtnClick()
        {
            LogInfo(Pay.Instance.isPluginPackage(packageName[index]).ToString());
        }
        void OnCheckPluginExistedBtnClick()
        {
            LogInfo(Pay.Instance.checkPluginExisted(packageName[index]).ToString());
        }
        /// <summary>
        /// Installs from the local file that DownloadAPK writes, so the download has to have
        /// finished first; the second argument is passed unchanged as 0.
        /// </summary>
        void OnInstallPackageBtnClick()
        {
            LogInfo("installPackage result: " + Pay.Instance.installPackage(apkPathBase + apkName[index], 0).ToString());
        }

        /// <summary>
        /// Delete and start only report that the button was pressed; no return value from Pay is
        /// shown.
        /// </summary>
        void OnDeletePackageBtnClick()
        {
            LogInfo("deletePackage btn");
            Pay.Instance.deletePackage(packageName[index], 1);
        }
        void OnStartPackageBtnClick()
        {
            LogInfo("startPackage btn");
            Pay.Instance.startPackage(packageName[index]);
        }




        /// <summary>
        /// These lifecycle overrides add nothing and only forward to BasePanel.
        /// </summary>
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

        #region 游戏资源更新相关
        /// <summary>
        /// 下载所需要的安装包
        /// </summary>
        /// <param name="apkName">安装包文件名</param>
        /// <param name="callBack">下载完成回调</param>
        public void DownloadAPK(string apkName, Action callBack)
        {
            // Resolves the remote URL and the local save path from index synchronously, so a later
            // button press cannot redirect this download. Example: for slot 1 the URL is url[0]
            // followed by a separator and apkName[0], and the file is saved as persistentDataPath
            // plus a separator plus apkName[0].
            string downloadUrl;
            downloadUrl = url[index] + Path.DirectorySeparatorChar + apkName;
            Debug.Log("downloading..." + downloadUrl);
            string savePath = Application.persistentDataPath + Path.DirectorySeparatorChar + apkName;
            // When the file already exists, no request is made and the callback runs at once on
            // the calling thread.
            if (!File.Exists(savePath))
            {
                Debug.Log(string.Format("{0},不存在文件，正在下载。。。", savePath));
                // Percent-encodes characters that are not allowed in a URI, for example a space
                // becomes %20; this is applied only on the download branch.
                downloadUrl = Uri.EscapeUriString(downloadUrl);
                SaveAssetsAsync(downloadUrl, savePath, () =>
                {
                    Debug.LogFormat("下载完成！{0}", apkName);
                    if (callBack != null)
                    {
                        callBack();
                    }
                });
            }
            else
            {
                Debug.LogFormat("{0}存在，不需要下载！", apkName);
                if (callBack != null)
                {
                    callBack();
                }
            }
        }



        /// <summary>
        /// Starts the HTTP request without blocking; the save path, request and callback travel to
        /// GetResponseCallBack inside an ARData passed as the async state.
        /// </summary>
        private void SaveAssetsAsync(string downloadUrl, string SavePath, Action callBack)
        {
            Debug.LogFormat("资源开始下载{0}", downloadUrl);
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(downloadUrl);
            ARData data = new ARData(SavePath, request, callBack);
            request.BeginGetResponse(GetResponseCallBack, data);
        }

        /// <summary>
        /// Runs when the asynchronous request completes, on the thread that completes it rather
        /// than inside the button handler; it ends the request, streams the body to disk and then
        /// invokes the stored callback.
        /// </summary>
        private void GetResponseCallBack(IAsyncResult ar)
        {
            ARData data = (ARData)ar.AsyncState;
            HttpWebRequest request = data.webRequest;
            // If the request failed, EndGetResponse throws and nothing after it runs, so the
            // callback is not invoked.
            WebResponse wr = request.EndGetResponse(ar);
            Action callBack = data.callBack;
            // A zero Content-Length ends here without creating the file or calling the callback;
            // an unknown length is reported as -1 and still goes on to the read loop.
            if (wr.ContentLength == 0)
            {
                Debug.Log("下载网络中断！");
                return;
            }
            Stream stream = wr.GetResponseStream();
            FileStream fs = new FileStream(data.savePath, FileMode.OpenOrCreate);
            // Copies in 8192-byte chunks until Read returns 0; for example, a 20000-byte body
            // could arrive as 8192, 8192 and 3616 bytes, though Read may return fewer bytes per
            // call.
            int BufferSize = 1024 * 8;
            byte[] bytes = new byte[BufferSize];
            int i = stream.Read(bytes, 0, BufferSize);
            while (i > 0)
            {
                fs.Write(bytes, 0, i);
                i = stream.Read(bytes, 0, BufferSize);
            }
            // The file is closed before the callback runs, so the callback sees the finished file.
            fs.Close();
            stream.Close();
            Debug.LogFormat("资源下载完成{0}", data.savePath);
            if (callBack != null) callBack();
        }
        #endregion
    }
}
