/*
 * Serves per-channel lesson prices, original prices, discount labels, purchase codes and activity
 * windows from a remotely downloaded list of ChannelPriceJson rows. The getters find the row for
 * the configured channel through the ChannelIndex property, which searches the list and caches the
 * row's position in channelIndex. While no row matches, the position stays -1 and each getter
 * returns its hard-coded fallback. GetActivityEnable also writes activityDri, so ActivityDri
 * reflects the branch taken by the most recent call.
 */
using System;
using UnityEngine.Networking;
using LitJson;

namespace ETHotfix
{
    public class ChannelPriceJsonMgr : BaseJsonRemote<ChannelPriceJsonMgr,ChannelPriceJson>
    {
        public bool isShowActivity;

        public bool isEnterOrder;
        public bool isQuit;

        /// <summary>
        /// Entry name for the current activity. It stays "main" until GetActivityEnable picks a
        /// branch whose code is 0, and keeps the last value written after that.
        /// </summary>
        private string activityDri = "main";

        public string ActivityDri
        {
            get { return activityDri; }
            set { activityDri = value; }
        }

        /// <summary>
        /// Cached row position for the configured channel. -1 means not yet resolved or no match,
        /// which makes ChannelIndex search again on its next read.
        /// </summary>
        private int channelIndex = -1;

        //首页拉取
        protected override void Start()
        {
            base.Start();
            DownLoadBaseJsonRemote("ChannelPriceJson");
        }

        public string GetPriceStr(int index)
        {
            string price = "99";
            // Reading the property rather than the field triggers the lookup, so channelIndex
            // below is valid whenever this check passes.
            if(ChannelIndex == -1)
            {
                return price;
            }
            // Index 1 to 3 selects the single-lesson prices and 4 the full-set price; any other
            // index keeps the fallback "99".
            switch (index)
            {
                case 1:price =  JsonList[channelIndex].lessonPrice1; break;
                case 2:price = JsonList[channelIndex].lessonPrice2; break;
                case 3: price = JsonList[channelIndex].lessonPrice3; break;
                case 4: price = JsonList[channelIndex].lessonPriceAll; break;
                default:
                    break;
            }
            return price;
        }

        public string GetPriceOrgStr(int index)
        {
            string price = "99";
            if(ChannelIndex == -1)
            {
                return price;
            }
            switch (index)
            {
                case 1: price = JsonList[channelIndex].lessonPriceOrg1; break;
                case 2: price = JsonList[channelIndex].lessonPriceOrg2; break;
                case 3: price = JsonList[channelIndex].lessonPriceOrg3; break;
                case 4: price = JsonList[channelIndex].lessonPriceOrgAll; break;
                default:
                    break;
            }
            return price;
        }

        public bool IsDiscount(int index)
        {
            // Compares the price strings as text, so "99" against "99" is no discount while "99"
            // against "99.0" counts as one. An unresolved channel or an index outside 1 to 4 gives
            // "99" on both sides and therefore false.
            if(GetPriceStr(index).Equals(GetPriceOrgStr(index)))
            {
                return false;//不是优惠价格
            }
            else
            {
                return true;//有特惠价
            }
        }

        public string GetDiscountStr(int index)
        {
            // "none" is returned when the channel is unresolved or the index is outside 1 to 4.
            string price = "none";
            if (ChannelIndex == -1)
            {
                return price;
            }
            switch (index)
            {
                case 1:
                    price = JsonList[channelIndex].lessonPriceDiscount1; break;
                case 2:
                    price = JsonList[channelIndex].lessonPriceDiscount2; break;
                case 3:
                    price = JsonList[channelIndex].lessonPriceDiscount3; break;
                case 4:
                    price = JsonList[channelIndex].lessonPriceDiscountAll; break;
                default:
                    break;
            }
            return price;
        }

