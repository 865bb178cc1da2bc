/*
 * Connects another pay channel. It sends Pay.Instance JSON built from AuthParams, OrderParams or
 * CancelOrderParams, each carrying ID.usrId. In PayCallBack, a header.resultcode of "1000" or
 * "1001" counts as success for auth, order and cancel, and header.resultdesp is kept for
 * listeners. GetUserId reads the id from the SDK with retries and strips a leading "86". It then
 * waits on WebMgr.GansuBlackWhite before handing the id back. Pay results reach listeners through
 * payResultEvent once PayExit has logged them, and cancel results through cancelOrderEvent. In
 * local env the SDK is skipped, a test id is used and auth reports success.
 */
using System;
using System.Collections;
using LitJson;
using PaySdk.EvlaNia;
using UnityEngine;

namespace ETHotfix
{
	/// <summary>
	/// 甘肃移动渠道
	/// </summary>
	public class PayGanSu : IPaySdk, IPayPanel
	{
		/// <summary>
		/// Counts attempts across the recursive GetUserId calls. It is reset to 0 only after the
		/// fifth empty result.
		/// </summary>
		private int getUserIdCount = 0;
		/// <summary>
		/// Stays "free" until a success switches it to "month".
		/// </summary>
		private string orderType = "free";

		private Action<int, bool> authCallback = null;
		/// <summary>
		/// Multicast listeners that PayExit calls with the success flag and the latest resultDesp.
		/// Add them through RegisterPayResultEvent to avoid duplicates.
		/// </summary>
		public Action<bool, string> payResultEvent;

		//退订操作
		public Action<bool, string> cancelOrderEvent;
		/// <summary>
		/// Receives response.result from the black/white query in GetUserId; it holds "false" until
		/// that reply arrives.
		/// </summary>
		private string reslut = "false";
		/// <summary>
		/// Overwritten by every PayCallBack. The delayed PayExit and cancelOrderEvent see whatever
		/// description came in last.
		/// </summary>
		private string resultDesp = string.Empty;

		public PayGanSu(){}

		public string GetOrderType()
		{
			return this.orderType;
		}

		/// <summary>
		/// Updates only this field; AppConfig.orderStatus is left unchanged.
		/// </summary>
		private void SetOrderType(string type = "month")
		{
			this.orderType = type;
			
		}

		public void AppQuit()
		{
	
		}

		/// <summary>
		/// In local env with tallaLor active, unit and level are copied into developerGame and the
		/// DeveloperGame panel opens, and callBack is not called. Otherwise local env calls
		/// callBack at once.
		/// </summary>
		public void Init(Action callBack)
		{
			if (GlobalConfig.Instance.localEnv)
			{
				if (GlobalConfig.Instance.tallaLor.active)
				{
					SingletonMono<LoginModule>.Instance.isGameMode = true;
					GlobalConfig.Instance.developerGame.unit = GlobalConfig.Instance.tallaLor.unit;
					GlobalConfig.Instance.developerGame.level = GlobalConfig.Instance.tallaLor.level;
					SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.DeveloperGame);
				}
				else
				{
					callBack();
				}
				
			}
			else
			{
				// The real path asks for the pay item in a coroutine and calls back after a fixed
				// wait.
				DoCoroutine.Instance.DoStartCoroutine(this.InitCrt(callBack));
			}
		}

		/// <summary>
		/// Local env reports success to the registered listener and clears it. Otherwise AuthParams
		/// is sent with the current user id, and the reply comes back as command 101.
		/// </summary>
		public void AuthAction(int index)
		{
			if (GlobalConfig.Instance.localEnv)
			{
                if (this.authCallback != null)
                {
					this.authCallback(AppConfig.payIndex, true);
				}

				this.authCallback = null;
				return;
			}

			PayGanSu.AuthParams authParams = new PayGanSu.AuthParams();
			authParams.idValue = ID.usrId;
			Pay.Instance.OnAuthPermission(JsonMapper.ToJson(authParams));
		}

		/// <summary>
		/// The listener hears the result first. The month subscription is recorded only on success.
		/// </summary>
		public void AuthCallBackEnd(int orderIndex, bool isSuccess)
		{
			if (this.authCallback != null)
			{
				this.authCallback(orderIndex, isSuccess);
			}
			this.authCallback = null;

			if (!isSuccess)
			{
				return;
			}
			this.SetOrderType("month");
			Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
		}

