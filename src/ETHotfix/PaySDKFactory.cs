/*
 * Chooses the pay adapter for a channel. The six OTT-style channels and any channel not listed get
 * PayOtt, and every other listed channel gets its own class.
 */
using UnityEngine;
using LitJson;
/// <summary>
/// 支付SDK工厂
/// </summary>
namespace ETHotfix
{
    public class PaySDKFactory
    {
        /// <summary>
        /// Never returns null. Each call builds a new instance, so per-instance state such as
        /// tokens or order lists starts fresh.
        /// </summary>
        public static IPaySdk CreateSDK(ChannelEnum channelType)
        {
            IPaySdk iPaySDK = null;
            switch (channelType)
            {
                case ChannelEnum.domybox:
                case ChannelEnum.skyworth:
                case ChannelEnum.dangbei:
                case ChannelEnum.xiaomi:
                case ChannelEnum.alibaba:
                case ChannelEnum.juhaoyong:
                    iPaySDK = new PayOtt();
                    break;
                case ChannelEnum.gzzjsm:
                    iPaySDK = new PayMIDANEX();
                    break;
                case ChannelEnum.telecom_zenbeno:
                    iPaySDK = new PayAlvoFen();
                    break;
                case ChannelEnum.mobile_henan:
                    iPaySDK = new PayHeNan();
                    break;
                case ChannelEnum.mobile_midador:
                    iPaySDK = new PayMidaDor();
                    break;
                case ChannelEnum.unicom_tianjin:
                    iPaySDK = new PayTianJin();
                    break;
                case ChannelEnum.unicom_liaoning:
                    iPaySDK = new PayLiaoNingGL();
                    break;
                case ChannelEnum.evlania:
                    iPaySDK = new PayGanSu();
                    break;
                case ChannelEnum.lormero_jiangsu:
                    iPaySDK = new PayLormero();
                    break;
                case ChannelEnum.mobile_dalrelio:
                    iPaySDK = new PayDalrelio();
                    break;
                case ChannelEnum.mobile_neimenggu:
                    iPaySDK = new PayNeimengLormero();
                    break;
                // Unlisted channels fall back to the same PayOtt adapter as the explicit OTT
                // cases.
                default:
                    iPaySDK = new PayOtt();
                    break;
            }
            return iPaySDK;
        }


    }
}
