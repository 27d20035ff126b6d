/*
 * Drives a hero equipment screen: six equipment slots per package, five packages graded by star,
 * and a detail panel comparing the selected item's stats at its current level, next level and max
 * level. Start sets the starting state, then InitComponent finds every widget and wires the click
 * handlers, which have to exist before any other method runs. Slot clicks, package toggles and the
 * change, upgrade and one-key buttons all read and write the same state: the selected slot index,
 * the last toggled package star, the current equipment and the package level held by the package
 * panel. Stat rows are built with the nested EquipInfo class, and the tutorial guide steps forward
 * after the actions that can change the screen.
 */
using Fentedor.Charater;
using Fentedor.Equipment;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// 英雄界面
/// </summary>
public class CharacterPanel : MonoBehaviour {

    /// <summary>
    /// Key under which GuiderManager holds this panel's cached guide; CheckStartGuide and
    /// CheckNextGuide pass it.
    /// </summary>
    public static string CNAME = "CharacterPanel";

    //英雄六件装备的位置
    private UISprite[] ui_star;
    //五个包裹编号
    private UISprite[] ui_packageNum;

    //属性
    UILabel ui_hp, ui_def, ui_atk;

    //装备操作按钮
    GameObject ui_change, ui_upgrade, ui_wearOneKey;
    //装备格子
    GameObject[] ui_item;
    //五个包裹
    GameObject[] ui_packageGos;
    //包裹界面
    public PackagePanel _packagePanel;
    /// <summary>
    /// Shows the tip for a selected item when ShowItem picks a filled slot.
    /// </summary>
    public ItemPanel _itemPanel;
    //当前装备索引
    [HideInInspector]
    public int _curItemIndex;
    /// <summary>
    /// Star (1 to 5) of the last clicked package toggle, taken from its name; it stays 0 until a
    /// toggle is clicked, so ShowItem's SelectPackage(0 - level) then clamps to package 1.
    /// </summary>
    [HideInInspector]
    public int curTogglePack;

    /// <summary>
    /// Label colour SetToggleStatus applies to the highlighted package toggle.
    /// </summary>
    public Color colorRed;

    /// <summary>
    /// Keys 1 to 5 match package stars; the values are language keys passed through
    /// Language.getString, and a key outside 1 to 5 makes UpdateEquipDesc throw
    /// KeyNotFoundException.
    /// </summary>
    public static Dictionary<int, string> descTipDic = new Dictionary<int, string>() { { 1, "点击装备可升级或更换" }, { 2, "2星装备通关第2章后可穿戴" }, { 3, "3星装备通关第4章后可穿戴" }, { 4, "4星装备通关第6章后可穿戴" }, { 5, "5星装备通关第8章后可穿戴" } };//5张tips
    void Start()
    { 
        // No slot is selected yet (-1), so the InitSelect(0) inside InitComponent has no earlier
        // slot toggle to clear; elsewhere _curItemIndex indexes ui_item, 0 to 5.
        _curItemIndex = -1;
        _isFirst = true;
        // Every widget field is filled here, so this call has to come before ShowCharacter and
        // SelectPackage.
        InitComponent();
        ShowCharacter();
        SelectPackage(0);
        UpdateEquipDesc(1);
        EquipmentHelper.GetEquipBag();
    }



    /// <summary>
    /// True while the guide runner reports more steps; CheckNextGuide moves forward only while it
    /// stays true.
    /// </summary>
    private bool _hasGuide;
    /// <summary>
    /// Lets the cached guide start at most once after Start; it is cleared only once a cached guide
    /// is found.
    /// </summary>
    private bool _isFirst;


    /// <summary>
    /// With no cached guide, _isFirst stays true, so a later call can still start it.
    /// </summary>
    public void CheckStartGuide()
    {
        if (_isFirst)
        {
            if (GuiderManager.instance.HasCacheGuide(CNAME))
            {
                _isFirst = false;
                _hasGuide = GuiderManager.instance.RunAllNext(CNAME);
            }
        }
    }

    /// <summary>
    /// The guide moves on a frame later, after the SetActive and panel changes made this frame have
    /// taken effect.
    /// </summary>
    IEnumerator WaitOneFrameDoNextGuide()
    {
        yield return null;
        CheckNextGuide();
    }

    private void CheckNextGuide()
    {
        if (_hasGuide)
        {
            _hasGuide = GuiderManager.instance.RunAllNext(CNAME);
        }
    }

