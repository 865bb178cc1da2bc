/*
 * Downloads AssetBundle files from a versioned server folder into a versioned local cache and
 * loads their main asset, either blocking or through coroutines. Asynchronous requests go through
 * DownloadAndSave or DownloadAsync, which register the file name in a locked in-flight list to
 * reject duplicates. Missing files are fetched with SaveAssetsAsync, whose response callback
 * writes the file and signals completion. LoadLocalAsset then reads the cached file with WWW,
 * clears the in-flight entry and reports to the caller's Finish delegate. Both url and localUrl
 * are built in Start, so loads expect Start to have run first.
 */
using ETHotfix;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using UnityEngine;

// 下载器
/// <summary>
/// 资源管理器(非常多功能，可完成下载，加载等工作)
/// 
/// 
/// 项目上依赖SingletonMono脚本
/// </summary>
public class ResMgr : SingletonMono<ResMgr>
{
    /// <summary>
    /// Local cache folder for the current application version, ending in a directory separator so
    /// file names can be appended directly; set in Start or lazily by GetLocalUrl.
    /// </summary>
    private string localUrl;
    /// <summary>
    /// Server base address for the current version, ending in "/"; it is set only in Start.
    /// </summary>
    private string url;

    // 正在下载的项
    private List<string> inLoadItemsList = new List<string>();

    /// <summary>
    /// Builds the local folder on first use, so callers may reach it before Start has run.
    /// </summary>
    public string GetLocalUrl()
    {
        if (string.IsNullOrEmpty(localUrl))
        {
            localUrl = PathUtility.localRes + Path.DirectorySeparatorChar + Application.version + Path.DirectorySeparatorChar;
        }

        return localUrl;
    }

    public bool LocalBundleExist(string assetName)
    {
        // For "hero" this checks "<localRes>/<version>/hero.ab".
        return File.Exists(GetLocalUrl() + assetName + ".ab");
    }

    /// <summary>
    /// 添加新的正在下载项(线程安全)
    /// <param name="item">新的正在下载项</param>
    /// </summary>
    private int AddInLoadItems(string item)
    {
        // The lock is needed because DownloadAsync removes entries from the asynchronous response
        // callback as well as from main-thread code.
        lock (inLoadItemsList)
        {
            if (inLoadItemsList.Contains(item))
            {
                Debug.LogWarningFormat("正在下载{0}, 不能重复下载！", item);
                // A negative result tells callers that the same file is already being fetched.
                return -1;
            }

            inLoadItemsList.Add(item);
            return 1;
        }
    }

    /// <summary>
    /// 移除正在下载项(线程安全)
    /// 
    /// <param name="item">移除的正在下载项</param>
    /// </summary>
    private void RemoveInLoadItems(string item)
    {
        lock (inLoadItemsList)
        {
            // Removing a name that is not registered only logs a warning.
            if (!inLoadItemsList.Contains(item))
            {
                Debug.LogWarningFormat("不存在下载{0}, 不能移除下载！", item);
                return;
            }

            inLoadItemsList.Remove(item);
        }
    }

    void Start()
    {
        localUrl = PathUtility.localRes + Path.DirectorySeparatorChar + Application.version + Path.DirectorySeparatorChar;
        // For version 1.0 this gives assetbundleServer + "res/1.0/".
        url = PathUtility.assetbundleServer + "res/" + Application.version + "/";
        Debug.Log(url);
        Debug.Log(localUrl);
    }

    /// <summary>
    /// 根据资源名异步加载资源
    /// </summary>
    /// <param name="assetName"></param>
    public void LoadAssetAsync(string assetName, System.Action<bool, string, UnityEngine.Object> Finish)
    {
        // The in-flight key and the local file name are assetName + ".ab", which is the same name
        // a synchronous load of that asset uses.
        StartCoroutine(DownloadAndSave(url + assetName + ".ab", assetName + ".ab", Finish));
    }


    /// <summary>
    ///公告的资源加载，本地不存在则下载下来（默认目录加载）
    /// </summary>
    /// <param name="assetName"></param>
    /// <returns></returns>
    public UnityEngine.Object LoadAssetSync(string assetName)
    {
        UnityEngine.Object obj = null;
        // This load blocks the calling thread, including on the HTTP download when the file is
        // missing, and it does not use the in-flight list.
        string fileLocalPath = localUrl + assetName + ".ab"; ;
        FileInfo t = new System.IO.FileInfo(fileLocalPath);
        AssetBundle bundle = null;

        if (!t.Exists)
        {
            Debug.Log(string.Format("{0},不存在文件，正在下载。。。", fileLocalPath));

            string realurl = url + assetName + ".ab";
            // Escaping turns characters such as spaces into percent codes and leaves "/"
            // unchanged.
            realurl = Uri.EscapeUriString(realurl);
            SaveAssetSync(realurl, fileLocalPath);
        }
        Debug.Log(string.Format("本地存在文件{0}, 直接加载！", fileLocalPath));
        bundle = AssetBundle.LoadFromFile(fileLocalPath);
        obj = bundle.mainAsset;
        // Unload(false) releases the bundle file but keeps the loaded main asset usable.
        bundle.Unload(false);

        return obj;
    }



