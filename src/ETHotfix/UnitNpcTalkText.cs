/*
 * Returns one per-unit NPC dialogue, split into its lines, from a remotely downloaded list of
 * UnitNpcTalkText rows.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    [Serializable]
    public class UnitNpcTalkText
    {
        public string Unit;
        public string NpcTalk;
    }
    public class UnitNpcTalkTextMgr : BaseJsonRemote<UnitNpcTalkTextMgr, UnitNpcTalkText>
    {
        protected override void Start()
        {
            base.Start();
            DownLoadBaseJsonRemote(PathUtility.mUnitNpcTalkTextJson);
        }

        public string[] GetUnitNpcTalkText(int unitIndex, int talkIndex)
        {
            // The unit is clamped to 1–36 and read as row unit-1.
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

            string nameText = JsonList[unitIndex - 1].NpcTalk;
            string[] talkArray = nameText.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            // talkIndex is 1-based and not clamped. '|' separates dialogues and '-' separates
            // lines, so "a-b-c|d" with talkIndex 1 gives a, b and c.
            return talkArray[talkIndex - 1].Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
