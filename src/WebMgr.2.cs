/*
 * Adds more server calls to the partial WebMgr class. Each request method joins urlPrefix with one
 * relative interface name and passes the request and callbacks straight to
 * WebConnector.Instance.HttpSendServer, which sends the request and calls back. PicList works
 * differently: it builds full image addresses from imageUrlPrefix and starts one HttpGetServer
 * download for each name that has a callback. It tags each download with an InfoHelp so results
 * can be matched to their names.
 */
using System;
using System.Collections.Generic;
using ETHotfix;
using UnityEngine;

/// <summary>
/// WebMgr 的其余接口：栏目、道具详情、拥有的头像皮肤、订购记录、活动日志，
/// 以及按名字批量下载图片。与 WebMgr.cs 一样只拼地址并交给 WebConnector
/// </summary>
public partial class WebMgr
{
    /// <summary>
    /// 图片资源地址前缀：栏目、道具、头像、皮肤图片的相对路径都拼在它后面
    /// </summary>
    public static string imageUrlPrefix = PathUtility.serverRoot + "img/";

    #region 接口名
    //栏目内容
    static string urlUnitColumn = "column/get";
    //道具详情
    static string urlPropDetails = "prop/getDetails";
    //用户拥有的某类道具（头像 head、皮肤 skin）
    static string urlOwnedWithCode = "prop/ownedWithCode";
    //订购记录
    static string urlAuthenList = "order/auth-list";
    //活动访问日志
    static string urlAddActivityLog = "activity/add-log";
    //活动中奖日志
    static string urlAddRewardLog = "activity/add-reward-log";
    //中奖历史
    static string urlRewardLogList = "activity/reward-log-list";
    //已兑奖数量
    static string urlRewardGetCount = "activity/reward-count";
    #endregion

    /// <summary>
    /// 批量下载图片时回传给回调的附加信息
    /// </summary>
    public class InfoHelp
    {
        //在请求列表中的序号
        public int index;
        //图片名（相对 imageUrlPrefix 的路径）
        public string name;
        //完整地址
        public string url;
    }

    /// <summary>
    /// Like every request method here, it checks and changes nothing, so a null request or callback
    /// reaches WebConnector as it is.
    /// </summary>
    public static void UnitColumnGet(UnitColumnRequest request, Action<UnitColumnResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + urlUnitColumn, request, callBack, callBackError);
    }

    public static void GetPropInfoByCode(UF_GetPropDetailsRequest request, Action<UF_GetPropDetailsResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + urlPropDetails, request, callBack, callBackError);
    }

    public static void GetOwnedWithCode(OwnedWithCodeRequest request, Action<OwnedWithCodeResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + urlOwnedWithCode, request, callBack, callBackError);
    }

    /// <summary>
    /// 订购记录：feepointList 为空表示没有订购
    /// </summary>
    public static void AuthenList(AuthenListRequest request, Action<AuthenListResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + urlAuthenList, request, callBack, callBackError);
    }

    /// <summary>
    /// 用户信息更新（新版请求，字段与 UF_InfoUpdateRequest 一致），与旧版走同一个接口
    /// </summary>
    public static void UsrInfoUpdate(UF_InfoUpdateRequest request, Action<UF_InfoUpdateResponse> callBack)
    {
        // Takes no error callback, so only the success callback is passed, and the address comes
        // from UriName.infoUpdate instead of one of the names listed above.
        WebConnector.Instance.HttpSendServer(urlPrefix + UriName.infoUpdate, request, callBack);
    }

    #region 活动日志
    public static void AddActivityLog(AddActivityLogRequest request, Action<AddActivityLogResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + urlAddActivityLog, request, callBack, callBackError);
    }

    public static void AddRewardLog(AddRewardLogRequest request, Action<AddRewardLogResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + urlAddRewardLog, request, callBack, callBackError);
    }

    public static void GetRewardLogList(GetRewardLogListRequest request, Action<GetRewardLogListResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + urlRewardLogList, request, callBack, callBackError);
    }

    public static void GetRewardGetCount(GetRewardGetCountRequest request, Action<GetRewardGetCountResponse> callBack, Action callBackError = null)
    {
        WebConnector.Instance.HttpSendServer(urlPrefix + urlRewardGetCount, request, callBack, callBackError);
    }
    #endregion

    /// <summary>
    /// 按名字下载图片：每个名字拼上 imageUrlPrefix 后下载，完成后调用 actions 里同名的回调，
    /// 参数为完整地址、贴图和附加信息（index 是名字在 names 中的序号）。没有回调的名字不下载
    /// </summary>
    public static void PicList(List<string> names, Dictionary<string, Action<string, Texture, InfoHelp>> actions)
    {
        // If either argument is null there is nothing to do. A null entry inside names would make
        // TryGetValue throw ArgumentNullException.
        if (names == null || actions == null)
        {
            return;
        }
        for (int i = 0; i < names.Count; i++)
        {
            string name = names[i];
            Action<string, Texture, InfoHelp> action;
            // A name with no callback, or with a null one, is skipped without a request, so its
            // index never appears in any result.
            if (!actions.TryGetValue(name, out action) || action == null)
            {
                continue;
            }
            // help and action are declared inside the loop, so each download's lambdas capture
            // their own copies. Responses may arrive in any order, and index tells the caller
            // which name each one was. A name listed twice is downloaded twice, with two indices,
            // and calls the same action both times.
            InfoHelp help = new InfoHelp { index = i, name = name, url = imageUrlPrefix + name };
            WebConnector.Instance.HttpGetServer(help.url, www =>
            {
                action(help.url, www.texture, help);
            }, bytes =>
            {
                // 代理下载只给字节，不解码成贴图
                action(help.url, null, help);
            });
        }
    }
}
