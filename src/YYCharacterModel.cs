/*
 * Keeps the client-side state of the character screen: one shared instance holds the bag list, the
 * loaded character with its two-dimensional grid of worn items indexed by set and slot, and the
 * CharacterPanel that displays them. LoadCharacter must run first, since the grid lives on the
 * character it creates. User actions such as equip, unload, upgrade and sale only gather arguments
 * and forward them to EquipmentHelper; the state changes when its callbacks call back into
 * SetCharacterEquipments, SetEquipments and the refresh methods.
 */
using UnityEngine;
using System.Collections.Generic;
using Fentedor.Charater;
using Fentedor.Equipment;
using System.Linq;
using System;


public class YYCharacterModel
{
    private static YYCharacterModel instance;
    private List<YYEquipment> m_EquipmentList = new List<YYEquipment>();
    /// <summary>
    /// Public and set through SetCharacterPanel; the refresh methods and slot lookups read the
    /// package level and current item index from it.
    /// </summary>
    public CharacterPanel uiPanel;


    private YYCharacter m_Character;
    private static object m_Lock = new object();

    public static YYCharacterModel GetInstance()
    {
        lock (m_Lock)
        {
            if (instance == null)
            {
                instance = new YYCharacterModel();
            }
            // Returned inside the lock, so two threads cannot both create an instance.
            return instance;
        }
    }

    public void SetCharacterPanel(CharacterPanel ui)
    {
        uiPanel = ui;
    }

    /// <summary>
    /// 读取角色信息
    /// </summary>
    public void LoadCharacter(LitJson.JsonData data)
    {
        // A new character replaces any previous one, so its grid is rebuilt entirely from data.
        m_Character = new YYCharacter();
        ReadCharacterData(data);
        m_Character.UpdateCharacter();
    }

    /// <summary>
    /// 装备
    /// </summary>
    public void AddEquipment(int id, int count, int eqno = -1)
    {
        for (int i = 0; i < count; i++)
        {
            // With eqno left at -1, each copy gets its own number: if the largest existing number
            // is 7 and count is 2, the items get 8 and 9, because each is added before the next
            // CreateNo. A given eqno is reused for every copy.
            int no = eqno == -1 ? CreateNo() : eqno;
            YYEquipment equipment = new YYEquipment(id, no, 0);
            m_EquipmentList.Add(equipment);
        }
    }

    /// <summary>
    /// 装备物品
    /// </summary>
    public void Equip(YYEquipment equipment)
    {
        if (m_Character == null)
        {
            return;
        }
        int no = equipment.m_No;
        // The slot is the one currently selected in the panel, not a position found from the item.
        int pos = uiPanel._curItemIndex;
        int star = equipment.m_EqProperty.m_Star;
        EquipmentHelper.PutOnEquip(no, pos, star);
    }

    public void EquipOneKey(List<WearReqInfo> list)
    {
        if (m_Character == null)
        {
            return;
        }
        EquipmentHelper.PutOnEquipsOneKey(list);
    }

    /// <summary>
    /// 脱下装备
    /// </summary>
    public void Unload(YYEquipment equipment)
    {
        int no = equipment.m_No;
        int pos = uiPanel._curItemIndex;
        int star = equipment.m_EqProperty.m_Star;
        EquipmentHelper.TakeOffEquip(no, pos, star);
    }

    /// <summary>
    /// 升级
    /// </summary>
    public void Upgrade(YYEquipment equipment, int coin)
    {
        int no = equipment.m_No;
        // Unlike Equip and Unload, the slot comes from where the item sits in the worn grid, and
        // is -1 if it is not worn.
        int pos = GetPosition(equipment);
        int star = equipment.m_EqProperty.m_Star;
        // Requests one level above m_Sl.
        int tolv = equipment.m_Sl + 1;

        EquipmentHelper.UpgradeEquip(no, pos, star,tolv);
    }

    /// <summary>
    /// 出售
    /// </summary>
    public void Sale(YYEquipment equipment)
    {
        int no = equipment.m_No;

        EquipmentHelper.SellEquip(no);
    }

    public void SaleEquipmentCollect(List<int> equipments)
    {
        EquipmentHelper.SellEquipCollect(equipments);
    }

    /// <summary>
    /// 刷新背包
    /// </summary>
    public void UpdatePackage()
    {
        if (uiPanel != null)
        {
            uiPanel.UpdateOneKey();
            uiPanel.UpdateTabLabels();
            uiPanel._packagePanel.UpdatePackage();
            uiPanel.CheckStartGuide();
        }
    }

