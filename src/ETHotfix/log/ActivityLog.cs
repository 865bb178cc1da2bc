/*
 * Static helpers that build activity, reward and reward-history requests and hand them to WebMgr,
 * whose success handler receives a response with a code field where 0 means success. The two Add
 * methods only log the outcome; the two query methods pass their result to a caller callback,
 * falling back to null or 0 when the code is not 0. The query methods pass null for the failure
 * handler, so the caller's callback is invoked only from the success handler.
 */
using ETHotfix;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix.log
{
    //活动相关日志
    public class ActivityLog
    {
        /// <summary>
        /// 日志打印活动
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="code">入口</param>
        /// <param name="orderType"></param>
        public static void AddActivityLog(string userid, string code, string orderType)
        {
            // Apart from userid, code and orderType, every field is a fixed value, and the user id
            // is also sent as the mobile number.
            AddActivityLogRequest request = new AddActivityLogRequest();
            request.userid = userid;
            request.score = "1";
            request.code = code;
            request.sn = "0";
            request.appVersion = "hd";
            request.carrier = "cm";
            request.platform = "hw-20";
            request.city = "350000";
            request.duration = 10;
            request.exp = 0;
            request.integral = 0;
            request.mobile = userid;
            request.orderType = orderType;
            request.role = "guest";
            request.entry = "Lancher_R0";
            WebMgr.AddActivityLog(request,
                (rp) =>
                {
                    if (rp.code == 0)
                    {
                        Debug.Log("访问活动成功！");
                    }
                    else
                    {
                        Debug.LogError("访问活动失败！");
                    }
                },
                () =>
                {
                    Debug.LogError("www访问活动失败！");
                });
        }

        /// <summary>
        /// 配置中奖名单（用于日志统计）
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="code"></param>
        /// <param name="prize"></param>
        public static void AddRewardLog(string userid, string code, string prize)
        {
            // orderType is fixed to month here, unlike in AddActivityLog, and userid again doubles
            // as mobile.
            AddRewardLogRequest request = new AddRewardLogRequest();
            request.userid = userid;
            request.city = "350000";
            request.role = "guest";
            request.orderType = "month";
            request.carrier = "cm";
            request.appVersion = "hd";
            request.platform = "hw-20";
            request.code = code;
            request.prize = prize;
            request.mobile = userid;
            WebMgr.AddRewardLog(request,
                (rp) =>
                {
                    if (rp.code == 0)
                    {
                        Debug.Log("插入活动奖励成功！");
                    }
                    else
                    {
                        Debug.LogError("插入活动奖励失败！");
                    }
                },
                () =>
                {
                    Debug.LogError("www插入活动奖励失败！");
                });
        }
        /// <summary>
        /// 获取中奖历史信息
        /// 限制20次
        /// </summary>
        /// <param name="userid"></param>
        /// <param name="code"></param>
        /// <param name="callBack"></param>
        public static void GetRewardLogList(string userid, string code, Action<string, List<DataList>> callBack)
        {
            GetRewardLogListRequest request = new GetRewardLogListRequest();
            // Only the first page of 20 records is requested; older entries are not fetched by
            // this call.
            request.pageable = true;
            request.current = 1;
            request.pageSize = 20;
            request.appVersion = "hd";
            request.code = code;
            request.userid = userid;

            WebMgr.GetRewardLogList(request,
                  (rp) =>
                  {
                      // On a nonzero code the callback still fires but with null data, so callers
                      // must check for null rather than for an empty list.
                      List<DataList> returnData = null;
                      if (rp.code == 0)
                      {
                          Debug.Log("获取活动奖励成功！");
                          returnData = rp.pb.dataList;
                      }

                      if (callBack != null)
                      {
                          callBack(userid, returnData);
                      }
                  },
                  null);
        }
        /// <summary>
        /// 获取兑奖的总数量，比如华为50MB流量奖品全国只能兑换限定的数量
        /// </summary>
        /// <param name="appVersion"></param>
        /// <param name="code"></param>
        /// <param name="prize"></param>
        /// <param name="callback"></param>
        public static void GetRewardGetCount(string appVersion, string code, string prize, Action<int> callback)
        {
            GetRewardGetCountRequest request = new GetRewardGetCountRequest();
            // Unlike the other calls, appVersion comes from the caller instead of being fixed to
            // hd.
            request.appVersion = appVersion;
            request.code = code;
            request.prize = prize;
            WebMgr.GetRewardGetCount(request,
                  (result) =>
                  {
                      // A failed code reports 0, which callers cannot tell apart from a real count
                      // of zero.
                      int count = 0;
                      if (result.code == 0)
                      {
                          count = result.count;
                      }
                      if (callback != null)
                      {
                          callback(count);
                      }
                  }, null);
        }
    }
}