		/// <summary>
		/// Sends the request with no subscription check. The reply arrives as command 103 and goes
		/// to cancelOrderEvent.
		/// </summary>
		public void CancelOrder(params object[] objs)
		{
			PayGanSu.CancelOrderParams cancelOrderParams = new PayGanSu.CancelOrderParams();
			cancelOrderParams.idValue = ID.usrId;
			Pay.Instance.cancelOrder(JsonMapper.ToJson(cancelOrderParams));
		}

		/// <summary>
		/// Local env sets a fixed test id and calls back at once.
		/// </summary>
		public void GetUserId(Action<string> getIdCallBack)
		{
			if (GlobalConfig.Instance.localEnv)
			{
				ID.usrId = "test10";
				getIdCallBack(ID.usrId);
			}
			else
			{
				string userId = Pay.Instance.GetUserId();

				// Incremented before the check, so the attempts run with counts 1 to 5 and the
				// fifth empty result stops.
				this.getUserIdCount++;
				if (string.IsNullOrEmpty(userId))
				{
					if (this.getUserIdCount < 5)
					{
						Debug.Log("获取userid失败, 重新获取");
						// Retries at once by recursion, with no delay between attempts.
						this.GetUserId(getIdCallBack);
					}
					else
					{
						Debug.Log("获取userid失败");
						this.getUserIdCount = 0;
					}
				}
				else
				{
					
					ID.usrId = userId;
					// Example: an SDK id "86" followed by eleven digits is stored as the eleven
					// digits alone.
					if (userId.StartsWith("86"))
					{
						ID.usrId = userId.Substring(2);
					}

					// The callback runs only after the black/white service replies, so a reply
					// that never comes means GetUserId never calls back.
					WebMgr.GansuBlackWhite(new GansuBlackWhiteRequest() { userId = ID.usrId, type = 1 }, (response) => {
						this.reslut = response.result;
						if (getIdCallBack != null)
						{
							getIdCallBack(ID.usrId);
						}
					});
				}
			}


		}

