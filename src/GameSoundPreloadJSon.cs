/*
 * Returns the sound names to preload for a 1-based grade from a list of GameSoundPreloadJson rows
 * loaded via BaseJson.
 */
using System;
using UnityEngine;

public class GameSoundPreloadJson
{
    public string id;
    public string level;
    public string soundNames;
}

public class GameSoundPreloadJsonMgr : BaseJson<GameSoundPreloadJsonMgr, GameSoundPreloadJson>
{
    public GameSoundPreloadJsonMgr() : base(ETHotfix.PathUtility.mGameSoundPreloadJson)
    {
    }
    public string[] GetGameSoundPreloadNames(int grade)
    {
        // Grades below 1 give null, as does a null or empty list. Otherwise row grade-1 is split
        // on "|" with empty entries dropped, so "a||b" gives a and b.
        if(grade < 1)
        {
            return null;
        }

        string[] preLoadNames = null;
        if (JsonList != null && JsonList.Count > 0)
        {
            Debug.Log("GetGameSoundPreloadNames-" + grade);
            string names = JsonList[grade - 1].soundNames;
            preLoadNames = names.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
        }
        return preLoadNames;
    }
}
