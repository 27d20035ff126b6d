/*
 * Upgrades an owned gun by one level, paid in coins. UpGunLevel checks the coin balance and the
 * level cap, then sends an "upgradeGun" request. On ret 0, HandleUpSuc deducts the price locally,
 * raises the gun's level, updates EqParams and passes it to HandleSvrUnityAction.
 */
using System;
using UnityEngine;
using LitJson;
using Fentedor.GameNetwork;
public class WeaponLvUpCommand : AskBuyParent
{
	public Action<EquipInfo> HandleSvrUnityAction;
	public EquipInfo EqParams;

	/// <summary>
	/// 武器升级
	/// </summary>
	public void UpGunLevel()
	{
		if (InitData.instance.playerDatas.coins < EqParams.currentUpPrice)
		{
			ShowAskGoldDialog();
			return;
		}

		// The top level is upgrades.Count + 1; with 5 upgrade entries, level 6 is final.
		if (EqParams.lv == InitData.instance.wconfigs.upgrade.Count+1)
		{
			CommonUtils.ShowTips(Language.getString("您已升级到最高等级"));
			return;
		}

		JsonData jso = new JsonData();
		jso["cmd"] = "weapon";
		// 消息的方法名字
		jso["method"] = "upgradeGun";
		jso["id"] = EqParams.id;
		jso["tolv"] = EqParams.lv + 1;
		jso["paytype"] = "coins";
		HttpHelper.GetInstance().HttpReq(jso, UpByGoldToNetResult);

	}
	/// <summary>
	/// 武器升级的网络请求结果
	/// </summary>
	/// <param name="text">Text.</param>
	public void UpByGoldToNetResult(string text)
	{

		// A null response means the request failed on the network.
		if(text == null)
		{
			CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
			return;
		}
		JsonData jos = JsonMapper.ToObject(text);
		int ret = (int)jos["ret"];
		if (ret != 0) {
			CommonUtils.ShowTips(ret);
			return;
		}
		HandleUpSuc();
	
	}

	public void HandleUpSuc()
	{
		//升级后，处理剩余金钱 减去升级的钱数
		InitData.instance.playerDatas.coins = InitData.instance.playerDatas.coins - EqParams.currentUpPrice;
		//通知其他地方刷新数据
		EventManager.SendEvent("Value_Update", false);
		
		foreach (PlayerData.Gun gun in InitData.instance.playerDatas.guns)
		{
			if (gun.id == EqParams.id)
			{
				// Assigning EqParams.lv also recomputes currentUpPrice for the new level.
				gun.lv++;
				EqParams.lv = gun.lv;
			}
		}
		if (HandleSvrUnityAction != null)
		{
			HandleSvrUnityAction(EqParams);
		}
	}

	public class EquipInfo
	{
		public int id;
		int p_lv;
		/// <summary>
		/// The setter takes the price of upgrades[lv - 1], the step from lv to lv + 1, so lv must
		/// be at least 1. With 3 entries, lv 1 uses upgrades[0].price and lv 4 has no next step, so
		/// the price is -1.
		/// </summary>
		public int lv
		{
			get
			{
				return p_lv;
			}
			set
			{
				p_lv = value;
				var upgrades = InitData.instance.wconfigs.upgrade;
				if (lv == upgrades.Count + 1)
				{
					currentUpPrice = -1;
				}
				else
				{
					currentUpPrice = (int)upgrades[lv - 1].price;
				}
				
			}
		}
		public int currentUpPrice;
	}
}
