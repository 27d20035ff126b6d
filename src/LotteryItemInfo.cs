/*
 * Fills one reward cell. Type 0 looks up a weapon fragment in the shop by id and shows its icon,
 * fragment label and count. Any other type looks up equipment by the id as text and shows its
 * icon. A missing record leaves the name reading "null".
 */
using UnityEngine;
using static Shop;

public class LotteryItemInfo : MonoBehaviour
{
	public UILabel name;
	public GameObject weapon;
	public GameObject pro;
	public GameObject suipian;
	
	private UISprite uis;
	
	public void SetInfo(int i,int index,int num)
	{
		// The quality frame is the "Sprite" sibling of the weapon icon; setQuality relies on it
		// being set here first.
		uis = weapon.transform.parent.Find ("Sprite").gameObject.GetComponent<UISprite>();
		if(i==0)
		{
			ItemInfo weaponInfo = SoltemexUtils.getWeaponInfoFromShop(index);
			if(weaponInfo != null){
				name.text = Language.getString(weaponInfo.name) +Language.getString("碎片")+"X"+ num;
				uis.spriteName = SoltemexUtils.quality2Pic(weaponInfo.quality);
				weapon.gameObject.SetActive(true);
				weapon.GetComponent<UISprite>().spriteName = weaponInfo.sourceid;
				pro.gameObject.SetActive(false);
				suipian.SetActive(true);
			}else{
				name.text = "null";			
			}
		}else{
			SoltemexUtils.EquipConfig equipinfo = SoltemexUtils.getEquipInfo(index+"");
			if(equipinfo != null){
			name.text = Language.getString(equipinfo.name);	
			setQuality(equipinfo.quality);
			pro.gameObject.SetActive(true);
			pro.GetComponent<UISprite>().spriteName = equipinfo.icon;
			weapon.gameObject.SetActive(false);
			suipian.SetActive(false);
			}
			else{
				name.text = "null";
			}
		}
	}
	private void setQuality(int qualityid)
	{
		// Qualities outside 1 to 5 leave the frame sprite unchanged.
		switch(qualityid)
		{
		case 1:
			uis.spriteName = "WQ_w";
			break;
		case 2:
			uis.spriteName = "WQ_g";
			break;
		case 3:
			uis.spriteName = "WQ_b";
			break;
		case 4:
			uis.spriteName = "WQ_p";
			break;
		case 5:
			uis.spriteName = "WQ_y";
			break;
		}
		
	}
}