    public void ResetSaleInfo()
    {
        if (uiPanel != null)
        {
            uiPanel._packagePanel.ShowEquipmentSaleInfo();
        }
    }

    /// <summary>
    /// 刷新角色界面
    /// </summary>
    public void UpdataCharacter()
    {
        m_Character.UpdateCharacter();
        uiPanel.UpdateEquipment();
        uiPanel.RefreshRoleCurrentEquip();
    }

    public YYCharacter getCurCharacter()
    {
        return m_Character;
    }

    public List<YYEquipment> GetEquipments()
    {
        return m_EquipmentList;
    }

    public void SetEquipments(List<YYEquipment> equipments)
    {
        // Replaces the list reference, so a list obtained earlier from GetEquipments no longer
        // reflects the bag.
        this.m_EquipmentList = equipments;
    }
    public void SetCharacterEquipments(YYEquipment[,] equipments)
    {
        this.m_Character.m_Equipments = equipments;
    }

    /// <summary>
    /// 获取当前套装
    /// </summary>
    public List<YYEquipment> GetCharacterEquipments()
    {
        List<YYEquipment> equipList = new List<YYEquipment>();
        YYEquipment equipment;
        // The package level is 1-based while grid rows are 0-based: level 2 reads row 1.
        int index1 = uiPanel._packagePanel.GetPackageLevel();
        for (int i = 0; i < this.m_Character.m_Equipments.GetLength(1); i++)
        {
            equipment = this.m_Character.m_Equipments[index1 - 1, i];
            equipList.Add(equipment);
        }
        return equipList;
    }

    /// <summary>
    /// 获取当前装备
    /// </summary>
    public YYEquipment GetEqiupmentByIndex(int index)
    {
        if (m_Character == null)
        {
            return null;
        }
        int index1 = uiPanel._packagePanel.GetPackageLevel();
        // Slots above 5 return null; the grid width itself is not consulted.
        if (index > 5)
        {
            return null;
        }
        return this.m_Character.m_Equipments[index1 - 1, index];
    }

    /// <summary>
    /// 获取一个可用的背包内装备唯一id
    /// </summary>
    public int CreateNo()
    {
        int no = 0;        
        // An empty bag yields 1, so numbers start at 1.
        if (m_EquipmentList.Count == 0)
        {
           return no += 1;
        }

        // New numbers follow the largest one in the bag, so gaps left by sold items are not
        // reused: with 1, 2 and 5 present, the next is 6.
        no = m_EquipmentList.Max(x => x.m_No);
        no++;
        return no;
    }

    /// <summary>
    /// 解析服务器传来的角色数据
    /// </summary>
    public void ReadCharacterData(LitJson.JsonData data)
    {
        try
        {
            int id, no;
            int star = 0;
            int i0_count = data.Count;
            // The width comes from the first row, so every row must have at least as many slots.
            int i1_count = data[0].Count;

            // The grid is allocated before the loop, so a bad cell leaves every cell not yet
            // filled as null after the error is logged.
            this.m_Character.m_Equipments = new YYEquipment[i0_count, i1_count];
            for (int i = 0; i < i0_count; i++)
            {
                for (int j = 0; j < i1_count; j++)
                {
                    id = (int)data[i][j]["id"];
                    no = (int)data[i][j]["no"];
                    star = (int)data[i][j]["sl"];

                    YYEquipment equipment = new YYEquipment(id, no, star);
                    this.m_Character.m_Equipments[i, j] = equipment;
                }
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
    }

    public void ShowLotteryResult(List<int> result)
    {
    }

    /// <summary>
    /// 获取装备位置
    /// </summary>
    /// <param name="equiment"></param>
    /// <returns></returns>
    private int GetPosition(YYEquipment equiment)
    {
        for (int i = 0; i < this.m_Character.m_Equipments.GetLength(0); i++)
        {
            for (int j = 0; j < this.m_Character.m_Equipments.GetLength(1); j++)
            {
                if (equiment.m_No == this.m_Character.m_Equipments[i, j].m_No)
                {
                    // Returns only the slot column of the first match by m_No, not the row.
                    return j;

                }
            }
        }
        return -1;
    }

    /// <summary>
    /// One entry of a one-key wear request, holding the same three values that a single PutOnEquip
    /// sends.
    /// </summary>
    public class WearReqInfo
    {
        public int pos;
        public int no;
        public int star;
    }
}
