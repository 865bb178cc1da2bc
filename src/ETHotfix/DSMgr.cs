/*
 * Loads a page's ordering setup from the column service and keeps it in shared state for the order
 * panel. InitPage fetches the page, checks its online window, then walks the groups. An order-type
 * group that fits the channel fills orderBtnsConfigs with payment options, an order-images group
 * fills exp_btns_dic, and orderPanelBgImgUrl tracks the background image. GetDS reads
 * orderBtnsConfigs afterwards, so it only finds products once InitPage has parsed a matching
 * group.
 */
using System.Collections.Generic;
using System;
using LitJson;
using UnityEngine;

namespace ETHotfix
{
    public class DSMgr : Singleton<DSMgr>
    {
        /// <summary>
        /// Static and shared: set from the page's own img0, then replaced by the image of each
        /// order-type group that has a channel part.
        /// </summary>
        public static string orderPanelBgImgUrl;
        public static List<string> NLDMX_ORDER_CODE = new List<string>();

        public const string NLDMX_BAS = "nldmx-bas";
        public const string NLDMX_INC = "nldmx-inc";
        public const string NLDMX_ADV = "nldmx-adv";
        public const string NLDMX_ALL = "nldmx-all";
        public const string NLDMX_DIS = "nldmx-dis";

        /// <summary>
        /// Rebuilt by InitPage for each usable order-type group, so the last one that matches the
        /// channel wins; it is left as it was when none matches.
        /// </summary>
        public List<OrderPayBtnConfig> orderBtnsConfigs = new List<OrderPayBtnConfig>();

        /// <summary>
        /// Keyed by material name and rebuilt from the order-images group.
        /// </summary>
        public Dictionary<string, OrderExpBtnConfig> exp_btns_dic = new Dictionary<string, OrderExpBtnConfig>();

        /// <summary>
        /// Last reply with code 0, stored before the online check, so it is kept even when the page
        /// is offline.
        /// </summary>
        public UnitColumnResponse unitResponse;

        /// <summary>
        /// Returns dsCode as an int for the first entry whose productId matches, or -1. Example:
        /// dsCode "3" gives 3; "3a" makes Convert throw, the loop breaks and later entries with the
        /// same productId are not tried, so the result is -1.
        /// </summary>
        public int GetDS(string productId)
        {
            for (int i = 0; i < orderBtnsConfigs.Count; i++)
            {
                if (orderBtnsConfigs[i].productId.Equals(productId))
                {
                    try
                    {
                        return Convert.ToInt32(orderBtnsConfigs[i].dsCode);
                    }
                    catch (Exception)
                    {
                        break;
                    }
                }
            }
            return -1;
        }

