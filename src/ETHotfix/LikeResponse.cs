/*
 * Reply to a like request, holding only an integer code and text.
 */
namespace ETHotfix
{
    public class LikeResponse
    {
        public int code;
        public string text;
    }
}
