/*
 * Builds the weapon shop grids for four gun categories each time the component is enabled, and
 * destroys the spawned items on disable. Each item's state flags come from checking its id against
 * the player's battle guns, battle sniper guns and owned guns. The flags go to the item's Info
 * component, and the item itself to StoreButtonClick. Tab clicks show one category panel and
 * highlight its tab.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShowWeapon : MonoBehaviour
{

    public UISprite[] Tabs;

    public GameObject single_item;

    public UIGrid container1;
    public UIGrid container2;
    public UIGrid container3;
    public UIGrid container4;

    private List<Shop.ItemInfo> list1;
    private List<Shop.ItemInfo> list2;
    private List<Shop.ItemInfo> list3;
    private List<Shop.ItemInfo> list4;
    /// <summary>
    /// Records every spawned item across all four grids so OnDisable can destroy them.
    /// </summary>
    private List<GameObject> sons = new List<GameObject>();

    public GameObject handGun;
    public GameObject machineGun;
    public GameObject sniper;
    public GameObject specialgun;

    private List<Shop.ItemInfo> list;
    /// <summary>
    /// A single Flag is reused for every item, so fields keep their last values unless a branch
    /// below overwrites them.
    /// </summary>
    private Flag flag;

    #region MonoSth
    void Awake()
    {
        flag = new Flag();
        list = InitData.instance.shopinfo.itemlist;

        list1 = InitData.instance.shopinfo.typelist.handgun;
        list2 = InitData.instance.shopinfo.typelist.machinegun;
        list3 = InitData.instance.shopinfo.typelist.sniper;
        list4 = InitData.instance.shopinfo.typelist.specialgun;
    }

    void OnEnable()
    {
        SetView();
    }

    public void SetView()
    {
        SetHandGunList();
        SetMachineList();
        SetSniper();
        SetSpecialgun();
    }
    #endregion
    #region SetView

    public void SetHandGunList()
    {
        DisplayView(list1, container1);
    }

    public void SetMachineList()
    {
        DisplayView(list2, container2);
    }

    public void SetSniper()
    {
        DisplayView(list3, container3);
    }

    public void SetSpecialgun()
    {
        DisplayView(list4, container4);
    }

    public void DisplayView(List<Shop.ItemInfo> datas, UIGrid parent)
    {
        // A null list spawns nothing and skips the reposition.
        if (datas == null)
            return;

        foreach (var Info in datas)
        {

            GameObject go = NGUITools.AddChild(parent.gameObject, single_item);
            sons.Add(go);

            // The counters live outside the loops: a counter equal to its list's Count afterwards
            // means no match, and each later search runs only when earlier ones found nothing.
            int m = 0;
            int n = 0;
            int p = 0;
            for (; n < InitData.instance.playerDatas.battleGuns.Count; n++)
            {
                if (Info.id == InitData.instance.playerDatas.battleGuns[n])
                {
                    flag.equipped = true;
                    flag.strength = true;

                    flag.equip = false;
                    flag.diamonds = false;
                    flag.price = false;
                    flag.buy = false;
                    break;
                }
            }
            // Runs only when battleGuns had no match; a hit marks the item as equipped.
            for (; p < InitData.instance.playerDatas.battleSnipeGun.Count && n == InitData.instance.playerDatas.battleGuns.Count; p++)
            {
                if (Info.id == InitData.instance.playerDatas.battleSnipeGun[p])
                {
                    flag.equipped = true;
                    flag.strength = true;

                    flag.equip = false;
                    flag.diamonds = false;
                    flag.price = false;
                    flag.buy = false;
                    break;
                }
            }

            // Runs only when neither battle list matched; a hit in owned guns marks it as
            // equippable.
            for (; m < InitData.instance.playerDatas.guns.Count && p == InitData.instance.playerDatas.battleSnipeGun.Count && n == InitData.instance.playerDatas.battleGuns.Count; m++)
            {
                if (Info.id == InitData.instance.playerDatas.guns[m].id)
                {
                    flag.equip = true;
                    flag.strength = true;


                    flag.equipped = false;
                    flag.diamonds = false;
                    flag.price = false;
                    flag.buy = false;
                    break;
                }
            }
            // When the owned-gun counter and the battleGuns counter both reached their ends, the
            // item is shown as purchasable with diamond price and buy button.
            if (m == InitData.instance.playerDatas.guns.Count && n == InitData.instance.playerDatas.battleGuns.Count)
            {
                flag.diamonds = true;
                flag.price = true;
                flag.buy = true;

                flag.equipped = false;
                flag.strength = false;
                flag.equip = false;
            }

            go.GetComponent<Info>().SetInfo(Info, flag);
            go.GetComponent<StoreButtonClick>().SetItem(Info);
        }
        // Tells UIGrid to lay out the new children.
        parent.repositionNow = true;
    }

    /// <summary>
    /// The display switches handed to Info.SetInfo for one item.
    /// </summary>
    public class Flag
    {
        public bool equip;
        public bool equipped;
        public bool strength;
        public bool buy;

        public bool diamonds;
        public bool price;

    }

    void OnDisable()
    {
        foreach (var item in sons)
        {
            Destroy(item);
        }
    }
    #endregion

    #region 切换标签

    private enum GunType
    {
        handGun,
        machineGun,
        sniper,
        specialgun
    }
    /// <summary>
    /// Start runs only once, so the first opening shows handguns; later enables keep the last tab.
    /// </summary>
    void Start()
    {
        SetType(GunType.handGun);
    }

    public void OnHandGunClicked()
    {
        SetType(GunType.handGun);
    }

    public void OnMachineGunClicked()
    {
        SetType(GunType.machineGun);
    }

    public void OnSniperClicked()
    {
        SetType(GunType.sniper);
    }

    public void OnSpecialClicked()
    {
        SetType(GunType.specialgun);
    }

    /// <summary>
    /// Only the chosen panel is active; its tab uses "WQ_anl" and the others "WQ_ana".
    /// </summary>
    void SetType(GunType type)
    {
        handGun.SetActive(type == GunType.handGun);
        Tabs[0].spriteName = (type == GunType.handGun) ? "WQ_anl" : "WQ_ana";

        machineGun.SetActive(type == GunType.machineGun);
        Tabs[1].spriteName = (type == GunType.machineGun) ? "WQ_anl" : "WQ_ana";

        sniper.SetActive(type == GunType.sniper);
        Tabs[2].spriteName = (type == GunType.sniper) ? "WQ_anl" : "WQ_ana";

        specialgun.SetActive(type == GunType.specialgun);
        Tabs[3].spriteName = (type == GunType.specialgun) ? "WQ_anl" : "WQ_ana";
    }
    #endregion

}
