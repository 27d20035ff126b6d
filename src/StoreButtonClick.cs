/*
 * Handles store button clicks. Most purchase buttons build a confirmation text from a localized
 * template whose "?" is replaced by the price, then show it through TestClick with confirm and
 * cancel callbacks. Confirming hides the dialog and calls the matching purchasing service:
 * PropManager, BuyEgy, BuyCoinsOrCash or WeaponUtils. Diamond buttons skip the dialog and go
 * straight to a platform payment. Weapon purchases act on the item field, which SetItem or the
 * promotion gun path must fill first.
 */
using UnityEngine;
using IAP;

public class StoreButtonClick : AskBuyParent
{

	/// <summary>
	/// Read later by the confirm callbacks, so it must stay the same between showing the dialog and
	/// the player confirming.
	/// </summary>
	private Shop.ItemInfo item;

	public GameObject equipObj;
	public GameObject equippedObj;
	public GameObject strengthObj;
	
	public GameObject diamondsObj;
	public GameObject priceObj;
	public GameObject buyObj;

	public GameObject tryGunPanel;
	public GameObject storePanel;
	public static BuyEgy buyEnergy;

	public void SetItem(Shop.ItemInfo data)
	{
		item = data;
	}
	/// <summary>
	/// Prop buttons 1 to 4 use typelist.prop indices 0 to 3. If prop[0].price is 50, every "?" in
	/// the template becomes "50", so the template may use "?" only as the placeholder.
	/// </summary>
	public void OnBuyProp1Click()
	{
		
		string str1=Language.getString("您是否要花?钻购买道具？");
		str1=str1.Replace("?",InitData.instance.shopinfo.typelist.prop[0].price+"");
		TestClick.instance.ShowDialog(str1,ToBuyProp1,closeDialog);
	}
	void ToBuyProp1()
	{
		TestClick.instance.HideDialog();
		// The false flag marks a normal-price purchase; the promotion handlers pass true.
		PropManager.instance.Buy(0, false);
	}
	public void OnBuyProp2Click()
	{
		string str1=Language.getString("您是否要花?钻购买道具？");
		str1=str1.Replace("?",InitData.instance.shopinfo.typelist.prop[1].price+"");
		TestClick.instance.ShowDialog(str1,ToBuyProp2,closeDialog);
	}

	void ToBuyProp2()
	{
		TestClick.instance.HideDialog();
		PropManager.instance.Buy(1, false);
	}
	public void OnBuyProp3Click()
	{
		string str1=Language.getString("您是否要花?钻购买道具？");
		str1=str1.Replace("?",InitData.instance.shopinfo.typelist.prop[2].price+"");
		TestClick.instance.ShowDialog(str1,ToBuyProp3,closeDialog);
	}

	void ToBuyProp3()
	{
		TestClick.instance.HideDialog();
		PropManager.instance.Buy(2, false);
	}
	public void OnBuyProp4Click()
	{
		string str1=Language.getString("您是否要花?钻购买道具？");
		str1=str1.Replace("?",InitData.instance.shopinfo.typelist.prop[3].price+"");
		TestClick.instance.ShowDialog(str1,ToBuyProp4,closeDialog);
	}

	void ToBuyProp4()
	{
		TestClick.instance.HideDialog();
		PropManager.instance.Buy(3, false);
	}
	public void OnBuyEgyClick()
	{
		// A tip is shown only when energy equals the configured top exactly. Otherwise the
		// purchase is offered at energy_config.price.
		if(InitData.instance.playerDatas.egy==InitData.instance.energy_config.top){
			CommonUtils.ShowTips(Language.getString("您的体能已满!"));
		}else{
			string str1=Language.getString("您是否要花?钻购买体能？");
			str1=str1.Replace("?",InitData.instance.energy_config.price+"");
			TestClick.instance.ShowDialog(str1,ToBuyEgy,closeDialog);
		}
	}
	void ToBuyEgy()
	{
		TestClick.instance.HideDialog();
		BuyEgy.instance.BuyEnergy();
	}


	/// <summary>
	/// Promotion prop buttons show disprice instead of price and confirm with Buy(index, true).
	/// </summary>
	public void OnBuyPromotionProp1Click()
	{
		string str1=Language.getString("您是否要花?钻购买特惠道具？");
		str1=str1.Replace("?",InitData.instance.shopinfo.typelist.prop[0].disprice+"");
		TestClick.instance.ShowDialog(str1,ToBuyPromotionProp1,closeDialog);
	}
	public void OnBuyPromotionProp2Click()
	{
		string str1=Language.getString("您是否要花?钻购买特惠道具？");
		str1=str1.Replace("?",InitData.instance.shopinfo.typelist.prop[1].disprice+"");
		TestClick.instance.ShowDialog(str1,ToBuyPromotionProp2,closeDialog);
	}
	public void OnBuyPromotionProp3Click()
	{
		string str1=Language.getString("您是否要花?钻购买特惠道具？");
		str1=str1.Replace("?",InitData.instance.shopinfo.typelist.prop[2].disprice+"");
		TestClick.instance.ShowDialog(str1,ToBuyPromotionProp3,closeDialog);
	}
	public void OnBuyPromotionProp4Click()
	{
		string str1=Language.getString("您是否要花?钻购买特惠道具？");
		str1=str1.Replace("?",InitData.instance.shopinfo.typelist.prop[3].disprice+"");
		TestClick.instance.ShowDialog(str1,ToBuyPromotionProp4,closeDialog);
	}

