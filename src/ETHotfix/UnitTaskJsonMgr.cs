/*
 * Declares the unit task entry and a manager that reads a unit's name, introduction and prize list
 * by 1-based unit number, after clamping it.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    /*单元任务类*/
    [Serializable]
    public class UnitTask
    {
        public string Id;
        public string Unit;
        public string Name;
        public string Introduce;
        public string Prize;
    }

    public class UnitTaskJsonMgr : BaseJson<UnitTaskJsonMgr,UnitTask>
    {
        public UnitTaskJsonMgr() : base(PathUtility.mUnitTaskJson)
        {  

        }

        public string GetUnitName(int unitIndex)
        {
            unitIndex = CheckUnit(unitIndex);
            Debug.Log(JsonList.Count);
            Debug.Log("&&&&&&&&&&&&&&&&&&&&:"+ unitIndex);
            return JsonList[unitIndex-1].Name;
        }

        public string GetUnitIntroduce(int unitIndex)
        {
            unitIndex = CheckUnit(unitIndex);

            return JsonList[unitIndex-1].Introduce;
        }

        public string[] GetUnitPrize(int unitIndex)
        {
            unitIndex = CheckUnit(unitIndex);
            string prize = JsonList[unitIndex-1].Prize;
            // The Prize text is split on '|' with empty pieces dropped, so "a||b|" yields two
            // items, a and b.
            return prize.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Clamps to 1 through 36, so 0 reads unit 1 and 40 reads unit 36; the entry used is
        /// JsonList[unitIndex - 1].
        /// </summary>
        private int CheckUnit(int unitIndex)
        {
            if (unitIndex < 1)
            {
                unitIndex = 1;
            }

            if (unitIndex > 36)
            {
                unitIndex = 36;
            }
            return unitIndex;
        }
    }
}
