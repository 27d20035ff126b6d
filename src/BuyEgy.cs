/*
 * Buys energy through the HTTP helper: BuyEnergy sends a buy request for value units, priced at
 * value times the configured energy price, and shows a waiting indicator. BuyEgyResult then shows
 * an error tip, or applies the purchase to local player data through HandBuySucc, and hides the
 * indicator.
 */
using UnityEngine;
using LitJson;

public class BuyEgy : MonoBehaviour
{
	public static BuyEgy  instance;
	/// <summary>
	/// Units bought per request; both the cost sent and the local deduction scale with it.
	/// </summary>
	int value = 1;
	int addNum = 100;

	private void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
	}

	public void BuyEnergy()
	{
		BuyEgy2Net ();
	}
	
	public  void BuyEgy2Net()
	{
		JsonData jd = new JsonData ();
		jd ["cmd"] = "buy";
		jd ["method"] = "buyEgy";
		jd ["count"] = value;
		jd ["cost"] = value * InitData.instance.energy_config.price;

		WaitingTips.Show ();
		Fentedor.GameNetwork.HttpHelper.GetInstance().HttpReq(jd, BuyEgyResult);
	}

	private void BuyEgyResult(string text)
	{
		if (text == null) {
			CommonUtils.ShowTips (ErrorState.NETWORK_FAILED);
		} else {
			JsonData init_data = JsonMapper.ToObject (text);
			int errorcode = (int)init_data ["ret"];
			if (errorcode == 0) {
				HandBuySucc();
			} else {
				CommonUtils.ShowTips(errorcode);
			}
		}
		WaitingTips.Hide ();
	}

	public void HandBuySucc()
	{
		// Deducts the same value × price sent as cost, and adds the value bought.
		InitData.instance.playerDatas.cash -=  value * InitData.instance.energy_config.price;
		InitData.instance.playerDatas.egy +=  value;
		
		EventManager.SendEvent("Value_Update");

		Tips.instance.ShowTips(MyText.egy  +"+"+ value);
		//存储接口
		InitData.instance.UpdatePlayerData ();
	}
}
