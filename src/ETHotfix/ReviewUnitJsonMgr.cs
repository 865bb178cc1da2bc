/*
 * Declares the review unit config entry and a manager that returns one text field of a unit chosen
 * by a 1-based unit number.
 */
using System;

namespace ETHotfix
{
    [Serializable]
    public class ReviewUnit
    {
        public string unit;
        public string name;
        public string context;
        public string levelname1;
        public string levelname2;
        public string levelname3;
        public string levelname4;
        public string levelname5;
    }

    public class ReviewUnitJsonMgr : BaseJson<ReviewUnitJsonMgr, ReviewUnit>
    {
        public ReviewUnitJsonMgr() : base(PathUtility.mReviewUnitJson)
        {

        }

        /// <summary>
        /// Unit numbers are 1-based and limited to 1 through 36. Any number outside that range
        /// falls back to unit 1 rather than being clamped, so 0 and 40 both read the first entry.
        /// The entry read is JsonList[unitIndex - 1].
        /// </summary>
        private ReviewUnit GetUnit(int unitIndex)
        {
            if (unitIndex < 1 || unitIndex > 36)
            {
                unitIndex = 1;
            }
            return JsonList[unitIndex - 1];
        }

        public string GetUnitName(int unitIndex)
        {
            return GetUnit(unitIndex).name;
        }

        public string GetUnitIntroduce(int unitIndex)
        {
            return GetUnit(unitIndex).context;
        }

        public string GetLevelName1(int unitIndex)
        {
            return GetUnit(unitIndex).levelname1;
        }

        public string GetLevelName2(int unitIndex)
        {
            return GetUnit(unitIndex).levelname2;
        }

        public string GetLevelName3(int unitIndex)
        {
            return GetUnit(unitIndex).levelname3;
        }

        public string GetLevelName4(int unitIndex)
        {
            return GetUnit(unitIndex).levelname4;
        }

        public string GetLevelName5(int unitIndex)
        {
            return GetUnit(unitIndex).levelname5;
        }
    }
}
