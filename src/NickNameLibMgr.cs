/*
 * Picks a random nickname from a list of NickNameLib rows loaded via BaseJson.
 */
using System;
using UnityEngine;

public class NickNameLib
{
    public string id;
    public string nickName;
}

public class NickNameLibMgr : BaseJson<NickNameLibMgr, NickNameLib>
{
    public NickNameLibMgr() : base(ETHotfix.PathUtility.mNickNamesJson)
    {

    }

    /// <summary>
    /// 从昵称库中随机获得一个昵称
    /// </summary>
    /// <returns></returns>
    public string GetNickName()
    {
        if (null != JsonList && JsonList.Count > 0)
        {
            // The integer overload of Random.Range excludes its upper bound, so index stays within
            // 0 to Count-1.
            int index = UnityEngine.Random.Range(0, JsonList.Count);
            return JsonList[index].nickName;
        }
        // A fixed default nickname is returned when the list is null or empty.
        return "小王子";
    }
}