    /// <summary>
    /// Child panels are set up first; each path below must exist under this transform, or FindChild
    /// returns null and the chained call throws.
    /// </summary>
    private void InitComponent()
    {
        _packagePanel.InitComponent();
        _itemPanel.InitComponent();

        // When the package panel hides, HandlePackageHide restores the hero view and moves the
        // guide on.
        _packagePanel.HandleHideAction = HandlePackageHide;

        _packagePanel.gameObject.SetActive(false);

        ui_hp = transform.FindChild("rightPanel/property/hp/value").GetComponent<UILabel>();
        ui_atk = transform.FindChild("rightPanel/property/atk/value").GetComponent<UILabel>();
        ui_def = transform.FindChild("rightPanel/property/def/value").GetComponent<UILabel>();

        ui_change = transform.FindChild("rightPanel/change").gameObject;
        ui_upgrade = transform.FindChild("rightPanel/upgrade").gameObject;
        ui_wearOneKey = transform.FindChild("changeOneKey").gameObject;

        // The one-key button starts hidden; UpdateOneKey is what shows it.
        ui_wearOneKey.SetActive(false); //一键穿戴按钮屏蔽

        ui_item = new GameObject[6];

        int itemCount = ui_item.Length;
        for (int i = 0; i < itemCount; i++)
        {
            // Slots are named item1 to item6; getItemIndex reverses this, so "item3" gives index
            // 2.
            string itemName = "item" + (i + 1);
            ui_item[i] = transform.FindChild("equipmentList/Grid/" + itemName).gameObject;
            UIEventListener.Get(ui_item[i]).onClick = SelectItem;
        }

        ui_packageNum = new UISprite[5];
        int packageCount = ui_packageNum.Length;
        ui_packageGos = new GameObject[packageCount];
        for (int i = 0; i < packageCount; i++)
        {
            // Package toggles are named package1 to package5; HandlerStarToggle reads the last
            // character as the star, so names must end in a single digit.
            string gradeName = "package" + (i + 1);
            ui_packageNum[i] = transform.FindChild("selectPackage/" + gradeName).GetComponent<UISprite>();
            ui_packageGos[i] = ui_packageNum[i].gameObject;
            UIEventListener.Get(ui_packageGos[i]).onClick = HandlerStarToggle;
            ui_packageGos[i].transform.FindChild("lbTips").GetComponent<UILabel>().text = (i + 1) + string.Empty;
        }

        //button事件
        UIEventListener.Get(ui_change).onClick = CallbackFunc;
        // All three buttons share CallbackFunc, which picks the action from the clicked object's
        // name.
        UIEventListener.Get(ui_upgrade).onClick = CallbackFunc;
        UIEventListener.Get(ui_wearOneKey).onClick = CallbackFunc;

        // The model keeps a back reference to this panel; slot 0 is then selected before the model
        // refreshes the character.
        YYCharacterModel.GetInstance().SetCharacterPanel(this);
        InitSelect(0);
        YYCharacterModel.GetInstance().UpdataCharacter();
    }

    /// <summary>
    /// Reverses HideCharactorInfo(true) from the change button or an empty slot click.
    /// </summary>
    void HandlePackageHide()
    {
        HideCharactorInfo(false);
        StartCoroutine(WaitOneFrameDoNextGuide());
    }

    /// <summary>
    /// 包裹星级的toggle事件
    /// </summary>
    /// <param name="go"></param>
    private void HandlerStarToggle(GameObject go)
    {
        //根据勾选的星级刷新最下面的tips
        string tmpName = go.name;
        // "package4" gives star 4; SelectPackage below receives star minus the current level
        // because it adds its argument to that level, so level 2 and star 4 give offset 2 and land
        // on package 4.
        int star = int.Parse(tmpName.Substring(tmpName.Length - 1));
        curTogglePack = star;
        UpdateEquipDesc(star);

        //选择当前包裹

        SelectPackage(star - _packagePanel.GetPackageLevel());
        //更改选中的装备

       Fentedor.Equipment.YYEquipment lastEquipment = YYCharacterModel.GetInstance().GetEqiupmentByIndex(_curItemIndex);

        // Keep the same slot if it holds an item in the newly chosen package; otherwise select the
        // first filled slot, or clear the selection and details if the package is empty.
        if (lastEquipment != null && lastEquipment.m_Id != 0)
        {
            InitSelect(_curItemIndex);
        }
        else
        {
            int index = FindAEquip();

            if (index >= 0)
            {
                InitSelect(index);
            }
            else
            {
                CancelSelecState();
                HideEquipmentInfo(true);
            }
        }
    }

    //根据toogle切换随着changeDesc的值
    private void UpdateEquipDesc(int toggleIndex)
    {
        // toggleIndex must be a key of descTipDic, 1 to 5.
        string tipDesc = descTipDic[toggleIndex] as string;

        transform.FindChild("equipmentInfo/lbDesc").GetComponent<UILabel>().text = Language.getString(tipDesc);
    }

    //找到一件装备在index索引
    private int FindAEquip()
    {
        // Returns the lowest slot index (0 to 5) whose item has a non-zero id in the current
        // package, or -1 when every slot is empty.
        int index = -1;

        int itemCount = ui_item.Length;

        for (int i = 0; i < itemCount; i++)
        {
            Fentedor.Equipment.YYEquipment equip = YYCharacterModel.GetInstance().GetEqiupmentByIndex(i);
            if (equip != null && equip.m_Id != 0)
            {
                index = i;
                break;
            }
        }
        return index;
    }

    /// <summary>
    /// 展示英雄数据
    /// </summary>
    public void ShowCharacter()
    {
        // Without a current character nothing is drawn or cleared.
        YYCharacter yyc = YYCharacterModel.GetInstance().getCurCharacter();
        if (yyc != null)
        {
            UpdateEquipment();
            CancelSelecState();
        }
    }

