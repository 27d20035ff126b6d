/*
 * Shows the player's equipped battle-gun slots. For each slot in battleGuns, the ws object marks
 * an empty slot (-1) and the wsPhotos sprite shows the gun's picture. OnEnable refreshes the view
 * and, in the guide, shows step 2. OnDisable clears the static guide flag, which
 * WeaponCategory.Buy sets.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;

public class WeaponPos : MonoBehaviour {

	public GameObject[] ws;
	public UISprite[] wsPhotos;

	public GameObject newUserPanel;
	public static bool isNewUser = false;

	public static WeaponPos instance = null;

	void OnEnable()
	{
		SetView();
		if (isNewUser)
		{
			TestClick.instance.ShowNewUserStep(2,MyText.Click2Equip,0);
		}
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// 根据数据来显示界面
	/// </summary>
	public void SetView()
	{
		List<int> bg = InitData.instance.playerDatas.battleGuns;
		List<WeaponConfig.Weapon> weapons = InitData.instance.wconfigs.weapon;
		for (int i = 0; i < bg.Count; i++)
		{
			if (bg[i] == -1)
			{
				NoWeapon(i);
			}
			else
			{
				
				// An id with no config entry leaves that slot's objects as they were.
				foreach (WeaponConfig.Weapon ww in weapons)
				{
					if (ww.id == bg[i])
					{
						HasWeapon(i);
						wsPhotos[i].spriteName = ww.sourceid;
						break;
					}
				}
			}
		}

	}

	void OnDisable()
	{
		if (isNewUser)
		{
			isNewUser =false;
		}
	}

	private void HasWeapon(int i)
	{
		ws[i].SetActive(false);
		wsPhotos[i].gameObject.SetActive(true);
	}

	private void NoWeapon(int i)
	{
		ws[i].SetActive(true);
		wsPhotos[i].gameObject.SetActive(false);
	}
}
