/*
 * Adds to DataMgr the state written by the home page course buttons, loading of the current avatar
 * prefab, a coin refresh from the game server, and the mobile-data download consent kept in
 * PlayerPrefs. GetHeadPhoImg and GetCoin answer asynchronously through callbacks. The consent is
 * stored under one PlayerPrefs key, so it lasts across runs.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// DataMgr 的其余部分：当前头像的预制体、从服务器取金币、流量下载许可、首页课程按钮的点击状态
    /// </summary>
    public partial class DataMgr
    {
        /// <summary>
        /// 限免课程今天的次数已用完（FixUnitManager 点击时写入）
        /// </summary>
        [HideInInspector]
        public bool isLimitCountUseOver;

        /// <summary>
        /// 单元复习是否免费进入（FixUnitManager 的 contentlist 按钮写入）
        /// </summary>
        [HideInInspector]
        public bool isFreePlay;

        /// <summary>
        /// 最后点击的课程编码（FixUnitManager 的 contentlist 按钮写入）
        /// </summary>
        [HideInInspector]
        public string objectCode;

        private const string DownLoadStateKey = "DownLoadState";

        /// <summary>
        /// 从资源服务器载入当前头像（GetHeadImg）的预制体，实例化一份交给 callback（物体，资源名）。
        /// 实例不挂在任何节点下，由调用方取用后销毁；载入失败时不回调
        /// </summary>
        public void GetHeadPhoImg(Action<GameObject, string> callback)
        {
            // The asset path is looked up from the current avatar id through HeadImageJsonMgr.
            string path = HeadImageJsonMgr.Instance.GetHeadPrefabPathById(GetHeadImg());
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(path, (obj, name) =>
            {
                if (null == obj)
                {
                    Debug.LogError("DataMgr-GetHeadPhoImg: 头像载入失败 " + path);
                    return;
                }
                // Each call makes a fresh instance. Without a callback it is destroyed at once so
                // nothing is left behind in the scene.
                GameObject pho = GameObject.Instantiate(obj);
                if (callback != null)
                {
                    callback(pho, name);
                }
                else
                {
                    GameObject.Destroy(pho);
                }
            }, -1, false, null, AssetType.REMOTE));
        }

        /// <summary>
        /// 从游戏服务器取当前用户的金币数，写进 Player.coin 并通知金币事件，然后调用 callback。
        /// 游戏服务器只有登录接口返回金币总数（prop/addCoins 只回结果码），所以用当前用户Id重发登录请求；
        /// 请求失败时保留本地金币数，仍然调用 callback
        /// </summary>
        public void GetCoin(Action callback)
        {
            Singleton<WebMgr>.Instance.Login(LoginModule.NewLoginRequest(ID.usrId), response =>
            {
                if (response.code == 0)
                {
                    // A negative total is clamped, so -5 from the server is stored as 0.
                    Player.coin = response.coins < 0 ? 0 : response.coins;
                    if (UpdateCoinEvent != null)
                    {
                        UpdateCoinEvent(Player.coin);
                    }
                }
                else
                {
                    Debug.LogError("DataMgr-GetCoin: 获取金币失败 " + response.text);
                }
                // The callback runs after both success and error codes, so callers go on even when
                // the coin count did not change.
                if (callback != null)
                {
                    callback();
                }
            });
        }

        /// <summary>
        /// 用户已允许用流量下载课程资源（流量消费提示面板点“是”），记在 PlayerPrefs 里，以后不再提示
        /// </summary>
        public void SetDownLoadState()
        {
            PlayerPrefs.SetInt(DownLoadStateKey, 1);
            // Save writes at once, so the consent survives if the app is killed before a normal
            // shutdown.
            PlayerPrefs.Save();
        }

        /// <summary>
        /// 用户是否已允许用流量下载课程资源；false 时首页课程按钮先弹出流量消费提示
        /// </summary>
        public bool GetDownLoadState()
        {
            // A missing key or any stored value other than 1 counts as not allowed.
            return PlayerPrefs.GetInt(DownLoadStateKey, 0) == 1;
        }
    }
}
