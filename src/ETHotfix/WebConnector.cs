/*
 * Sends HTTP GET requests and JSON POST requests from a Unity singleton, running each one as a
 * coroutine. Each public entry point first checks device reachability; if the device is
 * unreachable, it stops NetCheck polling, pushes the NoNet panel and returns without calling any
 * callback. Otherwise the coroutine uses Unity's WWW or, when the proxy flag read from
 * GlobalConfig in Start is set, an HttpWebRequest through a fixed proxy. POST bodies are
 * serialized with LitJson, and responses are either deserialized into a result type or passed on
 * as raw text. GET results go to the WWW callback on the direct path, or to the byte-array
 * callback on the proxy path.
 */
using System;
using System.Net;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using LitJson;

namespace ETHotfix
{
public class WebConnector : SingletonMono<WebConnector> {
	
	/// <summary>
	/// 代理设置
	/// </summary>
	private WebProxy myProxy;
	/// <summary>
	/// Set once in Start; a request made before Start has run sees false and takes the WWW path.
	/// </summary>
	private bool proxyState;
	void Start(){
		proxyState = SingletonMono<GlobalConfig>.Instance.isProxy;
        // When the flag is off, myProxy stays null, so the proxy coroutines send requests without
        // setting a proxy.
        myProxy = proxyState ? new WebProxy("203.0.113.28", 10011) : null;
	}

	/// <summary>
	/// Get方式连接服务器
	/// </summary>
	/// <param name="url">请求地址</param>
	/// <param name="action">返回WWW的回调函数</param>
	public void HttpGetServer(string url,Action<WWW> action,Action<byte[]> action2 = null){
		if(Application.internetReachability.Equals(NetworkReachability.NotReachable))
		{
            Debug.Log("no net url:" + url);
            SingletonMono<NetCheck>.Instance.StopCheck();
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet);
            return;
		}

		// action is used only on the WWW path and action2 only on the proxy path, so a caller gets
		// a result only if it supplies the callback that matches the current mode.
		StartCoroutine(HttpGet(url,action,action2));
	}

	/// <summary>
	/// Post方式连接服务器
	/// </summary>
	/// <param name="url">连接地址</param>
	/// <param name="request">发送内容</param>
	/// <param name="callBack">回掉内容</param>
	/// <typeparam name="T1">发送内容包装类</typeparam>
	/// <typeparam name="T2">接收内容包装类</typeparam>
	public void HttpSendServer<T1,T2>(string url,T1 request,Action<T2> callBack,Action callBackError = null)where T1:new()where T2:new(){
		
		if(Application.internetReachability.Equals(NetworkReachability.NotReachable))
		{
            Debug.Log("no net url:" + url);
            SingletonMono<NetCheck>.Instance.StopCheck();
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet);
            return;
		}

