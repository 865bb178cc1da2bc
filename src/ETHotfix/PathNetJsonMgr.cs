/*
 * Resolves per-channel server addresses from the path config list and writes them into
 * PathUtility's static fields. Init asks GetPaths for the five addresses of the configured
 * channel, then picks the asset bundle server by the asset path type and the API prefix by the
 * test-API flag. GetIndex finds the channel's row once and caches it, and the carrier and APK
 * version getters reuse that row, with fixed fallbacks when no row matches.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    public class PathNetJsonMgr : BaseJson<PathNetJsonMgr, PathNetJson>
    {
        /// <summary>
        /// Cached row index of the channel; stays -1 until a row has matched.
        /// </summary>
        private int channelIndex = -1;
        public PathNetJsonMgr() : base(PathUtility.mPathNetJson)
        { 

        }

        public void Init()
        {
            Debug.Log("PathNetJsonMgr-Init");

            // Slots: 0 asset path, 1 asset test path, 2 asset test APK path, 3 test API prefix, 4
            // normal API prefix.
            string[] paths = GetPaths(SingletonMono<GlobalConfig>.Instance.channel);

            switch (SingletonMono<GlobalConfig>.Instance.assetsPathType)
            {
                case AssetPath.Normal:
                    PathUtility.assetbundleServer = paths[0];
                    break;
                case AssetPath.InnerTest:
                    PathUtility.assetbundleServer = paths[1];
                    break;
                case AssetPath.Test:
                    PathUtility.assetbundleServer = paths[2];
                    break;
                default:
                    PathUtility.assetbundleServer = paths[0];
                    break;
            }

            // Runs after the switch so that, for a developer game flagged with local resources,
            // the StreamingAssets Android folder overrides whichever server was chosen.
            if (GameAccessTypeEnum.DeveloperGame.Equals(SingletonMono<GlobalConfig>.Instance.gameAccessEnum) && SingletonMono<GlobalConfig>.Instance.developerGame.isLocalRes)
            {
                PathUtility.assetbundleServer = Application.streamingAssetsPath + "/Android/";
            }

            if (SingletonMono<GlobalConfig>.Instance.isTestApi)
            {
                PathUtility.urlGamePrefix = paths[3];
            }
            else
            {
                PathUtility.urlGamePrefix = paths[4];
            }
            Debug.Log("资源服务器地址：" + PathUtility.assetbundleServer);
            Debug.Log("API接口地址：" + PathUtility.urlGamePrefix);
        }

        public string[] GetPaths(ChannelEnum channelEnum)
        {
            // Built-in defaults in the same slot order, returned unchanged when no row matches the
            // channel.
            string[] path = new string[5]{ "http://cdn.example/games/NLDMX/",
                                           "http://cdn.example/games/MyTestNLDMX/",//测试地址
                                           "http://cdn.example/games/TestNLDMX/",//外网测试地址
                                           "http://203.0.113.30:7999/ar/province-api-v1/",//测试地址
                                           "http://api.example:8889/province-api/"};//正确地址
            int index = GetIndex(channelEnum);
            if (index>=0)
            {
                path[0] = JsonList[index].assetPath;
                path[1] = JsonList[index].assetTestPath;
                path[2] = JsonList[index].assetTestApkPath;
                path[3] = JsonList[index].testPath;
                path[4] = JsonList[index].normalPath;
            }
            else
            {
                Debug.LogError("地址获取失败！");
            }

            return path;
        }

        private int GetIndex(ChannelEnum channelEnum)
        {
            // Once a row has matched, its index is returned for every later call, whatever channel
            // is passed; a miss leaves -1, so the search repeats on the next call.
            if (channelIndex >=0)
            {
                return channelIndex;
            }
            for (int i = 0; i < JsonList.Count;i++)
            {
                if (channelEnum.ToString().Equals(JsonList[i].channel))
                {
                    Debug.Log("channelIndex获取成功！");
                    channelIndex = i;
                    break;
                }
            }
            return channelIndex;
        }

        public string GetCarrier(ChannelEnum channelEnum)
        {
            // Fallback used when no row matches the channel.
            string carrier = "ott";
            int index = GetIndex(channelEnum);
            if (index >= 0)
            {
                carrier = JsonList[index].carrier;
            }

            return carrier;
        }

        public string GetApkVersion(ChannelEnum channelEnum)
        {
            string apkVersion = "1.0.0";
            int index = GetIndex(channelEnum);
            if (index >= 0)
            {
                apkVersion = JsonList[index].apkVersion;
            }

            return apkVersion;
        }
    }
}
