/*
 * Connects the Huawei build to an Android activity, using a find-or-create singleton on an object
 * named huaweisdk_callback. When OnInitSuc gets errno 0, it marks init done, requests SKU prices
 * and asks Java to check for omitted orders; it opens the menu whatever the errno. OnGetSkuDetail
 * fills the productId-to-price map that GetCashinfo returns and sets InitSuccess. Pay sends the
 * uid, id, sku and a notify address to the Java charge method, and OnPaySuc refreshes the user
 * attributes.
 */
using System;
using System.Collections.Generic;
using IAP;
using LitJson;
using UnityEngine;


public class HuaweiSdk : MonoBehaviour
{
	private static object _lock = new object();
	
	/// <summary>
	/// Returns the live map itself, which is null until OnGetSkuDetail runs and is replaced on each
	/// delivery.
	/// </summary>
	public static Dictionary<string, string> GetCashinfo()
	{
		return HuaweiSdk.cashData;
	}
	
	public static HuaweiSdk Instance
	{
		get
		{
			if (null == HuaweiSdk._instance)
			{
				HuaweiSdk.InitCallback();
			}
			return HuaweiSdk._instance;
		}
	}
	
	public static HuaweiSdk InitCallback()
	{
		lock (HuaweiSdk._lock)
		{
			if (null == HuaweiSdk._instance)
			{
				GameObject gameObject = GameObject.Find("huaweisdk_callback");
				if (null == gameObject)
				{
					gameObject = new GameObject("huaweisdk_callback");
					HuaweiSdk._instance = gameObject.AddComponent<HuaweiSdk>();
					UnityEngine.Object.DontDestroyOnLoad(HuaweiSdk._instance);
				}
				else
				{
					HuaweiSdk._instance = gameObject.GetComponent<HuaweiSdk>();
				}
			}
		}
		return HuaweiSdk._instance;
	}
	
	public void InitSdk()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("InitSdk");
	}
	
	public static void getSkuDetail()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("getSkuDetail");
	}
	
	public static void ShowExitAd()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("showAdOnExit");
	}
	
	public static void Pay(string uid, string sku, int id)
	{
		JsonData jsonData = new JsonData();
		jsonData["uid"] = uid;
		jsonData["id"] = id;
		jsonData["sku"] = sku;
		jsonData["notifyUrl"] = "http://payapi.example/pay/payNotify.php";
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("charge", jsonData.ToJson());
	}
	
	public static void CheckOrder()
	{
		AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
		activity.Call("checkOmissiveOrder");
	}
	
	/// <summary>
	/// Expects JSON with an integer errno. On a nonzero errno, hasInit stays false, so a later
	/// Init.Start calls InitSdk again.
	/// </summary>
	public void OnInitSuc(string info)
	{
		Debug.Log("HWweiSDK>>>>>>>>>>>>>>>>>OnInitSuc");
		JsonData jsonData = JsonMapper.ToObject(info);
		if ((int)jsonData["errno"] == 0)
		{
			HuaweiSdk.hasInit = true;
			HuaweiSdk.getSkuDetail();
			HuaweiSdk.CheckOrder();
		}
		Init.instance.EnableMenu();
	}
	
	public void OnPaySuc(string sku)
	{
		Debug.Log("HWweiSDK>>>>>>>>>>>>>>>>>OnPaySuc");
		InitData.instance.UpdateUserAttr();
	}
	
	/// <summary>
	/// Builds a new map on each call; Dictionary.Add throws if the list repeats a productId.
	/// </summary>
	public void OnGetSkuDetail(string jsonData)
	{
		HuaweiSdk.cashData = new Dictionary<string, string>();
		JsonData details = JsonMapper.ToObject(jsonData);
		for (int i = 0; i < details.Count; i++)
		{
			JsonData item = details[i];
			string key = (string)item["productId"];
			string value = (string)item["price"];
			HuaweiSdk.cashData.Add(key, value);
		}
		HuaweiSdk.InitSuccess = true;
	}
	
	private static Dictionary<string, string> cashData;
	
	private static HuaweiSdk _instance;
	
	public static bool hasInit;
	
	/// <summary>
	/// Set only once prices arrive, whereas hasInit is set as soon as init succeeds.
	/// </summary>
	public static bool InitSuccess;
}
