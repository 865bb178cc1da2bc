/*
 * Records which panel an order started from in DataMgr.orderSourcePnlName, taken from the first
 * argument passed to Log or set to the default order source.
 */
using UnityEngine;

namespace ETHotfix
{
    public class PayLog : Singleton<PayLog>
    {
        public PayLog() { }

        public void Log(params object[] info)
        {
            if(info!=null&&info.Length>0)
            {
                string value = info[0] as string;
                DataMgr.orderSourcePnlName = value;
            }
        }

        public void LogDefaultOrderSrc()
        {
            DataMgr.orderSourcePnlName = LogPnlName.order_source_order;
        }
    }
}
