/*
 * Downloads the list of home page bottom buttons and exposes it by position; each row carries a
 * unit number, a label and a pay flag.
 */
using System;
using LitJson;
using UnityEngine.Networking;

namespace ETHotfix
{
    public class HomePageButtomBtn
    {
        public int unit;
        public string btnText;
        public bool pay;
    }

    //功能按钮
    public class HomePageButtomBtnsConfigJson : BaseJsonRemote<HomePageButtomBtnsConfigJson, HomePageButtomBtn>
    {
        protected override void Start()
        {
            base.Start();
            // Under monthly pay the channel's enum name is appended, so each channel fetches its
            // own file; other pay types share the base file.
            string mHomePageButtomBtnsConfigName = "HomePageMainPnlButtomBtns";
            if(GlobalConfig.Instance.payTypeEnum.Equals(PayTypeEnum.MONTH_PAY))
            {
                mHomePageButtomBtnsConfigName += GlobalConfig.Instance.channel.ToString();
            }
            DownLoadBaseJsonRemote(mHomePageButtomBtnsConfigName);
        }

        public int Length()
        {
            // GetInfo takes a 0-based position below this count.
            return JsonList.Count;
        }

        public HomePageButtomBtn GetInfo(int index)
        {
            return JsonList[index];
        }
    }
}
