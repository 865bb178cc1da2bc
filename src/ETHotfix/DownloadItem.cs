/*
 * Wraps one WWW download of an asset bundle or a sound. Start opens the request, and the owner
 * polls CheckIsDone, which restarts a failed download while retries remain. When CheckIsDone
 * returns true, the owner calls _FireLoadCompleted so subscribers receive the item and its
 * whole-bundle callback, and then calls Dispose. One constructor serves callers that only need
 * completion (action1); the other serves callers that want the loaded asset (action), with an
 * index and an optional callback for the whole bundle.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 一个资源包的下载：Start 开始下载，CheckIsDone 查询是否完成，
    /// _FireLoadCompleted 在完成后触发 LoadCompletedEvent，用完 Dispose 释放下载
    /// </summary>
    public class DownloadItem<T> : IDisposable where T : UnityEngine.Object
    {
        public string url;
        public int version;
        public uint crc;
        public int priority;
        /// <summary>
        /// 下载失败时还可以重试的次数
        /// </summary>
        public int retryTimes;
        public string bundleName;
        /// <summary>
        /// 资源回调（资源，序号或包名）
        /// </summary>
        public Action<T, string> action;
        /// <summary>
        /// 只需要知道完成的回调（声音）
        /// </summary>
        public Action action1;
        /// <summary>
        /// Stays -1 unless the asset-callback constructor is given an index.
        /// </summary>
        public int index = -1;
        public bool returnAB;
        public Action<AssetBundle> returnABcallBack;

        public WWW www;

        /// <summary>
        /// 下载完成事件：参数是下载项和要拿到整个资源包的回调
        /// </summary>
        public event Action<DownloadItem<T>, Action<AssetBundle>> LoadCompletedEvent;

        private bool useCache;

        /// <summary>
        /// Completion-only form: action stays null and index stays -1.
        /// </summary>
        public DownloadItem(string url, int version, uint crc, int priority, int retryTimes, string bundleName, Action action1)
        {
            this.url = url;
            this.version = version;
            this.crc = crc;
            this.priority = priority;
            this.retryTimes = retryTimes;
            this.bundleName = bundleName;
            this.action1 = action1;
        }

        public DownloadItem(string url, int version, uint crc, int priority, int retryTimes, string bundleName, Action<T, string> action, int index = -1, bool returnAB = false, Action<AssetBundle> returnABcallBack = null)
        {
            this.url = url;
            this.version = version;
            this.crc = crc;
            this.priority = priority;
            this.retryTimes = retryTimes;
            this.bundleName = bundleName;
            this.action = action;
            this.index = index;
            this.returnAB = returnAB;
            this.returnABcallBack = returnABcallBack;
        }

        /// <summary>
        /// 开始下载（useCache 记下来供重试时沿用；资源包不做本地缓存）
        /// </summary>
        public void Start(bool useCache)
        {
            this.useCache = useCache;
            // A retry disposes the failed request before opening a new one, so only one WWW is
            // held at a time.
            if (www != null)
            {
                www.Dispose();
            }
            www = new WWW(url);
        }

        /// <summary>
        /// 下载是否结束（成功或失败）；出错时还有重试次数就重新下载
        /// </summary>
        public bool CheckIsDone()
        {
            if (www == null)
            {
                return false;
            }
            if (!www.isDone)
            {
                return false;
            }
            if (!string.IsNullOrEmpty(www.error) && retryTimes > 0)
            {
                retryTimes--;
                Debug.Log("重新下载:" + url + " " + www.error);
                Start(useCache);
                return false;
            }
            // Reached on both success and final failure.
            return true;
        }

        public void _FireLoadCompleted()
        {
            if (LoadCompletedEvent != null)
            {
                // Subscribers get returnABcallBack, which is null when the caller did not ask for
                // the whole bundle.
                LoadCompletedEvent(this, returnABcallBack);
            }
        }

        public void Dispose()
        {
            if (www != null)
            {
                www.Dispose();
                // Setting www to null makes CheckIsDone return false afterwards instead of reading
                // a disposed request.
                www = null;
            }
        }

        public override string ToString()
        {
            return bundleName + "(" + url + ")";
        }
    }
}
