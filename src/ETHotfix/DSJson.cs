/*
 * Looks up a channel's list of integers from a JSON config and returns it as an array, logging
 * each value when found. The first row whose channel matches the enum name wins. If none matches,
 * a fixed built-in array is returned, so the result is never null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
        public class ChannelDS
        {
                public string channel;
                public List<int> ds;
        }

        public class ChannelDSConfig : BaseJson<ChannelDSConfig, ChannelDS>
        {
                public ChannelDSConfig() : base(PathUtility.mChannelDSJson)
                { }

                public int[] GetDS(ChannelEnum channel)
                {
                        int[] array = null;
                        for (int i = 0; i < JsonList.Count; i++)
                        {
                                if (channel.ToString().Equals(JsonList[i].channel) == true)
                                {
                                        // ToArray copies the list, so callers that change the
                                        // array do not alter the loaded config.
                                        array = JsonList[i].ds.ToArray();
                                        break;
                                }
                        }

                        if (array != null)
                        {
                                Debug.Log(channel.ToString() + " GetDS:");
                                foreach (int gen in array)
                                {
                                        Debug.Log(gen);
                                }
                        }
                        else{
                                array = new int[]{ 289, 290, 291, 292, 347, 292, 292};
                        }

                       return array;
                }
        }
}
