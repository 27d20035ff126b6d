/*
 * Parses the prize config text in Awake into per-tab draw settings and a grid of slot items, which
 * ShowLottery reads through the static first-created instance.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using Fentedor.LotteryMoudle;
using static Shop;

public class getLotteryConfig : MonoBehaviour
{
	public static getLotteryConfig instance;
	
	public List<LotteryPanleJsonData> lotteryConfigData = new List<LotteryPanleJsonData>();
	
	public List <Dictionary<int ,LotteryItem>> lotteryItemList = new List<Dictionary<int, LotteryItem>>();
	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;	
		}
		ReadLotteryConfig();
	}
	
	void ReadLotteryConfig()
	{
		var text = InitData.GetOriginalConfigText("equips_prize_config",".txt");
		// Skips parsing a list that already holds entries.
		if(lotteryConfigData.Count == 0)
		{
			JsonData data = JsonMapper.ToObject(text)["epro"];
			for(int i = 0; i < data.Count;i++)
			{
				// Each element is re-serialized to JSON so LitJson can map it onto the typed
				// class.
				LotteryPanleJsonData isr = JsonMapper.ToObject<LotteryPanleJsonData>(data[i].ToJson());
				lotteryConfigData.Add(isr);			

			}	
		}
		if(lotteryItemList.Count == 0)
		{
			JsonData data1 = JsonMapper.ToObject(text)["jump_group"]["1"]["items"];
			for(int i = 0;i<data1.Count;i++)
			{
		  		// Keys are positions in star_item, so a lookup by tab index takes that entry, e.g.
		  		// tab 2 reads star_item[2].
		  		Dictionary <int,LotteryItem> starItem = new Dictionary<int, LotteryItem>();
				for(int j = 0;j<data1[i]["star_item"].Count;j++)
				{
					starItem.Add(j,JsonMapper.ToObject<LotteryItem>(data1[i]["star_item"][j].ToJson()));
				}
				lotteryItemList.Add(starItem);
			}
		}
	}
}
