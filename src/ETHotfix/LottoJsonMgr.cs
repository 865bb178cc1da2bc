/*
 * Reads the prize-wheel entries from a list of Lotto rows whose path is passed to the BaseJson
 * constructor. Callers use 0-based positions. Each getter treats a null or empty list, or a
 * position outside it, as no data and returns 0 or null.
 */
using System;

namespace ETHotfix
{
    [Serializable]
    public class Lotto
    {
        public string id;

        public string type;

        public string describe;

        public string operation;

        public string rate;
    }

    public class LottoJsonMgr : BaseJson<LottoJsonMgr, Lotto>
    {
        public LottoJsonMgr() : base(PathUtility.mLottoJson)
        {

        }

        // 获得转盘奖励项数量
        public int GetCount()
        {
            if (JsonList == null)
            {
                return 0;
            }
            return JsonList.Count;
        }

        // 获得从0到index项几率之和rate
        public int GetRateSum(int index)
        {
            if (JsonList == null || JsonList.Count == 0)
            {
                return 0;
            }

            if (index < 0 || index >= JsonList.Count)
            {
                return 0;
            }

            int rate = 0;
            // Sums the rates from the first row through index, inclusive. With rates "10", "20"
            // and "30", index 0 gives 10 and index 2 gives 60, so each row's total is the upper
            // bound of its cumulative share.
            for (int i = 0; i < index + 1; i++)
            {
                try
                {
                    // A non-numeric rate makes Convert.ToInt32 throw, and the exception leaves the
                    // method.
                    rate += Convert.ToInt32(JsonList[i].rate);
                }
                catch (Exception)
                {
                    rate += rate;
                    throw;
                }
            }
            return rate;
        }

        public string GetType(int index)
        {
            if (JsonList == null || JsonList.Count == 0)
            {
                return null;
            }
            if (index < 0 || index >= JsonList.Count)
            {
                return null;
            }


            // Returns the row's type text as stored, with no parsing.
            return JsonList[index].type;
        }
        
        public string GetOperation(int index)
        {
            if (JsonList == null || JsonList.Count == 0)
            {
                return null;
            }
            if (index < 0 || index >= JsonList.Count)
            {
                return null;
            }
            return JsonList[index].operation;
        }
    }
}
