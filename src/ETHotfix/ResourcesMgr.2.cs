/*
 * Downloads an image in a coroutine and hands the caller a sprite covering the whole texture, or a
 * failure result, so a caller loading several images one after another is never left waiting.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

namespace ETHotfix
{
    /// <summary>
    /// ResourcesMgr 的其余部分：从网络地址下载图片做成精灵
    /// </summary>
    public partial class ResourcesMgr
    {
        /// <summary>
        /// 下载 url 的图片，做成整张图、中心为轴心的精灵，回调 callback（name，是否成功，精灵）。
        /// 下载失败时回调 (name, false, null)，调用方按顺序串起多张图时不会停住
        /// </summary>
        public void LoadImg(string url, string name, Action<string, bool, Sprite> callback)
        {
            StartCoroutine(LoadImgCrt(url, name, callback));
        }

        private IEnumerator LoadImgCrt(string url, string name, Action<string, bool, Sprite> callback)
        {
            // The using block disposes the request after the callback has run.
            using (UnityWebRequest request = UnityWebRequestTexture.GetTexture(url))
            {
                yield return request.SendWebRequest();

                Sprite sprite = null;
                // Network and HTTP errors are logged; a null texture also yields failure, but
                // without a log entry.
                if (request.isNetworkError || request.isHttpError)
                {
                    Debug.LogError("ResourcesMgr-LoadImg: 图片下载失败 " + url + " " + request.error);
                }
                else
                {
                    Texture2D texture = DownloadHandlerTexture.GetContent(request);
                    if (texture != null)
                    {
                        texture.name = name;
                        // The rect spans the full texture and the pivot (0.5, 0.5) centres it, so
                        // a 256x128 image gives a 256x128 sprite pivoted at its middle.
                        sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                        sprite.name = name;
                    }
                }
                if (callback != null)
                {
                    // Success is reported exactly when a sprite was built, so the flag and the
                    // sprite always agree.
                    callback(name, sprite != null, sprite);
                }
            }
        }
    }
}
