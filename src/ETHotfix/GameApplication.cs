/*
 * Quits the app only once: the IsQuitting guard turns repeated calls into no-ops. Before
 * Application.Quit it saves player data and notifies the channel pay SDK, each only when present.
 */
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 退出应用：先保存玩家数据、通知渠道支付SDK，再退出
    /// </summary>
    public class GameApplication : SingletonMono<GameApplication>
    {
        public bool IsQuitting { get; private set; }

        public void Quit()
        {
            if (IsQuitting)
            {
                return;
            }
            // Set before saving so that any call reentering during SaveData or AppQuit returns
            // early.
            IsQuitting = true;
            Debug.Log("GameApplication-Quit()");
            if (SingletonMono<DataMgr>.Instance != null)
            {
                SingletonMono<DataMgr>.Instance.SaveData();
            }
            LoginModule login = SingletonMono<LoginModule>.Instance;
            if (login != null && login.paySdk != null)
            {
                login.paySdk.AppQuit();
            }
            Application.Quit();
        }
    }
}
