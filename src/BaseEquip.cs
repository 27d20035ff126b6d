/*
 * Lets the player put the current weapon into one of two battle slots. Wear hides obj and opens
 * wearPanel, and Wear1 and Wear2 choose slot 0 or 1. WearEquip refuses a weapon that is already in
 * either slot, records the slot and sends a putonGun request through BaseWear. When the reply
 * succeeds, HandleWear updates battleGuns and the upgrade view, saves the player data and
 * refreshes the panel. CloseWear reverses the steps of Wear.
 */
using UnityEngine;

public class BaseEquip : BaseWear {
	protected GameObject startPos;
	protected GameObject endPos;

	[HideInInspector]
	public GameObject obj;
	public SpinWithMouse swm;
	protected WeaponConfig.Weapon currentWeapon;
	public GameObject wearPanel;
	public GameObject hasIcon;
	public GameObject equipBtn;


	public void Wear(){
		if(obj){
			obj.SetActive(false);
		}
		wearPanel.ActivateMenu(null, iTween.EaseType.punch);
		EventManager.SendEvent("Shadow_On",false);
	}

	public void Wear1(){
		WearEquip(0);
		if(WeaponCategory.isNewUser){
			WeaponCategory.newUserCompleteStatus = 2;
			TestClick.instance.ShowNewUserStep(3,MyText.CloseWear,0);
		}
	}

	public void Wear2(){
		WearEquip(1);
	}

	public void WearEquip(int id){

		var battleGuns = InitData.instance.playerDatas.battleGuns;
		// The check runs before any request is sent, so equipping a weapon twice never reaches the
		// server.
		if(battleGuns[0] == currentWeapon.id ||
			battleGuns[1] == currentWeapon.id){
			Tips.instance.ShowTips(MyText.AlreadyEquiped);
			return;
		}

		wearPos = id;
		WearEquip2Net(id,currentWeapon.id,"putonGun");
	}

	/// <summary>
	/// WearEquip sets this slot, and HandleWear reads it back once the server reply arrives.
	/// </summary>
	private int wearPos;
	public override void HandleWear ()
	{
		var data = InitData.instance.playerDatas;
		var gunid = data.battleGuns[wearPos];
		bool update1 = false;
		// An empty other slot (-1) gets the gun being replaced. For example, battleGuns [5,-1]
		// with wearPos 0 and current weapon 7 becomes [7,5].
		if(data.battleGuns[1-wearPos] == -1){
			data.battleGuns[1-wearPos] = gunid;
			update1 = true;
		}
		if(UpgradeContainer.instance != null){
			UpgradeContainer.instance.UpdateMyWeapon(currentWeapon.id,true);
			UpgradeContainer.instance.UpdateMyWeapon(data.battleGuns[wearPos],update1);
		}
		// This is written after the UpgradeContainer calls, so those calls still see the id of the
		// replaced gun.
		data.battleGuns[wearPos] = currentWeapon.id;
		InitData.instance.UpdatePlayerData();
		wearPanel.GetComponent<WeaponPos>().SetView();
		hasIcon.SetActive(true);
		equipBtn.SetActive(false);
		
	}

	public void CloseWear(){
		if(WeaponCategory.isNewUser){
			TestClick.instance.ShowNewUserStep(4,MyText.Click2Mission,2);
		}
		wearPanel.SetActive(false);
		EventManager.SendEvent("Shadow_Off",false);
		if(obj){
			obj.SetActive(true);
		}
	}


}
