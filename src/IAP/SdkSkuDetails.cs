/*
 * Static store of SKU details keyed by identifier, plus a parallel identifier-to-display-price map
 * that GetCashinfo exposes. SetSkuDetail writes both maps and throws on a repeated identifier;
 * GetSkuDetail returns null for an unknown one.
 */
using System.Collections.Generic;


namespace IAP
{
	public class SkuDetail
	{
		public string sku = string.Empty;
		
		public string identifier = string.Empty;
		
		public string display_price = string.Empty;
	}
	
	public class SdkSkuDetails 
	{
		public static Dictionary<string, SkuDetail> m_dic = new Dictionary<string, SkuDetail>();
		
		public static Dictionary<string, string> m_dicDisplay = new Dictionary<string, string>();
		
		public static void SetSkuDetail(SkuDetail detail)
		{
			SdkSkuDetails.m_dic.Add(detail.identifier, detail);
			SdkSkuDetails.m_dicDisplay.Add(detail.identifier, detail.display_price);
		}
		
		public static SkuDetail GetSkuDetail(string identifier)
		{
			SkuDetail result = null;
			if (SdkSkuDetails.m_dic.TryGetValue(identifier, out result))
			{
			}
			return result;
		}
		
		public static Dictionary<string, string> GetCashinfo()
		{
			return SdkSkuDetails.m_dicDisplay;
		}
	}
}
