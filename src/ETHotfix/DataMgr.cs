/*
 * Keeps the signed-in player's profile in one lazily created Info object and exposes it through
 * getters, static UI flags and typed change events. Each method that changes server-side data
 * sends a request through WebMgr. Only when the response code is 0 does it write the new value
 * into Player, raise the matching Update event and then run any callback. A failed response leaves
 * Player unchanged and skips the callback. Register/UnRegister pairs keep each handler subscribed
 * at most once. InitData and SaveData move Player between memory and a LitJson file at
 * PathUtility.mPlayerDataJson.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#region 玩家数据 得数据
namespace ETHotfix
{
    public partial class DataMgr : SingletonMono<DataMgr>
    {
        #region 成员变量
        //ui界面
        public static string currentPnlName = LogPnlName.none;
        public static string orderSourcePnlName = LogPnlName.none;
        public static bool isOrderPnl = false;
        public static bool isCancelPnl = false;
        //自由闯关界面
        public static bool isStagePnl = false;
        //pk游戏
        public static bool isPkHome = false;
        //单元复习
        public static bool isUnitReview = false;
        public static bool isMapHome = false;
        //网页栏目
        public static bool isWebPnl = false;
        #endregion


        #region 事件
        /// <summary>
        /// Private, unlike the other events, so outside code can reach it only through
        /// RegisterHeadImgEvent and UnRegisterHeadImgEvent.
        /// </summary>
        private event Action<int> UpdateHeadImgEvent;
        public event Action<int> UpdateSkinEvent;
        public event Action<int> UpdateHeadStoreEvent;
        public event Action<int> UpdateSkinStoreEvent;
        public event Action<int> UpdateCoinEvent;
        public event Action<string> UpdateNickName;
        public event Action<bool> SetGameModeEvent;
        public event Action<int> UpdateBrainscoreEvent;//脑力数
        /// <summary>
        /// Adds the handler only if an equal delegate is not already in the invocation list.
        /// Delegate equality compares target and method, so passing the same method group twice
        /// subscribes it once and it fires once per raise.
        /// </summary>
        public void RegisterHeadImgEvent(Action<int> action)
        {
            // A null event means no subscribers yet, so there is no invocation list to search and
            // the handler is added directly.
            if (UpdateHeadImgEvent != null)
            {
                Delegate[] delegateArrays = UpdateHeadImgEvent.GetInvocationList();
                int index = Array.IndexOf(delegateArrays, action);
                if (index < 0)
                {
                    UpdateHeadImgEvent += action;
                }
            }
            else
            {
                UpdateHeadImgEvent += action;
            }
        }

        /// <summary>
        /// Removes the handler only when an equal delegate is found; with no subscribers or no
        /// match it does nothing.
        /// </summary>
        public void UnRegisterHeadImgEvent(Action<int> action)
        {
            if (UpdateHeadImgEvent != null)
            {
                Delegate[] delegateArrays = UpdateHeadImgEvent.GetInvocationList();
                int index = Array.IndexOf(delegateArrays, action);
                if (index >= 0)
                {
                    UpdateHeadImgEvent -= action;
                }
            }
        }

        /// <summary>
        /// Same duplicate-guarded subscription as RegisterHeadImgEvent, for skin changes raised by
        /// SetSkin.
        /// </summary>
        public void RegisterSkinEvent(Action<int> action)
        {
            if (UpdateSkinEvent != null)
            {
                Delegate[] delegateArrays = UpdateSkinEvent.GetInvocationList();
                int index = Array.IndexOf(delegateArrays, action);
                if (index < 0)
                {
                    UpdateSkinEvent += action;
                }
            }
            else
            {
                UpdateSkinEvent += action;
            }
        }

        public void UnRegisterSkinEvent(Action<int> action)
        {
            if (UpdateSkinEvent != null)
            {
                Delegate[] delegateArrays = UpdateSkinEvent.GetInvocationList();
                int index = Array.IndexOf(delegateArrays, action);
                if (index >= 0)
                {
                    UpdateSkinEvent -= action;
                }
            }
        }

        /// <summary>
        /// Same guard, for UpdateSkinStoreEvent, which AddSkinItem raises with the newly owned skin
        /// index.
        /// </summary>
        public void RegisterSkinStoreEvent(Action<int> action)
        {
            if (UpdateSkinStoreEvent != null)
            {
                Delegate[] delegateArrays = UpdateSkinStoreEvent.GetInvocationList();
                int index = Array.IndexOf(delegateArrays, action);
                if (index < 0)
                {
                    UpdateSkinStoreEvent += action;
                }
            }
            else
            {
                UpdateSkinStoreEvent += action;
            }
        }

        public void UnRegisterSkinStoreEvent(Action<int> action)
        {
            if (UpdateSkinStoreEvent != null)
            {
                Delegate[] delegateArrays = UpdateSkinStoreEvent.GetInvocationList();
                int index = Array.IndexOf(delegateArrays, action);
                if (index >= 0)
                {
                    UpdateSkinStoreEvent -= action;
                }
            }
        }

        /// <summary>
        /// Same guard, for UpdateCoinEvent, which AddCoin raises with the new clamped balance
        /// rather than the change amount.
        /// </summary>
        public void RegisterCoinEvent(Action<int> action)
        {
            if (UpdateCoinEvent != null)
            {
                Delegate[] delegateArrays = UpdateCoinEvent.GetInvocationList();
                int index = Array.IndexOf(delegateArrays, action);
                if (index < 0)
                {
                    UpdateCoinEvent += action;
                }
            }
            else
            {
                UpdateCoinEvent += action;
            }
        }

        public void UnRegisterCoinEvent(Action<int> action)
        {
            if (UpdateCoinEvent != null)
            {
                Delegate[] delegateArrays = UpdateCoinEvent.GetInvocationList();
                int index = Array.IndexOf(delegateArrays, action);
                if (index >= 0)
                {
                    UpdateCoinEvent -= action;
                }
            }
        }

        /// <summary>
        /// Same guard, for UpdateNickName, which UsrInfoUpdate raises after a successful profile
        /// update.
        /// </summary>
        public void RegisterNickNameEvent(Action<string> action)
        {
            if (UpdateNickName != null)
            {
                Delegate[] delegateArrays = UpdateNickName.GetInvocationList();
                int index = Array.IndexOf(delegateArrays, action);
                if (index < 0)
                {
                    UpdateNickName += action;
                }
            }
            else
            {
                UpdateNickName += action;
            }
        }

        public void UnRegisterNickNameEvent(Action<string> action)
        {
            if (UpdateNickName != null)
            {
                Delegate[] delegateArrays = UpdateNickName.GetInvocationList();
                int index = Array.IndexOf(delegateArrays, action);
                if (index >= 0)
                {
                    UpdateNickName -= action;
                }
            }
        }

        /// <summary>
        /// Same guard, for SetGameModeEvent, which ShowMapLoding raises.
        /// </summary>
        public void RegisterSetGameModeEvent(Action<bool> action)
        {
            if (SetGameModeEvent != null)
            {
                Delegate[] delegateArrays = SetGameModeEvent.GetInvocationList();
                int index = Array.IndexOf(delegateArrays, action);
                if (index < 0)
                {
                    SetGameModeEvent += action;
                }
            }
            else
            {
                SetGameModeEvent += action;
            }
        }

        public void UnRegisterSetGameModeEvent(Action<bool> action)
        {
            if (SetGameModeEvent != null)
            {
                Delegate[] delegateArrays = SetGameModeEvent.GetInvocationList();
                int index = Array.IndexOf(delegateArrays, action);
                if (index >= 0)
                {
                    SetGameModeEvent -= action;
                }
            }
        }
        #endregion

        private Info player;
        /// <summary>
        /// The getter creates an empty Info on first read, so callers never see null. If null is
        /// assigned, the next read replaces it with a fresh Info.
        /// </summary>
        public Info Player
        {
            get
            {
                if (player == null)
                {
                    player = new Info();
                }
                return player;
            }
            set { player = value; }
        }

        //获得昵称
        public string GetNickName()
        {
            return Player.Nickame;
        }
        /// <summary>
        /// Forwards the flag to SetGameModeEvent subscribers and does nothing when there are none.
        /// </summary>
        public void ShowMapLoding(bool show)
        {
            if (SetGameModeEvent != null)
            {
                SetGameModeEvent(show);
            }
        }
        public bool IsBoy()
        {
            // Gender 0 means boy, matching UsrInfoUpdate, which sends 0 for isBoy and 1 otherwise.
            return Player.gender == 0 ? true : false;
        }
        /// <summary>
        /// Stores a date string in PlayerPrefs and reads true only while it equals today's short
        /// date. Setting true on some day makes it read true for the rest of that day and false
        /// from the next day on. Setting false, or never setting it, stores "1/1/2100", which does
        /// not match the current date.
        /// </summary>
        public bool IsPlayOnceFree
        {

            get
            {
                string date = DateTime.Now.ToShortDateString();
                string PlayPkOnceFree = PlayerPrefs.GetString("PlayPkOnceFree", "1/1/2100");
                return date.Equals(PlayPkOnceFree) ? true : false;
            }
            set
            {
                string date = value ? DateTime.Now.ToShortDateString() : "1/1/2100";
                PlayerPrefs.SetString("PlayPkOnceFree", date);
            }
        }
        /// <summary>
        /// Parses Player.birthday as three '/'-separated numbers in year, month, day order. Empty
        /// parts are dropped, so "2015//3/4" still gives 2015, 3, 4. A part that fails to convert
        /// becomes 2018 for the year or 1 for month or day, so "2015/x/9" gives 2015, 1, 9. An
        /// empty string, or any count other than three parts, gives 2018/1/1.
        /// </summary>
        public void GetBirthday(out int year, out int monoth, out int day)
        {
            string birthday = Player.birthday;
            if (!string.IsNullOrEmpty(birthday))
            {
                string[] strs = birthday.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (strs != null && strs.Length == 3)
                {
                    List<int> ints = new List<int>();
                    for (int i = 0; i < strs.Length; i++)
                    {
                        int num = 0;
                        try
                        {
                            num = Convert.ToInt32(strs[i]);
                        }
                        catch (Exception)
                        {
                            // Only the first part is the year, so only it falls back to 2018;
                            // later parts fall back to 1.
                            if (i > 0)
                                num = 1;
                            else
                                num = 2018;
                        }
                        ints.Add(num);
                    }
                    if (ints.Count == 3)
                    {
                        year = ints[0];
                        monoth = ints[1];
                        day = ints[2];
                        return;
                    }
                }
            }
            year = 2018;
            monoth = 1;
            day = 1;
        }

        public string WxId()
        {
            return Player.wxId;
        }
        public bool IsWxBind()
        {
            //0不绑定；1绑定
            return Player.bindWx == 1 ? true : false;
        }
        public void SetWxId(string wxid)
        {
            Player.wxId = wxid;
        }
        /// <summary>
        /// Accepts only 0 or 1; any other value leaves Player.bindWx as it was.
        /// </summary>
        public void SetIsWxBind(int bindWx)
        {
            if (bindWx == 0 || bindWx == 1)
            {
                Player.bindWx = bindWx;
            }
        }

        /// <summary>
        /// Sends nickname, birthday and sex (0 for boy, 1 otherwise) to the server. Only on
        /// response code 0 are the three values copied into Player. The callback then runs before
        /// UpdateNickName fires. On failure neither the callback nor the event runs.
        /// </summary>
        public void UsrInfoUpdate(string nickName, string birth, bool isBoy, Action callBack)
        {
            int gender = isBoy ? 0 : 1;
            WebMgr.UsrInfoUpdate(new InfoUpdateRequest()
            {
                userid = ID.usrId,
                nickname= nickName,
                birthday=birth,
                sex= gender
            }
                       , response =>
                       {
                           if (response.code == 0)
                           {
                               Player.Nickame = nickName;
                               Player.birthday = birth;
                               Player.gender = gender;
                               if (callBack != null)
                               {
                                   callBack();
                               }
                               if (UpdateNickName != null)
                               {
                                   UpdateNickName(nickName);
                               }
                           }

                       });
        }

        /// <summary>
        /// Returns Player's own list, not a copy, so a caller that edits it changes the owned-head
        /// data directly.
        /// </summary>
        public List<int> GetHeadImageStore()
        {
            return Player.headStore;
        }

        public List<int> GetSkinStore()
        {
            return Player.skinStore;
        }

        /// <summary>
        /// An index already owned skips the request and runs the callback at once. Otherwise the
        /// index is added locally only after code 0. UpdateHeadStoreEvent is raised before the
        /// callback. A failed request runs neither.
        /// </summary>
        public void AddHeadImgItem(int index, Action callBack = null)
        {
            if (Player.headStore.Contains(index))
            {
                if (callBack != null)
                {
                    callBack();
                }
                return;
            }
            WebMgr.AddPho(new AddPhoRequest
            {
                userid = ID.usrId,
                ownHeads = index.ToString()
            }, response =>
            {
                if (response.code != 0)
                {
                    return;
                }
                Player.headStore.Add(index);
                if (UpdateHeadStoreEvent != null)
                {
                    UpdateHeadStoreEvent(index);
                }
                if (callBack != null)
                {
                    callBack();
                }
            }, null);
        }

        /// <summary>
        /// Works the same way as AddHeadImgItem for skins, but also logs a message when the skin is
        /// already owned.
        /// </summary>
        public void AddSkinItem(int index, Action callBack = null)
        {
            if (Player.skinStore.Contains(index))
            {
                Debug.LogFormat("已经拥有皮肤{0}，不能重复加入", index);
                if (callBack != null)
                {
                    callBack();
                }
                return;
            }
            WebMgr.AddSkin(new AddSkinRequest
            {
                userid = ID.usrId,
                ownSkins = index.ToString()
            }, response =>
            {
                if (response.code != 0)
                {
                    return;
                }
                Player.skinStore.Add(index);
                if (UpdateSkinStoreEvent != null)
                {
                    UpdateSkinStoreEvent(index);
                }
                if (callBack != null)
                {
                    callBack();
                }
            }, null);
        }
        /// <summary>
        /// Each read reloads the value from DataTool.GetLocalStageType and overwrites
        /// Player.stageType. A value written through the setter is therefore replaced on the next
        /// read.
        /// </summary>
        public StageTypeEnum StageType
        {
            get
            {
                Player.stageType = DataTool.GetLocalStageType();
                return Player.stageType;
            }
            set
            {
                Player.stageType = value;
            }
        }
        /// <summary>
        /// Separate from StageType; neither one updates the other.
        /// </summary>
        public StageTypeEnum stageTypeCurrent = StageTypeEnum.Primary;

        public int Coin
        {
            get
            {
                return Player.coin;
            }
        }

        /// <summary>
        /// addNum may be negative. After code 0 the cached balance is adjusted by addNum and
        /// clamped at 0, for example 5 with -8 becomes 0. The result comes from the local Coin
        /// value, not from the server response. Subscribers receive the new balance.
        /// </summary>
        public void AddCoin(int addNum)
        {
            WebMgr.CoinAdd(new CoinAddRequest
            {
                userid = ID.usrId,
                change = addNum
            }, response =>
            {
                if (response.code != 0)
                {
                    return;
                }
                int coin = Coin;
                coin += addNum;
                if (coin < 0)
                    coin = 0;
                Player.coin = coin;
                if (UpdateCoinEvent != null)
                {
                    UpdateCoinEvent(coin);
                }
            });
        }

        public int GetLike()
        {
            return Player.like;
        }

        public int GetHeadImg()
        {
            return Player.headImg;
        }

        /// <summary>
        /// The head image index is sent as a string together with a fixed wxHeadImg of 1.
        /// Player.headImg changes and UpdateHeadImgEvent fires only after code 0.
        /// </summary>
        public void SetHeadImg(int index)
        {
            WebMgr.HeadImgUpdate(new HeadUpdateRequest
            {
                userid = ID.usrId,
                headImage = index.ToString(),
                wxHeadImg = 1
            }, response =>
            {
                if (response.code != 0)
                {
                    return;
                }
                Player.headImg = index;
                if (UpdateHeadImgEvent != null)
                {
                    UpdateHeadImgEvent(index);
                }
            });
        }

        public int GetSkinId()
        {
            return Player.skinId;
        }

        /// <summary>
        /// Player.skinId is set and UpdateSkinEvent raised only after the server returns code 0.
        /// </summary>
        public void SetSkin(int index)
        {
            WebMgr.SkinUpdate(new SkinUpdateRequest
            {
                userid = ID.usrId,
                skin = index.ToString()
            }, response =>
            {
                if (response.code != 0)
                {
                    return;
                }
                Player.skinId = index;
                if (UpdateSkinEvent != null)
                {
                    UpdateSkinEvent(index);
                }
            });
        }

        public NpcTypeEnum NpcType { get; set; }

        public GamePlayModeEnum gamePlayMode;
        /// <summary>
        /// Wraps the public gamePlayMode field, so writes through either one are seen by both.
        /// </summary>
        public GamePlayModeEnum GamePlayMode
        {
            get
            {
                return gamePlayMode;
            }
            set { gamePlayMode = value; }
        }

        public UIPnlTypeEnum UiPnlType { get; set; }

        public int GetLearnDays()
        {
            return Player.learnDay;
        }

        /// <summary>
        /// Changes only the local counter, with no server call; it reaches disk only if SaveData
        /// runs later.
        /// </summary>
        public void AddLearnDays()
        {
            Player.learnDay++;
        }

        /// <summary>
        /// Counts the entries in Player.signDates and treats a null list as 0 days.
        /// </summary>
        public int SignDays
        {
            get
            {
                if (Player.signDates == null)
                {
                    return 0;
                }
                return Player.signDates.Count;
            }
        }

        public bool IsSign()
        {
            return Player.isSign;
        }

        /// <summary>
        /// Sends a sign-in with 0 coins and an empty prop code. On code 0 it sets only
        /// Player.isSign, so SignDays is not changed by this call. On failure the callback is
        /// skipped.
        /// </summary>
        public void SignDate(Action callBack = null)
        {
            WebMgr.SignInSet(new SignInRequest
            {
                userid = ID.usrId,
                coins = 0,
                propCode = string.Empty
            }, response =>
            {
                if (response.code != 0)
                {
                    return;
                }
                Player.isSign = true;
                if (callBack != null)
                {
                    callBack();
                }
            });
        }

        public bool IsAccessDayTask
        {
            get
            {
                return Player.isFinishFirstLogin;
            }
        }

        /// <summary>
        /// If the first-login flag is already set, the callback runs without a request. Otherwise
        /// an "access" day-task update is sent, and the flag is set and the callback run only on
        /// code 0.
        /// </summary>
        public void SetAccessDayTask(Action callBack)
        {
            if (Player.isFinishFirstLogin)
            {
                if (callBack != null)
                {
                    callBack();
                }
                return;
            }
            WebMgr.UpdateDayTask(new UpdateDayTaskRequest
            {
                userid = ID.usrId,
                type = "access"
            }, response =>
            {
                if (response.code == 0)
                {
                    Player.isFinishFirstLogin = true;
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
            }, null);
        }

        public bool GetIsFinishDayTask()
        {
            return Player.isFinishDayTask;
        }

        /// <summary>
        /// Sets the flag locally with no server request.
        /// </summary>
        public void SetFinishDayTaskForce(bool IsFinishDayTask)
        {
            Player.isFinishDayTask = IsFinishDayTask;
        }

        /// <summary>
        /// When GlobalConfig's pay type is MONTH_PAY, the callback runs at once with no request,
        /// and isFinishDayTask is left unchanged. Otherwise it works like SetAccessDayTask, using
        /// the "finish" type and the isFinishDayTask flag.
        /// </summary>
        public void SetFinishDayTask(Action callBack)
        {
            if (PayTypeEnum.MONTH_PAY.Equals(SingletonMono<GlobalConfig>.Instance.payTypeEnum))
            {
                if (callBack != null)
                {
                    callBack();
                }
                return;
            }

            if (Player.isFinishDayTask)
            {
                if (callBack != null)
                {
                    callBack();
                }
                return;
            }

            WebMgr.UpdateDayTask(new UpdateDayTaskRequest
            {
                userid = ID.usrId,
                type = "finish"
            }, response =>
            {
                if (response.code == 0)
                {
                    Player.isFinishDayTask = true;
                    if (callBack != null)
                    {
                        callBack();
                    }
                }
            }, null);
        }

        [HideInInspector]
        public int reviewUnit = 1;
        [HideInInspector]
        public int reviewLevel = 1;
        /// <summary>
        /// Choosing a unit always resets reviewLevel to 1.
        /// </summary>
        public void SetReview(int reviewUnit)
        {
            this.reviewUnit = reviewUnit;
            reviewLevel = 1;
        }

        #region 生命周期
        private void Start()
        {

        }
        #region 数据的初始化 与存储
        /// <summary>
        /// Without a file, this creates a new Info and writes it as JSON. With a file, it reads all
        /// bytes as UTF-8 and deserializes them into Player. If reading or parsing throws, the
        /// error is logged and Player keeps its current value.
        /// </summary>
        private void InitData()
        {
            //现在的数据文档的路径
            string mPath = PathUtility.mPlayerDataJson;

            //  没有对应的文档就创建一个文档,且创建了一个新玩家
            //  加载已经存在的文档
            if (File.Exists(mPath) == false)
            {
                //玩家刷新页面 生成玩家信息
                Player = new Info();
                // Starts empty, so if serialization throws, a zero-length file is still created.
                byte[] data = new byte[0];
                try
                {
                    string json = LitJson.JsonMapper.ToJson(Player);
                    byte[] json2 = System.Text.Encoding.UTF8.GetBytes(json);
                    data = json2;
                }
                catch (System.Exception ex)
                {
                    Debug.LogError("Message:" + ex.Message);
                }
                // FileMode.CreateNew throws if the file already exists, which this branch has just
                // checked it does not.
                using (FileStream fs = new FileStream(mPath, FileMode.CreateNew, FileAccess.Write))
                {
                    if (fs != null)
                    {
                        fs.Write(data, 0, data.Length);
                        fs.Flush();
                        fs.Dispose();
                    }
                }
            }
            else
            {
                try
                {
                    string info = string.Empty;
                    using (FileStream fs = new FileStream(mPath, FileMode.Open, FileAccess.Read))
                    {
                        // A zero-length file skips the read and leaves info as an empty string
                        // before parsing.
                        if (fs.Length > 0)
                        {
                            int fsLen = (int)fs.Length;
                            byte[] data = new byte[fsLen];
                            int r = fs.Read(data, 0, data.Length);
                            info = System.Text.Encoding.UTF8.GetString(data);
                            fs.Dispose();
                        }
                    }
                    Player = LitJson.JsonMapper.ToObject<Info>(info);
                }
                catch (System.Exception ex)
                {
                    Debug.LogError("Message:" + ex.Message);
                }
            }
        }
        /// <summary>
        /// Serializes Player to UTF-8 JSON and replaces the file. If serialization throws, data
        /// stays empty and the old file is still replaced by an empty one.
        /// </summary>
        public void SaveData()
        {
            string mPath = PathUtility.mPlayerDataJson;
            byte[] data = new byte[0];
            try
            {
                string json = LitJson.JsonMapper.ToJson(Player);
                byte[] json2 = System.Text.Encoding.UTF8.GetBytes(json);
                data = json2;
            }
            catch (System.Exception ex)
            {
                Debug.LogError("Message:" + ex.Message);
            }

            // The existing file is deleted first because CreateNew below throws when the path
            // already exists.
            if (File.Exists(mPath))
            {
                File.Delete(mPath);
            }
            using (FileStream fs = new FileStream(mPath, FileMode.CreateNew, FileAccess.Write))
            {
                if (fs != null)
                {
                    fs.Write(data, 0, data.Length);
                    fs.Flush();
                    fs.Dispose();
                }
            }
        }
        #endregion
        #endregion
    }
}
#endregion
