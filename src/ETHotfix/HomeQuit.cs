/*
 * Checks for the Home key through InputMgr each frame and quits. QuitApp prefers GameApplication's
 * ordered shutdown and calls Application.Quit directly only when that singleton is missing.
 */
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 首页退出：确认退出或渠道要求强制退出时关闭应用；渠道响应Home键时按Home键也退出
    /// </summary>
    public class HomeQuit : SingletonMono<HomeQuit>
    {
        private void Update()
        {
            InputMgr input = SingletonMono<InputMgr>.Instance;
            if (input != null && input.GetKeyDown(KeyCodeInput.Home))
            {
                QuitApp();
            }
        }

        public void QuitApp()
        {
            Debug.Log("HomeQuit-QuitApp()");
            if (SingletonMono<GameApplication>.Instance != null)
            {
                SingletonMono<GameApplication>.Instance.Quit();
            }
            else
            {
                Application.Quit();
            }
        }
    }
}
