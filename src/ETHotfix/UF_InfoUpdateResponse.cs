/*
 * Request carrying a user's editable profile fields, all as strings including isUseWechatHead, and
 * a response whose data is one string.
 */
namespace ETHotfix
{
    public class UF_InfoUpdateRequest
    {
        public string appCode;
        public string userId;
        public string nickname;
        public string gender;
        public string birthday;
        public string headImage;
        public string isUseWechatHead;
        public string skin;
    }

    public class UF_InfoUpdateResponse : UF_BaseResponse
    {
        public string data;
    }
}
