/*
 * Builds the weapon bag for one equip slot (selectPos). StageType must be set first because it
 * picks the allowed weapon types, the equipped list and the server method. OnStart destroys the
 * old rows, lists every owned weapon of the allowed types followed by up to two unowned ones,
 * spawns a WeaponBagItem per entry and wires its buttons. Wearing sends an equip request, and
 * HandleWear updates currentGuns, the upgrade screen's flags and the saved player data, then
 * rebuilds the bag. Buying wears the weapon straight after the purchase succeeds.
 */
using Fentedor.Charater;
using System.Linq;
using System.Collections.Generic;
using static Shop;
using UnityEngine;
using UnityEngine.Events;
// 购买武器栏弹出的UI里的背包

public class WeaponBagPanel : BaseWear
{
    //背包中有多少武器
    public GameObject[] WeaponItems;
    //道具的Grid
    public GameObject Grid;
    //背包中已购买透明枪械
    public GameObject WeaponItem;
    //背包中未购买透明枪械
    public GameObject WeaponBuyItem;
    // 本人所有的枪械
    private List<WeaponConfig.Weapon> MainGuns;
    //下发的数据
    private List<WeaponBagItemData> WeaponBagDatas;
    //武器类型
    public int selectPos;
    //武器背包的返回按钮
    public UIButton ButtonBack;
    /// <summary>
    /// The weapon last acted on. The wear and buy handlers set it, and DoWearEquip and HandleWear
    /// read it.
    /// </summary>
    private int _weaponId;
    /// <summary>
    /// One bag row. cfgData carries stats with the character's attack included, and equipPos is
    /// selectPos at build time.
    /// </summary>
    public class WeaponBagItemData
    {
        public WeaponConfig.Weapon cfgData;
        public Shop.ItemInfo shopInfo;
        public bool itemHasBought;
        public bool itemHasEqOn;
        public int equipPos;
    }
    /// <summary>
    /// HandleCloseUnityAction is invoked without a null check, so it must be assigned before the
    /// back button is used. The other two are checked before they are invoked.
    /// </summary>
    public UnityAction HandleCloseUnityAction;
    public UnityAction<int> HandleLvUpUnityAction;
    public UnityAction HandleWearAction;

    private Guider.BattleType _stageType;
    private int[] _canUseWeaponTypes;
    private int[] _mainWeaponTypes;
    private string _propName;
    private string _methodName;
    public List<int> currentGuns;
    public Guider.BattleType StageType
    {
        get
        {
            return _stageType;
        }
        // In sniper stages only type 4 is listed or offered. Otherwise owned types 2, 3 and 5 are
        // listed, but only types 3 and 5 are offered unbought. The equipped list and the equip
        // method name switch with the stage type.
        set
        {
            if (value == Guider.BattleType.SNIPER)
            {
                _canUseWeaponTypes = new int[] { 4 };
                _mainWeaponTypes = new int[] { 4 };
                currentGuns = InitData.instance.playerDatas.battleSnipeGun;
                _methodName = "putonSnipeGun";
            }
            else
            {
                _canUseWeaponTypes = new int[] { 2, 3, 5 };
                _mainWeaponTypes = new int[] { 3, 5 };
                currentGuns = InitData.instance.playerDatas.battleGuns;
                _methodName = "putonGun";
            }
            _stageType = value;
        }
    }

    //初始化
    public void OnStart()
    {
        // The order matters: AddGridListen walks the WeaponItems array that InitGrid fills, and
        // InitGrid reads the data InitBagData builds.
        ClearBagItems();
        InitBagData();
        InitGrid();
        AddGridListen();
    }

    private void HandlerClickButtonBack(GameObject go)
    {
        // The panel hides itself before the owner's close callback runs.
        gameObject.SetActive(false);
        HandleCloseUnityAction.Invoke();

    }

    public void OnEnable()
    {
    }

    private void InitBagData()
    {
        SetCanUseGunsInMain();

    }