	void ToBuyPromotionProp1()
	{
		TestClick.instance.HideDialog();
		PropManager.instance.Buy(0, true);
	}

	void ToBuyPromotionProp2()
	{
		TestClick.instance.HideDialog();
		PropManager.instance.Buy(1, true);
	}

	void ToBuyPromotionProp3()
	{
		TestClick.instance.HideDialog();
		PropManager.instance.Buy(2, true);
	}

	void ToBuyPromotionProp4()
	{
		TestClick.instance.HideDialog();
		PropManager.instance.Buy(3, true);
	}
	
	/// <summary>
	/// Shared cancel callback for every dialog except the promotion gun, which uses closeDialog2.
	/// </summary>
	void closeDialog()
	{
		TestClick.instance.HideDialog();

	}

		
	/// <summary>
	/// Coin buttons 1 to 6 read buyCoins_config at indices 0 to 5 for the shown price. Their
	/// confirms call Buy with 0 as the first argument and that index as the second.
	/// </summary>
	public void OnBuyCoin1Click()
	{
		string str1=Language.getString("您是否要花?钻购买金币？");
		str1=str1.Replace("?",InitData.instance.buyCoins_config [0].cash+"");
		TestClick.instance.ShowDialog(str1,ToBuyCoins1,closeDialog);
	}
	
	void ToBuyCoins1()
	{
		TestClick.instance.HideDialog();
		BuyCoinsOrCash.instance.Buy(0,0);
	}
	
	public void OnBuyCoin2Click()
	{
		string str1=Language.getString("您是否要花?钻购买金币？");
		str1=str1.Replace("?",InitData.instance.buyCoins_config [1].cash+"");
		TestClick.instance.ShowDialog(str1,ToBuyCoins2,closeDialog);
	}
	
	void ToBuyCoins2()
	{
		TestClick.instance.HideDialog();
		BuyCoinsOrCash.instance.Buy(0,1);
	}
	
	public void OnBuyCoin3Click()
	{
		string str1=Language.getString("您是否要花?钻购买金币？");
		str1=str1.Replace("?",InitData.instance.buyCoins_config [2].cash+"");
		TestClick.instance.ShowDialog(str1,ToBuyCoins3,closeDialog);
	}
	
	void ToBuyCoins3()
	{
		TestClick.instance.HideDialog();
		BuyCoinsOrCash.instance.Buy(0,2);
	}
	
	public void OnBuyCoin4Click()
	{
		string str1=Language.getString("您是否要花?钻购买金币？");
		str1=str1.Replace("?",InitData.instance.buyCoins_config [3].cash+"");
		TestClick.instance.ShowDialog(str1,ToBuyCoins4,closeDialog);
	}
	
	void ToBuyCoins4()
	{
		TestClick.instance.HideDialog();
		BuyCoinsOrCash.instance.Buy(0,3);
	}
	
	public void OnBuyCoin5Click()
	{
		string str1=Language.getString("您是否要花?钻购买金币？");
		str1=str1.Replace("?",InitData.instance.buyCoins_config [4].cash+"");
		TestClick.instance.ShowDialog(str1,ToBuyCoins5,closeDialog);
	}
	
	void ToBuyCoins5()
	{
		TestClick.instance.HideDialog();
		BuyCoinsOrCash.instance.Buy(0,4);
	}
	
	public void OnBuyCoin6Click()
	{
		string str1=Language.getString("您是否要花?钻购买金币？");
		str1=str1.Replace("?",InitData.instance.buyCoins_config [5].cash+"");
		TestClick.instance.ShowDialog(str1,ToBuyCoins6,closeDialog);
	}
	
	void ToBuyCoins6()
	{
		TestClick.instance.HideDialog();
		BuyCoinsOrCash.instance.Buy(0,5);
	}

	/// <summary>
	/// Diamond buttons 1 to 6 use buycash_config indices 0 to 5. On the Android SDK each pays with
	/// that entry's pid. This button's other branch calls ChinaSdk.Pay with fixed literal arguments
	/// rather than the config entry.
	/// </summary>
	public void OnBuyDiamonds1Click()
	{
		if(Init.instance.isAndroidSdk){
			AndroidSdk.instance.Pay(InitData.instance.buycash_config[0].pid);
		}else{
			ChinaSdk.Pay("0.01", "100钻石", "立加100钻石");
		}

	}
	
