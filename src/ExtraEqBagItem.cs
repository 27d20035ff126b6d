/*
 * Renders one row of the extra equipment bag from an ExtraEqBagItemData built by the panel.
 * SetView fills the name, price, currency and item sprites and the description. refreshButtons
 * then settles the wear button and worn flag from the bought and worn states. Clicks are wired by
 * the panel, not here.
 */
using UnityEngine;
using static WeaponConfig;
using Fentedor.GameNetwork;
using LitJson;

public class ExtraEqBagItem : BaseWear
{
    public ExtraEqBagPanel.ExtraEqBagItemData itemData;
    public UILabel lbWeaponName;
    public UILabel lbWeaponPrice;
    public UILabel lbEqDesc;
	public GameObject btnEqOn;
	public GameObject btnBuy;
    public GameObject wearedflag;
    public UISprite iconQuality;
    public UISprite iconMoney;
    public UISprite iconEq;
    /// <summary>
    /// Copied from the data id; the panel's buy handler only logs it.
    /// </summary>
    public int weaponId = 0;
    public Transform girl_pos;
    int wearnPos;

    void Awake(){
    }

    public void SetView(ExtraEqBagPanel.ExtraEqBagItemData valData) {
        itemData=valData;
        weaponId = valData.id;
        PlayerData.Prop pd = valData.propData;
        // Provisional, because refreshButtons runs last and overrides it. For example, a prop
        // entry with count 0 first shows the button, then showAsUnBought hides it because
        // itemHasBought is false.
        btnEqOn.SetActive( pd != null && !valData.weared);
        wearedflag.SetActive(valData.weared);
        lbWeaponName.text = Language.getString(itemData.shopInfo.name);

        lbWeaponPrice.text = itemData.shopInfo.price.ToString();
        iconMoney.spriteName = itemData.shopInfo.costitem;
        iconEq.spriteName = itemData.shopInfo.sourceid;
        lbEqDesc.text = Language.getString(itemData.shopInfo.desc);
        // The buy label is set on every row, whatever its state.
        btnBuy.transform.FindChild("Label").GetComponent<UILabel>().text = Language.getString(WeaponBagItem.WeaponConstStr.BUY);
        refreshButtons();
    }

    void refreshButtons(){
        if(itemData.itemHasBought){
            if(itemData.weared){
                showAsEquiped();
            }else{
                showAsBought();
            }
        }else{
            showAsUnBought();
        }
    }

    void showAsBought(){
        btnEqOn.SetActive(true);
        btnEqOn.transform.FindChild("Label").GetComponent<UILabel>().text = Language.getString(WeaponBagItem.WeaponConstStr.EqOn);
        wearedflag.SetActive(false);
    }

    void showAsEquiped(){
        btnEqOn.SetActive(false);
        wearedflag.SetActive(true);
        wearedflag.GetComponent<UILabel>().text = Language.getString(WeaponBagItem.WeaponConstStr.HasEqOn);
    }

    void showAsUnBought(){
        btnEqOn.SetActive(false);
        wearedflag.SetActive(false);
    }




}
