/*
 * Binds one equipment entry to a package slot's widgets and sends its button press to equipping,
 * upgrading or selling through YYCharacterModel, depending on the mode set by setType. InitItem
 * must run first, because it finds the icon and level widgets and stores the equipment that every
 * action reads. An upgrade checks coins first, which also stores the cost passed on to the model.
 * It then checks the level cap and refreshes the "+N" label afterward.
 */
using UnityEngine;
using Fentedor.Equipment;
using Fentedor.Charater;

public class YYItem : MonoBehaviour
{


    private UISprite m_Icon;
    private UILabel m_Level;


    private int m_No;
    private PackagePanel.PackageType m_Type;
    private YYEquipment m_Equipment;

    public YYEquipment equipData { get { return m_Equipment; } }

    private Vector3[] m_Position = new Vector3[3];

    private int needCoin;
    /// <summary>
    /// 初始化组件
    /// </summary>
    private void InitComponent()
    {
        // Both children must exist under avatar, or the GetComponent call on a null transform
        // throws.
        m_Icon = transform.FindChild("avatar/icon").GetComponent<UISprite>();
        m_Level = transform.FindChild("avatar/level").GetComponent<UILabel>();
        m_Level.enabled = false;
    }

    public void InitItem(YYEquipment equipment)
    {
        InitComponent();
        m_No = equipment.m_No;
        m_Equipment = equipment;


        m_Icon.spriteName = equipment.m_EqProperty.m_Icon;

        string[] Quality = new string[] { string.Empty,"square6", "square2", "square3", "square4" ,"square5" };

        var itemdata = GoodsItemUtils.GetItemById(equipment.m_Id);

        // quality indexes the array directly, so it must lie from 0 to 5; the same name sets both
        // the widget sprite and the button's normal sprite.
        transform.GetComponent<UISprite>().spriteName = Quality[itemdata.quality];
        transform.GetComponent<UIButton>().normalSprite = Quality[itemdata.quality];

        setLevleText();
    }

    private void ShowProperty()
    {
    }

    /// <summary>
    /// 设置设备类型
    /// </summary>
    /// <param name="type"></param>
    public void setType(PackagePanel.PackageType type)
    {
        m_Type = type;
    }

    /// <summary>
    /// 回调
    /// </summary>
    /// <param name="obj"></param>
    public void CallbackFunc(GameObject obj)
    {
        string objName = obj.name;//响应按钮的名称

        // Presses from any other object are ignored, and a mode outside the three listed does
        // nothing.
        if (objName == "button")
        {
            if (m_Type == PackagePanel.PackageType.eEquipment)
            {
                Equip();
            }
            else if (m_Type == PackagePanel.PackageType.eUpgrade)
            {
                Upgrade();
            }
            else if (m_Type == PackagePanel.PackageType.eSale)
            {
                Sale();
            }
        }
       
    }

    /// <summary>
    /// 装备功能
    /// </summary>
    private void Equip()
    {
        YYCharacterModel.GetInstance().Equip(m_Equipment);
    }

    /// <summary>
    /// 升级功能
    /// </summary>
    private void Upgrade()
    {
        // EnoughCoin must run before the model call, because it sets needCoin.
        if (EnoughCoin())
        {
            if (CanUpgrade())
            {
                YYCharacterModel.GetInstance().Upgrade(m_Equipment, needCoin);
                setLevleText();
            }
            else {
                Tips.instance.ShowTips(Language.getString("已经达到强化上限!"));
            }
        }
        else {
            Tips.instance.ShowTips(Language.getString("当前金币不足，无法强化该道具！"));
        }
    }

    private void Sale()
    {
        YYCharacterModel.GetInstance().Sale(m_Equipment);
    }
    /// <summary>
    /// 能否装备
    /// </summary>
    /// <returns></returns>
    private bool CanEquip()
    {
        int curPve = InitData.instance.GetCurrentPve();
        // A requirement equal to the current pve passes.
        if (m_Equipment.m_EqProperty.m_Con <= curPve)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 能否升级
    /// </summary>
    /// <returns></returns>
    private bool CanUpgrade()
    {
        // An item at MAX_LEVEL or above can't be raised further.
        if (m_Equipment.m_Sl >= EquipmentConfig.MAX_LEVEL)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 足够的钱升级
    /// </summary>
    /// <returns></returns>
    private bool EnoughCoin()
    {
        int curCoin= InitData.instance.GetCurrentCoins();
        int upLevel = m_Equipment.m_Sl+1;
        needCoin = EquipmentConfig.GetInstance().GetUpgradeCost(upLevel);

        // Coins must exceed the cost, so holding exactly the cost is refused.
        if (curCoin > needCoin)
        {
            return true;
        }
        return false;
    }

    private void setText(PackagePanel.PackageType type)
    {
    }

    private void setLevleText()
    {
        if (m_Equipment.m_Sl > 0)
        {
            m_Level.enabled = true;
            // Level 3 shows as "+3", and level 0 hides the label.
            m_Level.text = "+" + m_Equipment.m_Sl;
        }
        else {
            m_Level.enabled = false;
        }
    }
}
