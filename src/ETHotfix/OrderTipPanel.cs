/*
 * Shows the VIP package terms in a panel. On Start it hooks the close button to the back handler
 * and fills the label with the Android terms text; closing pops this panel through the UI manager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using LitJson;

namespace ETHotfix
{
    public class OrderTipPanel : BasePanel
    {
        public Button closeBtn;
        public Text contentLabel;

        /// <summary>
        /// base.Start runs before the listener and text are set. closeBtn and contentLabel must
        /// already be assigned, or these lines throw.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            closeBtn.onClick.AddListener(OnBackHandler);
            contentLabel.text = androidText();

        }

        /// <summary>
        /// Serves as the close button's click handler and passes true through to PopPanel.
        /// </summary>
        public override void OnBackHandler()
        {

            SingletonMono<UIManager>.Instance.PopPanel(true);
        }

        private string iOSText()
        {
            string content = "<b>脑力大冒险课程会员VIP套餐：</b> \n" +
                "·脑力大冒险课程会员VIP服务，提供续包月卡、季卡、年卡套餐服务，多次购买之后有效期顺延；\n" +
                "·所有套餐购买后立即生效，不支持更换套餐或退款。\n" + "\n" +

                "<b>脑力大冒险VIP会员套餐自动续费开通须知：</b>\n" +
                "·用户确认脑力大冒险会员VIP套餐的连续包月后，通过微信免密支付以 30 天为周期自动续费；\n" +
                "·连续包月会在脑力大冒险会员VIP套餐到期前24小时内通过微信免密支付扣费，扣费成功后脑力大冒险套餐有效期顺延\u00A030\u00A0天；\n" +
                "·若当前无可用的脑力大冒险套餐，会立即扣除\u00A030\u00A0天的套餐费用；若当前仍有可用的脑力大冒险套餐，同样会扣除\u00A030\u00A0天的套餐费用并在原有服务期限上累加30天的服务期限；\n" +
                "·我们特别提示您，如需取消连续包月，请在下一次扣费前至少\u00A024\u00A0小时，关闭自动续费功能。\n" + "\n" +

                "<b>脑力大冒险TV端VIP会员套餐：</b>\n" +
                "·TV端脑力大冒险VIP套餐服务，提供月卡、季卡、年卡套餐服务，多次购买之后有效期顺延；\n" +
                "·购买之后可在智能电视或者智能盒子终端中使用脑力大冒险大屏终端服务；\n" +
                "·所有套餐购买后立即生效，不支持更换套餐或退款。\n";
            return content;

        }
        /// <summary>
        /// Builds the shorter terms shown on Start, listing the month, quarter and year cards by
        /// day count.
        /// </summary>
        private string androidText()
        {
            string content = "<b>脑力大冒险课程会员VIP套餐：</b> \n" +
                "·脑力大冒险课程会员VIP服务，提供月卡（30天）、季卡（90天）、年卡（365天）套餐服务，多次购买之后有效期顺延；\n" +
                "·购买之后可在移动端，智能电视或智能盒子终端中使用脑力大冒险课程服务；\n" +
                "·所有套餐购买后立即生效，不支持更换套餐或退款。\n";

            return content;

        }
    }
}
