/*
 * Config manager whose Start passes its path key to DownLoadBaseJsonRemote and whose accessors
 * read JsonList entries by position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ETHotfix
{
    public class PKGameRemveJsonMgr : BaseJsonRemote<PKGameRemveJsonMgr, PKGameRemveJson>
    {
        protected override void Start()
        {
            base.Start();
            DownLoadBaseJsonRemote(PathUtility.mPKGameRemveJson);
        }

        public int GetCount()
        {
            // A null JsonList yields -1, which makes GetList's range check reject every index and
            // return null.
            if (JsonList == null)
            {
                return -1;
            }
            return JsonList.Count;
        }

        public List<int> GetList(int index)
        {
            if (index < 0 || index >= GetCount())
            {
                return null;
            }
            return JsonList[index].gameList;
        }

    }
}
