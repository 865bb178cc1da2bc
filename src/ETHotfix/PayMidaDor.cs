/*
 * Connects another pay channel, whose SDK calls need the user id, terminal id and token. To get
 * them it requests the pay item, waits, and then parses Pay.Instance.GetUserInfo into a cached
 * UserInfo that auth, pay and business logging share. contentId selects the ordered content: a
 * default value, or a per-unit value looked up when PushPayPanel receives a unit number.
 * PayCallBack handles auth (101) and order (102). An order success is read from buyContent,
 * records the month subscription, and after 0.2 s goes through PayExit, which shows a popup. Local
 * env uses the configured or a test user id, auth reports failure, and pay does nothing.
 */
using System;
using System.Collections;
using LitJson;
using PaySdk.MidaDor;
using UnityEngine;


namespace ETHotfix
{
	using Debuger = ETModel.Debuger;
	/// <summary>
	/// 福建渠道
	/// </summary>
	class PayMidaDor : IPaySdk, IPayPanel
	{
		/// <summary>
		/// Filled once by whichever coroutine first finds it null, and never refreshed. The
		/// terminal id and token stay those of the first read.
		/// </summary>
		private UserInfo userInfo;
		/// <summary>
		/// One-shot listener, cleared after it hears an auth result.
		/// </summary>
		private Action<int, bool> authCallback = null;

		private string orderType = "free";

		/// <summary>
		/// Default content id, used whenever no unit of 1 or more is given.
		/// </summary>
		private string contentId = "8880000002227399";

		/// <summary>
		/// Example: unit 3 looks up unit 3's id in MidadorContentIdJson, while 0 or -1 restores the
		/// default.
		/// </summary>
		private void SetContentId(int unit)
		{
			if (unit >= 1)
			{
				this.contentId = BaseJson<MidadorContentIdJson, MidadorContentId>.Instance.GetContentId(unit);
			}
			else
			{
				this.contentId = "8880000002227399";
			}
		}
		
		public string GetOrderType()
		{
			return this.orderType;
		}

		/// <summary>
		/// Writes AppConfig.orderStatus as well, so global readers see the change.
		/// </summary>
		private void SetOrderType(string type = "month")
		{
			this.orderType = type;
			AppConfig.orderStatus = this.orderType;
		}

		/// <summary>
		/// Local env takes the configured userId, or "test00" when it is empty, and calls back at
		/// once.
		/// </summary>
		public void Init(Action callBack)
		{
			if (GlobalConfig.Instance.localEnv)
			{
				ID.usrId = GlobalConfig.Instance.userId;
				if (string.IsNullOrEmpty(ID.usrId)) ID.usrId = "test00";

				callBack();
			}
			else
			{
				this.OnGetInfo(callBack);
			}
		}

		private void OnGetInfo(Action callBack)
		{
			DoCoroutine.Instance.DoStartCoroutine(CoOnGetUserInfo(callBack));
		}

		/// <summary>
		/// Waits 0.4 s after the pay-item request before reading user info. It then yields one more
		/// frame before the callback runs.
		/// </summary>
		private IEnumerator CoOnGetUserInfo(Action callBack)
		{
			this.GetPayItem();
			yield return new WaitForSeconds(0.4f);
			if (this.userInfo == null)
			{
				string strUsrInfo = Pay.Instance.GetUserInfo();
				this.userInfo = JsonMapper.ToObject<UserInfo>(strUsrInfo);
				ID.usrId = this.userInfo.userId;
			}
			yield return null;
			if (callBack != null) callBack();
		}

		private void GetPayItem()
		{
			Pay.Instance.GetPayItem("nldmx", "mobile_midador");
		}

		/// <summary>
		/// Local env reports "not subscribed" to the listener and clears it.
		/// </summary>
		public void AuthAction(int index)
		{
			Debug.Log("PayMidaDor - AuthAction()");
			if (GlobalConfig.Instance.localEnv)
			{
				if (this.authCallback != null)
				{
					this.authCallback(AppConfig.payIndex, false);
				}

				this.authCallback = null;
				return;
			}
			DoCoroutine.Instance.DoStartCoroutine(this.AuthActionCo(index));
			
		}

		/// <summary>
		///	支付
		/// </summary>
		/// <param name="productName"></param>
		public void PayAction(string productName)
		{
			Debug.Log("PayAction");
			if (GlobalConfig.Instance.localEnv)
			{
				return;
			}
			// LogBusinesses reads userInfo fields, so userInfo must already be loaded by Init or
			// by an earlier auth or pay coroutine.
			this.LogBusinesses();
			DoCoroutine.Instance.DoStartCoroutine(this.PayActionCo(AppConfig.payIndex));
		}