    /// <summary>
    /// 显示选中装备信息
    /// </summary>
    /// <param name="equipment"></param>
    private void ShowEquipmentCompare(EquipInfo eq1, EquipInfo eq2, EquipInfo eqMx = null)
    {
        // eq1 holds the current-level stats, eq2 the next level and eqMx the max level; eqMx is
        // dereferenced at once, so callers pass all three.
        string[] names = { "atk", "def", "hp" };
        string[] descs = { "伤害:", "防御:", "血量:" };
        int[] values = { eq1.m_Atk, eq1.m_Def, eq1.m_Hp };
        int[] valueMxs = { eqMx.m_Atk, eqMx.m_Def, eqMx.m_Hp };
        int nameCount = names.Length;
        // The difference is next minus current: positive shows the "up" sprite, negative "down",
        // zero hides the icon and the number.
        int[] sub = { eq2.m_Atk - eq1.m_Atk, eq2.m_Def - eq1.m_Def, eq2.m_Hp - eq1.m_Hp };
        bool[] isUpArr = { sub[0] > 0, sub[1] > 0, sub[2] > 0 };
        int showPropertyIndex = 0;
        // All three rows are hidden first so rows from the previous selection don't linger.
        for (int i = 0; i < nameCount; i++)
        {
            transform.FindChild("rightPanel/property/" + names[i]).gameObject.SetActive(false);
        }
        // Only non-zero stats get a row, packed into the first rows in order; with atk 0, def 5
        // and hp 20, rows "atk" and "def" show the defense and hp labels and row "hp" stays
        // hidden.
        for (int i = 0; i < nameCount; i++)
        {
            if (values[i] != 0)
            {
                transform.FindChild("rightPanel/property/" + names[showPropertyIndex]).gameObject.SetActive(true);


                transform.FindChild("rightPanel/property/" + names[showPropertyIndex] + "/name").GetComponent<UILabel>().text = Language.getString(descs[i]);
                transform.FindChild("rightPanel/property/" + names[showPropertyIndex] + "/value").GetComponent<UILabel>().text = values[i] + string.Empty;

                if (sub[i] != 0)
                {
                    transform.FindChild("rightPanel/property/" + names[showPropertyIndex] + "/iconUp").gameObject.SetActive(true);
                    transform.FindChild("rightPanel/property/" + names[showPropertyIndex] + "/lbNextValue").gameObject.SetActive(true);
                    transform.FindChild("rightPanel/property/" + names[showPropertyIndex] + "/iconUp").GetComponent<UISprite>().spriteName = isUpArr[i] ? "up" : "down";
                    transform.FindChild("rightPanel/property/" + names[showPropertyIndex] + "/lbNextValue").GetComponent<UILabel>().text = sub[i] + string.Empty;
                }
                else
                {
                    transform.FindChild("rightPanel/property/" + names[showPropertyIndex] + "/iconUp").gameObject.SetActive(false);
                    transform.FindChild("rightPanel/property/" + names[showPropertyIndex] + "/lbNextValue").gameObject.SetActive(false);
                }

                // The max label shows only when the max-level stat is non-zero.
                if (valueMxs[i] != 0)
                {
                    transform.FindChild("rightPanel/property/" + names[showPropertyIndex] + "/lbmx").gameObject.SetActive(true);
                    transform.FindChild("rightPanel/property/" + names[showPropertyIndex] + "/lbMaxValue").gameObject.SetActive(true);
                    transform.FindChild("rightPanel/property/" + names[showPropertyIndex] + "/lbMaxValue").GetComponent<UILabel>().text = valueMxs[i] + string.Empty;
                }
                else
                {
                    transform.FindChild("rightPanel/property/" + names[showPropertyIndex] + "/lbmx").gameObject.SetActive(false);
                    transform.FindChild("rightPanel/property/" + names[showPropertyIndex] + "/lbMaxValue").gameObject.SetActive(false);
                }

                showPropertyIndex++;
            }
        }
    }

    /// <summary>
    /// 格子点击事件
    /// </summary>
    /// <param name="obj"></param>
    public void SelectItem(GameObject obj)
    {
        // The clicked object's name gives the slot index, e.g. "item6" gives 5.
        int index = getItemIndex(obj.name);
        ShowItem(index);
    }

    /// <summary>
    /// 选择背包事件
    /// </summary>
    /// <param name="value"></param>
    public void SelectPackage(int value)
    {
        // value is an offset added to the current package level, and the result is clamped to 1 to
        // 5; level 5 with offset 2 gives 7, clamped to 5.
        CancelSelecState();
        int lv = _packagePanel.GetPackageLevel();
        lv += value;
        if (lv > 5)
        {
            lv = 5;
        }
        else if (lv < 1)
        {
            lv = 1;
        }
        // The package panel's level is set first, because UpdateEquipment reads it;
        // CancelSelecState above cleared the slot toggles, so UpdateCurrentToggleStatus turns the
        // selected one back on.
        _packagePanel.SelectPackage(lv);
        UpdateEquipment();
        UpdateTabLabels();
        ShowPackageNum(lv);
        UpdateCurrentToggleStatus();
    }

    /// <summary>
    /// Does nothing while no slot is selected (-1).
    /// </summary>
    private void UpdateCurrentToggleStatus()
    {
        if (_curItemIndex != -1)
        {
            ui_item[_curItemIndex].GetComponent<UIToggle>().value = true;
        }
    }

