// Stand-in for the game's web server: the in-memory per-user state behind GameServerStub's routes
// (the real server's database is not available here). Nothing is kept after Stop.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>One user of the game server.</summary>
    public class GameUser
    {
        public string userid;
        public int id;
        public string nickname = string.Empty;
        public string birthday = string.Empty;
        public int sex;
        public string headImage = "1";
        public int wxHeadImg;
        public string wxId = string.Empty;
        public int bindWx;
        public List<string> ownHeads = new List<string> { "1" };
        public List<string> ownSkins = new List<string> { "0" };
        public string skin = "0";
        public int coins;
        public int like;
        public int brainScore;
        public int learnDay;
        public string lastLoginDay;
        public int isFinishFirstLogin;
        public int isFinishDayTask;
        public int pkWinCount;
        public int pkCount;
        public int winningStreak;
        public int grade;
        public string allGrade = string.Empty;
        public string lessonLevel = string.Empty;
        public string channel = string.Empty;
        public string appVersion = string.Empty;
        public string cityCode = string.Empty;
        public string userCode;
        public List<string> signRecord = new List<string>();
        public Dictionary<string, int> props = new Dictionary<string, int>();
        /// <summary>Latest score per grade + scoreType.</summary>
        public List<ScoreRecord> scores = new List<ScoreRecord>();
        public Dictionary<string, TaskRecord> tasks = new Dictionary<string, TaskRecord>();
        public List<string> medal = new List<string>();
        public List<string> achieve = new List<string>();
        public List<string> gift = new List<string>();
        /// <summary>Reports sent to the parent's WeChat.</summary>
        public List<string> reports = new List<string>();
    }

    public class ScoreRecord
    {
        public string grade;
        public string scoreType;
        public int time;
        public int currectCount;
        public int errorCount;
        public int score;
    }

    public class TaskRecord
    {
        public string id;
        public string taskid;
        public int progress;
        /// <summary>1 once the reward was taken (stage/completeTask).</summary>
        public int isReceive;
        public string channel;
    }

    /// <summary>An account of the platform (platform-api): created per device or third-party login.</summary>
    public class PlatformAccount
    {
        public string userId;
        public string nickname = string.Empty;
        public string headImage = string.Empty;
        public string loginType = "guest";
        public string thirdId = string.Empty;
        public string deviceCode = string.Empty;
        public string channel = string.Empty;
        public string createTime;
    }

    /// <summary>All state of the stand-in server. Routes run one at a time under a lock on it.</summary>
    public class GameServerState
    {
        private int nextId = 1;
        private int nextPlatformId = 1;
        public readonly Dictionary<string, GameUser> Users = new Dictionary<string, GameUser>();
        public readonly Dictionary<string, PlatformAccount> Accounts = new Dictionary<string, PlatformAccount>();
        /// <summary>device code → platform user ids bound to it, oldest first.</summary>
        public readonly Dictionary<string, List<string>> DeviceBindings = new Dictionary<string, List<string>>();
        /// <summary>Every log the client sent (access, order, business, activity), as "route: json".</summary>
        public readonly List<string> Logs = new List<string>();
        /// <summary>Prizes handed out per activity code (activity reward logs).</summary>
        public readonly List<Dictionary<string, string>> RewardLogs = new List<Dictionary<string, string>>();

        /// <summary>Today as the server sees it (a test may fix it).</summary>
        public Func<DateTime> Now = () => DateTime.Now;

        public string Today { get { return Now().ToString("yyyy-MM-dd"); } }

        /// <summary>The user with this id, made on first use.</summary>
        public GameUser User(string userid)
        {
            if (userid == null)
            {
                userid = string.Empty;
            }
            GameUser u;
            if (!Users.TryGetValue(userid, out u))
            {
                u = new GameUser { userid = userid, id = nextId++ };
                u.userCode = (100000 + u.id).ToString();
                Users[userid] = u;
            }
            return u;
        }

        public bool HasUser(string userid)
        {
            return userid != null && Users.ContainsKey(userid);
        }

        public PlatformAccount NewAccount()
        {
            var a = new PlatformAccount
            {
                userId = "u" + (10000000 + nextPlatformId++),
                createTime = Now().ToString("yyyy-MM-dd HH:mm:ss")
            };
            Accounts[a.userId] = a;
            return a;
        }

        public PlatformAccount FindThirdParty(string loginType, string thirdId)
        {
            if (string.IsNullOrEmpty(thirdId))
            {
                return null;
            }
            return Accounts.Values.FirstOrDefault(a => a.loginType == loginType && a.thirdId == thirdId);
        }

        public void Bind(string deviceCode, string userId)
        {
            if (string.IsNullOrEmpty(deviceCode) || string.IsNullOrEmpty(userId))
            {
                return;
            }
            List<string> list;
            if (!DeviceBindings.TryGetValue(deviceCode, out list))
            {
                list = new List<string>();
                DeviceBindings[deviceCode] = list;
            }
            if (!list.Contains(userId))
            {
                list.Add(userId);
            }
        }

        public List<string> Bound(string deviceCode)
        {
            List<string> list;
            if (deviceCode != null && DeviceBindings.TryGetValue(deviceCode, out list))
            {
                return new List<string>(list);
            }
            return new List<string>();
        }
    }
}
