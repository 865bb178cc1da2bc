namespace PaySdk.dalrelio
{
    /// <summary>
    /// Same fields as the EvlaNia payload, with responseContent kept as a raw string.
    /// </summary>
    public class PayCallBackData
    {
        public int command;

        public int responseCode;
        public string responseContent;

        public string productId;
    }
}
