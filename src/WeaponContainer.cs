/*
 * Drives a shop front panel that offers a recommended gun, plus buttons that jump into a weapon
 * category. OnEnable fills the recommendation from WeaponUtils.GetRecommendGun and hides the buy,
 * detail and photo controls when it returns null. A successful purchase refreshes the panel so the
 * next recommendation appears. Category buttons and SeeDetail drive WeaponCategory.instance: they
 * set the button list position first, then the category, then the shown item.
 */
using UnityEngine;

public class WeaponContainer : AskBuyParent
{

	public UILabel price;

	public UILabel disprice;

	public UILabel gunName;
	private Shop.ItemInfo sii;

	public UISprite priceIcon;

	public UISprite disIcon;

	public GameObject buyFather;
	public GameObject seeDetail;

	public UISprite  gunPhoto;

	/// <summary>
	/// Category requested by another screen before this panel opens; Start consumes it, and -1
	/// means no request.
	/// </summary>
	public static int num=-1;
	void Start()
	{
		if (num != -1) 
		{
			GoToCategory(num);
			num = -1;
		}
	}
	void OnEnable()
	{
		SetRecommendGun();
	}

	// Update is called once per frame
	void Update()
	{

	}

	/// <summary>
	/// 设置推荐的武器
	/// </summary>
	public void SetRecommendGun()
	{
		sii = WeaponUtils.GetRecommendGun();
		if (sii == null)
		{
			gunName.text = MyText.comeSoon;
			buyFather.SetActive(false);
			seeDetail.SetActive(false);
			gunPhoto.gameObject.SetActive(false);
			return;
		}
		
		buyFather.SetActive(true);
		seeDetail.SetActive(true);
		gunPhoto.gameObject.SetActive(true);
		// Market and discounted price labels both use the item's cost icon.
		price.text = MyText.marketPrice + sii.price;
		disprice.text = MyText.only + sii.disprice;
		priceIcon.spriteName = sii.costitem;
		disIcon.spriteName = sii.costitem;
		gunName.text = Language.getString(sii.name);
		gunPhoto.spriteName = WeaponUtils.Id2Weapon(sii.id).sourceid;
	}

	/// <summary>
	/// 购买推荐的武器
	/// </summary>
	public void BuyRecommendGun()
	{
		WeaponUtils.BuyWeapon(sii, true, method:()=>
		{
			EventManager.SendEvent("Value_Update", false);
			InitData.instance.UpdatePlayerData();
			SetRecommendGun();
		}, coinfailcallback:ShowAskGoldDialog,cashfailcallback:ShowDialog);
	}

	/// <summary>
	/// 查看详情
	/// </summary>
	public void SeeDetail()
	{
		// Always opens category 3, with the list scrolled to the position WeaponUtils gives for
		// this gun's id.
		ButtonContainerMove.SetPosition(GetShowPos(sii));
		WeaponCategory.instance.setCategory(3);
		WeaponCategory.instance.ShowWeaponInfo(sii);
	}

	public void OnHandGunPressed()
	{
		GoToCategory(2);
	}

	//设置武器定位
	public int GetShowPos(Shop.ItemInfo sii)
	{
		return WeaponUtils.GetShowPos(sii.id);
	}

	public void OnTummyGunPressed()
	{
		GoToCategory(3);
	}

	public void OnShotGunPressed()
	{
		GoToCategory(5);
	}

	public void OnSnipingRiflePressed()
	{
		GoToCategory(4);

	}

	/// <summary>
	/// Resets the list to the start, loads category i and shows item 0, so category i must contain
	/// at least one item.
	/// </summary>
	public void GoToCategory(int i)
	{
		ButtonContainerMove.SetPosition(0);
		WeaponCategory.instance.setCategory(i);
		WeaponCategory.instance.ShowWeaponNum(0);
	}
	private int getCurrentStage()
	{
		return InitData.instance.playerDatas.mainStage;
	}

}
