/*
 * Downloads a list of parent talk lines and joins them into one string.
 */
using System;
using LitJson;
using UnityEngine.Networking;

namespace ETHotfix
{
    [Serializable]
    public class ParentTalk
    {
        public string talk;
    }
    public class ParentTalkJsonMgr : BaseJsonRemote<ParentTalkJsonMgr, ParentTalk>
    {
        //首页拉取
        protected override void Start()
        {
            base.Start();
            DownLoadBaseJsonRemote(PathUtility.mParentTalk);
        }

        public int Count()
        {
            return JsonList.Count;
        }

        public string GetTalking()
        {
            string talk = string.Empty;
            for (int i = 0; i < JsonList.Count; i++)
            {
                // Each line is prefixed with five spaces, including the first, so "a" and "b" give
                // "     a     b"; an empty list gives an empty string.
                talk = talk + "     " + JsonList[i].talk;
            }
            return talk;
        }
    }
}
