/*
 * Command codes matched against the command field of pay SDK callbacks; the channel classes branch
 * on 101, 102 and 103 for auth, order and cancel-renew.
 */
namespace ETHotfix
{
    public class OrderConstants
    {
        public const int COMMAND_UNITED_ORDER_AUTH = 101;
        public const int COMMAND_UNITED_ORDER_ORDER = 102;
        public const int COMMAND_UNITED_ORDER_CANCEL_RENEW = 103;
        public const int COMMAND_UNITED_ORDER_UNEXPIRED_LIST = 104;
        public const int COMMAND_UNITED_ORDER_HISTORY_LIST = 105;
        public const int COMMAND_UNITED_ORDER_GET_STATUS = 106;
        public const int COMMAND_OTHER_INFO = 107;
    }
}