    /// <summary>
    /// Counts filled slots in row i of the equipment grid for each of the five packages and writes
    /// "n/6" on that package's toggle.
    /// </summary>
    public void UpdateTabLabels()
    {
        int pNum = 5;
        YYCharacter yyc = YYCharacterModel.GetInstance().getCurCharacter();
        int[] hasNum = new int[pNum];

        for (int i = 0; i < pNum; i++)
        {
            int num = 0;
            for (int j = 0; j < yyc.m_Equipments.GetLength(1); j++)
            {
                Fentedor.Equipment.YYEquipment eqiup = yyc.m_Equipments[i, j];
                if (eqiup.m_Id != 0)
                {
                    num++;
                }
            }
            hasNum[i] = num;
            ui_packageGos[i].transform.FindChild("lbCount").GetComponent<UILabel>().text = num + "/" + 6;
        }
    }


    /// <summary>
    /// 设置包裹后面的编号
    /// </summary>
    /// <param name="packageLevel"></param>
    private void ShowPackageNum(int packageLevel)
    {
        // Highlights toggle packageLevel - 1 and resets the rest; a level above the toggle count
        // is clamped to the last toggle.
        int packageCount = ui_packageNum.Length;
        if (packageLevel > packageCount)
        {
            packageLevel = packageCount;
        }
        int tmpIndex = packageLevel - 1;
        for (int i = 0; i < packageCount; i++)
        {
            if (i != tmpIndex)
            {
                SetToggleStatus(0, ui_packageNum[i].gameObject);
            }
            else
            {
                SetToggleStatus(1, ui_packageNum[i].gameObject);
            }
        }
    }

    /// <summary>
    /// val 0 sets the plain sprite with white text; any other value sets the gold sprite with
    /// colorRed on every child label.
    /// </summary>
    private void SetToggleStatus(int val, GameObject go)
    {
        UISprite selfSprite = go.GetComponent<UISprite>();
        UILabel[] lbs = go.transform.GetComponentsInChildren<UILabel>();
        Color fontCorlor;
        if (val == 0)
        {
            selfSprite.spriteName = "start_btn_bg";
            fontCorlor = Color.white;
        }
        else
        {
            selfSprite.spriteName = "star_btn_bg_gold";
            fontCorlor = colorRed;
        }
        int lbLength = lbs.Length;
        for (int i = 0; i < lbLength; i++)
        {
            lbs[i].color = fontCorlor;
        }
    }

    /// <summary>
    /// 选择装备
    /// </summary>
    /// <param name="index"></param>
    public void ShowItem(int index)
    {
        // Click path: clears every toggle, then marks only the clicked slot as selected.
        CancelSelecState();
        if (_curItemIndex != -1)
        {
            ui_item[_curItemIndex].GetComponent<UIToggle>().value = false;
        }
        ui_item[index].GetComponent<UIToggle>().value = true;
        _curItemIndex = index;
        Fentedor.Equipment.YYEquipment equipment = YYCharacterModel.GetInstance().GetEqiupmentByIndex(index);
        if (equipment != null)
        {
            if (equipment.m_Id != 0)
            {
                curEquipment = equipment;
                HideCharactorInfo(false);
                HideEquipmentInfo(false);
                ShowEquipTip(equipment);
                ShowEquipIcon(equipment);
                // GetEquipmentByLv adds one and caps at MAX_LEVEL, so at max level eq and eq1 both
                // resolve to the same level and every difference row hides.
                EquipInfo eq = GetEquipmentByLv(equipment, equipment.m_Sl);
                EquipInfo eq1 = GetEquipmentByLv(equipment, equipment.m_Sl + 1);
                // The max-level row is built from a level-zero copy that keeps only the item id.
                EquipInfo eqMax = GetEquipmentByLv(ToZeroLv(equipment), EquipmentConfig.MAX_LEVEL);
                ShowEquipmentCompare(eq, eq1, eqMax);
                ShowEquipmentLvUpCost(equipment);
                ShowEquipmentFire(eq, eq1, eqMax);
            }
            else
            {
                // An empty slot switches to the last toggled package, hides the hero view and
                // opens the package panel so an item can be picked.
                SelectPackage(curTogglePack - _packagePanel.GetPackageLevel());
                HideCharactorInfo(true);
                ShowPackagePanel();
                StartCoroutine(WaitOneFrameDoNextGuide());
            }
        }
    }

    /// <summary>
    /// Same selection as ShowItem without the tip panel; an empty slot only hides the details, so
    /// it fits initial and automatic selection.
    /// </summary>
    public void InitSelect(int index)
    {
        CancelSelecState();
        if (_curItemIndex != -1)
        {
            ui_item[_curItemIndex].GetComponent<UIToggle>().value = false;
        }
        _curItemIndex = index;
        ui_item[index].GetComponent<UIToggle>().value = true;
        Fentedor.Equipment.YYEquipment equipment = YYCharacterModel.GetInstance().GetEqiupmentByIndex(index);
        if (equipment != null)
        {
            if (equipment.m_Id != 0)
            {
                curEquipment = equipment;

                ShowEquipIcon(equipment);
                HideEquipmentInfo(false);
                EquipInfo eq = GetEquipmentByLv(equipment, equipment.m_Sl);
                EquipInfo eq1 = GetEquipmentByLv(equipment, equipment.m_Sl + 1);
                EquipInfo eqMax = GetEquipmentByLv(ToZeroLv(equipment), EquipmentConfig.MAX_LEVEL);
                ShowEquipmentCompare(eq, eq1, eqMax);
                ShowEquipmentLvUpCost(equipment);
                ShowEquipmentFire(eq, eq1, eqMax);
            }
            else
            {
                HideEquipmentInfo(true);
            }
        }
    }

