/*
 * Fills one leaderboard row: rank, name, fire value, a background chosen by rank, and up to two
 * gun slots that open weapon details through the base class's ClickWeapon.
 */
using UnityEngine;
using Fentedor.GameNetwork;
using LitJson;

public class PhbInfo : BaseRankClick
{
	public UILabel rankLabel;
	public UILabel nameLabel;
	public UILabel fireLabel;
	public UISprite[] guns;
	public UISprite[] gun_bgs;
	
	public void SetInfo(int rank,string name,int fire)
	{
		rankLabel.text = rank.ToString ();
		nameLabel.text = name.ToString ();
		fireLabel.text = fire.ToString ();
	}
	
	public void SetGuns(Opponent.GunInfoInRank[] gun_ids)
	{
		// Exactly two slots: a missing entry or id -1 hides the slot, so a one-gun array shows
		// slot 0 only.
		for(int i = 0;i < 2;i ++)
		{
			if(i >= gun_ids.Length || gun_ids[i].id == -1)
			{
				gun_bgs[i].gameObject.SetActive(false);
				continue;
			}
			Shop.ItemInfo weapon = WeaponUtils.getItemInfo(gun_ids[i].id);
			string spriteName = Qua2SpriteName(weapon.quality);
			gun_bgs[i].spriteName = spriteName;
			guns[i].spriteName = weapon.sourceid;
			RankGunInfo info = gun_bgs[i].GetComponent<RankGunInfo>();
			info.id = gun_ids[i].id;
			info.level = gun_ids[i].lv;
			info.jie = gun_ids[i].jie;
			UIEventListener.Get(gun_bgs[i].gameObject).onClick = ClickWeapon;
		}
	}
	
	public void SetRankBg(int rank)
	{
		this.GetComponent<UISprite>().spriteName = rank2BG(rank);
		if(rank <= 3)
		{
			rankLabel.gameObject.SetActive(false);
		}
	}
	
	public static string Qua2SpriteName(string qua)//1,2,3,4白绿蓝紫
	{
		if("1" == qua)
			return "SC_zsg";
		else if("2" == qua)
			return "SC_zsb";
		else if("3" == qua)
			return "SC_zsp";
		else
			return "SC_zsy";
	}

	private string rank2BG(int rank)
	{
		// Ranks 1 to 3 get their own background, e.g. rank 2 gives PHB_2st; every other rank,
		// including 0 or negatives, gives PHB_4st.
		if(rank <= 3)
			return "PHB_"+rank+"st";
		else
			return "PHB_4st";
	}
}
