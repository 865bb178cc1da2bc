namespace PaySdk.MIDANEX
{
    public class PayCallBackData
    {
        public int command;
        public string productId;
        public int responseCode;
        public string lastOrderId;
        public string responseContent;
    }
}
/*
	 * 订购接口返回
		[{"command":102,
		 "responseCode":0,
		 "responseContent":{
					"code":0,
					"cityCode":"100200",
					"endDate":"30456128870000",
					"linkId":"ZJYDybnNaBC1624854526452",
					"message":"您已开通流量包套餐:流量包套餐 套餐底费元/月60天（宁波）。",
					"Msisdn":"8610000000000",
					"serCode":"99999",
					"transactionID":"1620210622125510200040202058386313"
				   }
			}]
	 * 102订购失败返回：
	{"command":102, 
		"responseCode":0,
	  "responseContent":{
			"message":"您已订购流量包套餐:流量包套餐 套餐底费元/月60天（宁波），续费时间2021/08/22 00:00:00。续费失败错误代码-4,续费失败原因:余额不足",
			"serCode":"99999",
			"cityCode":"100200",
			"code":-4,
			"transactionID":"1620210622133505200040202058390189"}
		}
	 * 退订接口返回：
	 * [{"command":103,
	 * 		"responseCode":0,
	 * 		"responseContent":
			"{\"endDate\":\"20456128870000\",
	 * 		 \"cancelResult\":\"true\",
	 * 		 \"message\":\"成功退订流量包套餐: 流量包套餐。\",\"serCode\":\"00000\",
			\"code\":0}"
		 * }
	 * ]
	 * */
