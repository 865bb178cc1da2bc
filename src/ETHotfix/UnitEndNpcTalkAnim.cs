/*
 * Looks up the NPC names and animation names for the end of a unit from a remotely downloaded list
 * of UnitEndNpcTalkAnim rows, one row per unit. Both getters clamp the 1-based unit to 1–36 before
 * indexing, then split the '|'-separated field and drop empty entries.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    [Serializable]
    public class UnitEndNpcTalkAnim
    {
        public string Unit;
        public string NpcName;
        public string NpcAnim;
    }

    public class UnitEndNpcTalkAnimMgr : BaseJsonRemote<UnitEndNpcTalkAnimMgr, UnitEndNpcTalkAnim>
    {
        protected override void Start()
        {
            base.Start();
            DownLoadBaseJsonRemote(PathUtility.mUnitEndNpcTalkAnimJson);
        }

        //index从1开始
        public string[] GetUnitEndNpcTalkAnimNames(int unitIndex)
        {
            // Zero or a negative value reads the first row and anything above 36 reads row 36, so
            // the list needs 36 rows for the top unit to resolve.
            if (unitIndex < 1)
            {
                unitIndex = 1;
            }

            if (unitIndex > 36)
            {
                unitIndex = 36;
            }

            if (JsonList == null)
            {
                return null;
            }

            string names = JsonList[unitIndex - 1].NpcName;
            return names.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }

        //index从1开始
        public string[] GetUnitEndNpcTalkAnimAnims(int unitIndex)
        {
            if (unitIndex < 1)
            {
                unitIndex = 1;
            }

            if (unitIndex > 36)
            {
                unitIndex = 36;
            }

            if (JsonList == null)
            {
                return null;
            }

            string names = JsonList[unitIndex - 1].NpcAnim;
            // Returns null only when the list itself is null; an empty field yields an empty
            // array.
            return names.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