        public int[] GetDsArray()//289,290,291,292
        {
            int[] dsArray = new int[] { 289,290,291,292,347,292,292 };
            // Reads the field, not the property, so until another getter has resolved the channel
            // this returns the seven fallback codes. After resolution only the first four slots
            // are replaced; slots 4 to 6 keep their defaults.
            if(channelIndex == -1)
            {
                return dsArray;
            }
            try
            {
                dsArray[0] = Convert.ToInt32(JsonList[channelIndex].lessonPriceCode1);
                dsArray[1] = Convert.ToInt32(JsonList[channelIndex].lessonPriceCode2);
                dsArray[2] = Convert.ToInt32(JsonList[channelIndex].lessonPriceCode3);
                dsArray[3] = Convert.ToInt32(JsonList[channelIndex].lessonPriceCodeAll);
            }
            catch (Exception)
            {
                dsArray = new int[] { 289, 290, 291, 292 };
                throw;
            }
            return dsArray;
        }

        //返回是活动期间
        public bool GetActivityEnable(bool isOrdered)
        {
            bool isEnable = false;
            if(ChannelIndex == -1)
            {
                return false;
            }
            // A zero allCustom code takes precedence over isOrdered. Otherwise the orded branch
            // applies when isOrdered is true and the free branch when it is false. A non-zero code
            // in the chosen branch leaves the result false and activityDri untouched.
            if (JsonList[ChannelIndex].activity.allCustom.code == 0)
            {
                //全部按活动参数，不需要订购
                string startDateStr = JsonList[ChannelIndex].activity.allCustom.periodStart;
                string endDateStr = JsonList[ChannelIndex].activity.allCustom.periodEnd;

                isEnable = GetEnable(startDateStr, endDateStr);
                // activityDri is set whenever the branch's code is 0, even if today lies outside
                // its period.
                activityDri = JsonList[ChannelIndex].activity.allCustom.enter;
            }
            else if (isOrdered)
            {
                if (JsonList[ChannelIndex].activity.orded.code == 0)
                {
                    string startDateStr = JsonList[ChannelIndex].activity.orded.periodStart;
                    string endDateStr = JsonList[ChannelIndex].activity.orded.periodEnd;

                    isEnable = GetEnable(startDateStr, endDateStr);
                    activityDri = JsonList[ChannelIndex].activity.orded.enter;
                }
            }
            else
            {
                if (JsonList[ChannelIndex].activity.free.code == 0)
                {
                    string startDateStr = JsonList[ChannelIndex].activity.free.periodStart;
                    string endDateStr = JsonList[ChannelIndex].activity.free.periodEnd;

                    isEnable = GetEnable(startDateStr, endDateStr);
                    activityDri = JsonList[ChannelIndex].activity.free.enter;
                }
            }
            return isEnable;
        }

        private bool GetEnable(string startDateStr, string endDateStr)
        {
            bool isEnable = false;
            // Convert.ToDateTime parses with the current culture and throws on text it cannot
            // read; the exception propagates out of GetActivityEnable.
            DateTime startDate = Convert.ToDateTime(startDateStr);

            DateTime endDate = Convert.ToDateTime(endDateStr);

            // DateTime.Today has no time part, so with date-only bounds both ends are inclusive:
            // today equal to the start or end date still returns true.
            DateTime timeNow = DateTime.Today;

            if (DateTime.Compare(timeNow, startDate) >= 0 && DateTime.Compare(timeNow, endDate) <= 0)
            {
                isEnable = true;
            }
            return isEnable;
        }

        /// <summary>
        /// Lazily resolves and caches the channel row. A miss is not cached, so each read while
        /// unmatched repeats the search.
        /// </summary>
        private int ChannelIndex 
        {
            get
            {
                if(channelIndex == -1)
                {
                    channelIndex = GetChannelIndex(GlobalConfig.Instance.channel);
                }
                return channelIndex;
            }
        }

        private int GetChannelIndex(ChannelEnum channel)
        {
            int index = -1;
            if (JsonList != null)
            {
                for (int i = 0; i < JsonList.Count; i++)
                {
                    // Matches the channel enum's name against each row's channel text. The loop
                    // does not stop early, so with duplicate rows the last match wins; -1 is
                    // returned when the list is null or nothing matches.
                    if (JsonList[i].channel.Equals(channel.ToString()))
                    {
                        index = i;
                    }
                }
            }
            UnityEngine.Debug.Log("GetChannelIndex:" + index);
            return index;
        }
	}
}
