using UnityEngine;
using ETHotfix;
using LitJson;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace ETHotfix
{
    //通道配置表
    public class ChannelConfigJson
    {
        /// <summary>
        /// 通道编号
        /// </summary>
        public string channel;
        /// <summary>
        /// 默认会话框进入OrderPanel的按键
        /// </summary>
        public int enterKey;
        /// <summary>
        /// 是否强制退出，参数forceQuitApp确定
        /// </summary>
        public bool homepageForceQuitApp;
        /// <summary>
        /// 退出时返回的首页
        /// </summary>
        public string pkHomePanel;
        public int homeKey;
        /// <summary>
        /// 获取终端类型，1强制获取，0非强制获取
        /// </summary>
        public string homepageAssetType;
    }
}
