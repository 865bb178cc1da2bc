/*
 * Answers avatar queries against a remotely downloaded list of HeadImage rows, mapping between
 * numeric ids, prefab names (phoName), display text (Context) and a pay flag. Ids are stored as
 * strings, so lookups by int compare against id.ToString() and only exact text matches count. The
 * name, path and id lookups scan the whole list and keep the last match, while both IsPay
 * overloads stop at the first. Empty or null lists yield null, an empty string, 1 or false,
 * depending on the method.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine.Networking;

namespace ETHotfix
{
    [Serializable]
    public class HeadImage
    {
        public string id;
        public string phoName;
        public string Context;
        public string pay;
    }
    public class HeadImageJsonMgr : BaseJsonRemote<HeadImageJsonMgr, HeadImage>
    {
        protected override void Start()
        {
            base.Start();
            DownLoadBaseJsonRemote("HeadImage");
        }

        public int Count()
        {
            // Unlike the lookups below, this reads JsonList without a null check.
            return JsonList.Count;
        }

        public int GetHeadId(int index)
        {
            int id = 1;
            try
            {
                // Throws if the row's id is not numeric. index is a list position, not an id.
                id = Convert.ToInt32(JsonList[index].id);
            }
            catch (Exception)
            {
                throw;
            }
            return id;
        }


        public string GetHeadNameById(int id)
        {
            if (JsonList == null)
            {
                return null;
            }
            if (JsonList.Count == 0)
            {
                return null;
            }

            string headName = null;
            for (int i = 0; i < JsonList.Count; i++)
            {
                // There is no break, so with duplicate ids the last row's Context is returned;
                // null means no match.
                if (JsonList[i].id.Equals(id.ToString()))
                {
                    //整理名字
                    headName = JsonList[i].Context;
                }
            }

            return headName;
        }
        public string GetHeadPrefabPathById(int id)
        {
            if (JsonList == null)
            {
                return null;
            }
            if (JsonList.Count == 0)
            {
                return null;
            }
            // Starts empty rather than null, so a missing id returns string.Empty here while the
            // name lookup above returns null.
            string headName = string.Empty;
            for (int i = 0; i < JsonList.Count; i++)
            {
                if (JsonList[i].id.Equals(id.ToString()))
                {
                    //整理名字
                    headName = JsonList[i].phoName;
                }
            }
            return headName;
        }
        public string GetHeadPrefabPathByIdStr(string idStr)
        {
            int id = 1;
            try
            {
                // The parsed value only checks that idStr is numeric. Matching below uses the
                // original text, so "01" does not match a row whose id is "1".
                id = Convert.ToInt32(idStr);
            }
            catch (Exception)
            {
                id = 1;
                throw;
            }
            if (JsonList == null)
            {
                return null;
            }
            if (JsonList.Count == 0)
            {
                return null;
            }
            string headName = string.Empty;
            for (int i = 0; i < JsonList.Count; i++)
            {
                if (JsonList[i].id.Equals(idStr))
                {
                    //整理名字
                    headName = JsonList[i].phoName;
                }
            }
            return headName;
        }
        public int GetHeadIdByNamePath(string namePath)
        {
            if (JsonList == null)
            {
                return 1;
            }
            if (JsonList.Count == 0)
            {
                return 1;
            }
            int id = 1;
            for (int i = 0; i < JsonList.Count; i++)
            {
                // Case-sensitive match on the prefab name. With duplicates the last row's id wins,
                // and 1 is returned when nothing matches.
                if (JsonList[i].phoName.Equals(namePath))
                {
                    id = Convert.ToInt32(JsonList[i].id);
                }
            }
            return id;
        }
        public bool IsPay(string name)
        {
            if(JsonList == null)
            {
                return false;
            }
            if(JsonList.Count == 0)
            {
                return false;
            }
            bool isPay = false;
            for (int i = 0; i < JsonList.Count; i++)
            {
                // The name comparison ignores case and the loop stops at the first matching row; a
                // pay value of "y" or "Y" means paid.
                if(JsonList[i].phoName.ToLower().Equals(name.ToLower()))
                {
                    if(JsonList[i].pay.ToLower() == "y")
                    {
                        isPay = true;
                    }
                    else
                    {
                        isPay = false;
                    }
                    break;
                }
            }
            return isPay;
        }
        public bool IsPay(int id)
        {
            if (JsonList == null)
            {
                return false;
            }
            if (JsonList.Count == 0)
            {
                return false;
            }
            bool isPay = false;
            for (int i = 0; i < JsonList.Count; i++)
            {
                // Stops at the first row with this id; any pay value other than "y" in either case
                // counts as free.
                if (JsonList[i].id.Equals(id.ToString()))
                {
                    if (JsonList[i].pay.ToLower() == "y")
                    {
                        isPay = true;
                    }
                    else
                    {
                        isPay = false;
                    }
                    break;
                }
            }
            return isPay;
        }

        public List<int> GetPayHeadIdList()
        {
            List<int> payHeadIdlist = new List<int>();
            for (int i = 0; i < JsonList.Count; i++)
            {
                // Only a lowercase "y" counts here, whereas IsPay also accepts "Y". Ids are
                // appended in list order.
                if (JsonList[i].pay == "y")
                {
                    int headID = Convert.ToInt32(JsonList[i].id);
                    payHeadIdlist.Add(headID);
                }
            }
            return payHeadIdlist;
        }
    }
}
