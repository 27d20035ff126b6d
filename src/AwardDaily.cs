/*
 * Builds a grid of daily login reward entries from the preloaded award list each time the object
 * is enabled. Each entry is marked claimed, claimable or closed, based on the player's count of
 * claimed days and on whether the last claim timestamp falls on today's local date. Only the
 * claimable entry's button sends a claim request; a successful reply applies the drop, advances
 * the stored day count and claim time, shows a tip and rebuilds the grid. Awake loads the texts
 * and award list before OnEnable builds anything, and checkDate must run before a claim because it
 * captures the timestamp saved as the claim time.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
using Fentedor.GameNetwork;

public class AwardDaily : MonoBehaviour
{
	public GameObject singleAwardPrefab;
	private List<AwardBean> awards = new List<AwardBean>();
	public GameObject Gird;
	
	public List<GameObject> allAwards = new List<GameObject>();

	

	private string Got;
	private string Day;
	private string Get;
	private string Close;
	
	private Item ClickItem;
	
	private EventDelegate ClickEvent;
	
	/// <summary>
	/// Number of days already claimed, which is also the index of the first unclaimed entry; it is
	/// reread from player data on every rebuild.
	/// </summary>
	private int alreadyAwarded;
	
	/// <summary>
	/// True when the last claim's date equals today's local date, which makes the next entry show
	/// as closed instead of claimable.
	/// </summary>
	private bool AlreadyGetThisOne;
	
	/// <summary>
	/// Timestamp captured by checkDate and written as the claim time in HandleGetAward.
	/// </summary>
	private double now;

	void OnEnable()
	{
		InitGirdItem();
	}
	
	private void InitGirdItem()
	{
		// Called first because it also refreshes now; the Daily_Have sprite on the first page is
		// hidden once today is claimed and shown otherwise.
		AlreadyGetThisOne = checkDate();
		if (AlreadyGetThisOne)
		{
			GameObject have_sprite = PageController.instance.pages[0].transform.FindChild("activity/Daily_Have").GetComponent<UISprite>().gameObject;
			have_sprite.GetComponent<UISprite>().enabled = false;
		}
		else
		{
			GameObject have_sprite = PageController.instance.pages[0].transform.FindChild("activity/Daily_Have").GetComponent<UISprite>().gameObject;
			have_sprite.GetComponent<UISprite>().enabled = true;
		}
		
		for (int i = 0; i < Gird.transform.childCount; i++)
		{
			// Destroy is deferred to the end of the frame, so childCount and the indexes stay
			// stable through this loop.
			Destroy(Gird.transform.GetChild(i).gameObject);
		}
		
		alreadyAwarded = InitData.instance.playerDatas.dailyreward.nowadays;
		Debug.Log("alreadyAwarded:" + alreadyAwarded);
		
		InitAllSingle(Gird, awards);
		// Asks the UIGrid to lay out the newly added entries.
		Gird.transform.GetComponent<UIGrid>().repositionNow = true;
		
		if (GuiderManager.instance.HasCacheGuide("Award"))
		{
			GuiderManager.instance.RunAllNext("Award");	
		}
			
	}
	void Awake()
	{
		Got = MyText.got;
		Day = MyText.day;
		Get = MyText.get;
		Close = MyText.notOpen;

		awards = InitData.instance.totalAward;

		// Bound by method name, so renaming GetAward2Net breaks the claim button; one delegate is
		// shared by whichever entry is claimable.
		ClickEvent = new EventDelegate(this, "GetAward2Net");
	}
	
	void Update()
	{

	}
	//初始化显示登陆每日奖励物品信息
	public void InitAllSingle(GameObject theGrid, List<AwardBean> awards)
	{
		//清除所有松界面物品
		if (allAwards.Count != 0)
		{
			allAwards.Clear();
		}

		for (int i = 0; i < awards.Count; i++)
		{
			GameObject child = NGUITools.AddChild(theGrid, this.singleAwardPrefab);
			allAwards.Add(child);
			
			//初始化标题
			string title = Day.Replace("?", (i + 1).ToString());
			child.GetComponent<Item>().SetTitle(title, i + 1);
			
			//初始化图片信息
			Item item = child.GetComponent<Item>();
			item.setAward(awards[i]);
			
			//初始化按钮显示逻辑
			SetButtonTextAndClick(child.GetComponent<Item>(), i);
		}
	}

	//初始化领取按钮，以及点击事件
	public void SetButtonTextAndClick(Item item, int id)
	{
		//在领取之前，alreadyAwarded是第一个未领取的，比如，如果4，7已经领取那么4之前都已经领取了，6表示7是未领取的

		//如果id在已领取之前，那么同步设置为已领取
		if (id < alreadyAwarded)
		{
			//设置为已领取
			item.SetButton(null, false, Got);
		}
		//如果当前是未领取
		else if (id == alreadyAwarded)
		{
			// With alreadyAwarded at 3, entries 0 to 2 show Got, entry 3 shows Get only if today
			// is unclaimed, and entries 4 and up show Close.
			if (!AlreadyGetThisOne)
			{
				//设置为点击的时候事件
				item.SetButton(ClickEvent, true, Get);
				// Remembered so HandleGetAward can read this entry's award info and update its
				// button.
				ClickItem = item;
			}
			else
			{
				//设置为未开放
				item.SetButton(null, false, Close);
			}
		}
		//如果未领取
		else if (id > alreadyAwarded)
		{
			item.SetButton(null, false, Close);
		}
	}

	public void GetAward2Net()
	{
		//client->server 申请领取每日奖励
		JsonData client = new JsonData();
		client["cmd"] = "dayreward";
		client["method"] = "getReward";

		// Stays visible until GetRewardResult hides it at the end, on every reply path, including
		// null text.
		WaitingTips.Show();
		HttpHelper.GetInstance().HttpReq(client, GetRewardResult);
	}

	//领取回应
	private void GetRewardResult(string text)
	{
		Debug.Log(text);

		if (text == null)
		{
			CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
		}
		else
		{
			JsonData data = JsonMapper.ToObject(text);
			// 0 means success, and 11300 gets its own tip; any other code goes to the generic
			// error tip.
			int ret = (int)data["ret"];
			PlayerData playerData = InitData.instance.playerDatas;
			
			if (ret == 0)
			{
				HandleGetAward(data);
			}
			//已领取
			else if (ret == 11300)
			{
				Tips.instance.ShowTips(Language.getString("您今天已经领取过了哦!"));
			}
			else
			{
				CommonUtils.ShowTips(ret);
			}
		}

		WaitingTips.Hide();
	}

	//发放奖励
	public void HandleGetAward(JsonData data)
	{
		PlayerData playerData = InitData.instance.playerDatas;
		
		GoodsItemUtils.AddSvrDrop(data);
		
		// Saving the earlier timestamp makes check_alreadyAward return true for the rest of the
		// local day.
		playerData.dailyreward.t = now;
		playerData.dailyreward.nowadays++;
		
		AwardBean.AwardInfo currentAward = ClickItem.GetAwardInfo();
		// Both coins and cash play the coin effect; other item types play none.
		switch (currentAward.item)
		{
			case "coins":
				EffectManager.instance.ShowGetCoins();
				break;
			
			case "cash":
				EffectManager.instance.ShowGetCoins();
				break;
		}
		
		InitData.instance.UpdatePlayerData();
		//title设置为已领取 显示规则： 天 + 
		string title = ClickItem.GetRewardItemName() + "+" + currentAward.num; 
		ClickItem.SetButton(null, false, Got);
		EventManager.SendEvent("Value_Update",false);
		Tips.instance.ShowTips(title);
		
		//更新显示整个界面
		InitGirdItem();
	}

	//每日可领取按钮是否置灰
	public bool checkDate()
	{
		now = CommonUtils.getCurrentTimeStamp();
		return check_alreadyAward();
	}

	//判断玩家当日是否已领取
	public static bool check_alreadyAward()
	{
		int lasttime = CommonUtils.StampToGarvedexDate((long)InitData.instance.playerDatas.dailyreward.t);

		System.DateTime d = DateTime.Now;
		int nowyear = d.Year;
		int nowmonth = d.Month;
		int nowday = d.Day;

		// Packs year, month and day as year*10000 + month*100 + day, so it matches the stored
		// value only on the same calendar day.
		int now_dateNumber = nowyear * 10000 + nowmonth * 100 + nowday;

		//如果时间戳转换成时间的年月日与本地的年月日是否相同
		return lasttime == now_dateNumber;
	}
}
