/*
 * Shows one reward row: a title, a button with a swappable click handler, and the icon, count and
 * name of an AwardBean's first reward. setAward resolves currency strings directly and numeric ids
 * through InitData's weapon, shop, equipment and goods configs, storing the name and goods type
 * that the Get accessors return.
 */
using UnityEngine;
using System.Collections.Generic;

public class Item : LocalUtils
{
	public UILabel title;

	public UIButton button;

	public UILabel buttonText;

	private EventDelegate click;

	private int index;

	public UISprite icon;

	private AwardBean bean;

	public UILabel num;

	public UIAtlas atlas_VIP;
	public UIAtlas atlas_GunEquip;
	public UIAtlas atlas_task;

	private int rewardItemType;

	private string rewardName;

	// Use this for initialization
	void Start ()
	{
		base.Start ();
	}

	public void SetTitle (string text, int index)
	{
		this.title.text = text;
		this.index = index;
	}
	
	public void SetButton (EventDelegate clickEvent, bool isEnabled, string text)
	{
		// Removing the previously added delegate first keeps repeated calls from stacking click
		// handlers on the button.
		if (click != null) {
			button.onClick.Remove (click);		
		}
		button.onClick.Add (clickEvent);
		click = clickEvent;
		button.isEnabled = isEnabled;
		buttonText.text = text;
	}

	public EventDelegate getEvent ()
	{
		return click;
	}

	public int getIndex ()
	{
		return index;
	}

	public void setAward (AwardBean bean)
	{
		this.bean = bean;
		// Requires at least one reward; only reward[0] is shown.
		bool isNumber = WeaponUtils.isNumber(bean.reward[0].item);
		if(!isNumber)
		{
			string str = bean.reward[0].item;
			icon.atlas = atlas_GunEquip;
			// "cash" maps to sprite cash1 and other strings are used as the sprite name; the
			// display name is gold only for "coins", otherwise cash.
			icon.spriteName = str == "cash" ? "cash1" : str;
			rewardName = str == "coins" ? MyText.gold : MyText.cash;
			num.text = "x"+bean.reward[0].num;
			rewardItemType = 0;
		}
		else
		{
			int id = int.Parse(bean.reward[0].item);
			// The atlas is set before Id2Item because that call may switch it to atlas_task for
			// goods items.
			icon.atlas = atlas_GunEquip;
			icon.spriteName = Id2Item(id);
			rewardName = IDinGoodsItem(id);
			rewardItemType = IDinGoodsType(id);
			num.text = "x"+bean.reward[0].num;
			// A weapon's evolution cost item is shown as a fragment of that weapon; with several
			// matches the last weapon wins.
			foreach(WeaponConfig.Weapon weapon in InitData.instance.wconfigs.weapon)
			{
				if(weapon.evo_cost_item == id)
				{
					icon.atlas = atlas_VIP;
					icon.spriteName = "WQ_sp";
					num.text = Language.getString(weapon.name) + Language.getString("碎片") +"x"+bean.reward[0].num;
				}
			}
		}
	}

	public AwardBean.AwardInfo GetAwardInfo()
	{
		return bean.reward[0];
	}

	public int GetRewardItemType()
	{
		return rewardItemType;
	}

	public string GetRewardItemName()
	{
		return rewardName;
	}
	
	public string Id2Item(int id)
	{
		// Lookup order decides the sprite: weapon evolution items, then shop items, then
		// equipment, then goods; null when nothing matches.
		foreach(WeaponConfig.Weapon weapon in InitData.instance.wconfigs.weapon)
		{
			if(weapon.evo_cost_item == id)
			{
				return weapon.sourceid;
			}
		}
		foreach(Shop.ItemInfo item in InitData.instance.shopinfo.itemlist)
		{
			if(item.id == id)
			{
				return item.sourceid;
			}
		}
		Fentedor.Equipment.EquipmentProperty equipment = Fentedor.Equipment.EquipmentConfig.GetInstance().GetEquipmentProperty(id);
		if(equipment != null)
		{
			return equipment.m_Icon;
		}
		foreach(GoodsItem goodsItem in InitData.instance.goodsItem_config)
		{
			if(goodsItem.id == id)
			{
				icon.atlas = atlas_task;
				Debug.Log("########src:"+goodsItem.src);
				return goodsItem.src;
			}
		}
		Debug.Log("找不到的物品的ID=" + id);
		return null;
	}

	public string IDinGoodsItem(int id)
	{
		foreach(GoodsItem goodsItem in InitData.instance.goodsItem_config)
		{
			if(goodsItem.id == id)
			{
				return goodsItem.name;
			}
		}
		return null;
	}

	public int IDinGoodsType(int id)
	{
		foreach(GoodsItem goodsItem in InitData.instance.goodsItem_config)
		{
			if(goodsItem.id == id)
			{
				return goodsItem.type;
			}
		}
		return 0;
	}

}
