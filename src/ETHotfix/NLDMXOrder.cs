/*
 * Holds an order's product id and order type, maps the product id to the stages it opens, and
 * treats two orders as equal when both fields match. Only the three-argument constructor sets
 * offLine.
 */
using System.Collections.Generic;

namespace ETHotfix
{
    public class NLDMXOrder
    {
        public string productId;
        public string orderType;

        public string offLine;
        
        public NLDMXOrder()
        {
            
        }
        
        public NLDMXOrder(string productId,string orderType)
        {
            this.productId = productId;
            this.orderType = orderType;
        }
        
        public NLDMXOrder(string productId,string orderType,string offLine)
        {
            this.productId = productId;
            this.orderType = orderType;
            this.offLine = offLine;
        }
        
        /// <summary>
        /// Each call builds a new list from an exact, case-sensitive match on productId. nldmx and
        /// nldmx-all give Primary, Medium and Advance; nldmx-bas, nldmx-inc and nldmx-adv give
        /// Primary, Medium and Advance respectively; nldmx-dis gives Primary and Medium.
        /// </summary>
        public List<StageTypeEnum> GetOpenStage()
        {
            if ("nldmx".Equals(productId))
            {
                var allStageType = new List<StageTypeEnum>();
                allStageType.Add(StageTypeEnum.Primary);
                allStageType.Add(StageTypeEnum.Medium);
                allStageType.Add(StageTypeEnum.Advance);
                return allStageType;
            }
            else if ("nldmx-bas".Equals(productId))
            {
                var allStageType = new List<StageTypeEnum>();
                allStageType.Add(StageTypeEnum.Primary);
                return allStageType;
            }
            else if ("nldmx-inc".Equals(productId))
            {
                var allStageType = new List<StageTypeEnum>();
                allStageType.Add(StageTypeEnum.Medium);
                return allStageType;
            }
            else if ("nldmx-adv".Equals(productId))
            {
                var allStageType = new List<StageTypeEnum>();
                allStageType.Add(StageTypeEnum.Advance);
                return allStageType;
            }
            else if ("nldmx-all".Equals(productId))
            {
                var allStageType = new List<StageTypeEnum>();
                allStageType.Add(StageTypeEnum.Primary);
                allStageType.Add(StageTypeEnum.Medium);
                allStageType.Add(StageTypeEnum.Advance);
                return allStageType;
            }
            else if ("nldmx-dis".Equals(productId))
            {
                var allStageType = new List<StageTypeEnum>();
                allStageType.Add(StageTypeEnum.Primary);
                allStageType.Add(StageTypeEnum.Medium);
                return allStageType;
            }
            else
            {
                // Any other productId, including null, gives null rather than an empty list, so
                // callers must check the result before using it.
                return null;
            }
            
        }
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// obj must be an NLDMXOrder, and this order must have a non-empty productId and orderType.
        /// Both fields are then compared exactly and offLine is ignored, so an order with an empty
        /// orderType is not equal even to itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            var order = obj as NLDMXOrder;
            if (order == null || string.IsNullOrEmpty(productId) || string.IsNullOrEmpty(orderType))
            {
                return false;
            }

            if (productId.Equals(order.productId) && orderType.Equals(order.orderType))
            {
                return true;
            }
            return false;
        }
    }
}
