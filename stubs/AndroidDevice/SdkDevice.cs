// Stands in for the phone's side of the game's SDK plug-ins (the Java code behind
// com.unity3d.player.UnityPlayer.currentActivity in a store build): the 4399 plug-in (init, prices,
// login, pay), the Huawei plug-in (init, prices, charge) and the Huawei China plug-in (initSdk,
// gotoPay). Installed as the engine stand-in's AndroidDevice.Answer, it answers each call as the
// plug-in does, through UnitySendMessage on the SDK's callback object. No payment service is here:
// a payment is answered as not paid unless a test has set Payer. The 4399 sign-in is plain: it signs
// in the device's own account, made at its first login and kept in the app's prefs.
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

public static class SdkDevice
{
	public const string Android4399 = "4399";
	public const string Huawei = "huawei";
	public const string China = "china";

	/// <summary>The plug-in of the build on the device (the start's GAME_SDK); null = a build without SDK (the host sets Init's flag from it).</summary>
	public static string Plugin;
	/// <summary>A test's payment service: product (sku, pid or product name) to paid; null = never paid.</summary>
	public static Func<string, bool> Payer;
	/// <summary>The toasts the device has shown.</summary>
	public static readonly List<string> Toasts = new List<string>();

	/// <summary>Answers the game's calls from now on, each answer shown in the output as "[device] call -> answer".</summary>
	public static void Install()
	{
		AndroidDevice.Answer = (method, args) =>
		{
			var answer = Answer(method, args);
			if (answer != null) Debug.Log("[device] " + method + " -> " + answer.Value.method);
			return answer;
		};
	}

	/// <summary>A phone without plug-in or payment, and no calls recorded.</summary>
	public static void Reset()
	{
		Plugin = null;
		Payer = null;
		Toasts.Clear();
		AndroidDevice.Calls.Clear();
	}

	static (string obj, string method, string arg)? Answer(string method, object[] args)
	{
		string arg = args != null && args.Length > 0 ? args[0] as string : null;
		switch (method)
		{
			case "InitSdk":
				if (Plugin == Huawei) return ("huaweisdk_callback", "OnInitSuc", "{\"errno\":0}");
				if (Plugin == Android4399) return ("androidsdk_callback", "OnInitSuc", "4");
				return null;
			case "getSkuDetail":
				if (Plugin == Huawei) return ("huaweisdk_callback", "OnGetSkuDetail", Prices(true));
				if (Plugin == Android4399) return ("androidsdk_callback", "OnGetSkuDetail", Prices(false));
				return null;
			case "LoginSSJJ":
				JsonData user = new JsonData();
				user["openid"] = Own("ssjj_openid");
				user["openkey"] = Own("ssjj_openkey");
				return ("androidsdk_callback", "LoginSSJJBack", user.ToJson());
			case "initSdk":
				return ("china_sdk", "OnLoginSuc", "");
			case "Pay":
				string sku = (string)JsonMapper.ToObject(arg)["skuId"];
				return ("androidsdk_callback", Pays(sku) ? "OnPaySuc" : "OnPayFail", sku);
			case "charge":
				string hw = (string)JsonMapper.ToObject(arg)["sku"];
				return ("huaweisdk_callback", Pays(hw) ? "OnPaySuc" : "OnPayFail", hw);
			case "gotoPay":
				return ("china_sdk", "OnPayCallBack", Pays((string)args[1]) ? "支付成功" : "支付失败");
			case "showToast":
			case "ShowToast":
				Toasts.Add(arg);
				Debug.Log("[device toast] " + arg);
				return null;
		}
		return null;
	}

	/// <summary>The device's 4399 account (openid, openkey), made at its first login.</summary>
	static string Own(string key)
	{
		if (!PlayerPrefs.HasKey(key)) PlayerPrefs.SetString(key, Guid.NewGuid().ToString("N"));
		return PlayerPrefs.GetString(key);
	}

	static bool Pays(string product)
	{
		return Payer != null && Payer(product);
	}

	/// <summary>
	/// The store's products as the plug-in lists them: the 4399 store every cash pack and VIP card
	/// {sku, identifier, display_price}; the Huawei store the first four packs and the month card as
	/// {productId "cost_i", price}.
	/// </summary>
	static string Prices(bool huawei)
	{
		JsonData packs = JsonMapper.ToObject(((TextAsset)Resources.Load("buycash_config")).text);
		JsonData vip = JsonMapper.ToObject(((TextAsset)Resources.Load("vip_config")).text);
		var items = new List<(string pid, string price)>();
		for (int i = 0; i < packs.Count; i++) items.Add(((string)packs[i]["pid"], (string)packs[i]["showprice"]));
		JsonData list = new JsonData();
		list.SetJsonType(JsonType.Array);
		if (huawei)
		{
			items.RemoveRange(4, items.Count - 4);
			items.Add(((string)vip["1"]["pid"], (string)vip["1"]["show_str"]));
			for (int i = 0; i < items.Count; i++)
			{
				JsonData p = new JsonData();
				p["productId"] = "cost_" + i;
				p["price"] = items[i].price;
				list.Add(p);
			}
			return list.ToJson();
		}
		foreach (string key in vip.Keys) items.Add(((string)vip[key]["pid"], (string)vip[key]["show_str"]));
		foreach (var item in items)
		{
			JsonData p = new JsonData();
			p["sku"] = item.pid;
			p["identifier"] = item.pid.Substring(item.pid.LastIndexOf('.') + 1);
			p["display_price"] = item.price;
			list.Add(p);
		}
		return list.ToJson();
	}
}