	public void OnBuyDiamonds2Click()
	{
		if(Init.instance.isAndroidSdk){
			AndroidSdk.instance.Pay(InitData.instance.buycash_config[1].pid);
		}else{
			// Outside the Android SDK, buttons 2 to 6 buy through IapPurchase with the same config
			// pid.
			IAP.IapPurchase.Instance.BuyGameProduct(InitData.instance.buycash_config[1].pid);
		}

	}
	
	public void OnBuyDiamonds3Click()
	{
		if(Init.instance.isAndroidSdk){
			AndroidSdk.instance.Pay(InitData.instance.buycash_config[2].pid);
		}else{
			IAP.IapPurchase.Instance.BuyGameProduct(InitData.instance.buycash_config[2].pid);
		}

	}
	
	public void OnBuyDiamonds4Click()
	{
		if(Init.instance.isAndroidSdk){
			AndroidSdk.instance.Pay(InitData.instance.buycash_config[3].pid);
		}else{
			IAP.IapPurchase.Instance.BuyGameProduct(InitData.instance.buycash_config[3].pid);
		}

	}
	
	public void OnBuyDiamonds5Click()
	{
		if(Init.instance.isAndroidSdk){
			AndroidSdk.instance.Pay(InitData.instance.buycash_config[4].pid);
		}else{
			IAP.IapPurchase.Instance.BuyGameProduct(InitData.instance.buycash_config[4].pid);
		}

	}
	public void OnBuyDiamonds6Click()
	{
		if(Init.instance.isAndroidSdk){
			AndroidSdk.instance.Pay(InitData.instance.buycash_config[5].pid);
		}else{
			IAP.IapPurchase.Instance.BuyGameProduct(InitData.instance.buycash_config[5].pid);
		}
		
	}

	public void OnBuyWeaponClick()
	{
		string str1;
		// A costitem of exactly cash selects the diamond template; any other value uses the gold
		// template. The shown price is item.price either way.
		if(item.costitem=="cash"){
			str1=Language.getString("您是否要花?钻购买武器？");
			str1=str1.Replace("?",item.price+"");
		}else{
			str1=Language.getString("您是否要花?金币购买武器？");
			str1=str1.Replace("?",item.price+"");
		}
		TestClick.instance.ShowDialog(str1,ToBuyGun,closeDialog);
	}
	
	void ToBuyGun()
	{
		TestClick.instance.HideDialog();
		// The success callback swaps the button set: equip and strength appear, and equipped,
		// diamonds, price and buy hide. ShowAskGoldDialog and ShowDialog come from AskBuyParent
		// and are passed through as the remaining callbacks.
		WeaponUtils.BuyWeapon(item, false,()=>{
			equipObj.SetActive(true);
			strengthObj.SetActive(true);
			equippedObj.SetActive(false);
			diamondsObj.SetActive(false);
			priceObj.SetActive(false);
			buyObj.SetActive(false);
		}, ShowAskGoldDialog ,ShowDialog);
	}


	public void PromotionGunClick()
	{
		tryGunPanel.SetActive(true);
		storePanel.SetActive(false);
	}

	public void OnBuyPromotionGunClick()
	{
		// Replaces item with the promotion gun, so a later OnBuyWeaponClick without SetItem also
		// acts on it.
		item=ShowPromotion.instance.promotionGun;
		string str1;
		if(item.costitem=="cash"){
			str1=Language.getString("您是否要花?钻购买特惠武器？");
			str1=str1.Replace("?",item.disprice+"");
		}else{
			str1=Language.getString("您是否要花?金币购买特惠武器？");
			str1=str1.Replace("?",item.disprice+"");
		}
		// Cancelling here also leaves the try-gun panel and returns to the store.
		TestClick.instance.ShowDialog(str1,ToBuyPromotionGun,closeDialog2);
	}

	void closeDialog2()
	{
		TestClick.instance.HideDialog();
		tryGunPanel.SetActive(false);
		storePanel.SetActive(true);
	}
	void ToBuyPromotionGun()
	{
		TestClick.instance.HideDialog();
		// The true flag marks the discounted purchase; on success the store panel is restored.
		WeaponUtils.BuyWeapon(item,true, ()=>{
			tryGunPanel.SetActive(false);
			storePanel.SetActive(true);
		}, ShowAskGoldDialog ,ShowDialog);

	}

	public void back()
	{
		tryGunPanel.SetActive(false);
		storePanel.SetActive(true);
	}

	/// <summary>
	/// Equip and strength buttons both open the same weapon page.
	/// </summary>
	public void OnEquipClick()
	{
		PageController.instance.OnWeaponPressed();
	}

	public void OnStrengthClick()
	{
		PageController.instance.OnWeaponPressed();
	}
}
