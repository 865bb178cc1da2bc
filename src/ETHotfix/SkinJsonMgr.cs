/*
 * Declares the skin entry and a manager that loads the "SkinJson" remote list and looks up an
 * entry's fields by integer id.
 */
using UnityEngine;

namespace ETHotfix
{
    /*皮肤更新类*/
    public class SkinJson
    {
        public int id;
        public string skinName;
        public string Context;
        public string spine;
        public string pay;
    }

    public class SkinJsonMgr : BaseJsonRemote<SkinJsonMgr, SkinJson>
    {
        protected override void Start()
        {
            base.Start();
            DownLoadBaseJsonRemote("SkinJson");
        }


        /// <summary>
        /// Returns skinName of the first entry with this id, or null when none matches;
        /// GetSpineNameById below does the same for the spine field.
        /// </summary>
        public string GetPrefabNameById(int id)
        {
            for (int i = 0; i < JsonList.Count; i++)
            {
                if (JsonList[i].id == id)
                {
                    return JsonList[i].skinName;
                }
            }
            return null;
        }
        public string GetSpineNameById(int id)
        {
            for(int i = 0;i<JsonList.Count;i++)
            {
                if(JsonList[i].id==id)
                {
                    return JsonList[i].spine;
                }
            }
            return null;
        }
    }
}
