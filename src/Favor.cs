/*
 * Offers a single discounted weapon in the daily favour page and buys it through WeaponUtils.
 * SetView switches between a waiting state for id -1 and the weapon's sprite and price. The
 * insufficient-funds prompts close this page first, and FinishBuyCallBack reopens it.
 */
using UnityEngine;

public class Favor : AskBuyParent {
    public UISprite gunPhoto;
    public GameObject waiting;
    public UILabel price;
    Shop.ItemInfo sii;
    public UIButton buybtn;
	// Use this for initialization
	void Start () {
	}

    public void SetView(int id) {
        // -1 means there is no weapon to offer: the photo is hidden, the free text is shown and
        // buying is disabled.
        if (id == -1) {
            waiting.SetActive(true);
            gunPhoto.gameObject.SetActive(false);
            price.text = MyText.free;
            buybtn.isEnabled = false;
        }else{
            buybtn.isEnabled = true;
            waiting.SetActive(false);
            gunPhoto.gameObject.SetActive(true);
            WeaponConfig.Weapon w = WeaponUtils.Id2Weapon(id);
            gunPhoto.spriteName = w.sourceid;
            sii = WeaponUtils.getItemInfo(w.id);
            string suffix = sii.costitem == "coins" ? MyText.gold : MyText.cash;
            // For example, disprice 300 in coins shows the only text, a line break, then 300
            // followed by the gold text.
            price.text = MyText.only + "\n" + sii.disprice + suffix;
        }
    }

    protected override void ShowAskGoldDialog()
    {
        PageController.instance.CloseDailyFavor();
        base.ShowAskGoldDialog();
    }

    protected override void ShowDialog()
    {
        PageController.instance.CloseDailyFavor();
        base.ShowDialog();
    }

    protected override void FinishBuyCallBack(){
        PageController.instance.ShowDailyFavor();
    }

    public void Buy() {
        WeaponUtils.BuyWeapon(sii, true, () => {
            EventManager.SendEvent("Value_Update", false);
            InitData.instance.UpdatePlayerData();
            // After a purchase the view is redrawn from dfavor.weaponId, which may be -1 and so
            // show the waiting state.
            SetView(InitData.instance.playerDatas.dfavor.weaponId);
        }, ShowAskGoldDialog, ShowDialog);
    }

    void Show() {
        MeltdownExtensions.ActivateMenu(gameObject, null, iTween.EaseType.punch);
        int id = WeaponUtils.ChooseARandomGun();
        SetView(id);
        EventManager.SendEvent("Shadow_On", false);
    }

}
