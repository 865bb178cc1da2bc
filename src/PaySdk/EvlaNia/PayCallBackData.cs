/*
 * Payment-callback fields with responseContent kept as a string, plus ResponseContent and Header
 * types holding a result code and description.
 */
namespace PaySdk.EvlaNia
{
    public class PayCallBackData
    {
        public int command;
        public int responseCode;
        public string responseContent;

        public string productId;
    }

    public class ResponseContent
    {
        public Header header;
    }

    public class Header {
        public string resultcode;
        public string resultdesp;
    }
}
