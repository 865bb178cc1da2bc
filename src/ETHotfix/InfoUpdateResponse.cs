/*
 * Reply to InfoUpdateRequest, holding only an integer code and text.
 */
namespace ETHotfix
{
    public class InfoUpdateResponse
    {
        public int code;
        public string text;
    }
}
