/*
 * Holds per-channel settings loaded from a JSON list and answers questions about a given
 * ChannelEnum. Every query first finds the channel's row by matching the enum name to the channel
 * string. When no row matches, it falls back to a fixed default.
 */
namespace ETHotfix
{
        /// <summary>
        /// 渠道配置
        /// </summary>
        public class ChannelComfigJson
        {
                /// <summary>
                /// Compared with ChannelEnum.ToString(), so it must match the enum member name
                /// exactly, including case.
                /// </summary>
                public string channel;
                public int enterKey;
                public int homeKey;
                public string homepageAssetType;
                public bool homepageForceQuitApp;
                public string pkHomePanel;
        }


        public class ChannelConfigJsonMgr : BaseJson<ChannelConfigJsonMgr, ChannelConfigJson>
        {
                public ChannelConfigJsonMgr() : base(PathUtility.mChannelConfigJson)
                { }

                /// <summary>
                /// A linear search that returns the index of the first row whose channel equals the
                /// enum name, or -1. Duplicate rows after the first are never read.
                /// </summary>
                public int FindChannel(ChannelEnum channel)
                {
			int length = JsonList.Count;
			for(int i = 0; i < length; i++)
			{
				if(channel.ToString().Equals(JsonList[i].channel))
				{
					return i;
				}
			}
			return -1;
                }

                public bool IsEnterKey(ChannelEnum channel)
                {
                        int id = FindChannel(channel);
                        if(id >= 0)
                        {
                               // A stored 0 means true; any other value, such as 1, means false.
                               // The same rule applies to homeKey below.
                               return JsonList[id].enterKey == 0 ? true : false;
                        }
                        return false;
                }

                public bool IsHomeKey(ChannelEnum channel)
                {
                        int id = FindChannel(channel);
                        if(id >= 0)
                        {
                               return JsonList[id].homeKey == 0 ? true : false;
                        }
                        return false;
                }

                public AssetType HomepageAssetType(ChannelEnum channel)
                {
                        int id = FindChannel(channel);
                        // REMOTE is returned both for an unknown channel and when Enum.Parse
                        // throws on a null or unrecognised name.
                        AssetType assetType = AssetType.REMOTE;
                        if(id >= 0)
                        {
                                try
                                {
                                   assetType =  (AssetType)System.Enum.Parse(typeof(AssetType),JsonList[id].homepageAssetType);   
                                }
                                catch (System.Exception)
                                {
                                        
                                }
                        }
                        return assetType;
                }

                public bool HomepageForceQuitApp(ChannelEnum channel)
                {
                        int id = FindChannel(channel);
                        if(id >= 0)
                        {
                                return JsonList[id].homepageForceQuitApp;
                        }
                        return false;
                }

                public string GetPkHomePanel(ChannelEnum channel)
                {
                        int id = FindChannel(channel);
                        if(id >= 0)
                        {
                                return JsonList[id].pkHomePanel;
                        }
                        // This panel name is used when the channel has no row.
                        return "PKHomePanel";
                }
        }
}
