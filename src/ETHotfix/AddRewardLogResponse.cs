/*
 * Reply to recording a prize, carrying only a status code and text.
 */
namespace ETHotfix
{
        public class AddRewardLogResponse
        {
                public int code;
                public string text;
        }
}
