using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 登录模块：持有渠道的支付SDK（GameStart 创建），isGameMode 为单个游戏入口模式
    /// </summary>
    public class LoginModule : SingletonMono<LoginModule>
    {
        public IPaySdk paySdk;
        public IPayPanel payPanel;
        public bool isGameMode;
    }
}
