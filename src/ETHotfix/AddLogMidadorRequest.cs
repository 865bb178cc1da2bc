/*
 * Request of six strings, from user id to ip; ToString joins them comma-separated.
 */
namespace ETHotfix
{
    public class AddLogMidadorRequest
    {
        public string userid;
        public string terminalId;
        public string contentId;
        public string token;
        public string target;
        public string ip;

        public override string ToString()
        {
            // Null fields add nothing, so a null ip leaves the text ending in ", ".
            return userid + ", " + terminalId + ", " + contentId + ", " + token + ", " + target + ", " + ip;
        }
    }
}
