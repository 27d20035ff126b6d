/*
 * Handles iOS in-app purchases through native functions bound with DllImport("__Internal").
 * AddProduct collects product ids, and RequestProductInfoFromSDK sends them as one tab-joined
 * string. Native replies arrive at string methods: ShowProductList stores display prices in
 * SdkSkuDetails, ProvideContent and RestoreContent send a transaction id and receipt to the server
 * for checking, and PurchaseFail shows a failure tip. OnCheckIosPayResult applies the server's
 * answer, reports real purchases and removes the transaction natively.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Fentedor.GameNetwork;
using LitJson;
using UnityEngine;


namespace IAP
{
	public class IapPurchase : MonoBehaviour
	{
		private static object _lock = new object();
		
		public static IapPurchase Instance
		{
			get
			{
				if (null == IapPurchase._instance)
				{
					GameObject gameObject = GameObject.Find("IapPurchase");
					if (null == gameObject)
					{
						gameObject = new GameObject("IapPurchase");
						IapPurchase._instance = gameObject.AddComponent<IapPurchase>();
						UnityEngine.Object.DontDestroyOnLoad(IapPurchase._instance);
					}
					else
					{
						IapPurchase._instance = gameObject.GetComponent<IapPurchase>();
					}
				}
				return IapPurchase._instance;
			}
		}
		
		[DllImport("__Internal")]
		public static extern void InitIAPManager();
		
		[DllImport("__Internal")]
		public static extern bool IsProductAvailable();
		
		[DllImport("__Internal")]
		public static extern void RequstProductInfo(string s);
		
		[DllImport("__Internal")]
		public static extern void BuyProduct(string s);
		
		[DllImport("__Internal")]
		public static extern void RemoveTransactionByIdentifier(string transactionIdentifier);
		
		[DllImport("__Internal")]
		public static extern void RestoreProduct();
		
		[DllImport("__Internal")]
		public static extern void SetProductPrice(string s, float price);
		
		[DllImport("__Internal")]
		public static extern void ReportPurchaseStat(string order, string identifier, string currency, float price);
		
		public void BuyGameProduct(string strProduct)
		{
			if (this.productInfo.Contains(strProduct))
			{
			}
		}
		
		/// <summary>
		/// Sends the applepayback command with restore set to 1 or 0; the reply goes to
		/// OnCheckIosPayResult.
		/// </summary>
		private void CheckIosPayResult(string transactionId, string receipt, bool bRestore = false)
		{
			JsonData jsonData = new JsonData();
			jsonData["cmd"] = "applepayback";
			jsonData["transactionId"] = transactionId;
			jsonData["receipt"] = receipt;
			jsonData["restore"] = ((!bRestore) ? 0 : 1);
			HttpHelper.GetInstance().HttpReq(jsonData, new Action<string>(this.OnCheckIosPayResult));
		}
		
		/// <summary>
		/// ret 0 and ret 43 both remove the transaction natively by its id, but only ret 0 shows a
		/// tip. On ret 0, a restore shows the restore tip and is not reported, and a new purchase
		/// is reported only when sandbox is 0. Other ret values and malformed JSON are only logged.
		/// User attributes are refreshed in every case.
		/// </summary>
		private void OnCheckIosPayResult(string txt)
		{
			WaitingTips.Hide();
			try
			{
				JsonData jsonData = JsonMapper.ToObject(txt);
				int num = (int)jsonData["ret"];
				if (num == 0 || num == 43)
				{
					string text = jsonData["body"]["transactionId"].ToString();
					if (num == 0)
					{
						string text2 = jsonData["body"]["identifier"].ToString();
						int num2 = (int)jsonData["body"]["restore"];
						int num3 = (int)jsonData["body"]["sandbox"];
						if (num2 == 1)
						{
							CommonUtils.ShowTips(Language.getString("恢复成功"));
						}
						else
						{
							CommonUtils.ShowTips(Language.getString("支付成功"));
							if (num3 == 0)
							{
								this.ReportGamePurchase(text2, text);
							}
						}
					}
					IapPurchase.RemoveTransactionByIdentifier(text);
				}
				else
				{
					Debug.Log("OnCheckIosPayResult fail, ret:" + num.ToString());
				}
			}
			catch (Exception)
			{
				Debug.Log("OnCheckIosPayResult:catch error on parse json:" + txt);
			}
			InitData.instance.UpdateUserAttr();
		}
		
		/// <summary>
		/// Keeps the text after the last dot, so com.game.vip1 becomes vip1, then matches it
		/// against vipconfig, vipconfig2 and the cash packs in that order. For zh-cn the report
		/// uses CNY with the price or rmb; other languages use USD with the usd value. An
		/// identifier that matches nothing is not reported.
		/// </summary>
		public void ReportGamePurchase(string identifier, string transactionId)
		{
			string[] array = identifier.Split(".".ToCharArray());
			if (array.Length > 0)
			{
				identifier = array[array.Length - 1];
			}
			if (identifier == InitData.instance.vipconfig.pid)
			{
				if (Init.instance.language == "zh-cn")
				{
					IapPurchase.ReportPurchaseStat(transactionId, identifier, "CNY", InitData.instance.vipconfig.price);
				}
				else
				{
					IapPurchase.ReportPurchaseStat(transactionId, identifier, "USD", (float)InitData.instance.vipconfig.usd);
				}
			}
			else if (identifier == InitData.instance.vipconfig2.pid)
			{
				if (Init.instance.language == "zh-cn")
				{
					IapPurchase.ReportPurchaseStat(transactionId, identifier, "CNY", InitData.instance.vipconfig2.price);
				}
				else
				{
					IapPurchase.ReportPurchaseStat(transactionId, identifier, "USD", (float)InitData.instance.vipconfig2.usd);
				}
			}
			else
			{
				List<Cash> buycash_config = InitData.instance.buycash_config;
				for (int i = 0; i < buycash_config.Count; i++)
				{
					if (identifier == buycash_config[i].pid)
					{
						if (Init.instance.language == "zh-cn")
						{
							IapPurchase.ReportPurchaseStat(transactionId, identifier, "CNY", buycash_config[i].rmb);
						}
						else
						{
							IapPurchase.ReportPurchaseStat(transactionId, identifier, "USD", (float)buycash_config[i].usd);
						}
						break;
					}
				}
			}
		}
		
		public void RestorePurchase()
		{
			IapPurchase.RestoreProduct();
		}
		
		/// <summary>
		/// s must contain the literal marker Seperator. The text before it is the transaction id
		/// and the text after it is the receipt, so t1Seperatorabc gives t1 and abc.
		/// </summary>
		private void ProvideContent(string s)
		{
			int num = s.IndexOf("Seperator", 0);
			string s2 = s.Substring(0, num);
			string receipt = s.Substring(num + "Seperator".Length);
			this.CheckIosPayResult(s2, receipt, false);
		}
		
		/// <summary>
		/// Same split as ProvideContent, but the server request carries restore=1.
		/// </summary>
		private void RestoreContent(string s)
		{
			int num = s.IndexOf("Seperator", 0);
			string s2 = s.Substring(0, num);
			string receipt = s.Substring(num + "Seperator".Length);
			this.CheckIosPayResult(s2, receipt, true);
		}
		
		private void PurchaseFail(string s)
		{
			WaitingTips.Hide();
			CommonUtils.ShowTips(Language.getString("支付失败"));
		}
		
		/// <summary>
		/// Joins the ids with tabs, so [a, b] gives a, a tab, then b. With no products, the native
		/// call receives null.
		/// </summary>
		public void RequestProductInfoFromSDK()
		{
			string text = null;
			for (int i = 0; i < this.productInfo.Count; i++)
			{
				if (text == null)
				{
					text = this.productInfo[i];
				}
				else
				{
					text += "\t";
					text += this.productInfo[i];
				}
			}
			IapPurchase.RequstProductInfo(text);
		}
		
		public void AddProduct(string s, float price)
		{
			if (!this.productInfo.Contains(s))
			{
				this.productInfo.Add(s);
			}
		}
		
		/// <summary>
		/// Expects at least four tab-separated fields: field 2 is the display price and field 3 the
		/// identifier. The identifier is cut to its last dot segment so it matches config pids, and
		/// SetSkuDetail throws if that identifier is already stored.
		/// </summary>
		private void ShowProductList(string info)
		{
			Debug.LogError("ShowProductList:" + info);
			string[] array = info.Split("\t".ToCharArray());
			SkuDetail skuDetail = new SkuDetail();
			skuDetail.identifier = array[3];
			string[] array2 = skuDetail.identifier.Split(".".ToCharArray());
			if (array2.Length > 0)
			{
				skuDetail.identifier = array2[array2.Length - 1];
			}
			skuDetail.display_price = array[2];
			SdkSkuDetails.SetSkuDetail(skuDetail);
		}
		
		/// <summary>
		/// The first detail stored for an id wins; later calls with the same id are ignored.
		/// </summary>
		private void AddReceiptInfo(string s, string id)
		{
			if (!this.m_configInfo.ContainsKey(id))
			{
				IapPurchase.CheckInfo value = default(IapPurchase.CheckInfo);
				value.m_strDetail = s;
				this.m_configInfo.Add(id, value);
			}
		}
		
		private void Awake()
		{
		}
		
		private void Start()
		{
		}
		
		/// <summary>
		/// Only finds an existing object: it returns null if the object or its component is absent
		/// and never creates one.
		/// </summary>
		public static IapPurchase GetPurchaseObject()
		{
			GameObject gameObject = GameObject.Find("IapPurchase");
			if (null != gameObject)
			{
				IapPurchase component = gameObject.GetComponent<IapPurchase>();
				if (null != component)
				{
					return component;
				}
			}
			return null;
		}
		
		private static IapPurchase _instance;
		
		public List<string> productInfo = new List<string>();
		
		private Dictionary<string, float> m_productSdkPrice = new Dictionary<string, float>();
		
		private string m_str = "Purchase Info ";
		
		private string m_strTransID = "TransID";
		
		private string m_strServerID = "ServerID:";
		
		private string m_strPlayerName = "PlayerName:";
		
		private string m_strDetail = "Detail:";
		
		private Dictionary<string, IapPurchase.CheckInfo> m_configInfo = new Dictionary<string, IapPurchase.CheckInfo>();
		
		public struct CheckInfo
		{
			public string m_strDetail;
			
			public int m_iServerID;
			
			public string m_PlayerName;
		}
	}
}
