/*
 * Returns the ability text for a unit from the JSON list the base class loads, with a placeholder
 * for unknown units.
 */
using UnityEngine;
using ETHotfix;

public class AbilityJsonMgr : BaseJson<AbilityJsonMgr, AbilityJson>
{
        public AbilityJsonMgr() : base(PathUtility.mAbilityJson)
        {}

        public string GetAbilityStr(int unit)
        {
                // Units 1 to 36 map to list indexes 0 to 35.
                if(unit < 1 || unit > 36)
                {
                        return "暂无数据;";
                }
                // A row with a null or empty ability also gets the placeholder.
                string str = JsonList[unit - 1].ability;
                if(string.IsNullOrEmpty(str))
                {
                        str = "暂无数据;";
                }
                return str;
        }
}
