/*
 * Loads Unity assets in three ways: asset bundles from a remote server or local folders through
 * coroutines, resources under Resources synchronously or asynchronously, and a single file saved
 * to persistent storage over HTTP. It also clones transforms under a parent. Bundle loads run as
 * coroutines on this singleton MonoBehaviour. LoadAssetbundleServerCrt builds the URL and polls a
 * DownloadItem until it is done, restarting itself against the remote server when progress stalls,
 * then fires completion so DownLoadOver can unpack the main asset and pass it on. Callbacks
 * receive the asset with either the bundle name or, when an index other than -1 is given, that
 * index as text.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace ETHotfix
{
    /// <summary>
    /// 资源管理
    /// </summary>
    public partial class ResourcesMgr : SingletonMono<ResourcesMgr>
    {

        #region 服务器下载方法

        /// <summary>
        /// Starts the coroutine on this component, so the load lives only as long as this object
        /// and ends early if ResStopAllCoroutine is called.
        /// </summary>
        public void LoadAssetbundleServer<T>(string bundleName, Action<T, string> action, int index = -1, bool returnAB = false, Action<AssetBundle> returnABcallBack = null, AssetType assetType = AssetType.REMOTE) where T : UnityEngine.Object
        {
            StartCoroutine(LoadAssetbundleServerCrt(bundleName, action, index, returnAB, returnABcallBack, assetType));
        }
        /// <summary>
        /// Wraps the names in an AssetABList and traverses it with the server origin; this
        /// overload's callback receives the whole AssetABList.
        /// </summary>
        public static void LoadAssetbundleArrServer<T>(string[] assetArr, Action<AssetABList<T>> downAllAssetCallback) where T : UnityEngine.Object
        {
            AssetABList<T> aAL = new AssetABList<T>(assetArr);
            aAL.Traverse(ResOrgTypeEnum.Server, downAllAssetCallback);
        }
        /// <summary>
        /// Same traversal, but the callback takes a single AssetAB&lt;T&gt; plus a bool rather than
        /// the whole list.
        /// </summary>
        public static void LoadAssetbundleArrServer<T>(string[] assetArr, Action<AssetAB<T>, bool> downPieceCallback) where T : UnityEngine.Object
        {
            AssetABList<T> aAL = new AssetABList<T>(assetArr);
            aAL.Traverse(ResOrgTypeEnum.Server, downPieceCallback);
        }
        public IEnumerator LoadAssetbundleServerCrt<T>(string bundleName, Action<T, string> callback, int index = -1, bool returnAB = false, Action<AssetBundle> returnABcallBack = null, AssetType assetType = AssetType.REMOTE) where T : UnityEngine.Object
        {
            // Without a network the load ends here: network checking stops, the NoNet panel opens,
            // and callback is never called.
            if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
            {
                Debug.Log("no net");
                SingletonMono<NetCheck>.Instance.StopCheck();
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet);
            }
            else
            {
                // Remote is the default; the switch swaps in a local folder for STREAMMING or
                // PERSISTENT. Example: bundleName "hero" with PERSISTENT gives persistentDataPath,
                // a separator, then "hero.ab".
                string url = PathUtility.assetbundleServer + bundleName + ".ab";

                switch (assetType)
                {
                    case AssetType.STREAMMING:
                        url = Application.streamingAssetsPath + Path.DirectorySeparatorChar + bundleName + ".ab";
                        break;
                    case AssetType.PERSISTENT:
                        url = Application.persistentDataPath + Path.DirectorySeparatorChar + bundleName + ".ab";
                        break;
                }
                if (SingletonMono<GlobalConfig>.Instance.assetLog)
                    Debug.Log("ServerRes request url:" + url);

                // The using block disposes dd both when the loop finishes and when yield break
                // leaves early for a retry.
                using (DownloadItem<T> dd = new DownloadItem<T>(url, 0, 0, 0, 3, bundleName, callback, index, returnAB, returnABcallBack))
                {
                    // Subscribed before Start so the completion handler is in place; DownLoadOver
                    // detaches itself when it runs.
                    dd.LoadCompletedEvent += DownLoadOver;
                    dd.Start(false);

                    // Both tick values start equal and only tempCurrentTicks moves, by 200 per
                    // wait, so their difference counts waits rather than clock time: it passes
                    // 2000 on the 11th 0.02-second wait (11 × 200 = 2200).
                    long currentTicks = DateTime.Now.Ticks;
                    long tempCurrentTicks = DateTime.Now.Ticks;

                    while (!dd.CheckIsDone())
                    {
                        yield return new WaitForSeconds(0.02f);
                        tempCurrentTicks += 200;
                        // A stall means progress still under 0.001 after those waits; the load
                        // then restarts in a fresh coroutine with AssetType.REMOTE whatever the
                        // original type, and this one ends without firing completion.
                        if ((tempCurrentTicks - currentTicks > 2000) && dd.www.progress < 0.001f)
                        {
                            Debug.Log("重新下载");
                            //尝试用remote方式下载
                            StartCoroutine(LoadAssetbundleServerCrt<T>(bundleName, callback, index, returnAB, returnABcallBack, AssetType.REMOTE));
                            yield break;//结束当前下载
                        }
                    }
                    //LoadCompletedEvent事件
                    dd._FireLoadCompleted();
                }
            }
        }
        /// <summary>
        /// 从资源服务器下载一个资源包并取出主资源交给 callback，开始和结束时通过 progress 报告 0 和 100
        /// </summary>
        public IEnumerator Download<T>(string bundleName, Action<T, string> callback, Action<int, string> progress = null) where T : UnityEngine.Object
        {
            // Progress is only ever 0 or 100 here; the nested yield runs the load coroutine
            // inline, and the default index -1 makes callback receive bundleName.
            if (progress != null)
                progress(0, bundleName);
            yield return LoadAssetbundleServerCrt(bundleName, callback);
            // 100 is reported when the inner coroutine returns, which includes the no-network case
            // and the moment it hands off to a restarted copy, so it does not by itself mean the
            // asset arrived.
            if (progress != null)
                progress(100, bundleName);
        }

        /// <summary>
        /// Completion handler for server downloads. A bundle callback, when present, takes the
        /// whole bundle and the typed action is skipped; otherwise the main asset is cast to T
        /// (null on a type mismatch) and passed on with the index as text when it is not -1, else
        /// the bundle name. Example: index 2 yields "2".
        /// </summary>
        void DownLoadOver<T>(DownloadItem<T> item, Action<AssetBundle> returnABcallBack) where T : UnityEngine.Object
        {
            // Detaches first so the handler does not stay attached to the item.
            item.LoadCompletedEvent -= DownLoadOver;
            // A null bundle means failure: only a log line is written and neither callback runs.
            if (item.www.assetBundle == null)
            {
                Debug.Log("下载失败:" + item.url);
                return;
            }
            if (SingletonMono<GlobalConfig>.Instance.assetLog)
                Debug.Log("下载成功" + item);
            if (returnABcallBack != null)
            {
                returnABcallBack(item.www.assetBundle);
            }
            else
            {
                T asset = item.www.assetBundle.mainAsset as T;
                // Unload(false) frees the bundle but keeps the already extracted asset usable.
                item.www.assetBundle.Unload(false);
                if (item.index != -1)
                {
                    if (item.action != null)
                        item.action(asset, item.index.ToString());
                }
                else
                {
                    if (item.action != null)
                        item.action(asset, item.bundleName);
                }

            }
        }


        /// <summary>
        /// Hands an already loaded asset to callback with the same index-or-name rule as
        /// DownLoadOver; asset must be non-null because its name is logged first.
        /// </summary>
        void LoadBundle<T>(string bundleName, Action<T, string> callback, T asset, int index) where T : UnityEngine.Object
        {
            Debuger.Log("完成资源下载:" + asset.name);

            //完成加载
            if (index != -1)
            {
                if (callback != null)
                {
                    callback(asset, index.ToString());
                }
            }
            else
            {
                if (callback != null)
                {
                    callback(asset, bundleName);
                }
            }
        }
        #endregion

        #region Resources加载
        //同步加载
        public static T Load<T>(string resName) where T : UnityEngine.Object
        {
            // Any exception from Resources.Load is logged and turned into null, so callers see a
            // missing asset and a failed load the same way.
            try
            {
                return Resources.Load<T>(resName);
            }
            catch (System.Exception ex)
            {
                Debuger.Log(ex);
                return null;
            }
        }

        /// <summary>
        /// Returns the raw request for the caller to yield on, or null if starting it threw.
        /// </summary>
        public static ResourceRequest LoadAsync<T>(string resPath) where T : UnityEngine.Object
        {
            try
            {
                return Resources.LoadAsync<T>(resPath);
            }
            catch (System.Exception ex)
            {
                Debuger.Log(ex);
                return null;
            }
        }
        //异步加载
        public static IEnumerator LoadAsync<T>(string resPath, Action<T> callBack) where T : UnityEngine.Object
        {
            // Awaits the request, then casts; a missing path or wrong type gives callBack a null
            // asset rather than skipping it.
            ResourceRequest rq = Resources.LoadAsync<T>(resPath);
            yield return rq;
            T asset = rq.asset as T;
            rq = null;
            if (callBack != null)
            {
                callBack(asset);
            }
        }
        /// <summary>
        /// Same as above but passes the caller's index back unchanged, default -1, so several loads
        /// can share one callback.
        /// </summary>
        public static IEnumerator LoadAsync<T>(string resPath, Action<T, int> callBack, int index = -1) where T : UnityEngine.Object
        {
            ResourceRequest rq = Resources.LoadAsync<T>(resPath);
            yield return rq;
            T asset = rq.asset as T;
            rq = null;
            if (callBack != null)
            {
                callBack(asset, index);
            }
        }
        public void LoadResAsync<T>(string resPath, Action<T, string> callBack) where T : UnityEngine.Object
        {
            StartCoroutine(LoadResAsyncCrt(resPath, callBack));
        }
        /// <summary>
        /// Passes the asset's own name as the second argument, so the path must resolve to an asset
        /// of type T; a null asset cannot supply a name.
        /// </summary>
        public static IEnumerator LoadResAsyncCrt<T>(string resPath, Action<T, string> callBack) where T : UnityEngine.Object
        {
            ResourceRequest rq = Resources.LoadAsync<T>(resPath);
            yield return rq;
            T asset = rq.asset as T;
            rq = null;
            if (callBack != null)
            {
                callBack(asset, asset.name);
            }
        }
        #endregion

        #region Resources本地文件加载数组
        /// <summary>
        /// Local counterpart of LoadAssetbundleArrServer: the same list traversal, with paths read
        /// from Resources.
        /// </summary>
        public static void LoadResArrAsync<T>(string[] resPathArr, Action<AssetAB<T>, bool> downPieceCallback) where T : UnityEngine.Object
        {
            AssetABList<T> aAL = new AssetABList<T>(resPathArr);
            aAL.Traverse(ResOrgTypeEnum.Resources, downPieceCallback);
        }
        #endregion

        #region  下载apk
        /// <summary>
        /// 服务器下载apk资源
        /// </summary>
        /// <param name="apkName"></param>
        /// <param name="callBack"></param>
        public void DownloadAPK(string apkName, Action callBack)
        {
            string baseUrl = "http://cdn.example/game/test/res";
            string url = baseUrl + Path.DirectorySeparatorChar + apkName;
            Debug.Log("downloading..." + url);
            string path = Application.persistentDataPath + Path.DirectorySeparatorChar + apkName;
            System.IO.FileInfo file = new System.IO.FileInfo(path);
            // Only the presence of a file with this name in persistentDataPath is checked; if one
            // exists, callBack runs at once and nothing is downloaded.
            if (!file.Exists)
            {
                Debug.Log(string.Format("{0},不存在文件，正在下载。。。", path));
                // Escapes characters not allowed in a URI, such as spaces in apkName, before the
                // request is made.
                url = Uri.EscapeUriString(url);
                SaveAssetsAsync(url, path, () =>
                {
                    Debug.LogFormat("下载完成！{0}", apkName);
                    callBack?.Invoke();
                });
            }
            else
            {
                Debug.LogFormat("{0}存在，不需要下载！", apkName);
                callBack?.Invoke();
            }
        }

        /// <summary>
        /// Packs the save path, request and callback into ARData, the async state handed to
        /// GetResponseCallBack; this method returns immediately and the file is written when the
        /// response arrives.
        /// </summary>
        void SaveAssetsAsync(string downloadUrl, string SavePath, Action callBack)
        {
            Debug.LogFormat("资源开始下载{0}", downloadUrl);
            System.Net.HttpWebRequest webRequest = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(downloadUrl);
             ARData arData = new ARData(SavePath, webRequest, callBack);
            webRequest.BeginGetResponse(new AsyncCallback(GetResponseCallBack), arData);
        }


        /// <summary>
        /// Runs from the asynchronous HTTP call rather than from a coroutine; EndGetResponse
        /// rethrows any request error here.
        /// </summary>
        void GetResponseCallBack(IAsyncResult ar)
        {
            ARData arData = (ARData)ar.AsyncState;
            System.Net.HttpWebRequest webRequest = arData.webRequest;
            System.Net.WebResponse webResponse = webRequest.EndGetResponse(ar);
            Action callBack = arData.callBack;
            //httpWebRequest的响应的长度为0的时候，，那么我们下载资源的行为应该停止。
            if (webResponse.ContentLength == 0)
            {
                // Only a declared length of exactly 0 stops here, and callBack is not invoked on
                // this path; an unknown length (-1) still proceeds.
                Debug.Log("下载网络中断！");
                SingletonMono<NetCheck>.Instance.StopCheck();
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet);
                return;
            }
            Stream receiveStream = webResponse.GetResponseStream();//获取响应的流，，，
            // OpenOrCreate writes from the start of any existing file without truncating it.
            FileStream fs = new FileStream(arData.savePath, FileMode.OpenOrCreate);
            // Copies in 8 KB chunks (8 × 1024 = 8192 bytes), writing exactly n bytes each time
            // because a read may fill only part of the buffer.
            int length = 1024 * 8;
            byte[] bytes = new byte[length];
            int n = receiveStream.Read(bytes, 0, length);
            while (n > 0)
            {
                fs.Write(bytes, 0, n);//往流里面进行数据读入
                n = receiveStream.Read(bytes, 0, length);//n = 0 ：跳出循环
            }
            // Both streams are closed before callBack, so the file is complete on disk when it
            // runs.
            fs.Close();
            receiveStream.Close();
            Debug.LogFormat("资源下载完成{0}", arData.savePath);
            callBack?.Invoke();
        }
        #endregion

        #region 资源实例化方法
        /// <summary>
        /// 实例化克隆对象
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="parent"></param>
        /// <param name="localPosition"></param>
        /// <param name="localScale"></param>
        /// <returns></returns>
        public static Transform InstantiateInstance(Transform obj, Transform parent, Vector3 localPosition,
                                             Vector3 localScale)
        {
            // A null source yields null instead of throwing.
            if (null == obj)
            {
                return null;
            }

            Transform go = GameObject.Instantiate(obj);
            if (parent != null)
            {
                // SetParent keeps the world position, so local position and scale are assigned
                // after it; set before, they would be reinterpreted in the parent's space.
                go.transform.SetParent(parent);
            }
            go.transform.localPosition = localPosition;
            go.transform.localScale = localScale;

            return go;
        }

        /// <summary>
        /// 实例化克隆对象，放在父节点原点，缩放为1
        /// </summary>
        public static Transform InstantiateInstance(Transform obj, Transform parent)
        {
            // The clone sits at the parent's origin with unit scale.
            return InstantiateInstance(obj, parent, Vector3.zero, Vector3.one);
        }
        #endregion
        public void ResStopAllCoroutine()
        {
            // A destroyed component compares as false, so calling this after destruction does
            // nothing.
            if (this)
                StopAllCoroutines();
        }

    }
}
