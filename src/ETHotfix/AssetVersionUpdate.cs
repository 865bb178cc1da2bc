/*
 * Runs a batch of download coroutines one after another on this singleton and reports whether a
 * batch is in progress. StartUpdate cancels any running batch first, so at most one batch runs at
 * a time. StopDownThread clears the flag at once.
 */
using System.Collections;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 资源版本更新：下载期间 IsLoading 为 true（地图界面此时不响应操作），
    /// 断网时 StopDownThread 停止下载
    /// </summary>
    public class AssetVersionUpdate : SingletonMono<AssetVersionUpdate>
    {
        private bool isLoading;
        private Coroutine updateCoroutine;

        public bool IsLoading
        {
            get { return isLoading; }
        }

        /// <summary>
        /// 依次执行一组下载（每个是一个协程），全部完成后 IsLoading 变回 false
        /// </summary>
        public void StartUpdate(params IEnumerator[] downloads)
        {
            StopDownThread();
            updateCoroutine = StartCoroutine(UpdateCrt(downloads));
        }

        private IEnumerator UpdateCrt(IEnumerator[] downloads)
        {
            isLoading = true;
            if (downloads != null)
            {
                for (int i = 0; i < downloads.Length; i++)
                {
                    if (downloads[i] != null)
                    {
                        // Yielding a nested IEnumerator makes Unity run it to the end before the
                        // next download starts. Null entries are skipped.
                        yield return downloads[i];
                    }
                }
            }
            isLoading = false;
            updateCoroutine = null;
        }

        /// <summary>
        /// 停止正在进行的下载
        /// </summary>
        public void StopDownThread()
        {
            if (updateCoroutine != null)
            {
                // Stopping the outer coroutine means the end of UpdateCrt never runs, so isLoading
                // is cleared below instead.
                StopCoroutine(updateCoroutine);
                updateCoroutine = null;
            }
            isLoading = false;
        }
    }
}
