/*
 * Shows the player's discounted gun: it looks up the shop item for playerDatas.discount_gun,
 * spawns and spins its model, fills the name, quality and stat labels, and switches between coin
 * and cash price icons. Update compares today's short date string with the last one seen and, when
 * it changes, reloads player data and rebuilds the model.
 */
using UnityEngine;
using System.Collections.Generic;
public class PromotionGun : MonoBehaviour {
	public UILabel[] _features;
	public UILabel _title;
	Quaternion qua;
	Vector3 pos;
	GameObject currentModel;
	GameObject gunPrefab;
	Shop.ItemInfo  promotionGun;

	string lastTime;
	string currentTime;


	List<Shop.ItemInfo> listMachineGun;

	public Transform newprice;
	public Transform oldprice;

	void Start () {
		// If the saved or default string differs from today's, the first Update reloads data and
		// replaces the model built in Start.
		lastTime = PlayerPrefs.GetString ("lasttime", "1/1/1970");
		listMachineGun = InitData.instance.shopinfo.typelist.machinegun;
		if (currentModel == null) {
			InitTheGun(InitData.instance.playerDatas.discount_gun );
		
		}
	}

	void OnEnable(){
		
	}

	// Update is called once per frame
	void Update () {
		//日期变化时，重新获取discount_gun
		currentTime = System.DateTime.Now.ToShortDateString().ToString();
		if (currentTime != lastTime) {
			lastTime = currentTime;
			InitData.instance.ReadPlayerData();
			if(currentModel){
				Destroy(currentModel);
			}
			InitTheGun(InitData.instance.playerDatas.discount_gun);
		}
		if (currentModel != null) {
			// Turns the model 0.4 degrees about its vertical axis each frame.
			currentModel.transform.RotateAround(currentModel.transform.position,Vector3.up,1*0.4f);		
		}
		
		}


	void SetTheFeatures(int id)
	{
		// A level 1, jie 0 gun is converted to a weapon, so the labels show base stats.
		PlayerData.Gun playergun=new PlayerData.Gun();
		
		playergun.id=id;
		playergun.lv=1;
		playergun.jie=0;
		WeaponConfig.Weapon queryWeapon=new WeaponConfig.Weapon();
		WeaponUtils.GunToWeapon(playergun,queryWeapon);

		_title.text = queryWeapon.name;
		
		float firepower = (float)queryWeapon.getTotalFire(InitData.instance.wconfigs.gunmax);
		
		// The quality label sits two parents above the first feature label; the five writes below
		// need at least five entries in _features.
		_features [0].transform.parent.parent.Find ("level").GetComponent<UILabel> ().text = getQuality(promotionGun.quality) + Language.getString("级");
		
		_features [0].text = Language.getString ("火力") + ": " + firepower;
		_features [1].text = Language.getString ("伤害") + ": " + queryWeapon.atk;
		_features [2].text = Language.getString ("射速") + ": " + queryWeapon.spd;
		_features [3].text = Language.getString ("弹夹") + ": " + queryWeapon.clip;
		_features [4].text = Language.getString ("换弹") + ": " + queryWeapon.load;
		
	}
	
	public void InitTheGun(int id)
	{
		promotionGun = ShowPromotion.instance.byIdSearchGun (id);
		if (promotionGun != null) {
			gunPrefab = Resources.Load ("GunPic/" + promotionGun.sourceid) as GameObject;
			qua = Quaternion.Euler (new Vector3 (0, -90, 0));
			pos = new Vector3 (0.045f, -0.04f, 0);
			currentModel = Instantiate (gunPrefab, pos, qua) as GameObject;
				currentModel.transform.localScale *= 0.18f;
			// Setting parent keeps the world position and rotation chosen above.
			currentModel.transform.parent = _title.gameObject.transform.parent;
			TestClick.instance.AddSpecialObj (currentModel);
			SetTheFeatures (id);
			// A costitem of "coins" shows only the coin icons, "cash" shows only the diamond
			// icons, and any other value hides all four.
			newprice.Find ("newcoinsicon").gameObject.SetActive (promotionGun.costitem == "coins");
			oldprice.Find ("oldcoinsicon").gameObject.SetActive (promotionGun.costitem == "coins");
			newprice.Find ("newdiamonds").gameObject.SetActive (promotionGun.costitem == "cash");
			oldprice.Find ("olddiamonds").gameObject.SetActive (promotionGun.costitem == "cash");
			newprice.Find ("newprice").gameObject.GetComponent<UILabel> ().text = promotionGun.disprice + "";
			oldprice.Find ("oldprice").gameObject.GetComponent<UILabel> ().text = promotionGun.price + "";
		}
	}
	
	string  getQuality(string qualityId)
	{
		switch(qualityId){
		case "1":
			return "C";
		case "2":
			return "B";
		case "3":
			return "A";
		case "4":
			return "S";
		default:
			break;
		}
		return string.Empty;
	}
}
