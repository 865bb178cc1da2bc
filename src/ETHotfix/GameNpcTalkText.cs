/*
 * Returns one NPC dialogue, split into its lines, for a unit and level from a remotely downloaded
 * list of GameNpcTalkText rows.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    [Serializable]
    public class GameNpcTalkText
    {
        public string Level;
        public string UnitLevel;
        public string NpcTalk;
    }
    public class GameNpcTalkTextMgr : BaseJsonRemote<GameNpcTalkTextMgr, GameNpcTalkText>
    {
        protected override void Start()
        {
            base.Start();
            DownLoadBaseJsonRemote(PathUtility.mGameNpcTalkTextJson);
        }

        

        public string[] GetGameNpcTalkText(int unit,int level, int talkIndex)
        {
            // GradeTool converts the unit and level to a 1-based grade, which is clamped to 1–180
            // and used as the row number.
            int grade = GradeTool.ToGradeFromUnitAndLevel(unit, level);
            if (grade < 1)
            {
                grade = 1;
            }

            if (grade > 180)
            {
                grade = 180;
            }
            if (JsonList == null)
            {
                return null;
            }

            string nameText = JsonList[grade - 1].NpcTalk;
            string[] talkArray = nameText.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
            // talkIndex is 1-based and unclamped. The row holds dialogues separated by '|' and
            // lines within one dialogue separated by '-', so "a-b|c" with talkIndex 1 returns a
            // and b.
            return talkArray[talkIndex - 1].Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