    /// <summary>
    /// 协程方法
    /// - 根据资源名下载并保存资源
    /// <param name="url">下载url</param>
    /// </summary>
    private IEnumerator DownloadAndSave(string url, string fullName, System.Action<bool, string, UnityEngine.Object> Finish)
    {
        // 本地路径
        string fileLocalPath = localUrl + fullName;

        // 为了跨线程工作
        FileInfo t = new System.IO.FileInfo(fileLocalPath);
        // A duplicate request ends the coroutine without calling Finish.
        if (AddInLoadItems(fullName) < 0)
        {
            yield break;
        }

        if (t.Exists)
        {
            Debug.Log(string.Format("本地存在文件{0}, 直接加载！", fileLocalPath));
            // LoadLocalAsset removes the in-flight entry once it finishes.
            StartCoroutine(LoadLocalAsset(fileLocalPath, fullName, Finish));
            yield break;
        }
        Debug.Log(string.Format("{0},不存在文件，正在下载。。。", fileLocalPath));
        url = Uri.EscapeUriString(url);
        //判断网络
        if (Application.internetReachability.Equals(NetworkReachability.NotReachable))
        {
            Debug.Log("no net");
            SingletonMono<NetCheck>.Instance.StopCheck();
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet, false);
            yield break;
        }