		/// <summary>
		/// Returns ID.usrId as it is, even when empty. Nothing is fetched.
		/// </summary>
		public void GetUserId(Action<string> getIdCallBack)
		{
			if (getIdCallBack != null)
			{
				getIdCallBack(ID.usrId);
			}
		}

		
		/// <summary>
		/// Sets the order-panel flag, waits a frame, requests the pay item, waits 0.2 s, loads user
		/// info if missing, then starts payment for the current contentId.
		/// </summary>
		private IEnumerator PayActionCo(int index)
		{
			DataMgr.isOrderPnl = true;
			yield return null;
			this.GetPayItem();
			yield return new WaitForSeconds(0.2f);
			
			if (this.userInfo == null)
			{
				string strUsrInfo = Pay.Instance.GetUserInfo();
				this.userInfo = JsonUtility.FromJson<UserInfo>(strUsrInfo);
			}

			Debug.LogFormat("payAction params -> userId:{0}, terminalId:{1}, token:{2}, contentId:{3}",
				this.userInfo.userId, this.userInfo.terminalId, this.userInfo.token, this.contentId);
			
			Pay.Instance.OnPayMidador(this.userInfo.userId, this.userInfo.terminalId, this.userInfo.token,
				this.contentId);
		}

		/// <summary>
		/// buyContent and isBuy decide success, and the registered authCallback is invoked
		/// directly.
		/// </summary>
		public void PayCallBack(string jsoninfo, Action<int, bool> AuthPermissionEvent, Action<int, bool, string> PayEvent)
		{
			Debug.Log("PayMidaDor PayCallBack: " + jsoninfo);
			PaySdk.MidaDor.PayCallBackData paycallBackData = JsonMapper.ToObject<PaySdk.MidaDor.PayCallBackData>(jsoninfo);
            int command = paycallBackData.command;
            int responseCode = paycallBackData.responseCode;
            int isBuy = paycallBackData.isBuy;
            string buyContent = paycallBackData.buyContent;
            switch (command)
            {
                case OrderConstants.COMMAND_UNITED_ORDER_AUTH:
                    bool authSuccess = false;
                    // Auth succeeds only when responseCode is 0 and isBuy is 1.
                    if (responseCode == 0 && isBuy == 1)
                    {
                        authSuccess = true;
						SetOrderType("month");
						Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
					}
                    
                    Debug.Log("AuthCallBackEnd");
                    if (this.authCallback != null)
                    {
                        this.authCallback(AppConfig.payIndex, authSuccess);
                    }

                    this.authCallback = null;
                    break;
                case OrderConstants.COMMAND_UNITED_ORDER_ORDER:
					bool successOrder = false;
					string content = "failure";
					// buyContent is either the plain failure text or JSON whose result "0" means
					// the order went through. The failure text is checked first because it is not
					// valid JSON.
					if (responseCode == 0 && !"订购失败".Equals(buyContent))
                    {
						//订购成功
						BuyResult buyResult = JsonMapper.ToObject<BuyResult>(buyContent);
						string result = buyResult.result;
						if ("0".Equals(result))
						{
							successOrder = true;
							content = "success";
							SetOrderType("month");
							Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
						}
					}
                    

					// This callback goes to PayExit itself: at once on failure, after 0.2 s on
					// success.
					if (!successOrder)
					{
						Debug.Log("订购失败离开");
						this.PayExit(successOrder, AppConfig.payIndex, content);
					}
					else
					{
						Debug.Log("订购成功");
						SingletonMono<GameTool>.Instance.DelaySeconds(0.2f, () =>
						{
							Debug.Log("订购成功离开");
							this.PayExit(successOrder, AppConfig.payIndex, content);
						});
					}
					break;
                default:
                    break;
            }
		}

		/// <summary>
		/// Auth always checks the default content id with an empty product id, whatever contentId
		/// is.
		/// </summary>
		private IEnumerator AuthActionCo(int index)
		{
			this.GetPayItem();
			yield return new WaitForSeconds(0.4f);

			if (this.userInfo == null)
			{
				string strUsrInfo = Pay.Instance.GetUserInfo();
				this.userInfo = JsonUtility.FromJson<UserInfo>(strUsrInfo);
			}

			string userID = this.userInfo.userId;
			string terminalID = this.userInfo.terminalId;
			string token = this.userInfo.token;
			string productID = string.Empty;
			string contentID = "8880000002227399";
			Pay.Instance.OnAuthPermissionMidador(userID, terminalID, token, productID, contentID);
		}

