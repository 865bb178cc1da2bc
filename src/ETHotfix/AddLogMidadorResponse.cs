namespace ETHotfix
{
    /// <summary>
    /// Reply to AddLogMidadorRequest, with only a status code and message text.
    /// </summary>
    public class AddLogMidadorResponse
    {
        public int code;
        public string text;
    }
}
