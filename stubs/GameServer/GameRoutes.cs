// Stand-in for the game's web server: the route handlers of GameServerStub (the real server is not
// available here). Each handler reads the request the client sent (the *Request classes in src) and
// answers a JSON object with the fields of that route's response class. Billing, orders and
// authentication answer unpaid / not authorized.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class GameRoutes
    {
        private static readonly string[] NickNames =
        {
            "小明", "小红", "小刚", "小丽", "小强", "小芳", "小军", "小燕", "小龙", "小月"
        };

        /// <summary>Routes under province-api/ (UriName's game routes and WebMgr's own ones).</summary>
        public static readonly Dictionary<string, Func<GameServerState, JObject, object>> Game =
            new Dictionary<string, Func<GameServerState, JObject, object>>
            {
                { "qrCode/getFollowqrCode", WechatQR },
                { "account/sendMessage", WechatSendReport },
                { "account/login", Login },
                { "account/update", InfoUpdate },
                { "account/updateIcon", HeadUpdate },
                { "account/updateSkin", SkinUpdate },
                { "account/updateOwnSkins", AddSkin },
                { "account/getPersonCenter", InfoGet },
                { "account/getOwnPics", HeadImgsGet },
                { "account/likes", Like },
                { "account/getSignRecord", SignGet },
                { "account/signIn", SignIn },
                { "account/rank", RankGet },
                { "prop/addCoins", CoinAdd },
                { "prop/query", PropGet },
                { "account/getName", GetNick },
                { "prop/use", PropUse },
                { "prop/add", PropAdd },
                { "stage/get", StageGet },
                { "stage/updateScore", StageUpdate },
                { "stage/getOwned", AchievementGet },
                { "stage/addOwned", AchievementAdd },
                { "account/getWinningStreak", WinningStreakGet },
                { "account/updateWinningStreak", WinningStreakSet },
                { "stage/pk", StagePk },
                { "stage/getTask", TaskGet },
                { "stage/updateTask", TaskUpdate },
                { "stage/completeTask", TaskComplete },
                { "account/grade", GradeUpdate },
                { "account/updateDayTask", DayTaskUpdate },
                { "account/updateownHeads", AddHead },
                { "access/add", (s, r) => Log(s, "access/add", r) },
                { "order/add-successed", OrderLog },
                { "order/add-failed", OrderLog },
                { "account/getUserCode", UserCode },
                { "account/updateAllGrade", AllGradeUpdate },
                { "account/getAllGrade", AllGradeGet },
                { "blackWhite/is-black-white", BlackWhite },
                { "log/add-business-log", (s, r) => Log(s, "log/add-business-log", r) },
                // WebMgr's own routes (src/WebMgr.2.cs)
                { "column/get", ColumnGet },
                { "prop/getDetails", PropDetails },
                { "prop/ownedWithCode", OwnedWithCode },
                { "order/auth-list", AuthenList },
                { "activity/add-log", ActivityLog },
                { "activity/add-reward-log", RewardLogAdd },
                { "activity/reward-log-list", RewardLogList },
                { "activity/reward-count", RewardCount },
            };

        /// <summary>Routes under platform-api/ (UriName's platform routes).</summary>
        public static readonly Dictionary<string, Func<GameServerState, JObject, object>> Platform =
            new Dictionary<string, Func<GameServerState, JObject, object>>
            {
                { "user/create", PlatformCreate },
                { "user/login", PlatformLogin },
                { "user/get-user-info", PlatformUserInfo },
                { "device/bind-list", PlatformBindList },
            };

        /// <summary>Other paths from the root (WebMgr.Authen's order authentication).</summary>
        public static readonly Dictionary<string, Func<GameServerState, JObject, object>> Other =
            new Dictionary<string, Func<GameServerState, JObject, object>>
            {
                { "v1/united/order/auth", (s, r) => Fail("未订购") },
            };

        #region helpers
        public static JObject Ok(string text = "success")
        {
            return new JObject { ["code"] = 0, ["text"] = text };
        }

        public static JObject Fail(string text)
        {
            return new JObject { ["code"] = GameServerStub.CodeFailed, ["text"] = text };
        }

        /// <summary>A string field, whichever of the spellings the request class uses.</summary>
        private static string Str(JObject r, params string[] names)
        {
            foreach (string n in names)
            {
                JToken t = r[n];
                if (t != null && t.Type != JTokenType.Null)
                {
                    return t.ToString();
                }
            }
            return null;
        }

        private static int Int(JObject r, string name, int def = 0)
        {
            JToken t = r[name];
            if (t == null || t.Type == JTokenType.Null)
            {
                return def;
            }
            int v;
            return int.TryParse(t.ToString(), out v) ? v : def;
        }

        private static string UserId(JObject r)
        {
            return Str(r, "userid", "userId");
        }

        /// <summary>The user the request names; null (and a failure answer) when none is named.</summary>
        private static GameUser UserOf(GameServerState s, JObject r)
        {
            string id = UserId(r);
            return string.IsNullOrEmpty(id) ? null : s.User(id);
        }

        private static readonly JObject NoUser = Fail("userid is empty");

        private static void AddTo(List<string> list, string csv)
        {
            if (string.IsNullOrEmpty(csv))
            {
                return;
            }
            foreach (string p in csv.Split(','))
            {
                string v = p.Trim();
                if (v.Length > 0 && !list.Contains(v))
                {
                    list.Add(v);
                }
            }
        }

        private static object Log(GameServerState s, string route, JObject r)
        {
            s.Logs.Add(route + ": " + r.ToString(Newtonsoft.Json.Formatting.None));
            return Ok();
        }
        #endregion

        #region account
        private static object Login(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            u.channel = Str(r, "channel") ?? u.channel;
            u.appVersion = Str(r, "appVersion") ?? u.appVersion;
            u.cityCode = Str(r, "city") ?? u.cityCode;
            // 每天第一次登录：学习天数加一，每日任务重置
            string today = s.Today;
            if (u.lastLoginDay != today)
            {
                u.lastLoginDay = today;
                u.learnDay++;
                u.isFinishFirstLogin = 0;
                u.isFinishDayTask = 0;
            }
            JObject o = Ok();
            o["appVersion"] = u.appVersion;
            o["channel"] = u.channel;
            o["id"] = u.id;
            o["wxId"] = u.wxId;
            o["bindWx"] = u.bindWx;
            o["grade"] = u.grade;
            o["headImage"] = u.headImage;
            o["nickname"] = u.nickname;
            o["birthday"] = u.birthday;
            o["sex"] = u.sex;
            o["brainScore"] = u.brainScore;
            o["wxHeadImg"] = u.wxHeadImg;
            o["ownHeads"] = string.Join(",", u.ownHeads);
            o["learnDay"] = u.learnDay;
            o["isFinishFirstLogin"] = u.isFinishFirstLogin;
            o["isFinishDayTask"] = u.isFinishDayTask;
            o["pkWinCount"] = u.pkWinCount;
            o["pkCount"] = u.pkCount;
            o["coins"] = u.coins;
            o["like"] = u.like;
            o["cityCode"] = u.cityCode;
            o["skin"] = u.skin;
            o["ownSkins"] = string.Join(",", u.ownSkins);
            return o;
        }

        private static object InfoUpdate(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            string nick = Str(r, "nickname");
            if (nick != null) u.nickname = nick;
            string birth = Str(r, "birthday");
            if (birth != null) u.birthday = birth;
            if (r["sex"] != null) u.sex = Int(r, "sex");
            if (r["gender"] != null && r["gender"].Type != JTokenType.Null) u.sex = Int(r, "gender");
            string head = Str(r, "headImage");
            if (head != null) u.headImage = head;
            string skin = Str(r, "skin");
            if (skin != null) u.skin = skin;
            JObject o = Ok();
            o["data"] = u.userid;
            return o;
        }

        private static object HeadUpdate(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            u.headImage = Str(r, "headImage") ?? u.headImage;
            u.wxHeadImg = Int(r, "wxHeadImg", u.wxHeadImg);
            return Ok();
        }

        private static object SkinUpdate(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            u.skin = Str(r, "skin") ?? u.skin;
            return Ok();
        }

        private static object AddSkin(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            AddTo(u.ownSkins, Str(r, "ownSkins"));
            return Ok();
        }

        private static object AddHead(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            AddTo(u.ownHeads, Str(r, "ownHeads"));
            return Ok();
        }

        private static object InfoGet(GameServerState s, JObject r)
        {
            string id = UserId(r);
            if (!s.HasUser(id)) return Fail("user not found");
            GameUser u = s.User(id);
            JObject o = Ok();
            o["headImage"] = u.headImage;
            o["nickname"] = u.nickname;
            o["birthday"] = u.birthday;
            o["sex"] = u.sex;
            o["brainScore"] = u.brainScore;
            o["level"] = u.grade.ToString();
            o["wxId"] = u.wxId;
            o["bindWx"] = u.bindWx;
            o["wxHeadImg"] = u.wxHeadImg;
            o["ownHeads"] = string.Join(",", u.ownHeads);
            o["learnDay"] = u.learnDay;
            o["lessonLevel"] = u.lessonLevel;
            o["pkWinCount"] = u.pkWinCount;
            o["pkCount"] = u.pkCount;
            o["skin"] = u.skin;
            return o;
        }

        private static object HeadImgsGet(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            JObject o = Ok();
            o["headPics"] = string.Join(",", u.ownHeads);
            return o;
        }

        private static object Like(GameServerState s, JObject r)
        {
            string target = Str(r, "popularyId");
            if (!s.HasUser(target)) return Fail("user not found");
            s.User(target).like++;
            return Ok();
        }

        private static object SignGet(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            JObject o = Ok();
            o["isSign"] = u.signRecord.Contains(s.Today) ? 1 : 0;
            o["signRecord"] = string.Join(",", u.signRecord);
            return o;
        }

        private static object SignIn(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            if (u.signRecord.Contains(s.Today)) return Fail("今天已经签到");
            u.signRecord.Add(s.Today);
            u.coins += Math.Max(0, Int(r, "coins"));
            string prop = Str(r, "propCode");
            if (!string.IsNullOrEmpty(prop))
            {
                int n;
                u.props.TryGetValue(prop, out n);
                u.props[prop] = n + 1;
            }
            return Ok();
        }

        private static JObject RankRow(GameUser u)
        {
            return new JObject
            {
                ["userid"] = u.userid,
                ["headImage"] = u.headImage,
                ["nickname"] = u.nickname,
                ["sex"] = u.sex,
                ["brainScore"] = u.brainScore,
                ["likes"] = u.like,
                ["isLikesed"] = 0
            };
        }

        private static object RankGet(GameServerState s, JObject r)
        {
            List<GameUser> all = s.Users.Values.OrderByDescending(x => x.brainScore).ThenBy(x => x.id).ToList();
            int pageSize = Int(r, "pageSize");
            if (pageSize <= 0) pageSize = Int(r, "topNum");
            if (pageSize <= 0) pageSize = 20;
            int current = Math.Max(1, Int(r, "current", 1));
            int pageCount = Math.Max(1, (all.Count + pageSize - 1) / pageSize);
            var rows = new JArray(all.Skip((current - 1) * pageSize).Take(pageSize).Select(RankRow));
            JObject o = Ok();
            o["pb"] = new JObject
            {
                ["current"] = current,
                ["pageCount"] = pageCount,
                ["rowCount"] = all.Count,
                ["pageSize"] = pageSize,
                ["dataList"] = rows
            };
            string id = UserId(r);
            if (s.HasUser(id))
            {
                GameUser u = s.User(id);
                JObject me = RankRow(u);
                me["countryNum"] = all.IndexOf(u) + 1;
                me["regionNum"] = all.Where(x => x.cityCode == u.cityCode).ToList().IndexOf(u) + 1;
                o["userRank"] = me;
            }
            return o;
        }

        private static object GetNick(GameServerState s, JObject r)
        {
            int sex = Int(r, "sex");
            if (r["gender"] != null) sex = Int(r, "gender");
            // 男孩取单数，女孩取双数
            int i = (s.Logs.Count + s.Users.Count) % (NickNames.Length / 2);
            JObject o = Ok();
            o["nickName"] = NickNames[i * 2 + (sex == 0 ? 0 : 1)];
            o["data"] = o["nickName"];
            return o;
        }

        private static object UserCode(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            JObject o = Ok();
            o["userCode"] = u.userCode;
            return o;
        }

        private static object AllGradeUpdate(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            u.allGrade = Str(r, "allGrade") ?? string.Empty;
            return Ok();
        }

        private static object AllGradeGet(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            JObject o = Ok();
            o["allGrade"] = u.allGrade;
            return o;
        }

        private static object GradeUpdate(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            u.grade = Int(r, "grade", u.grade);
            return Ok();
        }

        private static object DayTaskUpdate(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            string type = Str(r, "type");
            if (type == "access") u.isFinishFirstLogin = 1;
            else if (type == "finish") u.isFinishDayTask = 1;
            else return Fail("unknown type " + type);
            return Ok();
        }

        private static object WinningStreakGet(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            JObject o = Ok();
            o["winningStreak"] = u.winningStreak;
            return o;
        }

        private static object WinningStreakSet(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            u.winningStreak = Int(r, "winningStreak");
            return Ok();
        }
        #endregion

        #region props and coins
        private static object CoinAdd(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            u.coins = Math.Max(0, u.coins + Int(r, "change"));
            return Ok();
        }

        private static object PropGet(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            int i = 0;
            JObject o = Ok();
            o["props"] = new JArray(u.props.Select(p => new JObject
            {
                ["id"] = (++i).ToString(),
                ["userid"] = u.userid,
                ["propCode"] = p.Key,
                ["num"] = p.Value
            }));
            return o;
        }

        private static object PropAdd(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            string code = Str(r, "propCode");
            if (string.IsNullOrEmpty(code)) return Fail("propCode is empty");
            int n;
            u.props.TryGetValue(code, out n);
            u.props[code] = n + Math.Max(1, Int(r, "num", 1));
            return Ok();
        }

        private static object PropUse(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            string code = Str(r, "propCode");
            int num = Math.Max(1, Int(r, "num", 1));
            int have;
            u.props.TryGetValue(code ?? string.Empty, out have);
            if (have < num) return Fail("道具不足");
            u.props[code] = have - num;
            u.brainScore = Math.Max(0, u.brainScore + Int(r, "brainChange"));
            return Ok();
        }

        private static object PropDetails(GameServerState s, JObject r)
        {
            string code = Str(r, "propCode");
            if (string.IsNullOrEmpty(code)) return Fail("propCode is empty");
            JObject o = Ok();
            o["data"] = new JObject
            {
                ["code"] = code,
                ["name"] = code,
                ["imageUrl"] = new JArray("prop/" + code + ".png").ToString(Newtonsoft.Json.Formatting.None)
            };
            return o;
        }

        private static object OwnedWithCode(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            string kind = Str(r, "code", "propType") ?? string.Empty;
            List<string> owned = kind == "skin" ? u.ownSkins : u.ownHeads;
            JObject o = Ok();
            o["data"] = new JArray(owned.Select(c => new JObject
            {
                ["id"] = kind + c,
                ["propCode"] = c,
                ["propName"] = kind + c,
                ["propPrice"] = "0",
                ["imageUrl"] = new JObject { ["img0"] = kind + "/" + c + ".png" }.ToString(Newtonsoft.Json.Formatting.None),
                ["description"] = string.Empty,
                ["isHad"] = "0",
                ["propCount"] = 1
            }));
            return o;
        }
        #endregion

        #region stages, achievements, tasks, pk
        private static object StageGet(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            JObject o = Ok();
            o["userScores"] = JArray.FromObject(u.scores);
            return o;
        }

        private static object StageUpdate(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            string grade = Str(r, "grade") ?? "0";
            string type = Str(r, "scoreType") ?? string.Empty;
            ScoreRecord rec = u.scores.FirstOrDefault(x => x.grade == grade && x.scoreType == type);
            if (rec == null)
            {
                rec = new ScoreRecord { grade = grade, scoreType = type };
                u.scores.Add(rec);
            }
            rec.time = Int(r, "time");
            rec.currectCount = Int(r, "currectCount");
            rec.errorCount = Int(r, "errorCount");
            rec.score = Int(r, "score");
            return Ok();
        }

        private static object AchievementGet(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            JObject o = Ok();
            o["medal"] = new JArray(u.medal);
            o["achieve"] = new JArray(u.achieve);
            o["gift"] = new JArray(u.gift);
            return o;
        }

        private static object AchievementAdd(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            string code = Str(r, "code");
            if (string.IsNullOrEmpty(code)) return Fail("code is empty");
            List<string> list;
            switch (Str(r, "type"))
            {
                case "medal": list = u.medal; break;
                case "achieve": list = u.achieve; break;
                case "gift": list = u.gift; break;
                default: return Fail("unknown type " + Str(r, "type"));
            }
            if (!list.Contains(code)) list.Add(code);
            return Ok();
        }

        private static object StagePk(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            // brainChange is the size of the change; type 1 is a lost match, which lowers the score (not below 0).
            int change = Int(r, "brainChange");
            if (Int(r, "type") == 1) change = -Math.Abs(change);
            u.brainScore = Math.Max(0, u.brainScore + change);
            return Ok();
        }

        private static object TaskGet(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            // 用户的任务表：游戏任务表（随游戏发布的 Config/TaskJson.json）里的每个任务都有一行，按任务号排序
            for (int i = 1; i <= TaskTableCount(); i++)
            {
                Task(u, i.ToString());
            }
            JObject o = Ok();
            o["taskList"] = new JArray(u.tasks.Values.OrderBy(t => TaskNumber(t.taskid)).ThenBy(t => t.taskid, StringComparer.Ordinal).Select(t => new JObject
            {
                ["id"] = t.id,
                ["taskid"] = t.taskid,
                ["userid"] = u.userid,
                // The game reads isReceive 0 as "reward taken" (TaskDataMgr.TaskListWebGet), so a taken reward answers 0.
                ["isReceive"] = t.isReceive == 1 ? 0 : 1,
                ["progress"] = t.progress,
                ["channel"] = t.channel,
                ["orderStatrus"] = string.Empty
            }));
            return o;
        }

        private static int? taskTableCount;

        /// <summary>Number of rows in the game's task table (Resources/Config/TaskJson.json next to the program), 0 if absent.</summary>
        private static int TaskTableCount()
        {
            if (taskTableCount == null)
            {
                string file = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", "Config", "TaskJson.json");
                taskTableCount = System.IO.File.Exists(file) ? JArray.Parse(System.IO.File.ReadAllText(file)).Count : 0;
            }
            return taskTableCount.Value;
        }

        private static int TaskNumber(string taskid)
        {
            int n;
            return int.TryParse(taskid, out n) ? n : int.MaxValue;
        }

        private static TaskRecord Task(GameUser u, string taskid)
        {
            TaskRecord t;
            if (!u.tasks.TryGetValue(taskid, out t))
            {
                t = new TaskRecord { id = (u.tasks.Count + 1).ToString(), taskid = taskid, channel = u.channel };
                u.tasks[taskid] = t;
            }
            return t;
        }

        private static object TaskUpdate(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            string taskid = Str(r, "taskid");
            if (string.IsNullOrEmpty(taskid)) return Fail("taskid is empty");
            Task(u, taskid).progress = Int(r, "progress");
            return Ok();
        }

        private static object TaskComplete(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            string taskid = Str(r, "taskid");
            if (string.IsNullOrEmpty(taskid)) return Fail("taskid is empty");
            TaskRecord t = Task(u, taskid);
            if (t.isReceive == 1) return Fail("奖励已领取");
            t.isReceive = 1;
            return Ok();
        }
        #endregion

        #region wechat, billing, logs
        private static object WechatQR(GameServerState s, JObject r)
        {
            // 没有微信公众号服务
            return Fail("wechat service not available");
        }

        private static object WechatSendReport(GameServerState s, JObject r)
        {
            GameUser u = UserOf(s, r);
            if (u == null) return NoUser.DeepClone();
            if (u.bindWx != 1) return Fail("未绑定微信");
            u.reports.Add(r.ToString(Newtonsoft.Json.Formatting.None));
            return Ok();
        }

        /// <summary>Order logs: there is no billing here, so no order is known and none is confirmed.</summary>
        private static object OrderLog(GameServerState s, JObject r)
        {
            s.Logs.Add("order: " + r.ToString(Newtonsoft.Json.Formatting.None));
            return Fail("未订购");
        }

        private static object AuthenList(GameServerState s, JObject r)
        {
            // 没有订购记录
            JObject o = Ok();
            o["feepointList"] = new JArray();
            return o;
        }

        private static object BlackWhite(GameServerState s, JObject r)
        {
            return new JObject { ["result"] = "false" };
        }

        private static object ColumnGet(GameServerState s, JObject r)
        {
            // 栏目内容由运营后台配置，这里没有
            return Fail("column not found: " + Str(r, "code"));
        }

        private static object ActivityLog(GameServerState s, JObject r)
        {
            s.Logs.Add("activity: " + r.ToString(Newtonsoft.Json.Formatting.None));
            string code = Str(r, "code");
            JObject o = Ok();
            o["mobileFlag"] = false;
            o["rank"] = s.Logs.Count(l => l.StartsWith("activity: ") && l.Contains("\"code\":\"" + code + "\""));
            o["exp"] = 0;
            return o;
        }

        private static object RewardLogAdd(GameServerState s, JObject r)
        {
            s.RewardLogs.Add(new Dictionary<string, string>
            {
                { "userid", Str(r, "userid") },
                { "code", Str(r, "code") },
                { "prize", Str(r, "prize") },
                { "mobile", Str(r, "mobile") },
                { "addDate", s.Now().ToString("yyyy-MM-dd HH:mm:ss") }
            });
            return Ok();
        }

        private static object RewardLogList(GameServerState s, JObject r)
        {
            string code = Str(r, "code");
            string user = Str(r, "userid");
            int pageSize = Int(r, "pageSize", 20);
            if (pageSize <= 0) pageSize = 20;
            var rows = s.RewardLogs.Where(x => x["code"] == code && (string.IsNullOrEmpty(user) || x["userid"] == user))
                .Take(pageSize)
                .Select(x => new JObject { ["userid"] = x["userid"], ["prize"] = x["prize"], ["addDate"] = x["addDate"], ["mobile"] = x["mobile"] })
                .ToList();
            JObject o = Ok();
            o["pb"] = new JObject
            {
                ["current"] = 1,
                ["pageCount"] = 1,
                ["rowCount"] = rows.Count,
                ["pageSize"] = pageSize,
                ["dataList"] = new JArray(rows)
            };
            return o;
        }

        private static object RewardCount(GameServerState s, JObject r)
        {
            string code = Str(r, "code");
            string prize = Str(r, "prize");
            JObject o = Ok();
            o["count"] = s.RewardLogs.Count(x => x["code"] == code && x["prize"] == prize);
            return o;
        }
        #endregion

        #region platform
        private static JObject AccountJson(PlatformAccount a)
        {
            return new JObject
            {
                ["userId"] = a.userId,
                ["nickname"] = a.nickname,
                ["headImage"] = a.headImage,
                ["loginType"] = a.loginType,
                ["thirdId"] = a.thirdId,
                ["deviceCode"] = a.deviceCode,
                ["createTime"] = a.createTime
            };
        }

        private static JObject WithAccount(PlatformAccount a)
        {
            JObject o = Ok();
            o["data"] = AccountJson(a);
            return o;
        }

        private static object PlatformCreate(GameServerState s, JObject r)
        {
            PlatformAccount a = s.NewAccount();
            a.deviceCode = Str(r, "deviceCode") ?? string.Empty;
            a.channel = Str(r, "channel") ?? string.Empty;
            a.nickname = Str(r, "nickname") ?? string.Empty;
            a.headImage = Str(r, "headImage") ?? string.Empty;
            a.loginType = Str(r, "loginType") ?? "guest";
            a.thirdId = Str(r, "thirdId") ?? string.Empty;
            s.Bind(a.deviceCode, a.userId);
            return WithAccount(a);
        }

        /// <summary>
        /// Login by userId, or by a third-party id (wechat/apple/xiaomi), or as the device's guest.
        /// An unknown third-party id or device gets a new account.
        /// </summary>
        private static object PlatformLogin(GameServerState s, JObject r)
        {
            string userId = Str(r, "userId");
            string type = Str(r, "loginType") ?? "guest";
            string third = Str(r, "thirdId");
            string device = Str(r, "deviceCode") ?? string.Empty;
            PlatformAccount a = null;
            if (!string.IsNullOrEmpty(userId))
            {
                if (!s.Accounts.TryGetValue(userId, out a)) return Fail("user not found");
            }
            else if (type != "guest")
            {
                if (string.IsNullOrEmpty(third)) return Fail("thirdId is empty");
                a = s.FindThirdParty(type, third);
            }
            else
            {
                string first = s.Bound(device).FirstOrDefault(id => s.Accounts[id].loginType == "guest");
                if (first != null) a = s.Accounts[first];
            }
            if (a == null)
            {
                a = s.NewAccount();
                a.loginType = type;
                a.thirdId = third ?? string.Empty;
                a.deviceCode = device;
                a.channel = Str(r, "channel") ?? string.Empty;
            }
            string nick = Str(r, "nickname");
            if (!string.IsNullOrEmpty(nick)) a.nickname = nick;
            string head = Str(r, "headImage");
            if (!string.IsNullOrEmpty(head)) a.headImage = head;
            s.Bind(device, a.userId);
            return WithAccount(a);
        }

        private static object PlatformUserInfo(GameServerState s, JObject r)
        {
            PlatformAccount a;
            string userId = Str(r, "userId");
            if (string.IsNullOrEmpty(userId) || !s.Accounts.TryGetValue(userId, out a)) return Fail("user not found");
            return WithAccount(a);
        }

        /// <summary>Binds userId (if given) to the device and answers the ids bound to it, oldest first.</summary>
        private static object PlatformBindList(GameServerState s, JObject r)
        {
            string device = Str(r, "deviceCode");
            if (string.IsNullOrEmpty(device)) return Fail("deviceCode is empty");
            string userId = Str(r, "userId");
            if (!string.IsNullOrEmpty(userId))
            {
                if (!s.Accounts.ContainsKey(userId)) return Fail("user not found");
                s.Bind(device, userId);
            }
            JObject o = Ok();
            o["data"] = new JArray(s.Bound(device));
            return o;
        }
        #endregion
    }
}
