/*
 * Request for a user's prize records, with a paging switch, current page and page size, plus app
 * version and code.
 */
namespace ETHotfix
{
        public class GetRewardLogListRequest
        {
                public bool pageable;
                public int current;
                public int pageSize;
                public string appVersion;
                public string code;
                public string userid;
        }
}
