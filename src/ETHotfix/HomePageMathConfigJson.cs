/*
 * Downloads the math-thinking button list and exposes its HomePageConfig rows by 0-based position,
 * without range checks.
 */
using System;
using LitJson;
using UnityEngine.Networking;

namespace ETHotfix
{
    //数学思维-功能按钮
    public class HomePageMathConfigJson : BaseJsonRemote<HomePageMathConfigJson, HomePageConfig>
    {
        protected override void Start()
        {
            base.Start();
            string mHomePageMathConfigJsonName = "HomePageMathConfig";
            // Monthly pay selects a channel-specific file by appending the channel's enum name;
            // any other pay type keeps the shared base name.
            if (GlobalConfig.Instance.payTypeEnum.Equals(PayTypeEnum.MONTH_PAY))
            {
                mHomePageMathConfigJsonName += GlobalConfig.Instance.channel.ToString();
            }
            DownLoadBaseJsonRemote(mHomePageMathConfigJsonName);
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
