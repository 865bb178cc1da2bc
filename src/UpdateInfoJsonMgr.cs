/*
 * Returns the update message of the first config entry whose channel equals the channel enum's
 * name, or a fixed welcome text when none matches.
 */
using ETHotfix;

public class UpdateInfoJson
{
    public string channel;
    public string info;
}

public class UpdateInfoJsonMgr : BaseJson<UpdateInfoJsonMgr, UpdateInfoJson>
{
    public UpdateInfoJsonMgr() : base(PathUtility.mUpdateInfoJson)
    {

    }

    public string GetInfo(ChannelEnum channelEnum)
    {
        string info = "欢迎进入脑力大冒险，好多精彩任务等着您，赶紧去挑战吧！";
        for (int i = 0; i < JsonList.Count; i++)
        {
            if (channelEnum.ToString().Equals(JsonList[i].channel))
            {
                info = JsonList[i].info;
                break;
            }
        }
        return info;
    }
}
