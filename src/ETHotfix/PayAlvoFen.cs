/*
 * Runs the payment and launch flow for one TV channel on top of the Pay SDK singleton. Init can
 * jump straight into a developer game. Otherwise it registers an Android-bridge callback that
 * either starts a single game, with the grade taken from a game ID, or does a normal start that
 * downloads the product list into jino. Auth, pay and cancel each run as a coroutine that calls
 * GetPayItem and waits three frames before talking to the SDK or bridge. PayCallBack parses SDK
 * results, keeps the order type and reports auth outcomes. AuthCallBackEnd then passes results to
 * the registered callback and the order-panel flow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using PaySdk.AlvoFen;
using System;

namespace ETHotfix {
	/// <summary>
	/// Shape of the product-list JSON that LitJson maps in RequestProductInfo; PayActionCrt indexes
	/// productList by the integer product name.
	/// </summary>
	internal class JsonInfo {
		public string                       code;
		public List<Pay.ProductInfoStart>   productList;
	}

	public class PayAlvoFen : IPaySdk, IPayPanel {
		private BasePanel                orderPnl;
		/// <summary>
		/// Stays null until RequestProductInfo gets an answer with no error, so PayActionCrt
		/// depends on that download having finished.
		/// </summary>
		private JsonInfo                 jino;
		/// <summary>
		/// Starts as an empty UserInfo. GetUserInfoCrt either replaces it with SDK data or fills
		/// only userId; it supplies the user id and token for auth and pay.
		/// </summary>
		private Pay.UserInfo             sInfo    = new Pay.UserInfo();
		/// <summary>
		/// Set by RegisterAuthCallback and cleared after a single use in AuthCallBackEnd.
		/// </summary>
		private System.Action<int, bool> authCallback;
		/// <summary>
		/// Stays "free" until an auth result (command 101) with response code 0 sets it from the
		/// response content.
		/// </summary>
		private string                   orderType = "free";

		/// <summary>
		/// PayActionCrt appends a comma-separated postfix ending in the product id to this prefix
		/// to build each pay request's notify URL.
		/// </summary>
		public string notifyUrlPrefix = "http://203.0.113.2:8282/brain-epg/views/order_notice.jsp?formSource=";

		public PayAlvoFen() {
		}


		/// <summary>
		/// callBack is run only on the normal-entry path inside the Android callback; the
		/// developer-game path and the single-game path never call it.
		/// </summary>
		public void Init(System.Action callBack) {
			Debug.Log("PayZenbeno-Init");
			AppConfig.carrier = ChannelOperatorEnum.ct.ToString();
			AppConfig.platform = ChannelEnum.telecom_zenbeno.ToString();
			AppConfig.ip = "203.0.113.3";
			AppConfig.city = Network.player.ipAddress;
			if (SingletonMono<GlobalConfig>.Instance.tallaLor.active) {
				SingletonMono<GlobalConfig>.Instance.gameAccessEnum = GameAccessTypeEnum.DeveloperGame;
				SingletonMono<LoginModule>.Instance.isGameMode = true;
				SingletonMono<GlobalConfig>.Instance.developerGame.unit = SingletonMono<GlobalConfig>.Instance.tallaLor.unit;
				SingletonMono<GlobalConfig>.Instance.developerGame.level = SingletonMono<GlobalConfig>.Instance.tallaLor.level;
				SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.DeveloperGame, true);
			} else {
				// The handler is assigned before GetDaldeMexInfo below asks the Android side for
				// launch info, because that info comes back through this callback.
				SingletonMono<AndroidCallBack>.Instance.DaldeMexBackInfoGameCallback = info => {
					Debug.Log("Pay-Init:" + info);
					// Launch info that contains both "startType" and "GameID" is treated as a
					// single-game start; anything else is a normal start.
					if (info.Contains("startType")
					    &&
					    info.Contains("GameID")) {
						Debug.Log("玩单个游戏入口");
						SingletonMono<LoginModule>.Instance.isGameMode = true;
						DaldeMexInfo j = LitJson.JsonMapper.ToObject<DaldeMexInfo>(info);
						// Only a startType of DALDEMEX, in any case, does anything here; any other
						// startType with a GameID pushes no panel and never calls callBack.
						if ("DALDEMEX".Equals(j.startType.ToUpper())) {
							Debug.Log("Pay-Init-DALDEMEX");
							string gameId = j.GameID;
							// Collects the grade's characters from the game id: H is dropped, a
							// zero is kept only after some character is already kept, and anything
							// else is kept. For example "H0105": H dropped, the leading 0 dropped,
							// then '1', '0', '5' kept, giving "105".
							List<char> chList = new List<char>();
							for (int i = 0; i < gameId.Length; i++) {
								if ("H".Equals(gameId[i].ToString().ToUpper())) {
								} else if (gameId[i].ToString().Equals("0")) {
									if (chList.Count > 0) {
										chList.Add('0');
									}
								} else {
									chList.Add(gameId[i]);
								}
							}

							// x starts null and stays null when nothing was kept; Convert.ToInt32
							// turns a null string into 0, so such an id gives grade 0, not 1.
							string x = null;
							for (int i = 0; i < chList.Count; i++) {
								x += chList[i];
							}

							// grade stays 1 when the text does not parse, for example when it
							// holds a letter or overflows an int, because the exception is
							// swallowed.
							int grade = 1;
							try {
								grade =  Convert.ToInt32(x);
							} catch (Exception) {
							}

							SingletonMono<GlobalConfig>.Instance.gameAccessEnum = GameAccessTypeEnum.DeveloperGame;
							SingletonMono<GlobalConfig>.Instance.developerGame.unit = GradeTool.ToUnitByGrade(grade);
							SingletonMono<GlobalConfig>.Instance.developerGame.level =
								GradeTool.ToLevelByGrade(grade);
							SingletonMono<UIManager>.Instance.PushPanelAsync(UIPanelType.DeveloperGame, true);
						}
					} else {
						Debug.Log("正常入口启动");
						SingletonMono<LoginModule>.Instance.isGameMode = false;
						// The product list is fetched from Pay.productList in the background while
						// callBack runs at once, so jino may still be null when callBack returns.
						SingletonMono<DoCoroutine>.Instance.StartCoroutine(RequestProductInfo(Pay.productList));
						if (callBack != null) {
							callBack();
						}
					}
				};
				SingletonMono<AndroidCallBack>.Instance.GetDaldeMexInfo();
			}
		}

		public void DaldeMexBackInfoAppCallback() {
		}

		public void DaldeMexBackInfoGameCallback() {
		}

		/// <summary>
		/// Only index 0 starts auth; any other index returns without a callback.
		/// </summary>
		public void AuthAction(int index) {
			if (index                               != 0) {
				return;
			}

			SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(AuthActionCrt());
		}


		public void PayAction(string productName) {
			DataMgr.isOrderPnl = true;
			SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(PayActionCrt(productName));
		}

		public void GetUserId(System.Action<string> getIdCallBack) {
			SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(GetUserInfoCrt(getIdCallBack));
		}

		/// <summary>
		/// productName must be an integer string that indexes jino.productList. int.Parse throws
		/// otherwise and ends the coroutine before anything is sent.
		/// </summary>
		private IEnumerator PayActionCrt(string productName) {
			int pName = int.Parse(productName);

			GetPayItem();
			yield return null;
			yield return null;
			yield return null;
			// Postfix is the user id followed by fixed source and channel fields, the EPG version
			// twice, the app version and, last, the chosen product's id.
			string notifyUrlPostFix = ID.usrId               + ",guest,,"              +
			                          ",20180920_orderSourceLevel_column,column,ct,"  + AppConfig.epgVersion +
			                          ",telecom_zenbeno," + AppConfig.epgVersion + "," + Application.version          +
			                          "," + jino.productList[pName].productId;
			if (sInfo != null) {
				PayParamsAlvoFen pph = new PayParamsAlvoFen() {
																				backClass = sInfo.backClass
																			  , backPackage = sInfo.backPackage
																			  , userToken = sInfo.userToken
																			  , productID = jino.productList[pName].productId
                                                                              , productName = jino.productList[pName].productName
                                                                              , price = jino.productList[pName].productPrice
                                                                              , notifyUrl=notifyUrlPrefix+notifyUrlPostFix
				};
				// Serialized with Unity's JsonUtility. OnPay gets the product's spid, the SDK user
				// id, this JSON and 1.
				string info = JsonUtility.ToJson(pph);
				Pay.Instance.OnPay(jino.productList[pName].spid, sInfo.userId, info, 1);
			}
		}

		/// <summary>
		/// When the pay SDK is enabled, sInfo is replaced wholesale from the SDK's user-info JSON.
		/// Otherwise only userId is set, from GlobalConfig.userId or, when that is empty, from the
		/// device's unique identifier. One more frame passes before the id goes to the callback.
		/// </summary>
		private IEnumerator GetUserInfoCrt(System.Action<string> getIdCallBack) {
			if (SingletonMono<GlobalConfig>.Instance.gameNormal.isPaySDK) {
				GetPayItem();
				yield return null;
				yield return null;
				yield return null;
				string info = Pay.Instance.GetUserInfo();
				sInfo = JsonUtility.FromJson<Pay.UserInfo>(info);
			} else {
				string uid;
				if (string.IsNullOrEmpty(SingletonMono<GlobalConfig>.Instance.userId)) {
					uid = SystemInfo.deviceUniqueIdentifier;
				} else {
					uid = SingletonMono<GlobalConfig>.Instance.userId;
				}

				sInfo.userId = uid;
			}

			yield return null;
			if (getIdCallBack != null) {
				getIdCallBack(sInfo.userId);
			}
		}

		/// <summary>
		/// Always names the brariren channel; every SDK coroutine here calls it first.
		/// </summary>
		private void GetPayItem() {
			Pay.Instance.GetPayItem(ChannelEnum.brariren.ToString());
		}

		/// <summary>
		/// jino is replaced only when the download has no error; on error the earlier value,
		/// possibly null, remains. Yielding the WWW already waits for completion, so the loop only
		/// adds frame waits if it is not done.
		/// </summary>
		private IEnumerator RequestProductInfo(string url) {
			WWW www = new WWW(url);
			yield return www;
			while (!www.isDone) {
				yield return new WaitForEndOfFrame();
			}

			if (www.error == null) {
				jino = LitJson.JsonMapper.ToObject<JsonInfo>(www.text);
			}
		}

		/// <summary>
		/// Sends the user's id and token with Pay.URL to the SDK's auth request after the usual
		/// three-frame wait.
		/// </summary>
		private IEnumerator AuthActionCrt() {
			GetPayItem();
			yield return null;
			yield return null;
			yield return null;
			if (sInfo != null) {
				Pay.Instance.OnAuthPermission(sInfo.userId, sInfo.userToken, Pay.URL);
			}
		}


		/// <summary>
		/// Raw text checks run before parsing: text containing ":102," returns at once, and ":103,"
		/// clears isCancelPnl and returns. The 102 and 103 switch cases are therefore reached only
		/// when the text lacks those patterns. Text that LitJson cannot parse is ignored, and
		/// PayEvent is never called here.
		/// </summary>
		public void PayCallBack(string jsoninfo, System.Action<int, bool> AuthPermissionEvent
		                      , System.Action<int, bool, string> PayEvent) {
			Debug.Log("PayCallBack: " + jsoninfo);
			if (jsoninfo.Contains(":102,")) {
				return;
			} else if (jsoninfo.Contains(":103,")) {
				DataMgr.isCancelPnl = false;
				Debug.Log("退订返回首页");
				return;
			}
			PayCallBackData payCallBackData = null;
			try {
				payCallBackData = LitJson.JsonMapper.ToObject<PayCallBackData>(jsoninfo);
			} catch (System.Exception) {
				return;
			}


			string contentJson   = payCallBackData.responseContent;
			int    responseCode  = payCallBackData.responseCode;
			Debug.Log("contentJson: " + contentJson);
			Debug.Log("responseCode: " + responseCode);


			// Fixed at 1, so auth results are always reported for order index 1.
			int     index = 1;
			switch (payCallBackData.command) {
				case 101:
					Debug.LogFormat("鉴权responseCode:{0}, productId:{1}", responseCode, payCallBackData.productId);
					// AuthPermissionEvent fires only when responseCode is 0; a failed auth
					// produces no event.
					if (responseCode == 0) {
						ResponseContent rc      = LitJson.JsonMapper.ToObject<ResponseContent>(contentJson);
						bool            isMonth = false;
						Debug.Log("orderType:" + rc.orderType);
						// Any orderType other than "free", null included, counts as a monthly
						// order.
						if (!"free".Equals(rc.orderType))
						{
							isMonth = true;
						}
						orderType = rc.orderType;
						AppConfig.orderStatus = orderType;
                        Debug.Log("AuthPermissionEvent是否为null："+(null== AuthPermissionEvent));
                        if (AuthPermissionEvent != null)
                        {
                            Debug.LogFormat("AuthPermissionEvent({0}, {1})", index, isMonth);
                            AuthPermissionEvent(index, isMonth);
                        }

					}

					break;
				case 102:
					break;
				case 103:
					DataMgr.isCancelPnl = false;
					break;
				default:
					break;
			}
		}


		/// <summary>
		/// Clears the order-panel flag; on success, PopToMapHome pops the top panel one frame
		/// later.
		/// </summary>
		public void PayExit(bool isSuccess, int orderIndex, string responseContent) {
			Debug.Log("PayExit:" + isSuccess + "," + orderIndex + "," + responseContent);

			Debug.Log("PayExit:" + isSuccess + "," + orderIndex + "," + responseContent);
			DataMgr.isOrderPnl = false;
			if (isSuccess) {
				Debug.Log("PopToMapHome");
				Debug.Log("PopToMapHome");
				SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(PopToMapHome());
			}
		}

		private IEnumerator PopToMapHome() {
			yield return null;
			Debug.Log("PopPanel");
			Debug.Log("PopPanel");
			SingletonMono<UIManager>.Instance.PopPanel(true);
		}


		/// <summary>
		/// A player who already owns the order gets a pop-up message; anyone else gets the order
		/// panel.
		/// </summary>
		public void BeforeEnterOrderPnl() {
			if (Singleton<OrderDataMgr>.Instance.IsOrderPlayer())
			{
				SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.PopWindow, false, "您已经订购该课程，无需重复订购！");
			}
			else
			{
				SingletonMono<UIManager>.Instance.PushPanelAsync(UIType.GetUIType(UIPanelType.Order), false, LogPnlName.order_source_order);
			}
		}

		public string GetOrderType() {
			return orderType;
		}

		/// <summary>
		/// LitJson serializes this in CancelOrderCrt and passes it to the Android bridge's
		/// cancelOrder.
		/// </summary>
		private class CancelOrderData {
			public string appId;
			public string outDown;
			public string loadURL;
			public string mangoJson;
		}

		private class DaldeMexInfo {
			public string appId;
			public string outDown;
			public string GameID;
			public string startType;
		}


		/// <summary>
		/// objs is ignored. isCancelPnl is set to true here and cleared when PayCallBack receives a
		/// 103 result.
		/// </summary>
		public void CancelOrder(params object[] objs) {
			Debug.Log("Pay CancelOrder");
			DataMgr.isCancelPnl = true;
			SingletonMono<DoCoroutine>.Instance.DoStartCoroutine(CancelOrderCrt());
		}

		private IEnumerator CancelOrderCrt() {
			GetPayItem();
			yield return null;
			yield return null;
			yield return null;
			CancelOrderData cancelOrderData = new CancelOrderData() {
				                                                        appId     = "YOUR_APP_ID"
				                                                      , outDown   = "1"
				                                                      , loadURL   = "http://203.0.113.5:8082/AppStoreTV4/service/page/newPage/ordertwo.jsp"
				                                                      , mangoJson = string.Empty
			};
			string json = JsonMapper.ToJson(cancelOrderData);
			Debug.Log("json:" + json);
			SingletonMono<AndroidCallBack>.Instance.cancelOrder("com.vunke.apptvstore",
				"com.vunke.apptvstore.MainActivity", json);
		}

		public void AppQuit() {
		}

		/// <summary>
		/// Re-enables the stored order panel, then calls and clears the registered callback. When
		/// the pay started from the order panel (isOrderPnl is set by PayAction), success records
		/// the month order and calls PayExit with "success", and failure calls PayExit with
		/// "failure". Outside the order panel, only success records the month order. PayExit goes
		/// through LoginModule.paySdk.
		/// </summary>
		public void AuthCallBackEnd(int orderIndex, bool isSuccess) {
			Debug.Log("orderPnl是否为null:" + (orderPnl == null));
			if (null != orderPnl)
			{
				orderPnl.SetPanelInteractable(true);
			}
			if (authCallback != null) {
				authCallback(orderIndex, isSuccess);
			}
			authCallback = null;
			Debug.Log("DataMgr.isOrderPnl:" + DataMgr.isOrderPnl);
			if (DataMgr.isOrderPnl) {
				if (isSuccess) {
					Debug.Log("zenbeno 订购页支付成功--鉴权,AddLessonId(" + orderIndex + ")");
					Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
					SingletonMono<LoginModule>.Instance.paySdk.PayExit(isSuccess, orderIndex, "success");
				} else {
					Debug.Log("zenbeno 订购页支付失败--鉴权");
					SingletonMono<LoginModule>.Instance.paySdk.PayExit(isSuccess, orderIndex, "failure");
				}
			} else {
				if (!isSuccess) {
					return;
				}
				Singleton<OrderDataMgr>.Instance.BuyMonthOrder();
			}
		}

		public void PayCallBackEnd(int idx, bool sc, string info) {
		}

		/// <summary>
		/// AuthCallBackEnd makes the panel stored here interactable again.
		/// </summary>
		public void SetOrderPnl(BasePanel pnl) {
			orderPnl = pnl;
		}

		public BasePanel GetOrderPnl() {
			return orderPnl;
		}

		#region 注册回调

		public void RegisterAuthCallback(System.Action<int, bool> authCallback) {
			this.authCallback = authCallback;
		}

		#endregion

		/// <summary>
		/// Pushes the order panel with the given info and always returns 0.
		/// </summary>
		public int PushPayPanel(bool isDestroyPre, params object[] info) {
			SingletonMono<UIManager>.Instance.PushPanelAsync(UIType.GetUIType(UIPanelType.Order), isDestroyPre, info);
			return 0;
		}

		public int PayPanelInit() {
			return 0;
		}
	}
}
