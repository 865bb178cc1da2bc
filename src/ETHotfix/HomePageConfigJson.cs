/*
 * Defines the HomePageConfig row and three managers for the practice, language-judgement and
 * logic-training button panels, each downloading its own list of these rows. Each manager builds
 * its file name the same way: a fixed base name, with the channel's enum name appended under
 * monthly pay. Changing the pay type or the channel therefore changes which file is fetched.
 * Length and GetInfo expose the rows by 0-based position, with no range or null checks.
 */
using System;
using LitJson;
using UnityEngine.Networking;

namespace ETHotfix
{
    public class HomePageConfig
    {
        public int locationIndex;
        public string imgName;
        public string btnText;
        public string functionLink;
        public bool pay;
    }

    //练习模块-功能按钮
    public class HomePageConfigJson : BaseJsonRemote<HomePageConfigJson, HomePageConfig>
    {
        protected override void Start()
        {
            base.Start();
            // Under monthly pay the file becomes this base name plus the channel name; otherwise
            // every channel reads the shared base file.
            string mHomePageConfigJsonName = "HomePageConfig";
            if (GlobalConfig.Instance.payTypeEnum.Equals(PayTypeEnum.MONTH_PAY))
            {
                mHomePageConfigJsonName += GlobalConfig.Instance.channel.ToString();
            }
            DownLoadBaseJsonRemote(mHomePageConfigJsonName);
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

    //语言判断-功能按钮
    public class HomePageJudgeConfigJson : BaseJsonRemote<HomePageJudgeConfigJson, HomePageConfig>
    {
        protected override void Start()
        {
            base.Start();
            // Same naming rule as HomePageConfigJson, applied to a different base name.
            string mHomePageJudgeConfigJsonName = "HomePageJudgeConfig";
            if (GlobalConfig.Instance.payTypeEnum.Equals(PayTypeEnum.MONTH_PAY))
            {
                mHomePageJudgeConfigJsonName += GlobalConfig.Instance.channel.ToString();
            }
            DownLoadBaseJsonRemote(mHomePageJudgeConfigJsonName);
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

    //思维训练-功能按钮
    public class HomePageLogicConfigJson : BaseJsonRemote<HomePageLogicConfigJson, HomePageConfig>
    {
        protected override void Start()
        {
            base.Start();
            // Same naming rule again; only the base name differs.
            string mHomePageLogicConfigJsonName = "HomePageLogicConfig";
            if (GlobalConfig.Instance.payTypeEnum.Equals(PayTypeEnum.MONTH_PAY))
            {
                mHomePageLogicConfigJsonName += GlobalConfig.Instance.channel.ToString();
            }
            DownLoadBaseJsonRemote(mHomePageLogicConfigJsonName);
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
