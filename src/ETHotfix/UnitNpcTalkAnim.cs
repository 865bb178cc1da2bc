/*
 * Serves per-unit NPC names, animation names and a background name from a remotely downloaded list
 * of UnitNpcTalkAnim rows. All three getters pass the 1-based unit through Filter, which clamps it
 * to 1–36, and then read row unit-1. Names and animations are split on '|' with empty entries
 * dropped, while BG is returned as stored.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    [Serializable]
    public class UnitNpcTalkAnim
    {
        public string Unit;
        public string NpcName;
        public string NpcAnim;
        public string BG;
    }

    public class UnitNpcTalkAnimMgr : BaseJsonRemote<UnitNpcTalkAnimMgr, UnitNpcTalkAnim>
    {
        protected override void Start()
        {
            base.Start();
            DownLoadBaseJsonRemote(PathUtility.mUnitNpcTalkAnimJson);
        }

        //index从1开始
        public string[] GetUnitNpcTalkAnimNames(int unitIndex)
        {
            // Clamping runs before the null check, so a null list returns null for any unit.
            unitIndex =  Filter(unitIndex);

            if (JsonList == null)
            {
                return null;
            }

            string names = JsonList[unitIndex - 1].NpcName;
            return names.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }

        //index从1开始
        public string[] GetUnitNpcTalkAnimAnims(int unitIndex)
        {
            unitIndex = Filter(unitIndex);

            if (JsonList == null)
            {
                return null;
            }

            string names = JsonList[unitIndex - 1].NpcAnim;
            return names.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public string GetUnitBg(int unitIndex)
        {
            unitIndex = Filter(unitIndex);

            if (JsonList == null)
            {
                return null;
            }

            return JsonList[unitIndex - 1].BG;
        }

        /// <summary>
        /// Clamps to 1–36: 0 becomes 1 and 40 becomes 36, so the list needs 36 rows for the upper
        /// end.
        /// </summary>
        private int Filter(int unitIndex)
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
