/*
 * Shows the player's discounted machine gun when the object starts. The gun is found by matching
 * the player's discount_gun id against the shop's machine-gun list, and its name, original price,
 * discounted price and icon are filled in. If a "Buy Button" child exists, both of its currency
 * sprites are set from the gun's cost item, using one sprite name for "coins" and another for any
 * other value.
 */
using UnityEngine;
using System.Collections.Generic;

public class AwardGun : MonoBehaviour
{
	//物品原价格
	public UILabel oldPirce;
	//物品折后价
	public UILabel newPrice;
	//物品名称
	public UILabel gunname;
	
	//物品图表
	public UISprite gunSprite;
	
	//这个值是当前折扣的枪，来自预加载时候的数据灰客户端数据
	public Shop.ItemInfo promotionGun;
	
	
	//枪列表
	List<Shop.ItemInfo> listMachineGun;


	// Use this for initialization
	void Start ()
	{
		// Must be set first, because byIdSearchGun scans this list.
		listMachineGun = InitData.instance.shopinfo.typelist.machinegun;
		promotionGun = byIdSearchGun(InitData.instance.playerDatas.discount_gun);
		
		gunname.text = Language.getString(promotionGun.name);
		
		oldPirce.text = promotionGun.price + "";
		newPrice.text = promotionGun.disprice + "";
		
		gunSprite.spriteName = promotionGun.sourceid;

		//拿到购买按钮对象
		Transform btn = transform.Find("Buy Button");
		if(btn != null){
			//设置购买的枪用什么币购买:金币 or 钻石
			//原价的图片价钱对象
			btn.Find("Original_Diamond_Sprite").GetComponent<UISprite>().spriteName = 
				promotionGun.costitem == "coins" ? "RW_jinb" : "SC_d";
			//新价钱的图片价钱对象
			btn.Find("New_Diamond_Sprite").GetComponent<UISprite>().spriteName = 
				promotionGun.costitem == "coins" ? "RW_jinb" : "SC_d";
		}
	}
	
	/// <summary>
	/// Linear scan that returns the first gun with a matching id, or null when none matches.
	/// </summary>
	public  Shop.ItemInfo byIdSearchGun(int gunid)
	{
		for (int i = 0; i < listMachineGun.Count; i++)
		{
			if (listMachineGun[i].id == gunid)
			{
				return listMachineGun[i];
			}
		}
		return null;
	}
}