    /// <summary>
    /// The fire row is always shown, max label included; its difference icon and number hide when
    /// next and current fire are equal.
    /// </summary>
    private void ShowEquipmentFire(EquipInfo eqOrign, EquipInfo eqNext, EquipInfo eqMax)
    {
        transform.FindChild("rightPanel/property/fire/name").GetComponent<UILabel>().text = Language.getString("火力:");
        transform.FindChild("rightPanel/property/fire/value").GetComponent<UILabel>().text = eqOrign.m_fire + string.Empty;
        // Uses the same next-minus-current sign rule as ShowEquipmentCompare.
        int sub = eqNext.m_fire - eqOrign.m_fire;
        transform.FindChild("rightPanel/property/fire/iconUp").gameObject.SetActive(sub != 0);
        transform.FindChild("rightPanel/property/fire/lbNextValue").gameObject.SetActive(sub != 0);
        transform.FindChild("rightPanel/property/fire/iconUp").GetComponent<UISprite>().spriteName = sub > 0 ? "up" : "down";
        transform.FindChild("rightPanel/property/fire/lbNextValue").GetComponent<UILabel>().text = sub + string.Empty;
        transform.FindChild("rightPanel/property/fire/lbmx").gameObject.SetActive(true);
        transform.FindChild("rightPanel/property/fire/lbMaxValue").GetComponent<UILabel>().text = eqMax.m_fire + string.Empty;
    }

    /// <summary>
    /// 隐藏装备详情
    /// </summary>
    /// <param name="val"></param>
    private void HideEquipmentInfo(bool val)
    {
        // true hides the selected item's details, stats, cost and upgrade button; false shows
        // them.
        transform.FindChild("rightPanel/selectEquipment").gameObject.SetActive(!val);
        transform.FindChild("rightPanel/property").gameObject.SetActive(!val);
        transform.FindChild("rightPanel/costCondition").gameObject.SetActive(!val);
        transform.FindChild("rightPanel/costMetrial").gameObject.SetActive(!val);
        transform.FindChild("rightPanel/upgrade").gameObject.SetActive(!val);
    }

    private void HideCharactorInfo(bool val)
    {
        // true hides the whole hero view while the package panel is open; HandlePackageHide passes
        // false.
        transform.Find("rightPanel").gameObject.SetActive(!val);
        transform.Find("equipmentList").gameObject.SetActive(!val);
        transform.Find("avater").gameObject.SetActive(!val);
        transform.Find("changeOneKey").gameObject.SetActive(!val);
    }

    private void ShowEquipTip(Fentedor.Equipment.YYEquipment equipment)
    {
        _itemPanel.ShowItem(equipment, true);
    }

    /// <summary>
    /// true hides the cost, material and stat sections together with the change and upgrade
    /// buttons.
    /// </summary>
    private void HideCostUI(bool val)
    {
        Transform compareTran = transform.FindChild("rightPanel/costCondition");
        Transform costTran = transform.FindChild("rightPanel/costMetrial");
        Transform charaTran = transform.FindChild("rightPanel/property");
        compareTran.gameObject.SetActive(!val);
        costTran.gameObject.SetActive(!val);
        charaTran.gameObject.SetActive(!val);
        ui_change.SetActive(!val);
        ui_upgrade.SetActive(!val);
    }

    /// <summary>
    /// 显示升级消耗信息
    /// </summary>
    /// <param name="equipment"></param>
    private void ShowEquipmentLvUpCost(Fentedor.Equipment.YYEquipment equipment)
    {
        // At MAX_LEVEL the condition label reads the max-level text in place of the cost and
        // returns before any cost lookup.
        Transform costLabel = transform.FindChild("rightPanel/costCondition/Label");
        Transform costTran = transform.FindChild("rightPanel/costMetrial");
        if (equipment.m_Sl == EquipmentConfig.MAX_LEVEL)
        {
            costTran.gameObject.SetActive(false);
            costLabel.gameObject.SetActive(true);
            costLabel.GetComponent<UILabel>().text = Language.getString("最高级");
            return;
        }
        else
        {
            costLabel.gameObject.SetActive(false);
            costTran.gameObject.SetActive(true);
        }
        // Cost of the next level from the upgrade table, shown multiplied by the item's m_proc;
        // with a table cost of 100 and m_proc 2 it shows 200, and DoUpgradeEquipment charges the
        // same product cast to int.
        int costVal = EquipmentConfig.GetInstance().GetUpgradeCost(equipment.m_Sl + 1);

        //消耗名字Label
        UILabel TextLabel = costTran.FindChild("lbName").GetComponent<UILabel>();
        TextLabel.text = MyText.gold;

        UILabel tlab = costTran.FindChild("lbValue").GetComponent<UILabel>();
        tlab.text = string.Empty + costVal * equipment.m_EqProperty.m_proc;
    }

