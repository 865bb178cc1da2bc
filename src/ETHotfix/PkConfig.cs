/*
 * Loads a JSON list of rival settings from one column. GetRivalInfo picks the first entry whose
 * brain exceeds the given score, or a built-in default before loading or when the list is empty.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    public class PkConfig : Singleton<PkConfig>
    {
        public void Init()
        {
            UnitColumnRequest request = new UnitColumnRequest();
            request.appCode = GlobalConfig.Instance.appCode;
            request.code = "NL_PKIQ_column";
            WebMgr.UnitColumnGet(request, response =>
            {
                if (response.code == 0)
                {

                    string text = response.data.groups[0].materials[0].text;
                    listIQ = LitJson.JsonMapper.ToObject<List<PKRivalConfig>>(text);
                }
                loaded = true;
            });

        }

        private bool loaded = false;
        private List<PKRivalConfig> listIQ = new List<PKRivalConfig>();

        public PKRivalConfig GetRivalInfo(int brain)
        {
            if (!loaded || listIQ == null || listIQ.Count == 0)
            {
                return new PKRivalConfig(1000000, 20, 30, 90);
            }
            for (int i = 0; i < listIQ.Count; i++)
            {
                // Assumes ascending brain values. Example: with brains 100, 200, 300, a score of
                // 150 gives the 200 entry, and 300 or more gives the last.
                if (brain < listIQ[i].brain)
                {
                    return listIQ[i];
                }
            }
            return listIQ[listIQ.Count - 1];
        }
    }
}
