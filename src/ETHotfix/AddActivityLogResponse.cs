/*
 * Reply to adding an activity log: a status code and text, plus mobile flag, rank and exp.
 */
namespace ETHotfix
{
        public class AddActivityLogResponse
        {
                public int code;
                public string text;
                public bool mobileFlag;
                public int rank;
                public int exp;
        }
}
