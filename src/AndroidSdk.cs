/*
 * Connects the game to an Android activity through Unity's Java interop. Each outgoing call
 * fetches UnityPlayer.currentActivity and invokes a named Java method, and public methods that
 * take one string receive the results. At startup, InitSdk leads to OnInitSuc, which stores
 * platform 3 or 4 in HttpParam.HTTP_PFNO and requests SKU details. OnGetSkuDetail then starts the
 * matching login, whose callback stores the openid and key and opens the menu. Payment runs Pay,
 * then an HTTP order request, OrderBack and a Java pay call, ending in OnPaySuc or OnPayFail;
 * goodsId, firstPay and the two timestamps link these steps.
 */
using System;
using Fentedor.GameNetwork;
using IAP;
using LitJson;
using UnityEngine;


public class AndroidSdk : MonoBehaviour
{
	private static object _lock = new object();
	
	public static AndroidSdk instance
	{
		get
		{
			if (null == AndroidSdk._instance)
			{
				AndroidSdk.InitCallback();
			}
			return AndroidSdk._instance;
		}
	}
	
	/// <summary>
	/// Reuses a GameObject named androidsdk_callback and takes its AndroidSdk component if the
	/// object exists; otherwise it creates the object, adds the component and keeps it across scene
	/// loads. The second null check inside the lock keeps two callers from each creating an object.
	/// </summary>
	public static AndroidSdk InitCallback()
	{
		lock (AndroidSdk._lock)
		{
			if (null == AndroidSdk._instance)
			{
				GameObject gameObject = GameObject.Find("androidsdk_callback");
				if (null == gameObject)
				{
					gameObject = new GameObject("androidsdk_callback");
					AndroidSdk._instance = gameObject.AddComponent<AndroidSdk>();
					UnityEngine.Object.DontDestroyOnLoad(AndroidSdk._instance);
				}
				else
				{
					AndroidSdk._instance = gameObject.GetComponent<AndroidSdk>();
				}
			}
		}
		return AndroidSdk._instance;
	}
	
