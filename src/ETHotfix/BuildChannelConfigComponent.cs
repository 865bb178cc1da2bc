/*
 * Picks build settings per channel. InitConfig reads a JSON list from a Resources text asset and
 * finds the first entry whose channel equals GlobalConfig's channel name. It then copies that
 * entry's asset path, API flag, pay type and openUnit into GlobalConfig and resets a fixed set of
 * test and debug flags. If no entry matches, GlobalConfig is left unchanged. _instance is assigned
 * in Start, not Awake, so code reaching the component through _instance must wait until after this
 * Start.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine.UI;

namespace ETHotfix
{
    public class BuildChannelConfigComponent : MonoBehaviour
    {
        public static BuildChannelConfigComponent _instance;

        void Awake()
        {
            Debug.Log("BuildChannelConfigComponent-Awake()");
        }
        void Start()
        {
            Debug.Log("BuildChannelConfigComponent-Start()");
            _instance = this;
        }

        /// <summary>
        /// 在GameStart脚本第一次读取全局配置前初始化
        /// </summary>
        public void InitConfig()
        {
            Debug.Log("BuildChannelConfigComponent-InitConfig()");            
            // Concatenating with "" gives the enum member's name, e.g. ChannelEnum.evdabex becomes
            // "evdabex", which is then compared case-sensitively with each entry's channel.
            string channel = "" + GlobalConfig.Instance.channel;

            TextAsset buildConfigJson = Resources.Load<TextAsset>("Config/" + PathUtility.mBuildChannelConfig);
            List<BuildChannelConfig> configs = LitJson.JsonMapper.ToObject<List<BuildChannelConfig>>(buildConfigJson.text);
            if (configs != null && configs.Count > 0)
            {
                for (int j = 0; j < configs.Count; j++)
                {
                    if (configs[j].channel.Equals(channel))
                    {
                        Debug.Log("***************buildConfig***************");
                        // The string must match an AssetPath member name, or Enum.Parse throws and
                        // every later assignment in this block is skipped.
                        AssetPath assetsPathType = (AssetPath)Enum.Parse(typeof(AssetPath), configs[j].assetsPathType);
                        GlobalConfig.Instance.assetsPathType = assetsPathType;
                        GlobalConfig.Instance.isTestApi = configs[j].isTestApi;

                        // These values do not come from the JSON entry; every matched channel gets
                        // the same settings.
                        GlobalConfig.Instance.isProxy = false;
                        GlobalConfig.Instance.resHotfix = true;
                        GlobalConfig.Instance.userId = string.Empty;
                        GlobalConfig.Instance.testUnit = 0;
                        GlobalConfig.Instance.isTestOrder = false;
                        GlobalConfig.Instance.testReport = false;  
                        GlobalConfig.Instance.isTestGrade = false;                      
                        GlobalConfig.Instance.isClrPlayerPrefs = false;
                        GlobalConfig.Instance.localEnv = false;

                        GlobalConfig.Instance.gameAccessEnum = GameAccessTypeEnum.Normal;
                        // payTypeEnum likewise must name a PayTypeEnum member exactly.
                        PayTypeEnum payType = (PayTypeEnum)Enum.Parse(typeof(PayTypeEnum), configs[j].payTypeEnum);
                        GlobalConfig.Instance.payTypeEnum = payType;
                        GlobalConfig.Instance.gameNormal.isFoundation = true;
                        GlobalConfig.Instance.gameNormal.isPaySDK = true;
                        GlobalConfig.Instance.gameNormal.isTestPlayAgain = false;
                        GlobalConfig.Instance.gameNormal.openUnit = configs[j].openUnit;
                        // Only the first matching entry is applied; later duplicates are ignored.
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// LitJson fills these public fields by name, so JSON keys must match them exactly.
        /// </summary>
        public class BuildChannelConfig
        {
            public string channel;
            public string assetsPathType;
            public bool isTestApi;
            public string payTypeEnum; //支付方式
            public int openUnit;            
        }
    }
}
