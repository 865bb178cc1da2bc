using System;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// DataMgr 的其余部分：当前头像的预制体
    /// </summary>
    public partial class DataMgr
    {
        /// <summary>
        /// 从资源服务器载入当前头像（GetHeadImg）的预制体，实例化一份交给 callback（物体，资源名）。
        /// 实例不挂在任何节点下，由调用方取用后销毁；载入失败时不回调
        /// </summary>
        public void GetHeadPhoImg(Action<GameObject, string> callback)
        {
            string path = HeadImageJsonMgr.Instance.GetHeadPrefabPathById(GetHeadImg());
            StartCoroutine(SingletonMono<ResourcesMgr>.Instance.LoadAssetbundleServerCrt<GameObject>(path, (obj, name) =>
            {
                if (null == obj)
                {
                    Debug.LogError("DataMgr-GetHeadPhoImg: 头像载入失败 " + path);
                    return;
                }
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
    }
}
