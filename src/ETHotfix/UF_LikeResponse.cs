//点赞请求
public class UF_LikeRequest
{
    /// <summary>
    /// Request for one like action; actionType takes one of the six values listed with it.
    /// </summary>
    public string appCode;
    public string code;
    public string type;
    //点赞:like，点赞回退:like.rollback，送赞:gift，送赞回退:gift.rollback，接收点赞:receive，接收点赞回退:receive.rollback
    public string actionType;
    public string userId;
    public string extra;
}

namespace ETHotfix
{
    //点赞数返回
    public class UF_LikeResponse : UF_BaseResponse
    {
        /// <summary>
        /// The count arrives as a string, not an int.
        /// </summary>
        public string data;
    }

}
