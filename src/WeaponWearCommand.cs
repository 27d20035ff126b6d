/*
 * Equips a gun into a slot. execute stores pos and id and sends a "putonGun" request with a
 * waiting indicator. ParseWearResult hides the indicator whatever the outcome and, on ret 0,
 * updates the local slot data and raises "Equip_Gun".
 */
using UnityEngine;
using Fentedor.GameNetwork;
using LitJson;
using System.Collections.Generic;
public class WeaponWearCommand : BaseCommand
{	
	/// <summary>
	/// Kept for ParseWearResult, which reads them when the reply arrives.
	/// </summary>
	public int pos;
	public int id;

	/// <summary>
	/// 执行穿戴请求
	/// </summary>
	/// <param name="gid"></param>
	public void execute(int pos,int gid)
	{
		this.pos = pos;
		id = gid;
		WearEquip2Net(pos, gid, "putonGun");
	}

	/// <summary>
	/// 穿载请求
	/// </summary>
	public void WearEquip2Net(int pos,int gid, string method)
	{
		JsonData jso = new JsonData();
		jso["cmd"] = "weapon";
		// 消息的方法名字
		jso["method"] = method;
		jso["id"] = gid;
		jso["pos"] = pos;
		WaitingTips.Show(string.Empty);
		HttpHelper.GetInstance().HttpReq(jso, ParseWearResult);
	}

	public void ParseWearResult(string result)
	{
		if(result == null)
		{
			CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
		}
		else
		{
			JsonData js = JsonMapper.ToObject(result);
			int ret = (int)js["ret"];
			if (ret == 0)
			{
				UpdateWearData(id);
				EventManager.SendEvent("Equip_Gun",id);
			}
			else
			{
				CommonUtils.ShowTips(ret);
			}
		
		}
		WaitingTips.Hide();
	}

	/// <summary>
	/// 本地更新穿戴数据
	/// </summary>
	/// <param name="gunId"></param>
	private void UpdateWearData(int gunId)
	{
		int p =pos;
		// Sniper guns have their own slot list, battleSnipeGun; other guns go in battleGuns.
		bool isSnipGun = WeaponUtils.IsSnipGun(gunId);
		List<int> bg;
		//根据武器的位置确定要对哪组数据进行修改
		if (!isSnipGun) 
		{
			bg = InitData.instance.playerDatas.battleGuns;
		}
		else
		{
			bg =InitData.instance. playerDatas.battleSnipeGun;
		}
		//保存穿载前面的数据
		int other_gun_id = bg[p];
		bool needPutOn = false;
		//如果武器的另一个位置没有穿戴武器，那么将原来的枪穿戴到另一个位置。
		if (bg[1 - p] == -1)
		{
			bg[1 - p] = other_gun_id;
			needPutOn = true;
		}
		//更新升级界面上枪的穿戴情况
		if (UpgradeContainer.instance != null)
		{
			UpgradeContainer.instance.UpdateMyWeapon(gunId, true);
			// bg[p] still holds the replaced gun here, and it stays marked equipped only if it
			// moved to the other slot.
			UpgradeContainer.instance.UpdateMyWeapon(bg[p], needPutOn);
		}
		//将数据放上去
		bg[p] = gunId;

	}
}
