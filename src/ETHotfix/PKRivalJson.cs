/*
 * Declares the rival config entry and a manager that loads the "PKRival" remote list and picks an
 * entry by brain value.
 */
using UnityEngine;

namespace ETHotfix
{
    public class PKRivalConfig
    {
        public int brain;
        public int min;
        public int max;
        public int IQ;

        public PKRivalConfig()
        {
        }

        public PKRivalConfig(int brain, int min, int max, int IQ)
        {
            this.brain = brain;
            this.min = min;
            this.max = max;
            this.IQ = IQ;
        }
    }

    public class PKRivalJson : BaseJsonRemote<PKRivalJson, PKRivalConfig>
    {
        protected override void Start()
        {
            base.Start ();
            DownLoadBaseJsonRemote("PKRival");
            Debug.Log("^^^^^^^^^^^^^^^^^^");
        }
        public int Length()
        {
            return  JsonList.Count;
        }
        /// <summary>
        /// Returns the first entry whose brain exceeds the given value, or else the last entry.
        /// Example with brain thresholds 100, 200, 300: 150 gives the 200 entry, and 350 gives the
        /// 300 entry.
        /// </summary>
        public PKRivalConfig GetRivalInfo(int brain)
        {
            for(int i=0;i<JsonList.Count;i++)
            {
                if( brain< JsonList[i].brain)
                return JsonList[i];
            }
            return JsonList[Length() - 1];
        }


    }
}
