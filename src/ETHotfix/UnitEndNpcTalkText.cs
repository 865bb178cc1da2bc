/*
 * Returns one end-of-unit NPC dialogue, split into its lines, from a remotely downloaded list of
 * UnitEndNpcTalkText rows.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    [Serializable]
    public class UnitEndNpcTalkText
    {
        public string Unit;
        public string NpcTalk;
    }
    public class UnitEndNpcTalkTextMgr : BaseJsonRemote<UnitEndNpcTalkTextMgr, UnitEndNpcTalkText>
    {
        protected override void Start()
        {
            base.Start();
            DownLoadBaseJsonRemote(PathUtility.mUnitEndNpcTalkTextJson);
        }

        public string[] GetUnitEndNpcTalkText(int unitIndex, int talkIndex)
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
            // talkIndex is 1-based and not clamped. '|' separates dialogues and '-' separates the
            // lines within one, so "x-y|z" with talkIndex 2 returns just z.
            return talkArray[talkIndex - 1].Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
