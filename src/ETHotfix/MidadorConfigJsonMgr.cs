/*
 * Fetches a small JSON object holding one unit number from the asset-bundle server and serves it,
 * range-limited, through GetOpenUnit. The download coroutine is started from Unity's Start, so
 * calls made before it completes get the default.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using LitJson;

namespace ETHotfix
{
    public class MidadorConfig
    {
        public int unit;
    }
    /// <summary>
    /// Downloads midadorConfig.json once on Start. Until the download succeeds, config stays null.
    /// </summary>
    public class MidadorConfigJsonMgr : SingletonMono<MidadorConfigJsonMgr>
    {
        private MidadorConfig config;

        private void Start()
        {
            StartCoroutine(DownLoadFile());
        }

        public int GetOpenUnit()
        {
            // Before any successful download the value is 12. A downloaded value below 1 becomes 6
            // and one above 30 becomes 30, so 0 gives 6, 45 gives 30 and 8 stays 8.
            if (config == null)
            {
                return 12;
            }
            int unit = config.unit;
            if(unit < 1)
            {
                unit = 6;
            }
            if(unit > 30)
            {
                unit = 30;
            }
            Debug.Log("MidadorConfigJsonMgr-InitOpenUnit-unit:" + unit);
            return unit;
        }

        IEnumerator DownLoadFile()
        {
            UnityWebRequest m_webRequest = UnityWebRequest.Get(PathUtility.assetbundleServer + "midadorConfig.json");
            yield return m_webRequest.SendWebRequest();

            // Only a network error skips parsing; any other completed response body is handed to
            // JsonMapper.
            if (m_webRequest.isNetworkError)
            {
                Debug.Log("Download Error:" + m_webRequest.error);
            }
            else
            {
                string txt = m_webRequest.downloadHandler.text;
                Debug.Log("midador Config:" + txt);

                config = JsonMapper.ToObject<MidadorConfig>(txt);
                Debug.Log(config.unit);
            }
            //释放
            m_webRequest.downloadHandler.Dispose();
            // Runs after both branches, so the request is disposed even when the download failed.
            m_webRequest.Dispose();
        }
    }
}