    /// <summary>
    /// Destroys the row objects but leaves the array, which InitGrid replaces.
    /// </summary>
    private void ClearBagItems()
    {
        int itemCount = 0;
        if (WeaponItems != null)
        {
            itemCount = WeaponItems.Length;
        }
        if (itemCount > 0)
        {
            foreach (GameObject gObj in WeaponItems)
            {
                Destroy(gObj);
            }
        }
    }
    private void InitGrid()
    {
        int itemCount = WeaponBagDatas.Count;
        WeaponItems = new GameObject[itemCount];
        List<Shop.ItemInfo> AllWeaponList = InitData.instance.shopinfo.itemlist;
        int len = AllWeaponList.Count;
        for (int i = 0; i < itemCount; i++)
        {
            WeaponBagItemData wbItem = WeaponBagDatas[i];
            // Bought rows use the WeaponItem prefab and unbought rows use WeaponBuyItem.
            GameObject item = NGUITools.AddChild(Grid, wbItem.itemHasBought ? WeaponItem : WeaponBuyItem);
            if (item)
            {
                WeaponItems[i] = item;
                WeaponBagItem itemConfig = item.GetComponent<WeaponBagItem>();
                itemConfig.SetData(wbItem);
            }
        }

        UIGrid uiGrid = Grid.GetComponent<UIGrid>();
        uiGrid.repositionNow = true;
    }
    /// <summary>
    /// Returns the ids of owned guns with id above 0 whose type is allowed. If no type list is set,
    /// it returns an empty list. For example, owning a type-2 and a type-4 gun in a non-sniper
    /// stage returns only the type-2 id.
    /// </summary>
    public List<int> GetMainGuns()
    {
        List<PlayerData.Gun> Guns = InitData.instance.playerDatas.guns;
        List<int> guns = new List<int>();
        if (Guns != null && Guns.Count > 0)
        {
            foreach (PlayerData.Gun gun in Guns)
            {
                if (gun.id > 0)
                {
                    WeaponConfig.Weapon weapon = WeaponUtils.Id2Weapon(gun.id);
                    if (_canUseWeaponTypes == null || !_canUseWeaponTypes.Contains(weapon.type)) continue;
                    guns.Add(weapon.id);
                }
            }
        }
        return guns;
    }
    /// <summary>
    /// Walks the shop list in order and skips type 1. An owned weapon becomes a bought row the
    /// first time its id appears. An unowned weapon of a main type becomes a candidate once per id.
    /// Candidates whose id is owned are then dropped, and at most the first two are appended after
    /// all bought rows. For example, owning A and B with unowned C, D and E in the shop gives rows
    /// A, B, C, D.
    /// </summary>
    private void SetCanUseGunsInMain()
    {
        List<int> guns = GetMainGuns(); //已购买武器
        MainGuns = ids2weapons(guns);
        int MainCount = MainGuns.Count; //已购买武器数量
        WeaponBagDatas = new List<WeaponBagItemData>(); //装数据
        List<WeaponBagItemData> hasNotBuyItems = new List<WeaponBagItemData>(); //装数据
        List<int> ids = new List<int>(); // 未买武器 不能重复的id加入
        List<int> ownWeaponId = new List<int>();//已购买
        List<ItemInfo> InitPackageList = InitData.instance.shopinfo.itemlist;
        foreach (ItemInfo shopInfo in InitPackageList)
        {
            if (shopInfo.type == 1) { continue; } //近战不返回
            WeaponBagItemData csWeaponInfo = new WeaponBagItemData();
            csWeaponInfo.shopInfo = shopInfo;
            csWeaponInfo.equipPos = selectPos;
            foreach (WeaponConfig.Weapon weapon in MainGuns)
            {
                if (shopInfo.id == weapon.id && !ownWeaponId.Contains(weapon.id))
                {
                    csWeaponInfo.cfgData = weapon;
                    csWeaponInfo.itemHasBought = true;
                    // A weapon counts as equipped if its id appears anywhere in currentGuns, not
                    // only in this slot.
                    csWeaponInfo.itemHasEqOn = (currentGuns.IndexOf(weapon.id) >= 0 ? true : false);
                    WeaponBagDatas.Add(csWeaponInfo);
                    ownWeaponId.Add(weapon.id);
                }
            }
            if (_mainWeaponTypes.Contains(shopInfo.type))
            {
                if (!(ids.Contains(shopInfo.id)) && !ownWeaponId.Contains(shopInfo.id))
                {
                    csWeaponInfo.cfgData = GetOneWeapon(shopInfo.id);
                    csWeaponInfo.itemHasBought = false;
                    csWeaponInfo.itemHasEqOn = false;
                    hasNotBuyItems.Add(csWeaponInfo);
                    ids.Add(shopInfo.id);
                }
            }

        }
        List<WeaponBagItemData> someToRemove = new List<WeaponBagItemData>();
        foreach (WeaponBagItemData csWeaponInfo in hasNotBuyItems)
        {
            if (ownWeaponId.Contains(csWeaponInfo.cfgData.id))
            {
                someToRemove.Add(csWeaponInfo);
            }
        }
        foreach (WeaponBagItemData csWeaponInfo in someToRemove)
        {
            hasNotBuyItems.Remove(csWeaponInfo);
        }
        if (hasNotBuyItems.Count > 0)
        {
            if (hasNotBuyItems.Count == 1)
            {
                WeaponBagDatas.Add(hasNotBuyItems[0]);
            }
            else if (hasNotBuyItems.Count > 1)
            {
                WeaponBagDatas.Add(hasNotBuyItems[0]);
                WeaponBagDatas.Add(hasNotBuyItems[1]);
            }
        }
    }

