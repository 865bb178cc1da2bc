/*
 * Connects one pay channel to the game's IPaySdk and IPayPanel interfaces. Requests go to
 * Pay.Instance with empty parameters, and PayCallBack reads the JSON replies. Init asks for the
 * pay item after 0.8 s. The reply arrives as command 100 and carries the user id, which fills
 * ID.usrId and runs the stored init callback once; while initIndex is below 5, a failed reply
 * triggers another request. Auth (101) and order (102) successes set the month subscription
 * through SetOrderType and OrderDataMgr.BuyMonthOrder, and can enable cancelling. With
 * GlobalConfig localEnv set, the SDK calls are skipped and a fixed test user id is used.
 */
using System;
using LitJson;
using PaySdk.dalrelio;
using UnityEngine;
using Debuger = ETModel.Debuger;
using Random = UnityEngine.Random;

namespace ETHotfix
{
	/// <summary>
	/// 广东移动渠道
	/// </summary>
	public class PayDalrelio : IPaySdk, IPayPanel
	{
		/// <summary>
		/// Init stores this callback. PayCallBack runs it once, when command 100 returns a
		/// non-empty user id, and then clears it so a later reply cannot run it again.
		/// </summary>
		private Action getUserInfo;
		/// <summary>
		/// CancelOrder refuses unless this is true. It is set by an auth reply with auto renewal
		/// still on, or by a successful order.
		/// </summary>
		private bool canCancel = false;
		/// <summary>
		/// Counts the user-info retries that PayCallBack schedules after a failed command 100
		/// reply.
		/// </summary>
		private int initIndex = 0;

		/// <summary>
		/// Stays "free" until an auth or order success switches it to "month".
		/// </summary>
		private string orderType = "free";

		/// <summary>
		/// One-shot listener set by RegisterAuthCallback and cleared after AuthCallBackEnd runs it.
		/// </summary>
		private Action<int, bool> authCallback = null;
		static Action erf;
		public void AppQuit()
		{
			
		}

		/// <summary>
		/// In local env nothing is sent, so no auth reply follows. Otherwise the result comes back
		/// as command 101 in PayCallBack.
		/// </summary>
		public void AuthAction(int index)
		{
			if (GlobalConfig.Instance.localEnv)
			{
				return;
			}

			Pay.Instance.OnAuthPermission(string.Empty);
		}

		public void AuthCallBackEnd(int index, bool isSuccess)
		{
			if (this.authCallback != null)
			{
				this.authCallback(index, isSuccess);
			}
			// Cleared even when nothing was registered, so each registration hears at most one
			// result.
			this.authCallback = null;
		}

		/// <summary>
		/// The SDK is asked to cancel only when the player is subscribed and canCancel is set. Each
		/// refusal shows its own popup. The outcome arrives as command 103.
		/// </summary>
		public void CancelOrder(params object[] objs)
		{
			if (GlobalConfig.Instance.localEnv)
			{
				return;
			}
			if (!Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
			{
				Debug.Log("不能退订！");
				SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "你还没订购，不能退订！");
				return;
			}

			if (!this.canCancel)
			{
				Debug.Log("不能退订！");
				SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "不能退订！");
				return;
			}
			Pay.Instance.cancelOrder(string.Empty);
		}

		public string GetOrderType()
		{
			return this.orderType;
		}

		/// <summary>
		/// Writes AppConfig.orderStatus as well, so code reading the global status sees the change.
		/// </summary>
		private void SetOrderType(string type = "month")
		{
			this.orderType = type;
			AppConfig.orderStatus = this.orderType;
		}


		public void Init(Action callBack)
		{
			AppConfig.ip = "203.0.113.26";
			this.getUserInfo = callBack;

			// Local env runs the callback at once with a fixed id, with no SDK round trip.
			if (GlobalConfig.Instance.localEnv)
			{
				ID.usrId = "gdtest0001";
				if (callBack != null) callBack();
			}
			else
			{
				// The pay-item request is sent 0.8 s later. Its reply (command 100) runs the
				// stored callback, not this method.
				SingletonMono<GameTool>.Instance.DelaySeconds(0.8f, () =>
				{
					Pay.Instance.GetPayItem("nldmx", "mobile_dalrelio");
				});
			}
		}
		

