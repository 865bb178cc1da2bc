/*
 * Maps a 1-based unit number to the content id stored in row unit-1 of a list loaded through
 * BaseJson.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    public class MidadorContentId
    {
        public string name;
        public string contentId;
    }

    public class MidadorContentIdJson : BaseJson<MidadorContentIdJson, MidadorContentId>
	{
        public MidadorContentIdJson() : base(PathUtility.mMidadorContentId)
        {
        }

        public string GetContentId(int unit)
        {
            // Out-of-range units are rejected with an error log and null rather than clamped; with
            // 10 rows, unit 11 returns null.
            if(unit <= 0)
            {
                Debug.LogError("unit有误：" + unit);
                return null;
            }
            if(unit > JsonList.Count)
            {
                Debug.LogErrorFormat("MidadorContentIdJson-index-unit-溢出，unit:{0}, count:{1}", unit, JsonList.Count);
                return null;
            }
            return JsonList[unit - 1].contentId;
        }
    }
}