    /// <summary>
    /// Builds stats for config level lv + 1, capped at MAX_LEVEL; an item at m_Sl 3 gives 4 for the
    /// current row and 5 for the next row.
    /// </summary>
    private EquipInfo GetEquipmentByLv(Fentedor.Equipment.YYEquipment eqInfo, int lv)
    {
        lv++;
        if (lv > EquipmentConfig.MAX_LEVEL)
        {
            lv = EquipmentConfig.MAX_LEVEL;
        }
        EquipInfo eqInfo1 = new EquipInfo();
        eqInfo1.ParseFromEquip(eqInfo, lv);
        return eqInfo1;
    }

    /// <summary>
    /// Only the id carries over, and ParseFromEquip reads only the id, so the max-level row depends
    /// on the item type alone.
    /// </summary>
    private Fentedor.Equipment.YYEquipment ToZeroLv(Fentedor.Equipment.YYEquipment eqInfo)
    {
        Fentedor.Equipment.YYEquipment eqInfo1 = new Fentedor.Equipment.YYEquipment(eqInfo.m_Id, 0, 0);
        return eqInfo1;
    }

    /// <summary>
    /// 找到选中装备的icon与等级
    /// </summary>
    /// <param name="eq"></param>
    private void ShowEquipIcon(Fentedor.Equipment.YYEquipment eq)
    {
        // Skips drawing when the item or its property is missing, or the property id is not
        // positive.
        if (eq != null)
        {
            if (eq.m_EqProperty != null && eq.m_EqProperty.m_Id > 0)
            {
                transform.FindChild("rightPanel/selectEquipment/icon").GetComponent<UISprite>().spriteName = eq.m_EqProperty.m_Icon;
                transform.FindChild("rightPanel/selectEquipment/lbName").GetComponent<UILabel>().text = Language.getString(eq.m_EqProperty.m_Name);
                transform.FindChild("rightPanel/selectEquipment/lbLv").GetComponent<UILabel>().text = Language.getString("Lv.") + eq.m_Sl;
            }
        }
    }

    /// <summary>
    /// 显示包裹
    /// </summary>
    private void ShowPackagePanel()
    {
        // Opens the package panel with the first top toggle on and the second off.
        _packagePanel.gameObject.SetActive(true);
        _packagePanel.topToggles[0].value = true;
        _packagePanel.topToggles[1].value = false;
    }

    /// <summary>
    /// 更新英雄穿戴的装备
    /// </summary>
    public void UpdateEquipment()
    {
        // Icons and level labels are cleared first, so slots that are now empty show no old icon.
        ClearItemIcon();
        YYCharacter yyc = YYCharacterModel.GetInstance().getCurCharacter();
        int packIndex = _packagePanel.GetPackageLevel();
        // Frame sprite by goods quality, 1 to 5; index 0 is an empty string.
        string[] atlas = { "", "square6", "square2", "square3", "square4", "square5" };

        for (int i = 0; i < yyc.m_Equipments.GetLength(1); i++)
        {
            Fentedor.Equipment.YYEquipment eqiup = yyc.m_Equipments[packIndex - 1, i];
            if (eqiup.m_Id != 0)
            {
                GoodsItem goodsItem = GoodsItemUtils.GetItemById(eqiup.m_Id);

                ui_item[i].transform.FindChild("icon").GetComponent<UISprite>().spriteName = eqiup.m_EqProperty.m_Icon;
                ui_item[i].GetComponent<UISprite>().spriteName = atlas[goodsItem.quality];
                // The "+n" label is shown only above level 0, since ClearItemIcon disabled it.
                if (eqiup.m_Sl > 0)
                {
                    ui_item[i].transform.FindChild("level").GetComponent<UILabel>().text = "+" + eqiup.m_Sl;
                    ui_item[i].transform.FindChild("level").GetComponent<UILabel>().enabled = true;
                }
            }
            else
            {
                // Empty slots show the add frame.
                ui_item[i].GetComponent<UISprite>().spriteName = "add";
            }
        }
    }

    /// <summary>
    /// Reloads the selected slot's item from the model after an upgrade or wear and redraws its
    /// details; with no slot selected, the last curEquipment is redrawn.
    /// </summary>
    public void RefreshRoleCurrentEquip()
    {
        if (_curItemIndex != -1)
        {
            curEquipment = YYCharacterModel.GetInstance().GetEqiupmentByIndex(_curItemIndex);
        }
        if (curEquipment != null && curEquipment.m_Id != 0)
        {
            ShowEquipIcon(curEquipment);
            EquipInfo eq = GetEquipmentByLv(curEquipment, curEquipment.m_Sl);
            EquipInfo eq1 = GetEquipmentByLv(curEquipment, curEquipment.m_Sl + 1);
            EquipInfo eqMax = GetEquipmentByLv(ToZeroLv(curEquipment), EquipmentConfig.MAX_LEVEL);

            ShowEquipmentCompare(eq, eq1, eqMax);
            ShowEquipmentFire(eq, eq1, eqMax);
            HideEquipmentInfo(false);
            ShowEquipmentLvUpCost(curEquipment);
        }
    }

    /// <summary>
    /// 清空英雄装备界面
    /// </summary>
    private void ClearItemIcon()
    {
        // Assumes exactly six slot objects, as InitComponent creates.
        for (int i = 0; i < 6; i++)
        {
            ui_item[i].transform.FindChild("icon").GetComponent<UISprite>().spriteName = string.Empty;
            ui_item[i].transform.FindChild("level").GetComponent<UILabel>().enabled = false;
        }
    }

