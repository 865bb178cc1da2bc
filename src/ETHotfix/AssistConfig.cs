/*
 * Asks the web service for one column and turns two material texts into the startHome and quitHome
 * flags. The flags stay false until the reply arrives and matches, and the getters only read them,
 * so Init has to run first.
 */
using System;

namespace ETHotfix
{
    public class AssistConfig : Singleton<AssistConfig>
    {
        public void Init()
        {
            UnitColumnRequest request = new UnitColumnRequest();
            request.appCode = GlobalConfig.Instance.appCode;
            request.code = "NL_showhome_column";
            WebMgr.UnitColumnGet(request, response =>
            {
                if (response.code == 0)
                {
                    // Expects the first group to hold at least two materials. A text equal to this
                    // code, the same value as UnitCode.NL_home_column, switches the matching flag
                    // on.
                    if ("NL_home_column".Equals(response.data.groups[0].materials[0].text))
                    {
                        startHome = true;
                    }
                    if ("NL_home_column".Equals(response.data.groups[0].materials[1].text))
                    {
                        quitHome = true;
                    }
                }
                loaded = true;
            });
        }
        private bool loaded = false;
        public bool startHome;
        public bool quitHome;

        #region 公开方法
        public bool GetStartHome()
        {
            return startHome;
        }

        public bool GetQuitHome()
        {
            return quitHome;
        }


        #endregion
    }
}