	public void InitSdk()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("InitSdk");
	}
	
	/// <summary>
	/// Any value other than "3" or "4" leaves HTTP_PFNO unchanged, and later steps branch only on 3
	/// and 4. SKU details are requested after the platform is set, so OnGetSkuDetail picks the
	/// login that matches it.
	/// </summary>
	public void OnInitSuc(string str)
	{
		AndroidSdk.hasInit = true;
		if (str == "3")
		{
			HttpParam.HTTP_PFNO = 3;
		}
		else if (str == "4")
		{
			HttpParam.HTTP_PFNO = 4;
		}
		AndroidSdk.getSkuDetail();
	}
	
	public static void getSkuDetail()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("getSkuDetail");
	}
	
	/// <summary>
	/// Expects a JSON array of objects with string sku, identifier and display_price fields, each
	/// stored in SdkSkuDetails by identifier. SetSkuDetail throws on an identifier it already
	/// holds, so delivering the same list twice fails. Login starts only after every entry is
	/// stored.
	/// </summary>
	public void OnGetSkuDetail(string jsonData)
	{
		JsonData details = JsonMapper.ToObject(jsonData);
		for (int i = 0; i < details.Count; i++)
		{
			JsonData item = details[i];
			SkuDetail detail = new SkuDetail
			{
				sku = (string)item["sku"],
				identifier = (string)item["identifier"],
				display_price = (string)item["display_price"]
			};
			SdkSkuDetails.SetSkuDetail(detail);
		}
		if (HttpParam.HTTP_PFNO == 3)
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("loginWeChat");
		}
		else if (HttpParam.HTTP_PFNO == 4)
		{
			AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
			activity.Call("LoginSSJJ");
		}
	}
	
	public void ShowToast(string str)
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("showToast", str);
	}
	
	public void LoginWeChatBack(string strCode)
	{
		JsonData jsonData = new JsonData();
		jsonData["cmd"] = "uidManage";
		jsonData["method"] = "getOpenid";
		jsonData["code"] = strCode;
		HttpHelper.GetInstance().HttpReq(jsonData, this.GetOpenidBack);
	}
	
	/// <summary>
	/// A null reply shows a network tip. On ret 0, the openid and access token become the session
	/// credentials and are saved to PlayerPrefs, then the menu opens and server selection starts.
	/// Any other ret does nothing.
	/// </summary>
	public void GetOpenidBack(string text)
	{
		if (null == text)
		{
			Tips.instance.ShowTips(ErrorState.NETWORK_FAILED);
		}
		else
		{
			JsonData jsonData = JsonMapper.ToObject(text);
			int ret = (int)jsonData["ret"];
			if (ret == 0)
			{
				HttpParam.HTTP_OPENID = (string)jsonData["body"]["openid"];
				HttpParam.HTTP_OPENKEY = (string)jsonData["body"]["access_token"];
				PlayerPrefs.SetString("OpenId", HttpParam.HTTP_OPENID);
				PlayerPrefs.SetString("OpenKey", HttpParam.HTTP_OPENKEY);
				Init.instance.EnableMenu();
				InitData.instance.PickServer();
			}
		}
	}
	
	/// <summary>
	/// Both openid and openkey must be present and be strings; otherwise the raw reply text is
	/// shown as a tip. Success follows the same steps as GetOpenidBack.
	/// </summary>
	public void LoginSSJJBack(string text)
	{
		if (null == text)
		{
			Tips.instance.ShowTips(ErrorState.NETWORK_FAILED);
		}
		else
		{
			JsonData jsonData = JsonMapper.ToObject(text);
			if (jsonData.Keys.Contains("openid") && jsonData.Keys.Contains("openkey") && jsonData["openid"] != null && jsonData["openid"].IsString && jsonData["openkey"] != null && jsonData["openkey"].IsString)
			{
				HttpParam.HTTP_OPENID = (string)jsonData["openid"];
				HttpParam.HTTP_OPENKEY = (string)jsonData["openkey"];
				PlayerPrefs.SetString("OpenId", HttpParam.HTTP_OPENID);
				PlayerPrefs.SetString("OpenKey", HttpParam.HTTP_OPENKEY);
				Init.instance.EnableMenu();
				InitData.instance.PickServer();
			}
			else
			{
				Tips.instance.ShowTips(text);
			}
		}
	}
	
	/// <summary>
	/// Refuses a new payment for 10 seconds while one is pending. Example: Pay at t=100 sets
	/// lastTime=100 and goodsId. Pay at t=105 gives |105-100|=5 and is refused with a toast. Pay at
	/// t=112 gives 12, so it clears goodsId, resets firstPay and calls itself, which sets
	/// lastTime=112 and orders again. goodsId is set before each request so the check and OrderBack
	/// both see it.
	/// </summary>
	public void Pay(string id)
	{
		if (this.firstPay)
		{
			this.lastTime = this.GetTimeStamp();
			this.firstPay = false;
		}
		else
		{
			this.currentTime = this.GetTimeStamp();
		}
		if (null != this.goodsId && Math.Abs(this.currentTime - this.lastTime) >= 10L)
		{
			this.goodsId = null;
			this.firstPay = true;
			this.Pay(id);
		}
		else
		{
			if (null != this.goodsId && Math.Abs(this.currentTime - this.lastTime) < 10L)
			{
				this.ShowToast("上一个支付请求正在处理中，请稍后再试");
				return;
			}
			if (HttpParam.HTTP_PFNO == 3)
			{
				JsonData jsonData = new JsonData();
				jsonData["cmd"] = "wechat";
				jsonData["method"] = "getOrder";
				jsonData["id"] = id;
				this.goodsId = id;
				HttpHelper.GetInstance().HttpReq(jsonData, this.OrderBack);
			}
			else if (HttpParam.HTTP_PFNO == 4)
			{
				JsonData jsonData = new JsonData();
				jsonData["cmd"] = "pay4399";
				jsonData["method"] = "getOrder";
				// The order id is uid_goods_platform_seconds, for example
				// "123_cash1_4_1700000000". The same string is kept in mark for the SDK call, and
				// it is built twice from one timestamp, so both match.
				long stamp = this.GetTimeStamp();
				jsonData["id"] = HttpParam.HTTP_UID + "_" + id + "_" + HttpParam.HTTP_PFNO + "_" + stamp;
				this.goodsId = id;
				this.mark = HttpParam.HTTP_UID + "_" + id + "_" + HttpParam.HTTP_PFNO + "_" + stamp;
				HttpHelper.GetInstance().HttpReq(jsonData, this.OrderBack);
			}
		}
	}
	
	/// <summary>
	/// A null reply or a nonzero ret clears the pending state, so the next Pay is accepted at once.
	/// On ret 0, platform 3 passes the goods id and the whole reply to WXPay. Platform 4 sends the
	/// uid, the server id, the mark built in Pay, the product name and the display price; for the
	/// price, goodsId must match an identifier stored by OnGetSkuDetail.
	/// </summary>
	private void OrderBack(string text)
	{
		if (null == text)
		{
			Tips.instance.ShowTips(ErrorState.NETWORK_FAILED);
			this.goodsId = null;
			this.firstPay = true;
		}
		else
		{
			JsonData jsonData = JsonMapper.ToObject(text);
			int ret = (int)jsonData["ret"];
			if (ret == 0)
			{
				if (HttpParam.HTTP_PFNO == 3)
				{
					JsonData order = new JsonData();
					order["id"] = this.goodsId;
					order["order"] = text;
					AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
					activity.Call("WXPay", order.ToJson());
				}
				else if (HttpParam.HTTP_PFNO == 4)
				{
					JsonData order = new JsonData();
					order["uid"] = HttpParam.HTTP_UID;
					order["skuId"] = this.goodsId;
					order["price"] = SdkSkuDetails.GetSkuDetail(this.goodsId).display_price;
					order["productName"] = this.FindProductName(this.goodsId);
					order["serverId"] = HttpParam.HTTP_SERVERID;
					order["mark"] = this.mark;
					AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
					activity.Call("Pay", order.ToJson());
				}
			}
			else
			{
				Tips.instance.ShowTips(ret);
				this.goodsId = null;
				this.firstPay = true;
			}
		}
	}
	
	/// <summary>
	/// Both outcomes clear goodsId and set firstPay; only success refreshes the user attributes.
	/// </summary>
	public void OnPaySuc(string id)
	{
		this.goodsId = null;
		this.firstPay = true;
		InitData.instance.UpdateUserAttr();
	}
	
	public void OnPayFail(string id)
	{
		this.goodsId = null;
		this.firstPay = true;
	}
	
	public void ReportGameEvent(string eventname)
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("reportEvent", eventname);
	}
	
	public void hideBottomUIMenu()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("hideBottomUIMenu");
	}
	
	/// <summary>
	/// Whole seconds since the Unix epoch in UTC. Convert.ToInt64 rounds the fractional part to the
	/// nearest whole second rather than cutting it off.
	/// </summary>
	public long GetTimeStamp()
	{
		return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds);
	}
	
	/// <summary>
	/// Searches the cash packs first, then the two VIP configs, and returns the first name whose
	/// pid equals id, or an empty string if none match.
	/// </summary>
	private string FindProductName(string id)
	{
		foreach (Cash cash in InitData.instance.buycash_config)
		{
			if (cash.pid == id)
			{
				return cash.name;
			}
		}
		if (InitData.instance.vipconfig.pid == id)
		{
			return InitData.instance.vipconfig.show_str;
		}
		if (InitData.instance.vipconfig2.pid == id)
		{
			return InitData.instance.vipconfig2.show_str;
		}
		return string.Empty;
	}
	
	public static bool hasInit;
	
	private long currentTime;
	
	private long lastTime;
	
	private string goodsId;
	
	private static AndroidSdk _instance;
	
	public bool firstPay = true;
	
	private string mark;
}