        // The flag is set from the response callback, and WaitUntil checks it once per frame. This
        // brings completion back onto the coroutine before LoadLocalAsset uses Unity APIs.
        int progress = 0;
        //保存
        SaveAssetsAsync(url, fileLocalPath, () =>
        {
            progress = 1;
        });
        yield return new WaitUntil(() =>
        {
            return progress > 0;
        });
        StartCoroutine(LoadLocalAsset(fileLocalPath, fullName, Finish));
    }

    /// <summary>
    /// 异步下载资源，资源下载放到本地
    /// </summary>
    /// <param name="assetNameFull"></param>
    /// <param name="callBack"></param>
    public void DownloadAsync(string assetNameFull, Action callBack)
    {
        string assetUrl = url + assetNameFull;
        Debug.Log("downloading..." + assetUrl);
        // 本地路径
        string fileLocalPath = localUrl + assetNameFull;

        // 为了跨线程工作
        FileInfo t = new System.IO.FileInfo(fileLocalPath);
        if (AddInLoadItems(assetNameFull) < 0)
        {
            // Unlike DownloadAndSave, a duplicate request still invokes callBack at once, even
            // though the other download may still be writing the file.
            callBack?.Invoke();
            return;
        }

        if (!t.Exists)
        {
            Debug.Log(string.Format("{0},不存在文件，正在下载。。。", fileLocalPath));

            assetUrl = Uri.EscapeUriString(assetUrl);
            // This callback runs from the asynchronous response callback rather than from a
            // coroutine, so callBack is invoked there too.
            SaveAssetsAsync(assetUrl, fileLocalPath, () =>
            {
                Debug.LogFormat("资源下载。。。{0}下载完成！", assetNameFull);
                RemoveInLoadItems(assetNameFull);
                //开始加载
                callBack?.Invoke();
            });
        }
        else
        {
            RemoveInLoadItems(assetNameFull);
            Debug.LogFormat("{0}资源存在，不需要下载！", assetNameFull);
            callBack?.Invoke();
        }
    }

    /// <summary>
    /// 协程方法
    /// - 根据本地资源文件名和url加载资源
    /// <param name="url">文件url</param>
    /// <param name="name">文件 名字</param>
    /// <returns></returns>
    private IEnumerator LoadLocalAsset(string url, string name, Action<bool, string, UnityEngine.Object> Finish)
    {

        string urllocal = "file:///" + url;
        WWW www = new WWW(urllocal);
        yield return www;

        bool isFinish = false;
        UnityEngine.Object asset = null;
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log("LoadLocalAsset - www.error:" + www.error);
            SingletonMono<NetCheck>.Instance.StopCheck();
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet, false);
            yield break;
        }

        if (www.isDone && www.isDone)
        {
            isFinish = true;
            // An empty file is deleted and fetched again. The ".ab" suffix is stripped because
            // LoadAssetAsync appends it, so "hero.ab" becomes "hero" and then "hero.ab" again. The
            // entry is removed first so the new request is not rejected as a duplicate.
            if (www.bytes.Length == 0)
            {
                Debug.Log("www.bytes.Length=0");
                if (File.Exists(url))
                {
                    File.Delete(url);
                }
                Debug.Log("重新下载" + name);

                string assetName = name;
                if (assetName.EndsWith(".ab"))
                {
                    assetName = assetName.Substring(0, assetName.Length - 3);
                }
                RemoveInLoadItems(name);
                LoadAssetAsync(assetName, Finish);
                yield break;
            }
            asset = www.assetBundle.mainAsset;
            UnityEngine.Debug.Log(string.Format(">>>>>>>>>>isDone!完成加载文件：{0}", urllocal));
        }
        www.assetBundle.Unload(false);
        www.Dispose();
        www = null;
        RemoveInLoadItems(name);
        // Finish receives the completion flag, the file name including ".ab", and the bundle's
        // main asset.
        if (Finish != null)
        {
            Finish(isFinish, name, asset);
        }

    }

    #region 工具方法--下载

    /// <summary>
    /// 同步下载资源
    /// </summary>
    /// <param name="downloadUrl"></param>
    /// <param name="SavePath"></param>
    private void SaveAssetSync(string downloadUrl, string SavePath)
    {
        HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(downloadUrl);
        WebResponse webResponse = httpWebRequest.GetResponse();
        Stream responseStream = webResponse.GetResponseStream();
        // The response is copied into this file 8 KB at a time until Read returns 0.
        FileStream stream2 = new FileStream(SavePath, FileMode.OpenOrCreate);
        long contentLength = webResponse.ContentLength;

        int outSize = 8192;//8K
        byte[] b = new byte[outSize];

        int s = responseStream.Read(b, 0, outSize);

        while (s > 0)
        {
            stream2.Write(b, 0, s);
            s = responseStream.Read(b, 0, outSize);
        }

        stream2.Close();
        responseStream.Close();
        Debug.LogFormat("同步下载{0}资源完成, 保存路径:{1}", downloadUrl, SavePath);
    }


    /// <summary>
    /// 异步下载资源
    /// </summary>
    /// <param name="downloadUrl"></param>
    /// <param name="SavePath"></param>
    private void SaveAssetsAsync(string downloadUrl, string SavePath, Action callBack)
    {
        Debug.LogFormat("资源开始下载{0}", downloadUrl);
        HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(downloadUrl);
        // ARData carries the save path, request and callback to GetResponseCallBack, because
        // BeginGetResponse returns immediately.
        ARData arData = new ARData(SavePath, webRequest, callBack);
        webRequest.BeginGetResponse(new AsyncCallback(GetResponseCallBack), arData);
    }

    private void GetResponseCallBack(IAsyncResult ar)
    {
        ARData arData = (ARData)ar.AsyncState;
        HttpWebRequest webRequest = arData.webRequest;
        // EndGetResponse completes the request started in SaveAssetsAsync.
        WebResponse response = webRequest.EndGetResponse(ar);
        Action cb = arData.callBack;
        // A zero content length is treated as a lost network. In that case the NoNet panel is
        // shown and the method returns before cb is called.
        if (response.ContentLength == 0) //无网络等情况时异步请求大小是0
        {
            Debug.Log("下载网络中断！");
            SingletonMono<NetCheck>.Instance.StopCheck();
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet, false);
            return;
        }
        Stream responseStream = response.GetResponseStream();
        FileStream fileStream = new FileStream(arData.savePath, FileMode.OpenOrCreate);
        int outSize = 8192;//8K
        byte[] bytes = new byte[outSize];
        int readSize = responseStream.Read(bytes, 0, outSize);
        // This uses the same chunked copy as SaveAssetSync, reading 8 KB at a time until Read
        // returns 0.
        while (readSize > 0)
        {
            fileStream.Write(bytes, 0, readSize);
            readSize = responseStream.Read(bytes, 0, outSize);
        }
        fileStream.Dispose();
        responseStream.Dispose();

        Debug.LogFormat("资源下载完成{0}", arData.savePath);
        // cb runs only after both streams are disposed, so the file is fully written when waiting
        // code reads it.
        cb?.Invoke();
    }


    #endregion

}

/// <summary>
/// Holds the state for one asynchronous download from SaveAssetsAsync until GetResponseCallBack.
/// </summary>
internal class ARData
{
    // 保存下载文件的路径
    public string savePath;
    public HttpWebRequest webRequest;
    public Action callBack;

    public ARData(string savePath, HttpWebRequest webRequest, Action callBack)
    {
        this.savePath = savePath;
        this.webRequest = webRequest;
        this.callBack = callBack;
    }
}
