/*
 * Looks up the NPC names and animation names for a level from a remotely downloaded list of
 * GameNpcTalkAnim rows, one row per level. Both getters take a 1-based level, clamp it to 1–180,
 * and split the row's '|'-separated field into an array.
 */
using System;
using UnityEngine;

namespace ETHotfix
{
    [Serializable]
    public class GameNpcTalkAnim
    {
        public string Level;
        public string UnitLevel;
        public string NpcName;
        public string NpcAnim;
    }

    public class GameNpcTalkAnimMgr : BaseJsonRemote<GameNpcTalkAnimMgr, GameNpcTalkAnim>
    {
        protected override void Start()
        {
            base.Start();
            DownLoadBaseJsonRemote(PathUtility.mGameNpcTalkAnimJson);
        }

        public string[] GetGameNpcTalkAnimNames(int levelIndex)
        {
            
            // Out-of-range levels are clamped rather than rejected: 0 reads the first row and 200
            // reads row 180, so the list needs 180 rows for the top level to resolve.
            if (levelIndex < 1)
            {
                levelIndex = 1;
            }

            if (levelIndex > 180)
            {
                levelIndex = 180;
            }

            if (JsonList == null)
            {
                return null;
            }

            string names = JsonList[levelIndex - 1].NpcName;
            // Empty entries are dropped, so "A||B|" yields two names, A and B.
            return names.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public string[] GetGameNpcTalkAnimAnims(int levelIndex)
        {

            if (levelIndex < 1)
            {
                levelIndex = 1;
            }

            if (levelIndex > 180)
            {
                levelIndex = 180;
            }

            if (JsonList == null)
            {
                return null;
            }

            string names = JsonList[levelIndex - 1].NpcAnim;
            return names.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
