/*
 * Plain records filled by DSMgr.InitPage: one per payment-option material and one per order-image
 * material.
 */
namespace ETHotfix
{
    public class OrderPayBtnConfig
    {
        public string name;

        public string price_ordered;

        public string price_normal;

        /// <summary>
        /// Numeric text; GetDS converts it.
        /// </summary>
        public string dsCode;

        public string productId;

        public string imgUrl;

        public string selectedUrl;
        
        public string tagUrl;

        public string orderedTagUrl;
    }

    public class OrderExpBtnConfig {
        public string name;

        public string imgUrl;

        public string selectedUrl;
    }
    
    
}
