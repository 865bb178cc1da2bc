/*
 * Holds the data for adding an activity log entry: the user, device and app details, the order
 * type, role and entry, and integer duration, exp and integral values, with no logic of its own.
 */
namespace ETHotfix
{
        public class AddActivityLogRequest
        {
                public string userid;
                public string score;
                public string code;
                public string sn;
                public string appVersion;
                public string carrier;
                public string platform;
                public string city;
                public int duration;
                public int exp;
                public int integral;
                public string mobile;
                public string orderType;
                public string role;
                public string entry;
        }
}
