using UnityEngine;
using LitJson;

public class WeaponClick : MonoBehaviour
{
	private WeaponConfig.Weapon weapon = null;
	private PlayerData.Gun gun = null;
	public UILabel name;
	public GameObject e; 	//判断是否拥有锁

	/// <summary>
	/// Shows a copy built from the owned gun, so the upgrade panel does not edit the config entry.
	/// </summary>
	public void OnClick()
	{
		//拷贝数据
		WeaponConfig.Weapon gg = new WeaponConfig.Weapon();
		WeaponUtils.GunToWeapon(gun,gg);
		UpgradeContainer.instance.ShowWeapon(gg,gun);
	}

	/// <summary>
	/// 设置点击参数
	/// </summary>
	/// <param name="ww"></param>
	public void SetClickParams(WeaponConfig.Weapon ww,PlayerData.Gun gun)
	{
		weapon = ww;
		name.text = ww.name;
		this.gun = gun;
	}

	/// <summary>
	/// 设置是否拥有标记
	/// </summary>
	/// <param name="equiped"></param>
	public void SetFlag(bool equiped)
	{
		e.SetActive(equiped);
	}
	/// <summary>
	/// 获得武器的id
	/// </summary>
	/// <returns></returns>
	public int getId()
	{
		// Throws if SetClickParams has not been called yet.
		return weapon.id;
	}
}
