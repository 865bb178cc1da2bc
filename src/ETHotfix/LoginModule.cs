/*
 * Drives login and loading of player data. LoadLoginData chains six requests: game-server login,
 * stage scores, medals, achievements and gifts, tools, sign-in, and winning streak. Each step
 * starts only in the previous step's success callback, so any failure logs and stops the chain
 * without calling callBack. WeChat, Apple and Xiaomi logins share one path: the platform callback
 * delivers an account id, PlatformLogin or CreateUser turns it into a platform user id, the device
 * is bound, and ReloadUserAllInfoData replaces the Player and reloads everything. ID.usrId is the
 * shared current user read by every request.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace ETHotfix
{
    /// <summary>
    /// 登录模块：持有渠道的支付SDK（GameStart 创建），isGameMode 为单个游戏入口模式。
    /// 负责游戏服务器登录（LoginGameUsr）、进入地图前加载玩家的全部数据（LoadLoginData）、
    /// 第三方账号登录（微信、苹果、小米，经平台接口换成平台账号后重新加载数据）
    /// </summary>
    public class LoginModule : SingletonMono<LoginModule>
    {
        public IPaySdk paySdk;
        public IPayPanel payPanel;
        public bool isGameMode;

        /// <summary>
        /// 本次运行中游戏服务器登录成功过的用户Id
        /// </summary>
        private string loginedUsrId;

        public bool IsLogined
        {
            // After an account switch this is false until the new id logs in, because ID.usrId no
            // longer equals loginedUsrId.
            get { return !string.IsNullOrEmpty(loginedUsrId) && loginedUsrId == ID.usrId; }
        }

        #region 游戏服务器登录
        /// <summary>
        /// 登录游戏服务器，把返回的用户信息写进 info；成功后调用 callBack。
        /// 还没有用户Id时先向支付SDK取（取到后写入 ID.usrId）。失败时弹出提示，不调用 callBack
        /// </summary>
        public void LoginGameUsr(Info info, Action callBack)
        {
            if (string.IsNullOrEmpty(ID.usrId))
            {
                if (paySdk == null)
                {
                    Debug.LogError("LoginModule-LoginGameUsr: 没有支付SDK，取不到用户Id");
                    return;
                }
                // The answer arrives asynchronously. ID.usrId is written only for a non-empty id,
                // so a later call asks the SDK again.
                paySdk.GetUserId((userId) =>
                {
                    if (string.IsNullOrEmpty(userId))
                    {
                        Debug.LogError("LoginModule-LoginGameUsr: 用户Id为空");
                        // An empty id shows the user-id error panel, and callBack is never called.
                        SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopUseridError);
                        return;
                    }
                    ID.usrId = userId;
                    SendLogin(info, callBack);
                });
                return;
            }
            SendLogin(info, callBack);
        }

        private void SendLogin(Info info, Action callBack)
        {
            // The id is captured at send time, so loginedUsrId records the id the server actually
            // accepted even if ID.usrId changes before the response arrives.
            string usrId = ID.usrId;
            Singleton<WebMgr>.Instance.Login(NewLoginRequest(usrId), (response) =>
            {
                if (response.code != 0)
                {
                    Debug.LogError("LoginModule-登录失败:" + response.text);
                    // On failure, info is left untouched and the chain ends at the popup.
                    SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "登录失败：" + response.text);
                    return;
                }
                SetLoginInfo(info, response);
                loginedUsrId = usrId;
                if (callBack != null)
                {
                    callBack();
                }
            });
        }

        /// <summary>
        /// 本设备与渠道的登录请求
        /// </summary>
        public static LoginRequest NewLoginRequest(string usrId)
        {
            // Only userid varies between calls; everything else comes from AppConfig and
            // Application. DataMgr.GetCoin reuses this to resend a login just to read the coin
            // total.
            return new LoginRequest
            {
                version = Application.version,
                apkVersion = AppConfig.apkVersion,
                city = AppConfig.city,
                channel = AppConfig.channel,
                appVersion = AppConfig.appVersion,
                platform = AppConfig.platform,
                userid = usrId,
                orderStatus = AppConfig.orderStatus,
                ip = AppConfig.ip
            };
        }

        /// <summary>
        /// 登录返回的用户信息写进玩家数据
        /// </summary>
        private static void SetLoginInfo(Info info, LoginResponse response)
        {
            info.Nickame = response.nickname ?? string.Empty;
            info.birthday = response.birthday ?? string.Empty;
            info.gender = response.sex;
            info.wxId = response.wxId ?? string.Empty;
            info.bindWx = response.bindWx;
            // Unparsable or missing values fall back: headImage "" gives 1, and skin "" gives 0.
            info.headImg = ToInt(response.headImage, 1);
            info.headStore = ToIntList(response.ownHeads);
            info.skinId = ToInt(response.skin, 0);
            info.skinStore = ToIntList(response.ownSkins);
            info.coin = response.coins;
            info.like = response.like;
            info.learnDay = response.learnDay;
            info.grade = response.grade;
            // The server sends these flags as ints; only 1 means true.
            info.isFinishFirstLogin = response.isFinishFirstLogin == 1;
            info.isFinishDayTask = response.isFinishDayTask == 1;
            info.pkWinCount = response.pkWinCount;
            info.pkCount = response.pkCount;
            info.brainScore = response.brainScore;
            // The city code is replaced only when the server returns one, so later login requests
            // carry it.
            if (!string.IsNullOrEmpty(response.cityCode))
            {
                AppConfig.city = response.cityCode;
            }
        }
        #endregion

        #region 玩家数据加载
        /// <summary>
        /// 进入地图前加载玩家的全部数据：登录信息、闯关成绩、勋章成就礼物、道具、签到、连胜，
        /// 依次请求，全部成功后调用 callBack
        /// </summary>
        public void LoadLoginData(Info info, Action callBack)
        {
            // The order is fixed by nesting. A failed step returns without calling the next one,
            // so callBack runs only when all six succeed.
            LoginGameUsr(info, () =>
            {
                LoadStageScores(info, () =>
                {
                    GetAchieveDataAPI(info, () =>
                    {
                        LoadProps(info, () =>
                        {
                            LoadSignRecord(info, () =>
                            {
                                LoadWinningStreak(info, callBack);
                            });
                        });
                    });
                });
            });
        }

        /// <summary>
        /// 切换账号（微信登录、账号切换）后按新的用户Id重新加载全部数据，完成后调用 callBack
        /// </summary>
        public void ReloadUserAllInfoData(string uid, Action callBack)
        {
            // The new id is set, loginedUsrId is cleared so IsLogined is false, and Player is
            // replaced so none of the previous account's data carries over into the reload.
            ID.usrId = uid;
            loginedUsrId = null;
            SingletonMono<DataMgr>.Instance.Player = new Info();
            // info is the new Player object, and LoadLoginData fills it in place.
            Info info = SingletonMono<DataMgr>.Instance.Player;

            // 平台账号的昵称和头像地址存在本地，账号信息界面从这里读
            Singleton<WebMgr>.Instance.GetUsrInfo(new PlatformGetUsrInfoRequest { userId = uid }, (response) =>
            {
                if (response.code == 0 && response.data != null)
                {
                    PlayerPrefs.SetString("nickname", response.data.nickname ?? string.Empty);
                    PlayerPrefs.SetString("headimgurl", response.data.headImage ?? string.Empty);
                }
                // On a bad code, only the cached nickname and head image URL are skipped; loading
                // continues either way.
                LoadLoginData(info, callBack);
            }, () =>
            {
                // A failed request still loads the data, so the account switch does not depend on
                // this profile lookup.
                LoadLoginData(info, callBack);
            });
        }

        /// <summary>
        /// 获取勋章、成就、礼物，写进 info
        /// </summary>
        public void GetAchieveDataAPI(Info info, Action callBack = null)
        {
            // callBack is optional, so this can also be called on its own to refresh rewards.
            WebMgr.AchievementGet(new AchievementRequest { userid = ID.usrId }, (response) =>
            {
                if (response.code != 0)
                {
                    Debug.LogError("LoginModule-获取成就失败:" + response.text);
                    return;
                }
                info.medalList = ToIntList(response.medal);
                info.achievementList = ToIntList(response.achieve);
                info.giftList = ToIntList(response.gift);
                if (callBack != null)
                {
                    callBack();
                }
            });
        }

        private void LoadStageScores(Info info, Action callBack)
        {
            WebMgr.GetAllStagesScore(new GetAllSatageInfoRequest { userid = ID.usrId }, (response) =>
            {
                if (response.code != 0)
                {
                    Debug.LogError("LoginModule-获取闯关成绩失败:" + response.text);
                    return;
                }
                // The full 180-slot list is rebuilt first, so grades the server does not return
                // stay as unplayed entries.
                info.scoresStatisList = Info.NewScoresStatisList();
                if (response.userScores != null)
                {
                    for (int i = 0; i < response.userScores.Count; i++)
                    {
                        UserScore s = response.userScores[i];
                        int grade = ToInt(s.grade, 0);
                        // Grades outside 1 to 180 are skipped. Text that does not parse becomes 0
                        // and is skipped too.
                        if (grade < 1 || grade > info.scoresStatisList.Count)
                        {
                            continue;
                        }
                        ScoreTypeEnum scoreType;
                        // An unknown score type falls back to the enum's zero value instead of
                        // dropping the row.
                        if (!Enum.TryParse(s.scoreType, out scoreType))
                        {
                            scoreType = default(ScoreTypeEnum);
                        }
                        // If a grade appears twice, the later row wins.
                        info.scoresStatisList[grade - 1] = new ScoresStatis(GradeTool.ToUnitByGrade(grade),
                            GradeTool.ToLevelByGrade(grade), scoreType, s.time, s.currectCount, s.errorCount, s.score);
                    }
                }
                if (callBack != null)
                {
                    callBack();
                }
            });
        }

        private void LoadProps(Info info, Action callBack)
        {
            WebMgr.PropGet(new PropGetRequest { userid = ID.usrId }, (response) =>
            {
                if (response.code != 0)
                {
                    Debug.LogError("LoginModule-获取道具失败:" + response.text);
                    return;
                }
                // Counts are reset before summing, so reloading does not add to old values.
                // Several entries with the same code add up, and unknown codes are ignored.
                info.toolStrengthen = 0;
                info.toolTips = 0;
                info.toolProtect = 0;
                if (response.props != null)
                {
                    for (int i = 0; i < response.props.Count; i++)
                    {
                        UserProp prop = response.props[i];
                        switch (prop.propCode)
                        {
                            case "strenghthen":
                                info.toolStrengthen += prop.num;
                                break;
                            case "tips":
                                info.toolTips += prop.num;
                                break;
                            case "protect":
                                info.toolProtect += prop.num;
                                break;
                        }
                    }
                }
                if (callBack != null)
                {
                    callBack();
                }
            });
        }

        private void LoadSignRecord(Info info, Action callBack)
        {
            WebMgr.SignRecoreGet(new SignGetRequest { userid = ID.usrId }, (response) =>
            {
                if (response.code != 0)
                {
                    Debug.LogError("LoginModule-获取签到记录失败:" + response.text);
                    return;
                }
                info.isSign = response.isSign == 1;
                info.signDates = new List<string>();
                if (!string.IsNullOrEmpty(response.signRecord))
                {
                    // The record is split on commas with empty pieces dropped, so "a,,b" gives two
                    // entries.
                    info.signDates.AddRange(response.signRecord.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                }
                if (callBack != null)
                {
                    callBack();
                }
            });
        }

        private void LoadWinningStreak(Info info, Action callBack)
        {
            WebMgr.WinningStreakGet(new GetWinningStreakRequest { userid = ID.usrId }, (response) =>
            {
                if (response.code != 0)
                {
                    Debug.LogError("LoginModule-获取连胜失败:" + response.text);
                    return;
                }
                // Last step of the chain; its callBack is the caller's final callback.
                info.winningStreak = response.winningStreak;
                if (callBack != null)
                {
                    callBack();
                }
            });
        }
        #endregion

        #region 第三方登录
        /// <summary>
        /// 微信登录。onWait 在等待微信返回时调用，onWaitEnd 在返回后调用；
        /// callBack(true) 表示已切换到微信账号并加载完数据。没有安装微信时提示并 callBack(false)
        /// </summary>
        public void WXLogin(Action<bool> callBack, Action onWait, Action onWaitEnd)
        {
            // Without WeChat installed, a popup is shown and callBack(false) runs without any
            // native call.
            if (!SingletonMono<PlatformCallBack>.Instance.IsWechatInstalled())
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "请先安装微信");
                Finish(callBack, false);
                return;
            }
            // The handler is assigned before the native login starts so the result cannot arrive
            // unhandled. It replaces any handler left by an earlier attempt.
            SingletonMono<PlatformCallBack>.Instance.WXLoginCallback = (code) => OnThirdPartyAccount("wechat", code, null, null, callBack, onWaitEnd);
            StartWait(onWait);
            SingletonMono<PlatformCallBack>.Instance.WXLogin();
        }

        /// <summary>
        /// 苹果登录，参数同 WXLogin。设备不支持时 callBack(false)
        /// </summary>
        public void AppleLogin(Action<bool> callBack, Action onWait, Action onWaitEnd)
        {
            if (!SingletonMono<PlatformCallBack>.Instance.CanAppleLogin())
            {
                Finish(callBack, false);
                return;
            }
            // Apple login follows the same order as WeChat: handler, wait, then the native call.
            SingletonMono<PlatformCallBack>.Instance.AppleLoginCallback = (appleId) => OnThirdPartyAccount("apple", appleId, null, null, callBack, onWaitEnd);
            StartWait(onWait);
            SingletonMono<PlatformCallBack>.Instance.AppleLogin();
        }

        /// <summary>
        /// 小米账号登录，参数同 WXLogin。不是小米渠道时 callBack(false)
        /// </summary>
        public void XiaoMiLogin(Action<bool> callBack, Action onWait, Action onWaitEnd)
        {
            if (!SingletonMono<PlatformCallBack>.Instance.CanXiaoMiLogin())
            {
                Finish(callBack, false);
                return;
            }
            SingletonMono<PlatformCallBack>.Instance.XiaoMiLoginCallback = (response) =>
            {
                // A null response or uid 0 counts as no account. The nickname and head image are
                // passed on only when there is an account.
                bool hasAccount = response != null && response.uid != 0;
                OnThirdPartyAccount("xiaomi", hasAccount ? response.uid.ToString() : null, hasAccount ? response.nickName : null, hasAccount ? response.headImg : null, callBack, onWaitEnd);
            };
            StartWait(onWait);
            // false asks for interactive login, not a silent login with the last account.
            SingletonMono<PlatformCallBack>.Instance.XiaoMiLogin(false);
        }

        private static void StartWait(Action onWait)
        {
            if (onWait != null)
            {
                onWait();
            }
        }

        /// <summary>
        /// 第三方账号返回：结束等待；账号为空（取消或失败）时 callBack(false)，否则用该账号登录
        /// </summary>
        private void OnThirdPartyAccount(string loginType, string thirdId, string nickname, string headImage, Action<bool> callBack, Action onWaitEnd)
        {
            // onWaitEnd runs first in every outcome, including cancel, so the waiting UI always
            // closes.
            if (onWaitEnd != null)
            {
                onWaitEnd();
            }
            if (string.IsNullOrEmpty(thirdId))
            {
                Debug.Log("LoginModule-" + loginType + "登录取消或失败");
                Finish(callBack, false);
                return;
            }
            ThirdPartyLogin(loginType, thirdId, nickname, headImage, callBack);
        }

        /// <summary>
        /// 用第三方账号登录平台（平台没有该账号时创建），把账号绑定到本设备，再按平台账号重新加载数据
        /// </summary>
        private void ThirdPartyLogin(string loginType, string thirdId, string nickname, string headImage, Action<bool> callBack)
        {
            // The device id sent at login is the same one bound to the account afterwards.
            string deviceCode = SystemInfo.deviceUniqueIdentifier;
            WebMgr.PlatformLogin(new PlatformLoginRequest
            {
                deviceCode = deviceCode,
                channel = AppConfig.channel,
                platform = AppConfig.platform,
                loginType = loginType,
                thirdId = thirdId,
                nickname = nickname,
                headImage = headImage
            }, (response) =>
            {
                // Code 0 with data means the platform knows the account. Anything else falls
                // through to creating it.
                if (response.code == 0 && response.data != null)
                {
                    BindAndReload(response.data.userId, deviceCode, callBack);
                    return;
                }
                Debug.Log("LoginModule-平台登录失败，创建账号:" + response.text);
                // CreateUser's error callback also ends with callBack(false).
                Singleton<WebMgr>.Instance.CreateUser(new PlatformCreateUserRequest
                {
                    deviceCode = deviceCode,
                    channel = AppConfig.channel,
                    platform = AppConfig.platform,
                    loginType = loginType,
                    thirdId = thirdId,
                    nickname = nickname,
                    headImage = headImage
                }, (createResponse) =>
                {
                    if (createResponse.code == 0 && createResponse.data != null)
                    {
                        BindAndReload(createResponse.data.userId, deviceCode, callBack);
                    }
                    else
                    {
                        Debug.LogError("LoginModule-创建平台账号失败:" + createResponse.text);
                        Finish(callBack, false);
                    }
                }, () =>
                {
                    Finish(callBack, false);
                });
            });
        }

        private void BindAndReload(string userId, string deviceCode, Action<bool> callBack)
        {
            WebMgr.GetBindUserId(new PlatformDeviceCodeBindRequest { deviceCode = deviceCode, userId = userId }, (json) =>
            {
                // 返回 {"code":0,"data":[绑定过的账号]}，绑定失败不影响登录
                try
                {
                    JsonData data = JsonMapper.ToObject(json);
                    // A non-zero code or JSON that does not parse is only logged; reload goes
                    // ahead either way.
                    if ((int)data["code"] != 0)
                    {
                        Debug.LogError("LoginModule-设备绑定失败:" + json);
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError("LoginModule-设备绑定返回无法解析:" + e.Message);
                }
                // callBack(true) runs only after the whole reload chain succeeds; if a load step
                // fails, callBack is never called.
                ReloadUserAllInfoData(userId, () => Finish(callBack, true));
            }, () =>
            {
                // If the bind request itself fails, the account is not switched and the result is
                // false.
                Finish(callBack, false);
            });
        }

        private static void Finish(Action<bool> callBack, bool flag)
        {
            if (callBack != null)
            {
                callBack(flag);
            }
        }
        #endregion

        /// <summary>
        /// 首页进入学习地图（单个游戏入口模式进入开发者游戏界面）
        /// </summary>
        public void ShowNextPanel()
        {
            // In game mode the DeveloperGame panel is pushed with the extra true flag; otherwise
            // the primary map opens.
            if (isGameMode)
            {
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.DeveloperGame, true);
                return;
            }
            SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.MapPrimary);
        }

        #region 工具
        private static int ToInt(string s, int defaultValue)
        {
            int v;
            // TryParse also returns false for null, so a missing field gets the default.
            return int.TryParse(s, out v) ? v : defaultValue;
        }

        /// <summary>
        /// "1,2,3" → [1,2,3]，不是数字的项跳过
        /// </summary>
        private static List<int> ToIntList(string csv)
        {
            List<int> list = new List<int>();
            if (string.IsNullOrEmpty(csv))
            {
                return list;
            }
            foreach (string s in csv.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int v;
                // Duplicates and non-numbers are dropped and first-seen order is kept: "3, 1,x,3"
                // gives [3,1].
                if (int.TryParse(s.Trim(), out v) && !list.Contains(v))
                {
                    list.Add(v);
                }
            }
            return list;
        }

        private static List<int> ToIntList(List<string> values)
        {
            List<int> list = new List<int>();
            if (values == null)
            {
                return list;
            }
            for (int i = 0; i < values.Count; i++)
            {
                int v;
                // Same rules as the string overload: non-numbers and duplicates are dropped, and
                // order is kept.
                if (int.TryParse(values[i], out v) && !list.Contains(v))
                {
                    list.Add(v);
                }
            }
            return list;
        }
        #endregion
    }
}