        public void InitPage(ChannelEnum channel, string pageCode, Action<bool> callback)
        {
            UnitColumnRequest request = new UnitColumnRequest();
            request.appCode = GlobalConfig.Instance.appCode;
            request.code = pageCode;
            WebMgr.UnitColumnGet(request, response =>
            {
                if (response.code == 0)
                {
                    unitResponse = response;
                    // Outside the online window the callback gets false and no groups are parsed,
                    // so earlier button data stays.
                    bool online = MyDateTool.BetweenDateTime(response.data.onlineDate, response.data.offlineDate);
                    if (!online)
                    {
                        if (callback != null)
                        {
                            callback(online);
                        }
                        return;
                    }
                    List<UnitColumnGroup> groups = response.data.groups;
                    JsonData data = JsonMapper.ToObject(response.data.imageUrl);
                    DSMgr.orderPanelBgImgUrl = WebMgr.imageUrlPrefix + (string)data["img0"];
                    for (int i = 0; i < groups.Count; i++)
                    {
                        string name = groups[i].name;
                        // Splits on ASCII and full-width brackets and drops empty pieces, so
                        // "订购类型（common）" gives ["订购类型", "common"], and a name without brackets
                        // gives one piece.
                        string[] splits = name.Split(new char[] { '(', ')', '（', '）' }, StringSplitOptions.RemoveEmptyEntries);
                        if ("订购类型".Equals(splits[0].Trim()))
                        {
                            if (splits.Length > 1)
                            {
                                JsonData imageJson = JsonMapper.ToObject(groups[i].imageUrl);
                                string url = (string)imageJson["img0"];
                                // Runs before the channel test, so a group for another channel
                                // still replaces the background.
                                DSMgr.orderPanelBgImgUrl = WebMgr.imageUrlPrefix + url;
                                string channelDes = splits[1].Trim();
                                bool usable = false;
                                // "common" matches every channel regardless of case; otherwise the
                                // part must contain the enum's name as a substring.
                                if ("common".Equals(channelDes.ToLower()))
                                {
                                    usable = true;
                                }
                                else if (channelDes.Contains(channel.ToString()))
                                {
                                    usable = true;
                                }

                                if (usable)
                                {
                                    orderBtnsConfigs.Clear();
                                    List<UnitColumnMaterials> materials = groups[i].materials;
                                    for (int j = 0; j < materials.Count; j++)
                                    {
                                        OrderPayBtnConfig btnConfig = new OrderPayBtnConfig();
                                        btnConfig.name = materials[j].name;
                                        string[] subsplits = materials[j].text.Split(new char[] { '@' }, StringSplitOptions.RemoveEmptyEntries);
                                        btnConfig.price_ordered = subsplits[0];
                                        btnConfig.price_normal = subsplits[1];
                                        btnConfig.dsCode = subsplits[2];
                                        btnConfig.productId = subsplits[3];

                                        // The image JSON must have keys img0 to img3; an empty
                                        // value gives an empty URL rather than the bare prefix.
                                        Dictionary<string, string> lessonUrlDic = JsonMapper.ToObject<Dictionary<string, string>>(materials[j].imageUrl);
                                        btnConfig.imgUrl = string.IsNullOrEmpty(lessonUrlDic["img0"]) ? string.Empty : WebMgr.imageUrlPrefix + lessonUrlDic["img0"];
                                        btnConfig.selectedUrl = string.IsNullOrEmpty(lessonUrlDic["img1"]) ? string.Empty : WebMgr.imageUrlPrefix + lessonUrlDic["img1"];
                                        btnConfig.tagUrl = string.IsNullOrEmpty(lessonUrlDic["img2"]) ? string.Empty : WebMgr.imageUrlPrefix + lessonUrlDic["img2"];
                                        btnConfig.orderedTagUrl = string.IsNullOrEmpty(lessonUrlDic["img3"]) ? string.Empty : WebMgr.imageUrlPrefix + lessonUrlDic["img3"];
                                        orderBtnsConfigs.Add(btnConfig);
                                    }
                                }
                            }
                        }
                        else if ("订购相关图片".Equals(splits[0].Trim()))
                        {
                            // Add throws on a repeated material name, so names in this group must
                            // be unique.
                            exp_btns_dic.Clear();
                            List<UnitColumnMaterials> materials = groups[i].materials;
                            for (int j = 0; j < materials.Count; j++)
                            {
                                OrderExpBtnConfig btnConfig = new OrderExpBtnConfig();
                                btnConfig.name = materials[j].name;
                                Dictionary<string, string> lessonUrlDic = JsonMapper.ToObject<Dictionary<string, string>>(materials[j].imageUrl);
                                btnConfig.imgUrl = string.IsNullOrEmpty(lessonUrlDic["img0"]) ? string.Empty : WebMgr.imageUrlPrefix + lessonUrlDic["img0"];
                                btnConfig.selectedUrl = string.IsNullOrEmpty(lessonUrlDic["img1"]) ? string.Empty : WebMgr.imageUrlPrefix + lessonUrlDic["img1"];
                                exp_btns_dic.Add(materials[j].name, btnConfig);
                            }

                        }
                    }
                    // Reached only when the page is online, so this reports true.
                    if (callback != null)
                    {
                        callback(online);
                    }
                }
                else
                {
                    // A failed request also reports false, the same as an offline page.
                    if (callback != null)
                    {
                        callback(false);
                    }
                }
            });
        }

        
    }
}
