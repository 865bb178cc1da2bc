/*
 * Wraps the JsonList of MidadorPrize records (a user id and a prize name) that BaseJson holds for
 * the path given in the constructor, with a count and bounds-checked indexed access.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 开抽唯一配置 对应实体
    /// </summary>
    public class MidadorPrize
    {
        public string userid;
        public string prizeName;
    }

    /// <summary>
    /// 开抽 唯一配置 解析 读取配置表中的奖品名称
    /// 防止更新appOTA时 数据库中的数据被覆盖
    /// </summary>
    public class MidadorPrizeMgr : BaseJson<MidadorPrizeMgr, MidadorPrize>
    {
        public MidadorPrizeMgr() : base(PathUtility.mMidadorPrizeConfig) { }

        public int Count()
        {
            return JsonList.Count;
        }

        /// <summary>
        /// Out-of-range indexes, negative or at least Count, log an error and return null, so
        /// callers must null-check; with 3 entries, index 3 gives null.
        /// </summary>
        public MidadorPrize GetInfo(int index)
        {
            if (index < 0)
            {
                Debug.LogError("index有误：" + index);
                return null;
            }
            if (index >= JsonList.Count)
            {
                Debug.LogErrorFormat("MidadorPrizeMgr-index-溢出，index:{0}", index);
                return null;
            }
            return JsonList[index];
        }
    }
}