		/// <summary>
		/// Calls back only when ID.usrId is already set. Otherwise the callback is never invoked,
		/// and nothing here fetches the id.
		/// </summary>
		public void GetUserId(Action<string> getIdCallBack)
		{
			Debug.Log("PayDalrelio - GetUserId");

			if (!string.IsNullOrEmpty(ID.usrId))
			{
				Debug.Log("ID.usrId:" + ID.usrId);
				if (getIdCallBack != null)
				{
					getIdCallBack(ID.usrId);
				}
			}
		}
        /// <summary>
        /// This channel has no order panel. A player who is not subscribed records the source panel
        /// name and goes straight to PayAction.
        /// </summary>
        public void BeforeEnterOrderPnl()
        {
            Debug.Log("BeforeEnterOrderPnl");
            if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
            {
                Debug.Log("已经订购，无需重复订购！");
                SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "已经订购，无需重复订购！");
            }
            else
            {
                Debug.Log("订购");
				DataMgr.orderSourcePnlName = LogPnlName.order_source_order;
				this.PayAction(string.Empty);
			}
        }

        /// <summary>
        /// isOrderPnl stays true until PayExit clears it. The result comes back as command 102.
        /// </summary>
        public void PayAction(string productName)
		{
			if (GlobalConfig.Instance.localEnv)
			{
				return;
			}
			DataMgr.isOrderPnl = true;
			Pay.Instance.OnPay(string.Empty);
		}

		/// <param name="json"></param>
		/// <param name="AuthEvent"></param>
		/// <param name="PayEvent"></param>
		public void PayCallBack(string json, Action<int, bool> AuthEvent, Action<int, bool, string> PayEvent)
		{
			// The outer envelope is parsed first. For commands 100 and 101, responseContent is
			// itself a JSON string, parsed again inside each case.
			Debug.Log("PayCallBack:" + json);
			PaySdk.dalrelio.PayCallBackData paycallBackData = JsonMapper.ToObject<PaySdk.dalrelio.PayCallBackData>(json);
			int command = paycallBackData.command;
			int responseCode = paycallBackData.responseCode;
			string responseContent = paycallBackData.responseContent;
			switch (command)
			{
				// User-info reply: the code field inside responseContent decides success, not the
				// outer responseCode.
				case 100:
					JsonData responseObj = JsonMapper.ToObject(responseContent);
					int userInfoResponseCode = (int)responseObj["code"];
					if (userInfoResponseCode == 0)
					{
						Debug.Log("user info 成功");
						ID.usrId = responseObj["userId"].ToString();
				
						Debug.Log("PayCallBack - ID.usrId:" + ID.usrId);

						// An empty id returns without running the callback and without retrying.
						if (string.IsNullOrEmpty(ID.usrId))
						{
							Debug.Log("ID.usrId:为空");
							return;
						}

						if (this.getUserInfo != null)
						{
							this.getUserInfo();
						}

						this.getUserInfo = null;
					}
					else
					{
						Debug.Log("user info 失败");
                        // Retries the pay-item request 0.5 s later, while fewer than five retries
                        // have been scheduled.
                        if (this.initIndex < 5)
                        {
							SingletonMono<GameTool>.Instance.DelaySeconds(0.5f, ()=>{
								Pay.Instance.GetPayItem("nldmx", "mobile_dalrelio");
								// The counter rises inside the delayed action, so it counts
								// retries that actually ran.
								this.initIndex++;
                            });
							
                        }
					}
					break;
				// Auth success is read from the code field inside responseContent.
				case OrderConstants.COMMAND_UNITED_ORDER_AUTH:
					JsonData authResponseObj = JsonMapper.ToObject(responseContent);
					int authResponseCode = (int)authResponseObj["code"];

					bool authSuccess = false;
					if (authResponseCode == 0)
					{
						authSuccess = true;
						this.SetOrderType("month");
						
						Singleton<OrderDataMgr>.Instance.BuyMonthOrder();

						// Cancelling is enabled only when cancelRenew is false and continueType is
						// "auto". With cancelRenew true, canCancel keeps its earlier value.
						bool cancelRenew = (bool)authResponseObj["cancelRenew"];//续费关闭状态
						string continueType = (string)authResponseObj["continueType"];
                        if (!cancelRenew && "auto".Equals(continueType))
                        {
							this.canCancel = true;
						}
					}

					Debug.Log("PayCallBack - 鉴权"+(authResponseCode ==0?"成功":"失败"));

					if (AuthEvent != null)
					{
						// Reports AppConfig.payIndex, not the index passed to AuthAction.
						AuthEvent(AppConfig.payIndex, authSuccess);
					}

					break;
				// Order success uses the outer responseCode, and the raw responseContent is passed
				// on to PayEvent.
				case OrderConstants.COMMAND_UNITED_ORDER_ORDER:
					bool  authOrderSuccess = false;
					if (responseCode == 0)
                    {
						
						authOrderSuccess = true;
						this.SetOrderType("month");

						Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
						this.canCancel = true;
					}

					Debug.Log("PayCallBack - 订购"+(responseCode==0?"成功":"失败"));

					if(PayEvent != null)
					{
						PayEvent(AppConfig.payIndex, authOrderSuccess, responseContent);
					}
					break;
				// Only shows a popup. canCancel and the order type are not changed.
				case OrderConstants.COMMAND_UNITED_ORDER_CANCEL_RENEW:
					if(responseCode == 0)
                    {
						Debug.Log("退订成功！");
						SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "退订成功！");
					}
					else
                    {
						Debug.Log("退订shibai！");
						SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "退订失败！");
					}

					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Only clears the order-panel flag that PayAction set.
		/// </summary>
		public void PayExit(bool isSuccess, int orderIndex, string responseContent)
		{
			Debug.Log("PayExit");
            DataMgr.isOrderPnl = false;
		}


		/// <summary>
		/// A failure exits at once; a success exits after 0.2 s.
		/// </summary>
		public void PayCallBackEnd(int orderIndex, bool isSuccess, string info)
		{
			Debug.Log("PayCallBackEnd");
			if (!isSuccess)
			{
				this.PayExit(isSuccess, orderIndex, info);
			}
			else
			{
				SingletonMono<GameTool>.Instance.DelaySeconds(0.2f, () =>
				{
					this.PayExit(isSuccess, orderIndex, info);
				});
			}
		}

		public int PayPanelInit()
        {
			return 0;
        }

		/// <summary>
		/// info[0] is read with "as", so a value that is not a string stores null as the source
		/// name. The payment then starts directly.
		/// </summary>
		public int PushPayPanel(bool isDestroyPre, params object[] info)
		{
			if (info != null && info.Length > 0)
			{
				string orderSourcePnlName = info[0] as string;
				DataMgr.orderSourcePnlName = orderSourcePnlName;
			}
			this.PayAction(string.Empty);
			return 0;
		}

        /// <summary>
        /// 注册鉴权回调函数
        /// </summary>
        /// <param name="authCallback"></param>
        public void RegisterAuthCallback(Action<int, bool> authCallback)
        {
            // Replaces any earlier listener instead of adding to it.
            this.authCallback = authCallback;
        }
	}
}
