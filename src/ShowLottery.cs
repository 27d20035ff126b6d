/*
 * Runs a five-tab lottery panel. A tab click marks its tab and shows the single-draw cost: tickets
 * if the player holds enough, diamonds otherwise. It also shows the ten-draw diamond cost and the
 * slot items from getLotteryConfig. A draw disables both buttons and calls EquipmentHelper; public
 * result entry points then play a highlight animation over the twelve slots and open a reward
 * panel. Closing that panel through getAwardone or getAwardten restores the slots and buttons,
 * while index, num and flag carry animation state between timed callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using Fentedor.Equipment;
using Fentedor.LotteryMoudle;
using static Shop;

public class ShowLottery : MonoBehaviour {
	#region 界面组件
	/// <summary>
	/// 页签
	/// </summary>
	public UISprite[] Tabs;
	
	private enum LotteryType
	{
		first,second,third,forth,fifth
	}
	
	/// <summary>
	/// 用于滚动交换的物品图片
	/// </summary>
	public UISprite[] itemIcon;
	
	/// <summary>
	/// 捡物提示翻牌
	/// </summary>
	public GameObject awardone;
	
	/// <summary>
	/// 10连抽返回奖励
	/// </summary>
	public GameObject awardten;
	
	/// <summary>
	/// 单抽价格
	/// </summary>
	public UILabel starOncePrice;
	
	/// <summary>
	/// 钻石十连抽的价格
	/// </summary>
	public UILabel starTenTimesPrice;
	
	/// <summary>
	/// 钻石抽奖提示
	/// </summary>
	public UILabel starDes;
	
	/// <summary>
	/// 图标
	/// </summary>
	public UISprite[] proIcon;
	
	/// <summary>
	/// 物品名称
	/// </summary>
	public UILabel[] itemname;
	
	/// <summary>
	/// 翻牌奖励的名称
	/// </summary>
	public UILabel getAwardName;
	
	/// <summary>
	/// 枪翻牌奖励
	/// </summary>
	public GameObject weapon;
	
	/// <summary>
	/// 装备翻牌奖励
	/// </summary>
	public GameObject pro;
	
	/// <summary>
	/// 碎片标题
	/// </summary>
	public GameObject suipianIcon;
	
	/// <summary>
	/// 十次抽奖的每个item的列表
	/// </summary>
	public UIGrid container;
	
	/// <summary>
	/// 10连抽ui item
	/// </summary>
	public GameObject sonItem;
	
	/// <summary>
	/// Glow object beside the price labels, shown only during the ten-draw animation.
	/// </summary>
	private GameObject particle;
	
	#endregion
	private List<GameObject> item10 = new List<GameObject>();
	
	/// <summary>
	/// While true, checkIsHaveQuan also deducts the tickets it finds; it is set only around the
	/// call in OnceLotteryBuyQuanResult.
	/// </summary>
	private bool isBuySucByQuan = false;
	
	public int tabIndex;//此时展示第几个tab页
	/// <summary>
	/// Roll step counter; starts at 1 and goes back to 1 when a roll ends.
	/// </summary>
	private int index = 1;
	/// <summary>
	/// flag alternates the ten-draw blink between even and odd slots; num counts the even-slot
	/// frames.
	/// </summary>
	private bool flag = true;
	private int num = 0;
	/// <summary>
	/// Price icon of the single draw, set by ClickTabs; the name "SC_d" marks that the draw costs
	/// diamonds.
	/// </summary>
	private UISprite sprite;
	private Transform onceBtn;
	private Transform tenTimesBtn;
	public static ShowLottery instance;
	
	void Awake()
	{
		if(instance == null)
		{
			instance = this;	
		}
		particle = starOncePrice.gameObject.transform.parent.Find("glow").gameObject;
	}
	void OnEnable()
	{
		if(GuiderManager.instance.HasCacheGuide("lottery"))
		{
			GuiderManager.instance.RunAllNext("lottery");	
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		// Runs before the button transforms are found; ClickTabs does not use them, but
		// SetBtnActive does.
		OnFirstClick();
		
		onceBtn = starOncePrice.transform.parent.Find("onebutton");
		tenTimesBtn = starOncePrice.transform.parent.Find("tentimesbutton");
	}
	
	void  ItemIcon12(int itemindex,int tabindex)
	{
		// Row itemindex of the config grid, entry for the tab; "equip1" to "equip5" pick a slot
		// frame, anything else the plain one.
		string itemIconName = getLotteryConfig.instance.lotteryItemList[itemindex][tabindex].itemId;
		switch(itemIconName)
		{
		case "equip1":
		itemIcon[itemindex].spriteName = "ZP_wpkab";	
			break;
		case "equip2":
		itemIcon[itemindex].spriteName = "ZP_wpkalv";		
			break;
		case "equip3":
		itemIcon[itemindex].spriteName = "ZP_wpkal";		
			break;
		case "equip4":
		itemIcon[itemindex].spriteName = "ZP_wpkaz";		
			break;
		case "equip5":
		itemIcon[itemindex].spriteName = "ZP_wpkaj";		
			break;
		default:
		itemIcon[itemindex].spriteName = "ZP_wpka";		
			break;
		}
	}
	
	private void SetType(LotteryType type)
	{
		Tabs[0].spriteName = (type == LotteryType.first ? "ZP_tab" : "SC_tabn");
		Tabs[1].spriteName = (type == LotteryType.second ? "ZP_tab" : "SC_tabn");
		Tabs[2].spriteName = (type == LotteryType.third ? "ZP_tab" : "SC_tabn");
		Tabs[3].spriteName = (type == LotteryType.forth ? "ZP_tab" : "SC_tabn");
		Tabs[4].spriteName = (type == LotteryType.fifth ? "ZP_tab" : "SC_tabn");
	}
	public void OnFirstClick()
	{
		SetType(LotteryType.first);
		tabIndex = 0;
		ClickTabs(tabIndex);
	}
	public void OnSecondClick()
	{
		SetType(LotteryType.second);
		tabIndex = 1;
		ClickTabs(tabIndex);
	}
	public void OnThirdClick()
	{
		SetType(LotteryType.third);
		tabIndex = 2;
		ClickTabs(tabIndex);
	}
	
	public void OnForthClick()
	{
		SetType(LotteryType.forth);
		tabIndex = 3;
		ClickTabs(tabIndex);
	}
	public void OnfifthClick()
	{
		SetType(LotteryType.fifth);
		tabIndex = 4;
		ClickTabs(tabIndex);
	}
	void ClickTabs (int i)
	{
		sprite = starOncePrice.transform.parent.Find("Sprite").GetComponent<UISprite>();
		// With enough tickets, shows the ticket icon and "X" plus the count needed; otherwise the
		// diamond icon and the single-draw diamond price. The ten-draw always costs diamonds.
		if(checkIsHaveQuan(getLotteryConfig.instance.lotteryConfigData[i].ticket_cost_goodsid,getLotteryConfig.instance.lotteryConfigData[i].ticket_num))
		{
			sprite.spriteName = getIcon(i);
			starOncePrice.text = "X"+getLotteryConfig.instance.lotteryConfigData[i].ticket_num;
		}
		else
		{
			sprite.spriteName = "SC_d";
			starOncePrice.text = getLotteryConfig.instance.lotteryConfigData[i].diamondNumber1Times +"";	
		}
		starTenTimesPrice.text =getLotteryConfig.instance.lotteryConfigData[i].diamondNumber10Times +"";
		starDes.text = Language.getString(getLotteryConfig.instance.lotteryConfigData[i].lotteryDescriptUseDiamond);
		
		setItem();
	}
	private void setItem()
	{
		// One config row per slot, so itemname, proIcon and itemIcon need at least as many
		// entries; each row must hold the key tabIndex or the dictionary lookup throws.
		for (int i = 0; i < getLotteryConfig.instance.lotteryItemList.Count; i++) {
			
			string lotteryResult = getLotteryConfig.instance.lotteryItemList[i][tabIndex].itemId;
			Debug.LogError(lotteryResult);
			// A non-null weapon record makes the slot a weapon fragment; otherwise the id is
			// treated as one of the equipment grades.
			var w = SoltemexUtils.getWeaponInfo(lotteryResult);
			itemname[i].gameObject.transform.parent.transform.Find("suipianIcon").gameObject.SetActive( w!=null);
			if(w!=null)
			{
				
				proIcon[i].spriteName = w.sourceid;
				itemname[i].text =Language.getString(w.name)+ Language.getString("碎片")+"X" + getLotteryConfig.instance.lotteryItemList[i][tabIndex].itemNum;
				itemIcon[i].spriteName = "ZP_wpka";
			}
			else
			{
				// Equipment slots use the tab number plus one as the icon name, e.g. tab 2 shows
				// "3".
				switch(tabIndex)
				{
				case 0:
					proIcon[i].spriteName = "1";
					break;
				case 1:
					proIcon[i].spriteName = "2";
					break;
				case 2:
					proIcon[i].spriteName = "3";
					break;
				case 3:
					proIcon[i].spriteName = "4";
					break;
				case 4:
					proIcon[i].spriteName = "5";
					break;
				}
				switch(lotteryResult)
				{
				case "equip1":
					itemname[i].text = Language.getString("白色装备");
					itemIcon[i].spriteName = "ZP_wpkab";
					break;
				case "equip2":
					itemname[i].text = Language.getString("绿色装备");
					itemIcon[i].spriteName = "ZP_wpkalv";
					break;
				case "equip3":
					itemname[i].text = Language.getString("蓝色装备");
					itemIcon[i].spriteName = "ZP_wpkal";
					break;
				case "equip4":
					itemname[i].text = Language.getString("紫色装备");
					itemIcon[i].spriteName = "ZP_wpkaz";
					break;
				case "equip5":
					itemname[i].text = Language.getString("金色装备");
					itemIcon[i].spriteName = "ZP_wpkaj";
					break;
				}
			}
		}
	}
	
	private string getIcon(int i)
	{
		// Tabs 0 to 4 map to their ticket icons; anything else falls back to the diamond icon.
		switch(i)
		{
		case 0:
			return "quan_1";
		case 1:
			return "quan_2";
		case 2:
			return "quan_3";
		case 3:
			return "quan_4";
		case 4:
			return "quan_5";
		default:
			return "SC_d";
		}
	}
	
	private bool checkIsHaveQuan(int goodsid,int num)
	{
		// Only an entry with the given id and a count of at least num passes; e.g. count 3 and num
		// 1 returns true and, in deduct mode, leaves 2. No match returns false and changes
		// nothing.
		for(int i = 0;i<InitData.instance.playerDatas.props.Count;i++)
		{
			if(InitData.instance.playerDatas.props[i].id==goodsid)
			{
				if(InitData.instance.playerDatas.props[i].count>=num)
				{
					if(isBuySucByQuan)
					{
					InitData.instance.playerDatas.props[i].count -= num;
					}
					return true;
				}
				
			}
		}
		return false;
	}
	public void OnOnceClick ()
	{
		GameEventReport.ReportEvent("click_turn1");
		
		if(GuiderManager.instance.HasCacheGuide("lottery"))
		{
			GuiderManager.instance.RunAllNext("lottery");	
		}
		
		// A non-diamond icon means ClickTabs found enough tickets, so the ticket request goes out
		// without a confirmation.
		if(sprite.spriteName != "SC_d")
		{
			SetBtnActive(false);
			EquipmentHelper.OnceLotteryBuyQuan(tabIndex+1);
		}
		else
		{
			// Diamond draws ask for confirmation; confirm runs ToLotteryOnce and cancel only hides
			// the dialog.
			if(InitData.instance.playerDatas.cash>=getLotteryConfig.instance.lotteryConfigData[tabIndex].diamondNumber1Times)
			{
					string str = Language.getString("您是否要花?钻抽奖一次？");
					// Replaces every ASCII question mark in the localized text with the price.
					str = str.Replace("?",getLotteryConfig.instance.lotteryConfigData[tabIndex].diamondNumber1Times+"");
					TestClick.instance.ShowDialog(str,ToLotteryOnce,closeDialog);
			}
			else
			{
				CommonUtils.ShowTips(Language.getString("您的钻石不够哦，前往商城吧!"));
			}
		}
	}
	
	/// <summary>
	/// 抽奖券可以抽奖了
	/// </summary>
	public void OnceLotteryBuyQuanResult()
	{
		// Deducts the spent tickets from the local prop count through checkIsHaveQuan, then
		// returns it to check-only before rolling.
		isBuySucByQuan = true;
		checkIsHaveQuan(getLotteryConfig.instance.lotteryConfigData[tabIndex].ticket_cost_goodsid,getLotteryConfig.instance.lotteryConfigData[tabIndex].ticket_num);
		isBuySucByQuan = false;
		startRoll();
	}
	
	void ToLotteryOnce ()
	{
		TestClick.instance.HideDialog();
		SetBtnActive(false);
		EquipmentHelper.CashLottery(tabIndex+1);
	}
	
	void closeDialog(){
		TestClick.instance.HideDialog();
	}
	
	public void OnTenTimesClick ()
	{
		GameEventReport.ReportEvent("click_turn10");
            if (InitData.instance.playerDatas.cash >= getLotteryConfig.instance.lotteryConfigData[tabIndex].diamondNumber10Times)
            {
					string str = Language.getString("您是否要花?钻抽奖十次？");
					str = str.Replace("?",getLotteryConfig.instance.lotteryConfigData[tabIndex].diamondNumber10Times+"");
					TestClick.instance.ShowDialog(str,ToLotteryTen,closeDialog);
            }
            else
            {
				CommonUtils.ShowTips(Language.getString("您的钻石不够哦，前往商城吧!"));
            }
	}
	
	void ToLotteryTen()
	{
		TestClick.instance.HideDialog();
		SetBtnActive(false);
		EquipmentHelper.Cash10Lottery(tabIndex+1);
	}
	
	public void startRoll()
	{
		// Highlights slot 0, where the roll starts, then advances once every 0.05 s.
		itemIcon[0].spriteName = "ZP_wpk";
		InvokeRepeating("ChangeItemIcon",0.05f,0.05f);
	}
	
	public void show10ItemReward()
	{
		particle.SetActive(true);
		InvokeRepeating("Lottery10Dance",0.4f,0.5f);
	}
	
	private void Lottery10Dance()
	{
		// Starting from num 0 and flag true, the frames run even, odd, even, odd, even, raising
		// num to 3, and the sixth tick ends the dance.
		if(num<3)
		{
			if(flag)
			{
				for(int i = 0;i<12;i+=2)
				{
					itemIcon[i].spriteName = "ZP_wpk";
					itemIcon[i+1].spriteName = "ZP_wpka";
				}
				flag = false;
				num ++;
			}
			else
			{
				for(int i = 0;i<12;i+=2)
				{
					itemIcon[i].spriteName = "ZP_wpka";
					itemIcon[i+1].spriteName = "ZP_wpk";
				}
				flag = true;
			}
		}
		else
		{
			CancelInvoke("Lottery10Dance");
			particle.SetActive(false);
			for(int i = 0;i<12;i++)
			{
				ItemIcon12(i,tabIndex);
			}
			awardten.SetActive(true);
			// One cell per reward; tableIndex and amounts are read in parallel with equipmentsid,
			// so they must be at least as long.
			for(int i = 0;i<EquipmentHelper.equipmentsid.Count;i++)
			{
				var go =NGUITools.AddChild(container.gameObject,sonItem);
				item10.Add(go);
				go.GetComponent<LotteryItemInfo>().SetInfo(EquipmentHelper.tableIndex[i],EquipmentHelper.equipmentsid[i],EquipmentHelper.amounts[i]);
			}
			container.repositionNow = true;
		}
	}
	
	public void getAwardone()
	{
		awardone.SetActive(false);
		// The roll left the highlight on slot lotteryIndex; this restores its frame, and ClickTabs
		// refreshes a ticket price that may have changed.
		ItemIcon12(EquipmentHelper.lotteryIndex,tabIndex);
		ClickTabs(tabIndex);
		SetBtnActive(true);
	}
	
	public void getAwardten()
	{
		awardten.SetActive(false);
		// Resetting num and flag lets the next ten-draw blink start from the even frame.
		num = 0;
		flag =true;
		for(int i = 0;i<item10.Count;i++)
		{
			Destroy(item10[i].gameObject);
		}
		item10.Clear();
		SetBtnActive(true);
	}
	
	
	private void ChangeItemIcon()
	{
		// Fast phase, one slot per tick, until index reaches lotteryIndex plus 20; e.g.
		// lotteryIndex 3 moves fast for steps 1 to 22.
		if(index<EquipmentHelper.lotteryIndex+1+24-5)
		{
			int j =index;
			itemIcon[j%12].spriteName = "ZP_wpk";
			ItemIcon12((j-1)%12,tabIndex);
			index=j+1;
		}
		else
		{
			CancelInvoke("ChangeItemIcon");
			// The tick that switches phases moves nothing; the slow phase then steps every 0.5 s.
			InvokeRepeating("ChangeItemIcon2",0.05f,0.5f);
		}
	}
	
	private void ChangeItemIcon2()
	{
		// The slow phase takes five more steps, ending before lotteryIndex plus 25; with
		// lotteryIndex 3 the last step is 27, and 27 mod 12 lights slot 3.
		if(index< EquipmentHelper.lotteryIndex+1+24)
		{
			int j =index;
			itemIcon[j%12].spriteName = "ZP_wpk";
			ItemIcon12((j-1)%12,tabIndex);
			index=j+1;
		}
		else
		{
			CancelInvoke("ChangeItemIcon2");
			index = 1;
			awardone.SetActive(true);
		setAwardItemInfo(EquipmentHelper.tableIndex[0],getAwardName,weapon,pro,suipianIcon,EquipmentHelper.equipmentsid[0],EquipmentHelper.amounts[0]);
		}
	}		
	
	/// <summary>
	/// The parameters index and num shadow the fields of the same name, so the roll counters are
	/// untouched here.
	/// </summary>
	private void setAwardItemInfo(int i,UILabel name,GameObject gun,GameObject p,GameObject suipian,int index,int num)
	{
		// Type 0 is a weapon fragment looked up in the shop; other types are equipment looked up
		// by the id as text. A missing record leaves the label reading "null".
		if(i==0)
		{
			//枪类型
			ItemInfo weaponInfo = SoltemexUtils.getWeaponInfoFromShop(index);
			if(weaponInfo != null){
				name.text = Language.getString(weaponInfo.name)+Language.getString("碎片") +"X"+ num;
				name.gameObject.transform.parent.GetComponent<UISprite>().spriteName = SoltemexUtils.quality2Pic(weaponInfo.quality);
				gun.gameObject.SetActive(true);
				gun.GetComponent<UISprite>().spriteName = weaponInfo.sourceid;
				p.gameObject.SetActive(false);
				suipian.SetActive(true);
			}
			else
			{
				name.text = "null";			
			}
		}
		else
		{	
			var equipinfo = SoltemexUtils.getEquipInfo(index+"");
			if(equipinfo != null){
			name.text = Language.getString(equipinfo.name);	
			name.gameObject.transform.parent.GetComponent<UISprite>().spriteName = setQuality(equipinfo.quality);
			p.gameObject.SetActive(true);
			p.GetComponent<UISprite>().spriteName = equipinfo.icon;
			gun.gameObject.SetActive(false);
			suipian.SetActive(false);
			}else{
				name.text = "null";
			}
		}
	}
	
	private string setQuality(int qualityid)
	{
		switch(qualityid)
		{
		case 1:
			return "WQ_w";
		case 2:
			return "WQ_g";
		case 3:
			return "WQ_b";
		case 4:
			return "WQ_p";
		case 5:
			return "WQ_y";
		}
		return "WQ_w";
	}
			
	private void SetBtnActive(bool flag)
	{
		onceBtn.GetComponent<BoxCollider>().enabled = flag;
		tenTimesBtn.GetComponent<BoxCollider>().enabled = flag;
	}
}