    /// <summary>
    /// 清空toggle选择状态
    /// </summary>
    private void CancelSelecState()
    {
        // Clears every slot toggle; callers turn the chosen one back on afterwards.
        foreach (GameObject item in ui_item)
        {
            item.GetComponent<UIToggle>().value = false;
        }
    }

    /// <summary>
    /// Item behind the selected slot, set by ShowItem, InitSelect and RefreshRoleCurrentEquip, and
    /// read by DoUpgradeEquipment.
    /// </summary>
    public Fentedor.Equipment.YYEquipment curEquipment{get;set;}

    private int getItemIndex(string name)
    {
        // Strips "item" and converts to a zero-based index; any other name format makes int.Parse
        // throw.
        return int.Parse(name.Replace("item", string.Empty)) - 1;
    }

    /// <summary>
    /// 按钮点击事件
    /// </summary>
    /// <param name="obj"></param>
    private void CallbackFunc(GameObject obj)
    {
        // Dispatch is by object name; whichever branch runs, including none, the package panel is
        // refreshed afterwards.
        switch (obj.name)
        {
            case "change":
                HideCharactorInfo(true);
                ShowPackagePanel();
                _packagePanel.SetPackageType(PackagePanel.PackageType.eEquipment);
                break;
            case "upgrade":
                DoUpgradeEquipment();
                StartCoroutine(WaitOneFrameDoNextGuide());
                break;
            // No "sale" button is wired in InitComponent, so this branch runs only if such an
            // object is hooked to CallbackFunc.
            case "sale":
                _packagePanel.SetPackageType(PackagePanel.PackageType.eSale);
                break;
            case "changeOneKey":
                DoWearOneKey();
                break;
            default:
                break;
        }
        //重新刷新包裹界面
        _packagePanel.UpdatePackage();
    }

    //获取一键穿戴的装备
    public List<YYCharacterModel.WearReqInfo> GetOneKeyEquipments()
    {
        // Pools items worn in the current package with bag items of the same star, sorts them
        // strongest first, keeps the top six, leaves already worn ones in their slots and gives
        // the rest to the free slots in ascending order.
        YYCharacter yyc = YYCharacterModel.GetInstance().getCurCharacter();

        List<Fentedor.Equipment.YYEquipment> noWearEquipments = new List<Fentedor.Equipment.YYEquipment>(6);//可以穿戴的装备

        List<YYEquipment> equipmentBag = YYCharacterModel.GetInstance().GetEquipments();

        List<YYEquipment> compareEquip = new List<YYEquipment>();

        int tmpIndex = _packagePanel.GetPackageLevel();

        Dictionary<int, int> currWearDic = new Dictionary<int, int>();

        //空闲的穿戴位置
        List<int> weardPos = new List<int>(6) { 0, 1, 2, 3, 4, 5, 6 };

        // Worn items are keyed by m_No with their slot index, so they can be recognised after
        // sorting.
        for (int i = 0; i < yyc.m_Equipments.GetLength(1); i++)
        {
            YYEquipment equip = yyc.m_Equipments[(tmpIndex) - 1, i];

            if (equip.m_Id != 0)
            {
                compareEquip.Add(equip);
                //记录当前的穿戴位置
                currWearDic.Add(equip.m_No, i);
            }
        }

        int currPackage = _packagePanel.GetPackageLevel();
        foreach (YYEquipment equip in equipmentBag)
        {
            // Only bag items whose star matches the current package are candidates.
            if (equip.m_Id != 0 && equip.m_EqProperty.m_Star == currPackage)
            {
                compareEquip.Add(equip);
            }
        }

        // Sorting uses YYEquipment.CompareTo, strongest first, and the first six after sorting are
        // the best set.
        compareEquip.Sort((YYEquipment pack1, YYEquipment pack2) => {
            return pack2.CompareTo(pack1);
        });

        // 应该穿戴上去的装备
        int takeCount = System.Math.Min(6, compareEquip.Count);
        // With fewer than six candidates, all of them are kept.
        noWearEquipments = compareEquip.Take(takeCount).ToList<Fentedor.Equipment.YYEquipment>();
        //当前穿戴的装备pos，应该穿戴装备剔除掉相同的装备no
        List<YYEquipment> needWearEquipments = new List<YYEquipment>();
        // A top item that is already worn keeps its slot: that slot leaves the free list and the
        // item is not requested again.
        needWearEquipments = noWearEquipments.FindAll(pack => {
            // 当前包裹有装备
            if (currWearDic.ContainsKey(pack.m_No))
            {
                int pos = currWearDic.TryGet(pack.m_No);
                weardPos.Remove(pos);
                return false;
            }
            return true;
        });
        int needWearEquipCount = needWearEquipments.Count;

        List<YYCharacterModel.WearReqInfo> wearRequestList = new List<YYCharacterModel.WearReqInfo>(needWearEquipCount);

        int count = 0;
        int currPveLevel = InitData.instance.GetCurrentPve();

        // Candidates go, in sorted order, to the free slots from 0 upward.
        for (int i = 0; i < 6; i++)
        {
            if (count < needWearEquipCount && weardPos.Contains(i))
            {
                // A candidate whose m_Con is above the current PvE progress is skipped, but count
                // still advances, so it leaves that slot empty and the next candidate takes the
                // next free slot.
                if (needWearEquipments[count].m_EqProperty.m_Con <= currPveLevel)
                {
                    YYCharacterModel.WearReqInfo wearInfo = new YYCharacterModel.WearReqInfo();
                    wearInfo.no = needWearEquipments[count].m_No;
                    wearInfo.star = needWearEquipments[count].m_EqProperty.m_Star;
                    wearInfo.pos = i;
                    //共享数据
                    wearRequestList.Add(wearInfo);
                }
                count++;
            }
        }

        return wearRequestList;
    }