    /**
     *  所有购买过的枪械
     * */
    //返回数据
    private List<WeaponConfig.Weapon> ids2weapons(List<int> origin)
    {
        List<WeaponConfig.Weapon> weapons = new List<WeaponConfig.Weapon>();
        foreach (int n in origin)
        {
            WeaponConfig.Weapon weapon = GetOneWeapon(n);
            weapons.Add(weapon);
        }
        return weapons;
    }

    /// <summary>
    /// An id the player does not own gets a new level-1 Gun so base stats can be shown. The current
    /// character's attack is then added, so a weapon with atk 50 and a character attack of 10 shows
    /// 60.
    /// </summary>
    private WeaponConfig.Weapon GetOneWeapon(int id)
    {
        PlayerData.Gun Mygun = WeaponUtils.getGun(id);
        if(Mygun == null)
        {
            Mygun = new PlayerData.Gun();
            Mygun.id = id;
            Mygun.lv = 1;
        }
        WeaponConfig.Weapon weapon = new WeaponConfig.Weapon();
        WeaponUtils.GunToWeapon(Mygun, weapon);

        YYCharacter temp = YYCharacterModel.GetInstance().getCurCharacter();
        int characterAtk = temp.m_curCharacterInfo.m_atk;
        weapon.atk += characterAtk;
        return weapon;
    }

