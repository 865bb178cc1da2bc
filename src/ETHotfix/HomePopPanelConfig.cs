/*
 * Reads a popup's settings from one column and decides whether to show it. Init keeps the online
 * window. From the first material of the fourth group it takes the background image and an
 * '@'-separated text giving button text, link and permission. GetActive then checks the window and
 * matches permission against the player's order state.
 */
using System;
using System.Collections.Generic;
namespace ETHotfix
{
    public class HomePopPanelConfig : Singleton<HomePopPanelConfig>
    {
        public string bgImgUrl;
        private string online;
        private string offline;
        private string permission;

        public string btnTxt;
        public string link;

        public static bool isShowActivity = false;
        public static bool isShowSign;

        public void Init()
        {
            UnityEngine.Debug.Log("获取活动页面！");
            UnitColumnRequest request = new UnitColumnRequest();
            request.appCode = GlobalConfig.Instance.appCode;
            request.code = "NL_sytc_column";
            WebMgr.UnitColumnGet(request, response =>
            {
                if (response.code == 0)
                {
                    online = response.data.onlineDate;
                    offline = response.data.offlineDate;
                    List<UnitColumnGroup> groups = response.data.groups;
                    // Expects at least four groups; only the first material of this group is read.
                    UnitColumnGroup group = groups[3];
                    LitJson.JsonData imageJson = LitJson.JsonMapper.ToObject(group.materials[0].imageUrl);
                    bgImgUrl = WebMgr.imageUrlPrefix + (string)imageJson["img0"];

                    string[] splits = group.materials[0].text.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
                    // Each part is set only if present, so a shorter text leaves the later fields
                    // as they were, which is null on first load.
                    if (splits.Length >= 1)
                    {
                        btnTxt = splits[0];
                    }
                    if (splits.Length >= 2)
                    {
                        link = splits[1];
                    }
                    if (splits.Length >= 3)
                    {
                        permission = splits[2];
                    }
                }

            });
        }

        public bool GetActive(bool isOrderPlayer)
        {
            if (!MyDateTool.BetweenDateTime(online, offline))
            {
                return false;
            }
            if (string.IsNullOrEmpty(permission))
            {
                return false;
            }
            // These are substring tests: a permission holding both words is true for either
            // player, and one holding neither gives false.
            if (permission.Contains("已订购") && isOrderPlayer)
            {
                return true;
            }
            if (permission.Contains("未订购") && !isOrderPlayer)
            {
                return true;
            }
            return false;
        }
    }
}