    /// <summary>
    /// 装备强化
    /// </summary>
    void DoUpgradeEquipment()
    {
        // Coins are checked before the level cap, so a max-level item with too few coins opens the
        // buy-coin dialog, not the max-level tip.
        int currSuns = InitData.instance.GetCurrentCoins();
        int lv = curEquipment.m_Sl + 1;
        int costVal = EquipmentConfig.GetInstance().GetUpgradeCost(lv);
        // Cost is the upgrade-table cost for the next level times m_proc, cast to int.
        costVal = (int)(curEquipment.m_EqProperty.m_proc * costVal);

        bool haveSuns;
        // Coins equal to the cost are enough; fewer open the buy-coin dialog.
        if (currSuns >= costVal)
        {
            haveSuns = true;
        }
        else
        {
            haveSuns = false;
        }

        bool isBelowMaxLevel = curEquipment.m_Sl < EquipmentConfig.MAX_LEVEL;
        if (haveSuns)
        {
            if (isBelowMaxLevel)
            {
                // The model does the upgrade and the coin deduction; the button handler then moves
                // the guide on.
                YYCharacterModel.GetInstance().Upgrade(curEquipment, costVal);
            }
            else
            {
                CommonUtils.ShowTips(Language.getString("已经达到强化上限!"));
            }
        }
        else
        {
            TestClick.instance.ShowDialogBuyCoin();
        }
    }


    /// <summary>
    /// 一键穿戴
    /// </summary>
    void DoWearOneKey()
    {
        // Sends the request only when at least one slot change was found; otherwise it just logs.
        List<YYCharacterModel.WearReqInfo> reqEquipNos = GetOneKeyEquipments();
        if (reqEquipNos.Count > 0)
        {
            YYCharacterModel.GetInstance().EquipOneKey(reqEquipNos);
        }
        else
        {
            DebugCustom.Log("DoWearOneKey..............noEquips");
        }
    }

    public void UpdateOneKey()
    {
        // Unity's bool conversion is false for a null or destroyed object, so the call is skipped
        // until the button exists.
        if (ui_wearOneKey)
        {
            ui_wearOneKey.SetActive(true);
        }
    }

    /// <summary>
    /// Holds one item's hp, attack, defence and fire at one chosen level, computed from config
    /// tables.
    /// </summary>
    public class EquipInfo : MonoBehaviour
    {
        public int m_Hp;
        public float m_HpAdd;
        public int m_Atk;
        public float m_AtkAdd;
        public int m_Def;
        public float m_DefAdd;
        public int lv;



        public int m_fire;

        /// <summary>
        /// Base stats come from the config row for the id, then InitEquipment adds the level bonus
        /// and GetTotalFire derives fire from the result, in that order.
        /// </summary>
        public void ParseFromEquip(Fentedor.Equipment.YYEquipment eqiup, int tlv)
        {
            // The config row, since eqiup.m_EqProperty already holds the bonus of its own level.
            EquipmentProperty property = EquipmentConfig.GetInstance().GetEquipmentProperty(eqiup.m_Id);
            m_Hp = property.m_Hp;
            m_HpAdd = property.m_HpAdd;
            m_Atk = property.m_Atk;
            m_AtkAdd = property.m_AtkAdd;
            m_Def = property.m_Def;
            m_DefAdd = property.m_DefAdd;
            InitEquipment(tlv);
            GetTotalFire();
        }

        private void InitEquipment(int lv)
        {
            // With no upgrade row for lv, the base stats stay as they are.
            EquipmentUpgrade equipmentUpgrade = EquipmentConfig.GetInstance().GetEquipmentUpgrade(lv);
            if (equipmentUpgrade != null)
            {
                // The bonus is the add rate times the upgrade row, truncated to int. Example:
                // m_HpAdd 1.5 with upgrade m_Hp 10 adds 15.
                m_Hp += (int)(m_HpAdd * equipmentUpgrade.m_Hp);
                m_Atk += (int)(m_AtkAdd * equipmentUpgrade.m_Atk);
                m_Def += (int)(m_DefAdd * equipmentUpgrade.m_Def);
            }
        }

        /// <summary>
        /// Fire is a weighted sum of hp, attack and defence using the weapon config ratios, cast to
        /// int; hp 100, atk 20, def 10 with ratios 0.1, 1 and 0.5 give 10 + 20 + 5 = 35.
        /// </summary>
        public void GetTotalFire()
        {
            WeaponConfig.Max max = InitData.instance.wconfigs.gunmax;
            m_fire = (int)(m_Hp * max.hppro + m_Atk * max.atkpro + m_Def * max.defpro);
        }
    }
}