		/// <summary>
		/// The callback runs after 0.5 s whether or not the pay-item reply has arrived.
		/// </summary>
		private IEnumerator InitCrt(Action callBack)
		{
			Pay.Instance.GetPayItem("nldmx", "evlania");
			yield return new WaitForSeconds(0.5f);
			if(callBack != null) callBack();
		}
		/// <summary>
		/// A player who is not subscribed gets the Order panel with the source name, not a direct
		/// payment.
		/// </summary>
		public void BeforeEnterOrderPnl()
		{
            if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "您已经订购课程，无需重复订购！");
			}
            else
            {
				DataMgr.orderSourcePnlName = LogPnlName.order_source_order;
				SingletonMono<UIManager>.Instance.PushPanelAsync(UIType.GetUIType(UIPanelType.Order), false, LogPnlName.order_source_order);
			}
		}

		/// <summary>
		/// Needs ID.usrId. With an empty id it only logs, so no order reply follows.
		/// </summary>
		public void PayAction(string productName)
		{
			if (!string.IsNullOrEmpty(ID.usrId))
			{
				PayGanSu.OrderParams order = new PayGanSu.OrderParams();
				order.idValue = ID.usrId;
				Pay.Instance.OnPay(JsonMapper.ToJson(order));
			}
			else {
				Debug.Log("ID.usrId: null, 不能支付");
			}
		}

		/// <summary>
		/// responseContent is parsed into a ResponseContent with a header, and both resultcode and
		/// resultdesp come from that header.
		/// </summary>
		public void PayCallBack(string json, Action<int, bool> AuthEvent, Action<int, bool, string> PayEvent)
		{
			Debug.Log("PayGanSu - PayCallBack:" + json);
			PaySdk.EvlaNia.PayCallBackData paycallBackData = JsonMapper.ToObject<PaySdk.EvlaNia.PayCallBackData>(json);
			int command = paycallBackData.command;
			string responseContent = paycallBackData.responseContent;
			Debug.Log(responseContent);
			PaySdk.EvlaNia.ResponseContent textInfo = JsonMapper.ToObject<PaySdk.EvlaNia.ResponseContent>(responseContent);
			string resultcode = textInfo.header.resultcode;
			this.resultDesp = textInfo.header.resultdesp;
			Debug.LogFormat("command:{0}, resultcode:{1}", command, resultcode);
			switch (command)
			{
				// Auth success sets only the order type here. BuyMonthOrder is done in
				// AuthCallBackEnd.
				case OrderConstants.COMMAND_UNITED_ORDER_AUTH:
					bool authSuccess = false;
					//1000订购  1001重复订购
					if ("1000".Equals(resultcode) || "1001".Equals(resultcode))
					{
						this.SetOrderType("month");
						authSuccess = true;
					}
					AuthEvent(AppConfig.payIndex, authSuccess);
					break;
				// PayEvent gets "success" or "failure" instead of the raw response text.
				case OrderConstants.COMMAND_UNITED_ORDER_ORDER:
					Debug.Log("pay");
					bool success = false;
					Debug.Log("callback1");
					string content = "failure";
					Debug.Log("callback2");
					if ("1000".Equals(resultcode) || "1001".Equals(resultcode))
					{
						Debug.Log("callback3");
						this.SetOrderType("month");
						success = true;
						content = "success";
					}
					Debug.LogFormat("PayCallBack - resultstate:{0}, content:{1}",
						success, content);

					if (PayEvent != null)
					{
						Debug.Log("callback");
						PayEvent(AppConfig.payIndex, success, content);
					}
					break;
				// The same two result codes count as a successful cancel. The order type is left
				// unchanged.
				case OrderConstants.COMMAND_UNITED_ORDER_CANCEL_RENEW:
					bool successCancelOrder = false;
					if ("1000".Equals(resultcode) || "1001".Equals(resultcode))
					{
						Debug.Log("退订成功");
						successCancelOrder = true;
					}
					if (this.cancelOrderEvent != null)
					{
						this.cancelOrderEvent(successCancelOrder, this.resultDesp);
					}
					break;
				default:
					Debug.Log("none");
					break;
			}
			
		}

		/// <summary>
		/// Logs success or failure through WebMgr before any listener is told.
		/// </summary>
		public void PayExit(bool isSuccess, int orderIndex, string responseContent)
		{
			Debug.Log("PayGanSu - PayExit - isSuccess:"+isSuccess);
			if (isSuccess)
			{
				WebMgr.AddOrderSuccessLog(-1, LogType.column);
			}
			else
			{
				WebMgr.AddOrderFailedLog("free", responseContent, LogType.column);
			}

			if (payResultEvent != null)
			{
				Debug.Log("PayExit payResultEvent(" + isSuccess + ")");
				this.payResultEvent(isSuccess, this.resultDesp);
			}
		}
        
        /// <summary>
        /// A success records the month subscription at once, and PayExit and the listeners follow
        /// 0.3 s later. A failure exits at once.
        /// </summary>
        public void PayCallBackEnd(int orderIndex, bool isSuccess, string info)
        {
            Debug.LogFormat("PayOverCallBack()-PayOrder(orderIndex:{0}, isSuccess:{1}, info:{2}", orderIndex, isSuccess,
                info);

			if (!isSuccess)
			{
				this.PayExit(isSuccess, orderIndex, info);
			}
			else
			{
				Debug.LogFormat("PayGanSu - PayOverCallBack - AddLessonId({0})", orderIndex);
				this.SetOrderType("month");
				Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
				SingletonMono<GameTool>.Instance.DelaySeconds(0.3f, ()=>
				{
					Debug.Log("PayGanSu - PayOverCallBack - PayExit");
					this.PayExit(isSuccess, orderIndex, info);
				});
			}


		}

		/// <summary>
		/// 注册鉴权回调函数
		/// </summary>
		/// <param name="authCallback"></param>
		public void RegisterAuthCallback(Action<int, bool> authCallback)
		{
			this.authCallback = authCallback;
		}

		/// <summary>
		/// Adds the action only if an equal delegate is not already in the invocation list.
		/// Delegate equality compares target and method, so registering the same handler twice adds
		/// it once.
		/// </summary>
		public void RegisterPayResultEvent(Action<bool,string> action)
        {
			if (this.payResultEvent != null)
			{
				Delegate[] delegates = this.payResultEvent.GetInvocationList();
				int i = Array.IndexOf(delegates, action);
				if (i < 0)
				{
					this.payResultEvent += action;
				}
			}
			else
			{
				this.payResultEvent += action;
			}
		}

		/// <summary>
		/// Removes the action only if it is present in the invocation list.
		/// </summary>
		public void UnRegisterPayResultEvent(Action<bool, string> action)
		{
			if (this.payResultEvent != null)
			{
				Delegate[] delegates = this.payResultEvent.GetInvocationList();
				int i = Array.IndexOf(delegates, action);
				if (i >= 0)
				{
					this.payResultEvent -= action;
				}
			}
		}

		/// <summary>
		/// Same no-duplicate rule as RegisterPayResultEvent, applied to the cancel listeners.
		/// </summary>
		public void RegisterCancelOrderEvent(Action<bool, string> action)
		{
			if (this.cancelOrderEvent != null)
			{
				Delegate[] delegates = this.cancelOrderEvent.GetInvocationList();
				int i = Array.IndexOf(delegates, action);
				if (i < 0)
				{
					this.cancelOrderEvent += action;
				}
			}
			else
			{
				this.cancelOrderEvent += action;
			}
		}

		/// <summary>
		/// Removes a cancel listener only if it is registered.
		/// </summary>
		public void UnRegisterCancelOrderEvent(Action<bool, string> action)
		{
			if (this.cancelOrderEvent != null)
			{
				Delegate[] delegates = this.cancelOrderEvent.GetInvocationList();
				int i = Array.IndexOf(delegates, action);
				if (i >= 0)
				{
					this.cancelOrderEvent -= action;
				}
			}
		}

		/// <summary>
		/// info[0] is cast with (string), so a value that is not a string throws. The whole info
		/// array and isDestroyPre are passed on to the Order panel.
		/// </summary>
		public int PushPayPanel(bool isDestroyPre, params object[] info)
		{
			if (info != null && info.Length > 0)
			{
				string orderSourcePnlName = (string)info[0];
				DataMgr.orderSourcePnlName = orderSourcePnlName;
			}

			SingletonMono<UIManager>.Instance.PushPanelAsync(UIType.GetUIType(UIPanelType.Order), isDestroyPre, info);
			return 0;
		}

		public int PayPanelInit()
        {
			return 0;
        }

        /// <summary>
        /// JsonMapper.ToJson writes these public fields as JSON keys. At runtime only idValue is
        /// changed; the other defaults go out as they are, under the key productIds.
        /// </summary>
        public class AuthParams
		{
			public string idType = "0"; //标识类型 0手机号
			public string idValue = "10000000000";//标识值
			public string deviceType = "3";//0-机顶盒,1-手机,2-PAD,3-其他
			public string deviceId = "unknown";//设备号
			public string productIds = "0529020853371";//订购包id
			public string contendId = string.Empty;//内容id
		}

		
	   /// <summary>
	   /// Order request body. It matches CancelOrderParams except orderType, and it uses the key
	   /// productId, not the productIds key of AuthParams.
	   /// </summary>
	   public class OrderParams
		{
			public string idType = "0"; //标识类型 0手机号
			public string idValue = "10000000000";//标识值
			public string deviceType = "3";//0-机顶盒,1-手机,2-PAD,3-其他
			public string deviceId = "unknown";//设备号
			public string productId = "0529020853371";//订购包id
			public string contendId = string.Empty;//内容id
												   /// <summary>
												   /// 计费类型 
												   /// </summary>
			public string chargeType = "2";//月包
			public string productPrice = "20000"; //以分为单位
												  /// <summary>
												  /// 订购-06
												  /// </summary>
			public string orderType = "06"; //订购
											/// <summary>
											/// 应用市场-04  
											/// </summary>
			public string orderChannel = "04"; //应用市场
											   /// <summary>
											   /// 永久包-1
											   /// 鉴权，订戒-毫秒
											   /// </summary>
			public string effectiveTime = "-1";
		}

		/// <summary>
		/// Cancel request body: the same fields as OrderParams, with orderType "07".
		/// </summary>
		public class CancelOrderParams
		{
			public string idType = "0"; //标识类型 0手机号
			public string idValue = "10000000000";//标识值
			public string deviceType = "3";//0-机顶盒,1-手机,2-PAD,3-其他
			public string deviceId = "unknown";//设备号
			public string productId = "0529020853371";//订购包id
			public string contendId = string.Empty;//内容id
			/// <summary>
			/// 计费类型 
			/// </summary>
			public string chargeType = "2";//月包
			public string productPrice = "20000"; //以分为单位
			/// <summary>
			/// 退订-07
			/// </summary>
			public string orderType = "07"; //退订
											/// <summary>
											/// 应用市场-04  
											/// </summary>
			public string orderChannel = "04"; //应用市场
											   /// <summary>
											   /// 永久包-1
											   /// 鉴权，订戒-毫秒
											   /// </summary>
			public string effectiveTime = "-1";
		}
	}
}
