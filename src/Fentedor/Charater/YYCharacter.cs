/*
 * Holds a character's base and current stats, and builds the current ones by adding equipment
 * bonuses onto a copy of the base. A weighted sum of the current stats gives the fire value.
 * UpdateCharacter needs m_Equipments to be filled, and it refreshes fireVal at its end.
 */
using Fentedor.Equipment;

namespace Fentedor.Charater
{
    /// <summary>
    /// 角色信息
    /// </summary>
    public class YYCharacter
    {
        public int m_characterId;//角色Id

        public YYCharaterInfo m_baseCharacterInfo;
        public YYCharaterInfo m_curCharacterInfo;
        public YYEquipment[,] m_Equipments;
        private double fireVal;
        public YYCharacter()
        {
            m_baseCharacterInfo = CharacterConfig.GetInstance().GetCharacterProperty();
            m_curCharacterInfo = m_baseCharacterInfo.Clone();
        }

        /// <summary>
        /// 更新属性
        /// </summary>
        public void UpdateCharacter()
        {
            // Starting again from a fresh copy keeps bonuses from piling up over repeated calls.
            m_curCharacterInfo = m_baseCharacterInfo.Clone();

            for (int i = 0; i < m_Equipments.GetLength(0); i++)
            {
                for (int j = 0; j < m_Equipments.GetLength(1); j++)
                {
                    YYEquipment equipment = m_Equipments[i, j];

                    // A slot with Id 0 or no property adds nothing, but every cell must still hold
                    // an object, because m_Id is read directly.
                    if (equipment.m_Id != 0 && equipment.m_EqProperty != null)
                    {
                        m_curCharacterInfo.m_hp += equipment.m_EqProperty.m_Hp;
                        m_curCharacterInfo.m_atk += equipment.m_EqProperty.m_Atk;
                        m_curCharacterInfo.m_def += equipment.m_EqProperty.m_Def;

                    }
                }
            }
            GetTotalFire();
        }
        public double GetTotalFire() {
            var max = InitData.instance.wconfigs.gunmax;
            // Example: hp 100, atk 20 and def 10 with weights 0.1, 1 and 0.5 give 10 + 20 + 5 =
            // 35.
            fireVal = m_curCharacterInfo.m_hp * max.hppro + m_curCharacterInfo.m_atk * max.atkpro + m_curCharacterInfo.m_def * max.defpro;
            return fireVal;
        }

    }
}
