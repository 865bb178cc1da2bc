/*
 * Request with user id, nickname, birthday string and integer sex.
 */
namespace ETHotfix
{
    public class InfoUpdateRequest
    {
        public string userid;
        public string nickname;
        public string birthday;
        public int sex;
    }
}
