/*
 * Reply to a head image update, holding only code and text.
 */
namespace ETHotfix
{
    public class HeadUpdateResponse
    {
        public int code;
        public string text;
    }
}