    /// <summary>
    /// Each row must have an "EquipButtons" child. Within it, "ButtonPutOn", "ButtonLvUp" and
    /// "ButtonBuy" are each optional and wired only when present.
    /// </summary>
    private void AddGridListen()
    {
        UIEventListener.Get(ButtonBack.gameObject).onClick = HandlerClickButtonBack;
        Transform tgo;

        foreach (GameObject itemObj in WeaponItems)
        {
            tgo = itemObj.transform.FindChild("EquipButtons").FindChild("ButtonPutOn");
            if (tgo)
            {
                GameObject go = tgo.gameObject;
                UIEventListener.Get(go).onClick = new UIEventListener.VoidDelegate(OnClickWearHandler);
            }

            tgo = itemObj.transform.FindChild("EquipButtons").FindChild("ButtonLvUp");
            if (tgo)
            {
                GameObject go = tgo.gameObject;
                UIEventListener.Get(go).onClick = new UIEventListener.VoidDelegate(onClickLvUpHandler);
            }

            tgo = itemObj.transform.FindChild("EquipButtons").FindChild("ButtonBuy");
            if (tgo)
            {
                GameObject go = tgo.gameObject;
                UIEventListener.Get(go).onClick = new UIEventListener.VoidDelegate(onClickBuyHandler);
            }
        }
    }
    void OnClickWearHandler(GameObject go)
    {
        //按钮所在元素Spret
        if (go)
        {
            // The button sits two levels below the row, so its grandparent carries the
            // WeaponBagItem.
            WeaponBagItem wbi = go.transform.parent.parent.GetComponent<WeaponBagItem>();
            if (wbi)
            {
                this._weaponId = wbi.weaponId;
                DoWearEquip();
            }
        }
    }
    /// <summary>
    /// Finds the shop entry by the row's id and remembers the id. After a successful purchase,
    /// HandlerBuySvr can then wear that weapon.
    /// </summary>
    void onClickBuyHandler(GameObject go)
    {
        if (go)
        {
            WeaponBagItem wbi = go.transform.parent.parent.GetComponent<WeaponBagItem>();
            if (wbi)
            {
                foreach (Shop.ItemInfo si in InitData.instance.shopinfo.itemlist)
                {
                    if (si.id == wbi.weaponId)
                    {
                        this._weaponId = si.id;
                        WeaponUtils.BuyWeapon(si, true, HandlerBuySvr, ShowAskGoldDialog, ShowDialog);
                        break;
                    }
                }
            }
        }
    }

    void onClickLvUpHandler(GameObject go)
    {
        if (go)
        {
            WeaponBagItem wbi = go.transform.parent.parent.GetComponent<WeaponBagItem>();
            if (wbi && HandleLvUpUnityAction != null)
            {
                HandleLvUpUnityAction.Invoke(wbi.weaponId);
            }
        }

    }
    public void DoWearEquip()
    {
        List<int> guns = currentGuns;
        // guns[0] is read without a count check, so currentGuns must hold at least one entry. A
        // weapon already in either of the first two slots is refused with a tip.
        if (guns[0] == _weaponId || (guns.Count > 1 && guns[1] == _weaponId))
        {
            Tips.instance.ShowTips(MyText.AlreadyEquiped);
            return;
        }
        WearEquip2Net(selectPos, _weaponId, _methodName);
    }

    /// <summary>
    /// Moves the new weapon into slot selectPos, which must be 0 or 1. If the other slot is empty
    /// (-1), the displaced gun moves there and stays flagged as equipped; otherwise its
    /// upgrade-screen row is unflagged. For example, [7,-1] with selectPos 0 and weapon 9 becomes
    /// [9,7] with both flagged, while [7,8] becomes [9,8] with 7 unflagged.
    /// </summary>
    public override void HandleWear()
    {
        int currentGun = currentGuns[selectPos];
        bool canAutoDown = false;
        int anotherIndex = 1 - selectPos;
        if (currentGuns.Count > anotherIndex && currentGuns[anotherIndex] == -1)
        {
            currentGuns[anotherIndex] = currentGun;
            canAutoDown = true;
        }
        if (UpgradeContainer.instance != null)
        {
            UpgradeContainer.instance.UpdateMyWeapon(_weaponId, true);
            // Read before the overwrite below, currentGuns[selectPos] is still the displaced gun.
            UpgradeContainer.instance.UpdateMyWeapon(currentGuns[selectPos], canAutoDown);//把替换下来的装备变透明 custome=》设置为等待装备
        }
        currentGuns[selectPos] = _weaponId;
        // The player data is updated before the bag is rebuilt from it.
        InitData.instance.UpdatePlayerData();
        ClearBagItems();
        InitBagData();
        InitGrid();
        AddGridListen();
        Grid.GetComponent<UIGrid>().repositionNow = true;
        if (HandleWearAction != null) { HandleWearAction.Invoke(); }
    }

    /// <summary>
    /// Runs after a successful purchase: announces the value change and wears the newly bought
    /// weapon at once, using the id stored by onClickBuyHandler.
    /// </summary>
    public void HandlerBuySvr()
    {
        EventManager.SendEvent("Value_Update", false);
        DoWearEquip();
    }

    public void DoLvUpEquip()
    {

    }

}
