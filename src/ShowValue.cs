/*
 * Builds the coin and cash shop panels from InitData's package configs and handles purchases. Coin
 * packages are bought with cash through a buyCoins server request whose reply updates local
 * balances; cash packages go through the SDK's Pay call under the product key cost_ plus index,
 * the same key used to look up display prices. Each generated button carries a ClickParams that
 * BuyfromParam forwards to Buy.
 */
using UnityEngine;
using System.Collections.Generic;
using Fentedor.GameNetwork;
using LitJson;

public class ShowValue : AskBuyParent
{
	public GameObject goldPanel;

	public GameObject diamondPanel;
	
	public enum panels
	{
		GOLD = 0,
		DIAMOND = 1
	}

	public static ShowValue instance;

	public UISprite goldbtn;
	
	public UISprite diamondbtn;

	private List<Cash> allcash;
	private List<Coins> allcoins;

	public UIGrid goldContainer;
	public UIGrid cashContainer;

	public GameObject gold_Single;
	public GameObject cash_Single;

	private int buyid;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		InitView ();
	}

	#region Gold
	/// <summary>
	/// Fixed handlers map to 0-based package indexes, e.g. OnBuyCoins3Pressed buys allcoins[2].
	/// </summary>
	public void OnBuyCoins1Pressed()
	{
		Buy(0, 0);
	}
	
	public void OnBuyCoins2Pressed()
	{
		Buy(0, 1);
	}
	
	public void OnBuyCoins3Pressed()
	{
		Buy(0, 2);
	}
	
	public void OnBuyCoins4Pressed()
	{
		Buy(0, 3);
	}
	
	public void OnBuyCoins5Pressed()
	{
		Buy(0, 4);
	}
	
	public void OnBuyCoins6Pressed()
	{
		Buy(0, 5);
	}

	#endregion
	
	#region Diamond
	public void OnBuyCash1Pressed()
	{
		Buy(1, 0);
	}
	
	public void OnBuyCash2Pressed()
	{
		Buy(1, 1);
	}
	
	public void OnBuyCash3Pressed()
	{
		Buy(1, 2);
	}
	
	public void OnBuyCash4Pressed()
	{
		Buy(1, 3);
	}
	
	public void OnBuyCash5Pressed()
	{
		Buy(1, 4);
	}
	
	public void OnBuyCash6Pressed()
	{
		Buy(1, 5);
	}
	#endregion

	public void BuyfromParam(ClickParams param)
	{
		Buy (param.type, param.id);
	}

	/// <summary>
	/// Overrides the base hook to open the gold purchase page through TestClick.
	/// </summary>
	protected override void FinishBuyCallBack()
	{
		TestClick.instance.OnGoldAddPressed ();
	}

	void Buy(int type, int id)
	{
		// BuyCoinsResult reads buyid, so the reply is applied to the package of the latest Buy
		// call.
		buyid = id;
		if (type == 0) 
		{
			// A coin package costs cash; if the balance is short, the inherited dialog opens and
			// nothing is sent.
			if(InitData.instance.playerDatas.cash < allcoins[buyid].cash)
			{
				ShowDialog();
				return;
			}
			JsonData jdRequest = new JsonData();
			jdRequest["cmd"] = new JsonData("buy");
			jdRequest["method"] = new JsonData("buyCoins");
			jdRequest["id"] = new JsonData(allcoins[id].id);
			HttpHelper.GetInstance().HttpReq(jdRequest,BuyCoinsResult);
			WaitingTips.Show();
		} 
		else 
		{

			// Any type other than 0 is treated as a cash purchase; without SDK init only a failure
			// tip shows.
			if(HuaweiSdk.InitSuccess)
			{
				HuaweiSdk.Pay(HttpParam.HTTP_UID,"cost_"+id,allcash[id].id);
			}else
			{
				Tips.instance.ShowTips (MyText.SDK_FAIL);
			}
		}
	}

	void BuyCoinsResult (string text)
	{
		if(text == null)
		{
			WaitingTips.Hide();
			CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
		}else
		{
			JsonData resultJD = JsonMapper.ToObject(text);
			int ret = (int)resultJD["ret"];
			if (ret == 0) {
				// After ret 0 the balances change locally from the config values, not from the
				// reply body.
				InitData.instance.playerDatas.cash -= allcoins[buyid].cash;
				InitData.instance.playerDatas.coins += allcoins[buyid].coins;
				EventManager.SendEvent("Value_Update",false);
				WaitingTips.Hide();
				EffectManager.instance.ShowGetCoins();
				Tips.instance.ShowTips(MyText.gold + "+"+allcoins[buyid].coins);
			}else{
				WaitingTips.Hide();
				CommonUtils.ShowTips(ret);
			}

		}
	}

	private void InitView()
	{
		// Both lists are filled once in Start; Buy indexes them, so it relies on this having run.
		InitCash ();
		InitGold ();
	}

	void Update()
	{

	}

	void InitGold ()
	{
		allcoins = InitData.instance.buyCoins_config;
		for (int i = 0; i<allcoins.Count; i++) {
			GameObject go = NGUITools.AddChild(goldContainer.gameObject,gold_Single);
			UILabel name = go.transform.Find("Label").GetComponent<UILabel>();
			UILabel price = go.transform.Find("price").GetComponent<UILabel>();
			UISprite pic = go.transform.Find("GoldPic").GetComponent<UISprite>();
			UIButton btn = go.transform.Find("BuyBtn").GetComponent<UIButton>();
			name.text = allcoins[i].name;
			price.text = allcoins[i].cash.ToString();
			// Sprites are numbered from 1, e.g. package index 0 uses mrlq_jinbi_1; the price label
			// shows the cash cost.
			pic.spriteName = "mrlq_jinbi_"+(i+1);
			SetClick(btn,0,i);
		}
		goldContainer.repositionNow = true;
	}

	private void SetClick(UIButton btn,int type,int id)
	{
		ClickParams param = new ClickParams ();
		param.type = type;
		param.id = id;
		// NGUI builds parameters from BuyfromParam's signature, so its single ClickParams argument
		// receives param.
		EventDelegate clickbtn = new EventDelegate (this, "BuyfromParam");
		clickbtn.parameters [0].obj = param;
		btn.onClick.Add (clickbtn);
	}

	void InitCash ()
	{
		allcash = InitData.instance.buycash_config;
		Dictionary<string,string> returnPrice = HuaweiSdk.GetCashinfo ();
		for (int i = 0; i<allcash.Count; i++) {
			GameObject go = NGUITools.AddChild(cashContainer.gameObject,cash_Single);
			UILabel name = go.transform.Find("Label").GetComponent<UILabel>();
			UILabel price = go.transform.Find("price").GetComponent<UILabel>();
			UISprite pic = go.transform.Find("cashpic").GetComponent<UISprite>();
			UIButton btn = go.transform.Find("BuyBtn").GetComponent<UIButton>();
			SetClick(btn,1,i);
			name.text = allcash[i].name;
			pic.spriteName = "diamond_"+(i+1);
			// Prices come from the SDK map keyed cost_ plus index; a missing map or key shows
			// MyText.NA.
			if(returnPrice != null && returnPrice.ContainsKey("cost_"+i))
			{
				price.text = returnPrice["cost_"+i];
			}else{
				price.text = MyText.NA;
			}
		}
	}


	public void OnGoldPressed()
	{
		shiftPanel (panels.GOLD);
	}
	
	public void OnDiamondPressed()
	{
		shiftPanel (panels.DIAMOND);
	}

	public void shiftPanel(panels panel)
	{
		switch(panel)
		{
		case panels.GOLD:
			goldPanel.SetActive(true);
			diamondPanel.SetActive(false);
			goldbtn.spriteName = "anniu_5";
			diamondbtn.spriteName = "anniu_6";
			break;
		case panels.DIAMOND:
			diamondPanel.SetActive(true);
			goldPanel.SetActive(false);
			goldbtn.spriteName = "anniu_6";
			diamondbtn.spriteName = "anniu_5";
			break;
		default:break;
		}
	}
}
