using UnityEngine;
using ETHotfix;
using LitJson;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace ETHotfix
{
    public class DebugConfigMgr : SingletonMono<DebugConfigMgr>
    {
        private class DebugConfigData
        {
            public bool debug;
        }

        private DebugConfigData data;

        void Start()
        {
            Download("DebugConfig");
        }

        public bool GetDebug()
        {
            if (data == null)
            {
                Debug.LogError("DebugConfigMgr,Download,data=null");
                return false;
            }
            return data.debug;
        }

        private void Download(string abName)
        {
            if (string.IsNullOrEmpty(abName))
            {
                Debug.LogError("ERROR!!!" + GetType() + "Download, " + abName + " is null");
                return;
            }
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<TextAsset>(abName, (TextAsset ta, string name) =>
            {
                Debug.Log("download file:" + abName + ".json content:" + ta.text);
                data = JsonMapper.ToObject<DebugConfigData>(ta.text);
                Debug.Log("download file:" + abName + ".json parse finish");
                Debug.unityLogger.logEnabled = data.debug;
            }, -1, false, null, AssetType.REMOTE));
        }
    }
}
