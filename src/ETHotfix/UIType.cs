/*
 * Picks the concrete UI panel type to open, swapping the generic Order panel for a
 * channel-specific order panel.
 */
using UnityEngine;

namespace ETHotfix {
    public class UIType
    {
        /// <summary>
        /// Only UIPanelType.Order is remapped, using the channel in GlobalConfig. Any other panel
        /// type, or an Order panel on a channel not listed, is returned unchanged. For example,
        /// Order on mobile_henan gives OrderHenan. The chosen type is logged before it is returned.
        /// </summary>
        public static UIPanelType GetUIType(UIPanelType panelType) {
            UIPanelType type = panelType;
            if (UIPanelType.Order.Equals(type)) {
                switch (SingletonMono<GlobalConfig>.Instance.channel) {
                    case ChannelEnum.unicom_tianjin:
                        type = UIPanelType.OrderTianJin;
                        break;
                    case ChannelEnum.telecom_zenbeno:
                        type = UIPanelType.OrderAlvofen;
                        break;
                    case ChannelEnum.mobile_henan:
                        type = UIPanelType.OrderHenan;
                        break;
                    case ChannelEnum.gzzjsm:
                        type = UIPanelType.OrderMidanex;
                        break;
                    case ChannelEnum.evlania:
                        type = UIPanelType.OrderGansu;
                        break;
                    case ChannelEnum.mobile_neimenggu:
                        type = UIPanelType.OrderNeimengguLormero;
                        break;
                }
            }
            Debug.Log(type.ToString());
            return type;
        }
    }
}
