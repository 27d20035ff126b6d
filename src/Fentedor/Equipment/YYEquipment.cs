/*
 * Holds one owned equipment piece and rebuilds its stats from config each time its enhance level
 * is set. InitEquipment loads the base property and adds bonuses from the upgrade row one above
 * the level. Upgrade raises the level, rebuilds the stats, recomputes fireVal and spends coins.
 * Instances sort ascending by attack, then hp, then defense.
 */
using System;

namespace Fentedor.Equipment
{
    /// <summary>
    /// 装备数据
    /// </summary>
    public class YYEquipment : IComparable<YYEquipment>
    {
        public int m_Id;//装备Id
        public int m_No;//装备唯一编号
        public int m_Sl;//强化等级
        public EquipmentProperty m_EqProperty;
        public double fireVal;
        public YYEquipment(int id, int no, int lv)
        {
            m_Id = id;
            m_No = no;
            m_Sl = lv;
            // fireVal stays 0 after construction until GetTotalFire or Upgrade runs.
            InitEquipment(m_Sl);
        }


        /// <summary>
        /// 装备强化
        /// </summary>
        /// <param name="coin"></param>
        public void Upgrade(int coin)
        {
            // Nothing here checks coins or the level cap, so the level can rise past MAX_LEVEL
            // while the upgrade row stays capped.
            m_Sl++;
            InitEquipment(m_Sl);
            //战力更新
            GetTotalFire();
            InitData.instance.CosumeCoins(coin);
        }
        public void GetTotalFire()
        {
            var max = InitData.instance.wconfigs.gunmax;
            fireVal=m_EqProperty.m_Hp * max.hppro + m_EqProperty.m_Atk * max.atkpro + m_EqProperty.m_Def * max.defpro;
        }
        /// <summary>
        /// 是否满足穿戴条件
        /// </summary>
        /// <returns></returns>
        public bool CanEquip()
        {
            int curPve = InitData.instance.GetCurrentPve();
            // Equal values pass: a requirement of 5 allows wearing at current pve 5.
            if (m_EqProperty.m_Con <= curPve)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 根据强化等级，计算相关属性
        /// </summary>
        /// <param name="lv"></param>
        private void InitEquipment(int lv)
        {
            m_EqProperty = EquipmentConfig.GetInstance().GetEquipmentProperty(m_Id);
            // The row is the level plus one, capped: level 0 reads row 1, and with MAX_LEVEL 10,
            // levels 9 and above read row 10.
            int upgLv = lv + 1;
            if (upgLv > EquipmentConfig.MAX_LEVEL)
            {
                upgLv = EquipmentConfig.MAX_LEVEL;
            }
            EquipmentUpgrade equipUpg = EquipmentConfig.GetInstance().GetEquipmentUpgrade(upgLv);


            // If either lookup returns null, the base values stay without any bonus.
            if (m_EqProperty != null && equipUpg != null)
            {
                // The bonus is the Add factor times the upgrade row, cut to int, e.g. 1.5 * 10 = 15.
                m_EqProperty.m_Hp += (int)(m_EqProperty.m_HpAdd * equipUpg.m_Hp);
                m_EqProperty.m_Atk += (int)(m_EqProperty.m_AtkAdd * equipUpg.m_Atk);
                m_EqProperty.m_Def += (int)(m_EqProperty.m_DefAdd * equipUpg.m_Def);
            }
        }

        public int CompareTo(YYEquipment other)
        {
            // A tie on attack falls through to hp, then to defense; 0 means all three match.
            int result = m_EqProperty.m_Atk.CompareTo(other.m_EqProperty.m_Atk);
            if (result == 0)
                result = m_EqProperty.m_Hp.CompareTo(other.m_EqProperty.m_Hp);
            if (result == 0)
                result = m_EqProperty.m_Def.CompareTo(other.m_EqProperty.m_Def);
            return result;
        }
    }
}
