/*
 * Reply holding a status code, text and a member of type PB; DataList below is one prize record
 * with user, prize, date added and mobile.
 */
namespace ETHotfix
{
        public class GetRewardLogListResponse
        {
                public int code;
                public string text;
                public PB pb;
        }
        public class DataList
        {
                public string userid;
                public string prize;
                public string addDate;
                public string mobile;
        }
}
