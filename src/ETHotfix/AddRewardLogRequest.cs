/*
 * Holds the data for recording a claimed prize: user, city, role, order type, carrier, app
 * version, platform, a code, the prize name and a mobile number.
 */
namespace ETHotfix
{
        public class AddRewardLogRequest
        {
                public string userid;
                public string city;
                public string role;
                public string orderType;
                public string carrier;
                public string appVersion;
                public string platform;
                public string code;
                public string prize;
                public string mobile;
        }
}
