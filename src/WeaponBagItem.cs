/*
 * Fills one row of the weapon bag. SetData copies the name, fire power, icon, optional price and
 * quality title from a WeaponBagItemData. The row is then shown in one of three states: bought and
 * equipped, bought but not equipped, or not bought. weaponId stays on the component so that button
 * handlers holding the row can tell which weapon was clicked.
 */
using UnityEngine;
using static Shop;
// 购买武器栏弹出的UI里的背包相关


public class WeaponBagItem : MonoBehaviour
{
    //枪械的名字
    public UILabel lbWeaponName;
    //背包中枪械的攻击力lab
    public UILabel lbWeaponAtkVal;
    //枪械的价格
    public UILabel lbWeaponPrice;
    //背包中枪械的lab
    public UILabel lbWeaponEqOn;
    //背包中枪械的是否升级lab
    public UILabel lbWeaponLvUp;
    //背包中枪械的装备按钮
    public UIButton btnEqOn;
    //背包中枪械的升级按钮
    public UIButton btnLvUp;
    //背包中枪械的icon图片
    public UISprite spWeaponIcon;
    //背包中枪械价格图片
    public UISprite spWeaponPrice;
    //背包中枪械的品质图片
    public UISprite spWeaponQuality;

    /// <summary>
    /// WeaponBagPanel's button handlers read this from the button's grandparent to know which
    /// weapon was clicked.
    /// </summary>
    public int weaponId;

    public void OnStart()
    {

    }

    public void SetData(WeaponBagPanel.WeaponBagItemData valConfig)
    {
        weaponId = valConfig.cfgData.id;
        WeaponConfig.Max maxValue = InitData.instance.wconfigs.gunmax;
        lbWeaponName.text = Language.getString(valConfig.shopInfo.name);
        // The fire-power label joins the localized FirePower text, a colon and getTotalFire
        // against the configured maxima.
        lbWeaponAtkVal.text = string.Concat(Language.getString(WeaponConstStr.FirePower), ":", valConfig.cfgData.getTotalFire(maxValue), string.Empty);
        spWeaponIcon.spriteName = valConfig.shopInfo.sourceid;

        // The price widgets are optional; a row without them simply skips the price.
        if (lbWeaponPrice != null)
        {
            lbWeaponPrice.text = string.Concat(valConfig.shopInfo.disprice, (string.Empty));
        }
        if (spWeaponPrice != null)
        {
            spWeaponPrice.spriteName = valConfig.shopInfo.costitem;
        }
        string titleSptName = WeaponUtils.getTitleSpriteNameById(valConfig.shopInfo.id);
        spWeaponQuality.spriteName = titleSptName;

        // Bought and equipped disables the equip button. Bought but not equipped enables it.
        // Unbought only relabels the level-up label with the BUY text.
        if (valConfig.itemHasBought)
        {
            if (valConfig.itemHasEqOn)
            {
                ShowAsHasEquipOn();
            }
            else
            {
                ShowAsCanEquipOn();
            }
        }
        else
        {
            ShowAsCanBuy();
        }

    }
    private void ShowAsHasEquipOn()
    {
        btnEqOn.isEnabled = false;
        lbWeaponEqOn.text = Language.getString(WeaponConstStr.HasEqOn);
        lbWeaponLvUp.text = Language.getString(WeaponConstStr.LvUp);
    }
    private void ShowAsCanEquipOn()
    {
        btnEqOn.isEnabled = true;
        lbWeaponEqOn.text = Language.getString(WeaponConstStr.EqOn);
        lbWeaponLvUp.text = Language.getString(WeaponConstStr.LvUp);
    }
    /// <summary>
    /// Only the level-up label changes here; btnEqOn and lbWeaponEqOn keep whatever the prefab had.
    /// </summary>
    private void ShowAsCanBuy()
    {
        lbWeaponLvUp.text = Language.getString(WeaponConstStr.BUY);
    }

    /// <summary>
    /// These are the texts passed to Language.getString for the row's labels. They are static
    /// fields rather than constants, so they can be reassigned at run time.
    /// </summary>
    public class WeaponConstStr : MonoBehaviour
    {
        public static string HasEqOn = "已装备";
        public static string EqOn = "装备";
        public static string BUY = "购买";
        public static string LvUp = "强化";
        public static string FirePower = "火力";
    }
}
