/*
 * Switches the store among five panels driven by the static defaultType. EnterTab lets other code
 * choose the tab, OnEnable applies it and Update resyncs whenever it changes. SetType shows one
 * panel, updates tab sprites and reports an analytics event. On disable the tab resets to
 * promotion and "Store_Close" is sent.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowStore : MonoBehaviour
{
    public enum StoreItemType
    {
        promotion,
        weapon,
        pro,
        diamonds,
        coin
    }

    public UISprite[] Tabs;

    public GameObject promotion;
    public GameObject weapon;
    public GameObject pro;
    public GameObject diamonds;
    public GameObject coin;

    public List<Shop.ItemInfo> list1;

    #region Methods

    StoreItemType currentType;
    /// <summary>
    /// Static so EnterTab works without an instance and the choice survives while the store is
    /// closed.
    /// </summary>
    static StoreItemType defaultType;

    public static void EnterTab(StoreItemType type)
    {
        defaultType = type;
    }

    void OnEnable()
    {
        SetType(defaultType);

    }

    void OnDisable()
    {
        // The next opening starts on promotion unless EnterTab is called first.
        defaultType = StoreItemType.promotion;
        EventManager.SendEvent("Store_Close", true);
    }
    void SetType(StoreItemType type)
    {
        promotion.SetActive(type == StoreItemType.promotion);
        Tabs[0].spriteName = (type == StoreItemType.promotion) ? "SC_cx" : "SC_cx";

        weapon.SetActive(type == StoreItemType.weapon);
        Tabs[1].spriteName = (type == StoreItemType.weapon) ? "SC_tab" : "SC_tabn";

        pro.SetActive(type == StoreItemType.pro);
        Tabs[2].spriteName = (type == StoreItemType.pro) ? "SC_tab" : "SC_tabn";


        diamonds.SetActive(type == StoreItemType.diamonds);
        Tabs[3].spriteName = (type == StoreItemType.diamonds) ? "SC_tab" : "SC_tabn";


        coin.SetActive(type == StoreItemType.coin);
        Tabs[4].spriteName = (type == StoreItemType.coin) ? "SC_tab" : "SC_tabn";

        currentType = type;

        // An event is reported on every switch, including those from OnEnable and the Update
        // resync.
        switch (type)
        {
            case ShowStore.StoreItemType.pro:
                GameEventReport.ReportEvent("click_buy_Equip");
                break;
            case ShowStore.StoreItemType.coin:
                GameEventReport.ReportEvent("click_buy_coins");
                break;
            case ShowStore.StoreItemType.diamonds:
                GameEventReport.ReportEvent("click_buy_cash");
                break;
            case ShowStore.StoreItemType.weapon:
                GameEventReport.ReportEvent("click_buy_Weapon");
                break;
            case ShowStore.StoreItemType.promotion:
                GameEventReport.ReportEvent("click_buy_Promo");
                break;
        }
    }

    #region TabClick
    public void OnHotSaleClick()
    {
        // Each click sets defaultType as well as the panel, so Update does not switch back.
        defaultType = StoreItemType.promotion;
        SetType(StoreItemType.promotion);

    }
    public void OnWeaponClick()
    {
        defaultType = StoreItemType.weapon;

        SetType(StoreItemType.weapon);
    }

    public void OnProClick()
    {
        defaultType = StoreItemType.pro;

        SetType(StoreItemType.pro);
    }

    public void OnDiamondsClick()
    {
        defaultType = StoreItemType.diamonds;

        SetType(StoreItemType.diamonds);
    }

    public void OnCoinClick()
    {
        defaultType = StoreItemType.coin;

        SetType(StoreItemType.coin);
    }

    #endregion

    void Update()
    {
        // Picks up EnterTab calls made while the store is open.
        if (currentType != defaultType)
            SetType(defaultType);
    }

    #endregion
}
