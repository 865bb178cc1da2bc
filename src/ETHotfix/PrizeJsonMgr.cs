/*
 * Looks up prize config entries either by numeric id or by type plus a zero-based position among
 * entries of that type, in list order. Type-based getters return null when nothing matches, while
 * the id-based name, intro and detail getters return fixed placeholder text instead. GetIndex and
 * GetId map a type and path back to that position or to the numeric id.
 */
using System;

namespace ETHotfix
{
    [Serializable]
    public class Prize
    {
        public string id;
        public string type;
        public string path;
        public string name;
        public string shape;
        public string introduce;
        public string detail;
    }

    public class PrizeJsonMgr : BaseJson<PrizeJsonMgr, Prize>
    {
        public PrizeJsonMgr() : base(PathUtility.mPrizeJson)
        {

        }

        public int GetCount(string type)
        {
            int count = 0;
            for (int i = 0; i < JsonList.Count; i++)
            {
                if (type.Equals(JsonList[i].type))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// Counts matches of the type and returns the one whose zero-based rank equals index.
        /// Example with types a, b, a, a: FindByType("a", 1) returns the third entry.
        /// </summary>
        private Prize FindByType(string type, int index)
        {
            int typeCount = 0;
            for (int i = 0; i < JsonList.Count; i++)
            {
                if (type.Equals(JsonList[i].type))
                {
                    typeCount++;
                    if (typeCount - 1 == index)
                    {
                        return JsonList[i];
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Compares against the id's decimal text, so an entry id written with leading zeros or
        /// spaces never matches; the first match wins.
        /// </summary>
        private Prize FindById(int id)
        {
            string idStr = id.ToString();
            for (int i = 0; i < JsonList.Count; i++)
            {
                if (JsonList[i].id.Equals(idStr))
                {
                    return JsonList[i];
                }
            }
            return null;
        }

        public string GetPath(string type, int index)
        {
            Prize prize = FindByType(type, index);
            return prize != null ? prize.path : null;
        }

        public string GetShape(string type, int index)
        {
            Prize prize = FindByType(type, index);
            return prize != null ? prize.shape : null;
        }

        public string GetDetailById(int id)
        {
            Prize prize = FindById(id);
            return prize != null ? prize.detail : "奖品详情";
        }

        public string GetIntroById(int id)
        {
            Prize prize = FindById(id);
            return prize != null ? prize.introduce : "奖品条件";
        }

        public string GetIntro(string type, int index)
        {
            Prize prize = FindByType(type, index);
            return prize != null ? prize.introduce : null;
        }

        /// <summary>
        /// Does not stop at the first match, so with duplicate ids it returns the last matching
        /// path, whereas FindById returns the first.
        /// </summary>
        public string GetPathById(int id)
        {
            string path = null;
            for (int i = 0; i < JsonList.Count; i++)
            {
                if (id.ToString().Equals(JsonList[i].id))
                {
                    path = JsonList[i].path;
                }
            }
            return path;
        }

        public string GetNameById(int id)
        {
            Prize prize = FindById(id);
            return prize != null ? prize.name : "奖品名称";
        }

        public string GetName(string type, int index)
        {
            Prize prize = FindByType(type, index);
            return prize != null ? prize.name : null;
        }

        /// <summary>
        /// Inverse of FindByType: returns the zero-based rank of the matching path among entries of
        /// that type, or -1. In the example above, the fourth entry, of type a, gives 2.
        /// </summary>
        public int GetIndex(string type, string path)
        {
            int typeCount = 0;
            for (int i = 0; i < JsonList.Count; i++)
            {
                if (type.Equals(JsonList[i].type))
                {
                    typeCount++;
                    if (path.Equals(JsonList[i].path))
                    {
                        return typeCount - 1;
                    }
                }
            }
            return -1;
        }

        public int GetId(string type, string path)
        {
            for (int i = 0; i < JsonList.Count; i++)
            {
                if (type.Equals(JsonList[i].type) && path.Equals(JsonList[i].path))
                {
                    // Convert.ToInt32 throws if the matching entry's id is not an integer string.
                    return Convert.ToInt32(JsonList[i].id);
                }
            }
            return -1;
        }

        /// <summary>
        /// Takes the id as text and compares it directly with the stored id.
        /// </summary>
        public string GetTypeById(string idStr)
        {
            for (int i = 0; i < JsonList.Count; i++)
            {
                if (idStr.Equals(JsonList[i].id))
                {
                    return JsonList[i].type;
                }
            }
            return null;
        }
    }
}
