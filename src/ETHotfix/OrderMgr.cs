/*
 * Plain data holders for a product being bought and for the result of a payment. The GoodsData
 * strings start empty rather than null.
 */
using ETHotfix;
using UnityEngine;

namespace ETHotfix
{
    internal class GoodsData
    {
        public string price = string.Empty;
        public string dsCode = string.Empty;
        public string orderType = string.Empty;
        public string productId = string.Empty;
        public string sku = string.Empty;
    }

    /// <summary>
    /// 支付回调信息
    /// </summary>
    internal class PayResponse
    {
        public int responseCode;  //支付是否成功
    }
}
