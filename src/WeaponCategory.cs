/*
 * Shows one weapon shop category and the details of a chosen item. setCategory filters the shop
 * item list by type into cWeapons and passes it to the ButtonContainerMove component;
 * ShowWeaponNum or ShowWeaponInfo then fill the stat sliders, labels and buttons for one item,
 * looking up its WeaponConfig entry by id. Outside the new-user guide, a gun model is loaded from
 * Resources, placed at "startpos" and eased toward "endpos" by a coroutine. Ownership is read from
 * the player's gun list and equipped state from battleGuns. The static isNewUser flag switches to
 * the guide path, which shows photoGun instead of a model and equips the gun after buying;
 * OnDisable clears the flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponCategory :BaseEquip
{

	public UISlider[] progress;
	public UILabel[] labels;
	public UISprite icon;
	private GameObject buttonContainer;
	private List<Shop.ItemInfo> allItems;
	/// <summary>
	/// Filled from the weapon config on the first ShowWeaponInfo call; holds the ceilings and
	/// floors used to scale the sliders.
	/// </summary>
	private WeaponConfig.Max max = null;
	public GameObject buybtn;
	/// <summary>
	/// Item last shown; Buy purchases this one, so ShowWeaponInfo must run before Buy.
	/// </summary>
	private Shop.ItemInfo curr_sii = null;
	public UILabel weaponName;
	public GameObject upgradeBtn;

	public static bool isNewUser = false;//用来判断此时区域是否在用户引导中
	public static int newUserCompleteStatus = 0;//用来判断存枪进度0表示还没有存，1表示已经存过

	public GameObject photoGun;

	public static WeaponCategory instance;

	private void Awake()
	{
		// Reads InitData.instance, so that must already exist when this Awake runs.
		allItems = InitData.instance.shopinfo.itemlist;
		instance = this;
	}

	private void Start()
	{
		if (isNewUser)
		{
			TestClick.instance.ShowNewUserStep(1,MyText.Click2BuyGun,0);
		}

	}

	/// <summary>
	/// Items of the current category, rebuilt by setCategory; it is empty until setCategory runs,
	/// and ShowWeaponNum indexes into it.
	/// </summary>
	List<Shop.ItemInfo> cWeapons = new List<Shop.ItemInfo>();
	public void setCategory(int num)
	{
		if (buttonContainer == null)
		{
			buttonContainer = GameObject.Find("ButtonContainer");
		}
		cWeapons.Clear();
		foreach (var item in allItems)
		{
			if (item.type == num)
			{
				cWeapons.Add(item);
			}
		}
		buttonContainer.GetComponent<ButtonContainerMove>().InitCategory(cWeapons);
	}

	public void GoToUpgrade()
	{
		if (isNewUser)
		{
			return;
		}
	}

	public void ShowWeaponNum(int num)
	{
		ShowWeaponInfo(cWeapons[num]);
	}

	/// <summary>
	/// Linear search of the weapon config by shop item id; returns null after logging an error when
	/// no entry matches.
	/// </summary>
	public WeaponConfig.Weapon GetWeaponInfo(Shop.ItemInfo sii)
	{
		foreach (WeaponConfig.Weapon ww in InitData.instance.wconfigs.weapon)
		{
			if (sii.id == ww.id)
			{
				return ww;
			}
		}
		Debug.LogError("在武器库中没有找到对应id的枪");
		return null;
	}

	public void ShowWeaponInfo(Shop.ItemInfo sii)
	{
		var ww = GetWeaponInfo(sii);
		if (!isNewUser)
		{
			SetModel(ww.sourceid, ww.scale);
		}
		else
		{
			photoGun.SetActive(true);
		}

		// When the same weapon is shown again, the model is still reloaded above, but stats and
		// buttons are left as they are.
		if (currentWeapon == ww)
			return;
		if (max == null)
			max = InitData.instance.wconfigs.gunmax;
	
		// Plain stats are value over maximum, e.g. atk 50 with max.atk 100 gives 0.5.
		progress[0].value = (float)(ww.atk / max.atk);

		progress[1].value = (float)(ww.spd / max.spd);

		// Stability, aim and load are inverted: distance from the max over the range max minus
		// min, e.g. max.sta 10, stamin 2, sta 4 gives (10-4)/(10-2) = 0.75.
		progress[2].value = (float)((max.sta - ww.sta) / (max.sta - max.stamin));

		progress[3].value = (float)((max.aim - ww.aim) / (max.aim - max.aimmin));

		progress[4].value = (float)(ww.clip / max.clip);

		progress[5].value = (float)((max.load - ww.load) / (max.load - max.loadmin));

		labels[0].text = ww.atk + "";

		labels[1].text = ww.spd + "";
		labels[2].text = ww.sta + "";

		labels[3].text = ww.aim + "";

		labels[4].text = ww.clip + "";
		labels[5].text = ww.load + "";

		labels[6].text = ww.getTotalFire(max) + "";
		bool hasowned= hasOwned(ww.id);
		
		bool eq = hasEquiped(ww.id);
		// Equip shows only for owned guns not yet in battleGuns; the equipped marker shows when
		// the gun is in battleGuns.
		equipBtn.SetActive(hasowned && !eq);
		hasIcon.SetActive(eq);
		labels[7].text = sii.price.ToString();

		buybtn.SetActive(!hasowned);

		icon.spriteName = sii.costitem;
		upgradeBtn.SetActive(hasowned);
		weaponName.text = Language.getString( sii.name);
		currentWeapon = ww;
		curr_sii = sii;
	}


	/// <summary>
	/// Any previous model is unregistered from TestClick and destroyed before the new prefab is
	/// loaded from GunPic/name. startPos and endPos are looked up by name only when startPos is
	/// unset. The prefab's scale is multiplied by scale, and swm is pointed at the new model.
	/// </summary>
	public void SetModel(string name, double scale)
	{
		if (!startPos)
		{
			startPos = GameObject.Find("startpos");
			endPos = GameObject.Find("endpos");
		}
		if (obj)
		{
			StopCoroutine(Move(obj.transform, endPos.transform.position));
			TestClick.instance.RemoveSpecialobj(obj);
			Destroy(obj);
		}
		obj = Instantiate(Resources.Load("GunPic/" + name)) as GameObject;
		TestClick.instance.AddSpecialObj(obj);
		swm.target = obj.transform;
		obj.transform.position = startPos.transform.position;
		obj.transform.eulerAngles = startPos.transform.eulerAngles;
		obj.transform.localScale *= (float)scale;

		StartCoroutine(Move(obj.transform, endPos.transform.position));
	}


	/// <summary>
	/// Every 0.05 s moves the transform 30% of the remaining distance toward pos, e.g. 1.0 away
	/// becomes 0.7, then 0.49. It stops once within 0.1 units or once the object is destroyed.
	/// </summary>
	IEnumerator Move(Transform obj, Vector3 pos)
	{
		while (true)
		{
			yield return new WaitForSeconds(0.05f);
			
			if (obj && Vector3.Distance(obj.position ,pos)>=0.1f)
			{
				obj.transform.position= Vector3.Lerp(obj.position, pos, 0.3f);
			}
			else
			{
				break;
			}
		}
		
	}


	public bool hasOwned(int id)
	{
		foreach (PlayerData.Gun gun in InitData.instance.playerDatas.guns)
		{
			if (gun.id == id)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Removes the model when the panel hides and ends the guide path by clearing isNewUser.
	/// </summary>
	public void OnDisable()
	{
		if (obj != null)
		{
			TestClick.instance.RemoveSpecialobj(obj);
			Destroy(obj);
		}
		if (isNewUser)
		{
			isNewUser = false;
			photoGun.SetActive(false);
		}

	}

	public bool hasEquiped(int id)
	{
		List<int> guns = InitData.instance.playerDatas.battleGuns;
		for (int i = 0; i < guns.Count; i++)
			if (id == guns[i]) return true;
		return false;
	}

	/// <summary>
	/// On success the buttons switch to the owned state. In the guide, the progress is set to 1,
	/// the WeaponPos guide is armed and Wear equips the gun. A coin failure opens ShowAskGoldDialog
	/// and a cash failure opens ShowDialog.
	/// </summary>
	public void Buy()
	{
		WeaponUtils.BuyWeapon(curr_sii, false, method:()=>
		{
			EventManager.SendEvent("Value_Update", false); equipBtn.SetActive(true);
		  buybtn.SetActive(false);
		 upgradeBtn.SetActive(true);
			if (isNewUser)
			{
				newUserCompleteStatus = 1;
				WeaponPos.isNewUser = true;
				Wear();
			}
			InitData.instance.UpdatePlayerData();
		}, coinfailcallback:ShowAskGoldDialog,cashfailcallback:ShowDialog);
	} 
}
