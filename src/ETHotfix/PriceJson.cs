/*
 * Record types that LitJson fills from a pricing JSON file, one ChannelPriceJson per channel.
 * Field names must match the JSON keys exactly.
 */
namespace ETHotfix
{
        public class ChannelPriceJson
        {
                public string channel;
                /// <summary>
                /// Prices are kept as strings in groups 1 to 3 plus an All group. Each group has
                /// lessonPrice, lessonPriceOrg, lessonPriceDiscount and lessonPriceCode fields.
                /// </summary>
                public string lessonPrice1;
                public string lessonPriceOrg1;
                public string lessonPriceDiscount1;
                public string lessonPrice2;
                public string lessonPriceOrg2;
                public string lessonPriceDiscount2;
                public string lessonPrice3;
                public string lessonPriceOrg3;
                public string lessonPriceDiscount3;
                public string lessonPriceAll;
                public string lessonPriceOrgAll;
                public string lessonPriceDiscountAll;
                public string lessonPriceCode1;
                public string lessonPriceCode2;
                public string lessonPriceCode3;
                public string lessonPriceCodeAll;
                /// <summary>
                /// A nested object in the same JSON row, holding one CustomObject each for orded,
                /// free and allCustom.
                /// </summary>
                public ActivityJson activity;
        }

        public class ActivityJson
        {
                public CustomObject orded;
                public CustomObject free;
                public CustomObject allCustom;
        }

        public class CustomObject
        {
                //优惠码
                public int code;
                //有效开始时间
                public string periodStart;
                //有效结束时间
                public string periodEnd;
                //活动被启用状态
                public string enter;
        }
}
