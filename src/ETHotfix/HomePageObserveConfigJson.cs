/*
 * Downloads the observation-training button list and exposes its HomePageConfig rows by 0-based
 * position, without range checks.
 */
using System;
using LitJson;
using UnityEngine.Networking;

namespace ETHotfix
{
    //观察力训练-功能按钮
    public class HomePageObserveConfigJson : BaseJsonRemote<HomePageObserveConfigJson, HomePageConfig>
    {
        protected override void Start()
        {
            base.Start();
            string mHomePageObserveConfigJsonName = "HomePageObserveConfig";
            // Monthly pay selects a channel-specific file by appending the channel's enum name;
            // any other pay type keeps the shared base name.
            if (GlobalConfig.Instance.payTypeEnum.Equals(PayTypeEnum.MONTH_PAY))
            {
                mHomePageObserveConfigJsonName += GlobalConfig.Instance.channel.ToString();
            }
            DownLoadBaseJsonRemote(mHomePageObserveConfigJsonName);
        }

        public int Length()
        {
            return JsonList.Count;
        }

        public HomePageConfig GetInfo(int index)
        {
            return JsonList[index];
        }
    }
}
