/*
 * Pairs an equipment type id with its display name.
 */
namespace Fentedor.Equipment
{
    public class EquipmentType
    {
        //装备类型ID
        public int m_TypeId;
        //装备类型名称
        public string m_Name;
    }
}