		/// <summary>
		/// Clears the order-panel flag and logs the outcome. A success also shows a popup.
		/// </summary>
		public void PayExit(bool isSuccess, int orderIndex, string responseContent)
		{
            DataMgr.isOrderPnl = false;
			Debug.Log("支付离开");
			if (isSuccess)
			{
				WebMgr.AddOrderSuccessLog(-1, LogType.column);
				SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.PopWindow, false, "订购成功！");
			}
			else
			{
				WebMgr.AddOrderFailedLog("free", responseContent, LogType.column);
			}
		}
		/// <summary>
		/// Resets contentId to the default before paying, so a unit chosen in an earlier
		/// PushPayPanel call is not reused.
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
				SetContentId(-1);
				this.PayAction(null);
			}
		}

		public void CancelOrder(params object[] objs)
		{

		}

		public void AppQuit()
		{
		}

		/// <summary>
		/// Runs the listener once and clears it. Nothing else depends on the result here.
		/// </summary>
		public void AuthCallBackEnd(int orderIndex, bool isSuccess)
		{
			Debug.Log("AuthCallBackEnd");
			if (this.authCallback != null)
			{
				this.authCallback(orderIndex, isSuccess);
			}
			this.authCallback = null;
			if (!isSuccess)
			{
				return;
			}
		}

		//支付成功后的回调函数
		public void PayCallBackEnd(int orderIndex, bool isSuccess, string info)
		{
			// A failure exits at once; a success exits after 0.2 s.
			Debug.LogFormat("PayMidaDor - PayOverCallBack({0},{1},{2})", orderIndex, isSuccess, info);
            if (!isSuccess)
            {
				Debug.Log("订购失败离开");
				this.PayExit(isSuccess, orderIndex, info);
			}
            else
            {
				Debug.Log("订购成功");
				SingletonMono<GameTool>.Instance.DelaySeconds(0.2f, () => 
				{
					Debug.Log("订购成功离开");
					this.PayExit(isSuccess, orderIndex, info);
				});
				
			}
		}

		/// <summary>
		/// Forwards to AndroidCallBack.ExitGame.
		/// </summary>
		public void ExitApp()
		{
			SingletonMono<AndroidCallBack>.Instance.ExitGame();
		}

		/// <summary>
		/// Forwards to AndroidCallBack.playStart.
		/// </summary>
		public void PlayStart()
		{
			SingletonMono<AndroidCallBack>.Instance.playStart();
		}

		/// <summary>
		/// Forwards to AndroidCallBack.playEnd.
		/// </summary>
		public void PlayEnd()
		{
			SingletonMono<AndroidCallBack>.Instance.playEnd();
		}

		public void RegisterAuthCallback(Action<int, bool> authCallback)
		{
			this.authCallback = authCallback;
		}

		/// <summary>
		/// info[0] is the source panel name and info[1] the optional unit. Example: ("home", "4")
		/// selects unit 4's content, ("home", "x") logs an error and falls back to the default, and
		/// an empty info keeps the previous contentId.
		/// </summary>
		public int PushPayPanel(bool isDestroyPre, params object[] info)
		{
			Debug.Log("PayMidador - PushPayPanel");
			if (info != null && info.Length > 0)
			{
				string orderSourcePnlName = (string)info[0];
				DataMgr.orderSourcePnlName = orderSourcePnlName;

				int contentIndex = -1;
				if (info.Length >= 2)
                {
					try
					{
						contentIndex = Convert.ToInt32(info[1]);
					}
                    catch (Exception)
                    {
						Debug.LogError("PushPayPanel(bool isDestroyPre, params object[] info), info[1]转int出错");
						contentIndex = -1;
					}
				}
				SetContentId(contentIndex);
			}

			this.PayAction(null);

			return 0;
		}

		/// <summary>
		/// Sends a business log with target "orderPage", the cached terminal id and token, and
		/// AppConfig.ip. The reply code is only written to the log.
		/// </summary>
		private void LogBusinesses()
        {
			AddLogMidadorRequest request = new AddLogMidadorRequest()
			{
				userid = ID.usrId,
				terminalId = this.userInfo.terminalId,
				contentId = contentId,
				token = this.userInfo.token,
				target = "orderPage",
				ip=AppConfig.ip
			};
			WebMgr.AddBusinessLogMidador(request, (response) =>
			{
				Debug.Log("埋点 Log request:"+request.ToString()+"--->"+(response.code == 0?"成功":"失败"));
			});
		}

		public int PayPanelInit()
        {
			return 0;
        }

		/// <summary>
		/// Fields are matched by name when parsing with either JsonMapper or JsonUtility.
		/// </summary>
		public class UserInfo
		{
			public string userId;
			public string terminalId;
			public string token;
		}

		/// <summary>
		/// Parsed from buyContent; a result of "0" marks a successful order.
		/// </summary>
		public class BuyResult
		{
			public string result;
		}
	}
}