		StartCoroutine(HttpSend(url,request,callBack,callBackError));
	}

	/// <summary>
	/// Post方式连接服务器
	/// </summary>
	/// <param name="url">连接地址</param>
	/// <param name="request">连接内容</param>
	/// <param name="callBack">回调内容</param>
	/// <typeparam name="T1">请求包装类</typeparam>
	public void HttpSendServer<T1>(string url,T1 request,Action<string> callBack,Action callBackError = null)where T1:new(){
		
		if(Application.internetReachability.Equals(NetworkReachability.NotReachable))
		{
			Debug.Log("no net url:"+url);
            SingletonMono<NetCheck>.Instance.StopCheck();
            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet);
            return;
		}

		StartCoroutine(HttpSend(url,request,callBack, callBackError));
	}

	/// <summary>
	/// Post请求协成
	/// </summary>
	/// <returns>The send.</returns>
	/// <param name="url">URL.</param>
	/// <param name="request">Request.</param>
	/// <param name="callBack">Call back.</param>
	/// <typeparam name="T1">The 1st type parameter.</typeparam>
	/// <typeparam name="T2">The 2nd type parameter.</typeparam>
	private IEnumerator HttpSend<T1,T2>(string url,T1 request,Action<T2> callBack,Action callBackError = null)where T1:new()where T2:new(){
		
		string jsonStr = JsonMapper.ToJson(request);
		Debuger.Log("request url:" + url + " json:" + jsonStr);
		if (jsonStr == null){
			yield break;
		}
		
		byte[] bytes = Encoding.UTF8.GetBytes(jsonStr);

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("content-type", "application/json;charset=utf-8");
		if(proxyState)
		{
            // The proxy path gets only the typed callback; callBackError is not passed on, and
            // because callBack2 is null the response is deserialized into T2.
            StartCoroutine(this.HttpWebRequestPost<T2>(url, bytes, callBack,null));
            yield break;
        }
		using (WWW www = new WWW(url, bytes, headers))
		{
			// Suspends the coroutine until the WWW request finishes, successfully or not.
			yield return www;
			
			// On any transport error, callBackError runs first, then polling stops and the NoNet
			// panel is shown; the typed callback is not called.
			if(www.error != null) {
				Debug.LogError("请求：" + url + "时出错,错误是：" + www.error);
				if(callBackError != null)
				{
					callBackError();
				}
	            SingletonMono<NetCheck>.Instance.StopCheck();
	            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet);
	            yield break;
			}else{
				Debuger.Log(string.Format ("response result:{0} from request URL:{1}, params json:{2}", www.text, url, jsonStr));
				if(www.text == null){
					yield break;
				}
				
				T2 t = JsonMapper.ToObject<T2> (www.text);
				
				// The nested ifs call the callback only when both the parsed object and the
				// callback are non-null.
				if(t != null)
				if(callBack != null){
					
					callBack (t);
				}
			}
		}

	}

	private IEnumerator HttpSend<T1>(string url,T1 request,Action<string> callBack,Action callBackError = null)where T1:new(){
		
		string jsonStr = JsonMapper.ToJson(request);
		Debuger.Log("request url:" + url + " json:" + jsonStr);
		if (jsonStr == null){
			yield break;
		}
		
		byte[] bytes = Encoding.UTF8.GetBytes(jsonStr);

		Dictionary<string, string> headers = new Dictionary<string, string>();
		headers.Add("content-type", "application/json;charset=utf-8");
		
		if(proxyState)
		{
            // T1 only fills the type parameter here: callBack1 is null, so HttpWebRequestPost
            // takes its raw-string branch.
            StartCoroutine(this.HttpWebRequestPost<T1>(url, bytes, null,callBack));
            yield break;
        }
		
		using (WWW www = new WWW(url, bytes, headers))
		{
			yield return www;
			
			if(www.error != null) {
				Debug.Log("WebConnector HttpSend<T1>(string url, T1 request, Action<string> callBack, Action callBackError)请求失败,具体如下");
				Debug.Log ("请求：" + url + "时出错,错误是：" + www.error);
				if (callBackError != null) {
					
					callBackError ();
				}
	            SingletonMono<NetCheck>.Instance.StopCheck();
	            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet);
	            yield break;
			}else{
				Debuger.Log("response result:" + www.text);
				if(callBack != null)
				{
					// The response body is handed over unparsed, so the caller does its own JSON
					// decoding.
					callBack(www.text);
				}
			}
		}

	}

	/// <summary>
	/// Get请求协程
	/// </summary>
	/// <returns>The get.</returns>
	/// <param name="url">URL.</param>
	/// <param name="action">Call back.</param>
	private IEnumerator HttpGet(string url, Action<WWW> action, Action<byte[]> action2){
		Debug.Log("请求连接url:" + url);

        if (proxyState)
        {
            // Only action2 reaches the proxy GET, which delivers raw bytes, so a caller that
            // passed only action receives nothing in proxy mode.
            StartCoroutine(HttpWebRequestGet(url,action2));
            yield break;
		}

		using (WWW www = new WWW(url))
		{
			yield return www;
			
			if(www.error != null) {
				Debug.LogErrorFormat("www HttpGet有误："+www.error);
	            SingletonMono<NetCheck>.Instance.StopCheck();
	            SingletonMono<UIManager>.Instance.PushPanel(UIPanelType.NoNet);
	            yield break;
			}
			// The callback runs inside the using block and the WWW is disposed right after it
			// returns, so the callback must read text or bytes before returning.
			if(action != null)
				action.Invoke(www);
		}
	}

	/// <summary>
	/// 代理的POST请求协程
	/// </summary>
	/// <returns>The web request post.</returns>
	/// <param name="url">URL.</param>
	/// <param name="bytes">Bytes.</param>
	/// <param name="callBack1">Call back1.</param>
	/// <param name="callBack2">Call back2.</param>
	/// <typeparam name="T">The 1st type parameter.</typeparam>
	private IEnumerator HttpWebRequestPost<T>(string url,byte[] bytes,Action<T> callBack1,Action<string> callBack2)where T:new(){
		HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);

		if(myProxy != null)
			httpWebRequest.Proxy = myProxy;
		httpWebRequest.Method = "POST";
		httpWebRequest.Accept = "application/json";
		httpWebRequest.ContentType = "application/json; charset=utf-8";
		httpWebRequest.ContentLength = bytes.Length;
		
		Stream requestStream = httpWebRequest.GetRequestStream();
		requestStream.Write(bytes,0,bytes.Length);
		
		HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();

		yield return null;

		string result = null;
		using (StreamReader streamReader = new StreamReader(httpWebResponse.GetResponseStream(),Encoding.UTF8))
		{
			// GetRequestStream and GetResponse above already ran synchronously on the calling
			// frame; the single yield only defers reading the body, which is read here in full as
			// UTF-8 text.
			result = streamReader.ReadToEnd();
		}
		
		requestStream.Close();
		httpWebResponse.GetResponseStream().Close();
		
		Debug.Log(string.Format("proxy response result:{0} from request URL:{1}, params json:{2}",result,url,Encoding.UTF8.GetString(bytes)));
		if(callBack1 != null)
		{
			// callBack1 takes precedence: if both callbacks are given, only the deserialized
			// object is delivered.
			T t = JsonMapper.ToObject<T>(result);
			if(t != null)
				callBack1(t);
		}
		else if(callBack2 != null)
		{
			callBack2(result);
		}


	}
	/// <summary>
	/// 代理的Get请求协程
	/// </summary>
	/// <returns>The web request get.</returns>
	/// <param name="url">URL.</param>
	/// <param name="callBack">Call back.</param>
	private IEnumerator HttpWebRequestGet(string url,Action<byte[]> callBack){

		// Like the proxy POST, this blocks the current frame while the response arrives; the yield
		// below only postpones reading the body.
		HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
		if(myProxy != null)
			httpWebRequest.Proxy = myProxy;
		httpWebRequest.Method = "GET";
		
		HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
		
		yield return null;
		
		string result = null;
		
		Stream stream = httpWebResponse.GetResponseStream();
		
		byte[] bs = null;
		// Each Read returns up to 1024 bytes, and its count len goes to ArrayTool.CombinArr along
		// with the bytes gathered so far. The loop ends when Read returns 0, so an empty body
		// leaves bs null.
		byte[] buff = new byte[1024];
		int len = -1;
		
		while((len = stream.Read(buff,0,buff.Length)) > 0){
			bs = ArrayTool.CombinArr(bs,buff,len);
		}
		stream.Close();

		Debug.Log(string.Format("proxy response result:{0} from request URL:{1}",result,url));

		// For an empty response body the callback receives null rather than an empty array.
		if(callBack != null)
			callBack(bs);
	}
}
}
