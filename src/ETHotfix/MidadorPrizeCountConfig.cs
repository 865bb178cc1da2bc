/********************************************************
    功能：福建 奖品最大值
 *******************************************************/
using UnityEngine;
using ETHotfix;
using System;
using LitJson;

namespace ETHotfix
{
    /// <summary>
    /// On Start, fetches a remote JSON config of per-prize maximum counts and answers lookups by
    /// prize name from the parsed lists.
    /// </summary>
    public class MidadorPrizeCountConfig : SingletonMono<MidadorPrizeCountConfig>
    {
        private MidadorPrizeMaxCount data = null;
        void Start()
        {
            Download("MidadorPrizeMaxCountConfig");
        }

        /// <summary>
        /// 获取当前奖品的最大值
        /// </summary>
        /// <param name="prizeName"></param>
        /// <returns></returns>
        public int GetPrizeMaxCount(string prizeName)
        {
            // Until the asynchronous download finishes and parses, data stays null, so early
            // callers get 0 rather than a count.
            if (data == null)
            {
                Debug.LogError("ERROR!!!MidadorPrizeCountConfig,GetPrizeMaxCount,data is null");
                return 0;
            }

            // The two lists are parallel: the position of a name in prizekeys picks the entry in
            // maxCountValues, e.g. keys [a, b] with values [5, 9] gives 9 for b.
            int index = data.prizekeys.IndexOf(prizeName);
            if (index < 0)
            {
                Debug.LogError("ERROR!!!MidadorPrizeCountConfig,GetPrizeMaxCount,不存在键值：" + prizeName);
                return 0;
            }

            return data.maxCountValues[index];
        }

        /// <summary>
        /// 下载并解析奖品最大值配置
        /// </summary>
        /// <param name="abName"></param>
        private void Download(string abName)
        {
            if (string.IsNullOrEmpty(abName))
            {
                Debug.LogError("ERROR!!!MidadorPrizeCountConfigDownload function,abName is null");
                return;
            }
            //加载资源
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<TextAsset>(abName, (TextAsset ta, string name) =>
            {
                Debug.LogError("file:" + abName + ".json content:" + ta.text);
                // Assigning data here is what makes GetPrizeMaxCount start returning real values;
                // no other code in the class sets it.
                data = JsonMapper.ToObject<MidadorPrizeMaxCount>(ta.text);
                Debug.Log("file:" + abName + ".json parse finish");
            }, -1, false, null, AssetType.REMOTE));
        }
    }
}
