namespace Fentedor.Equipment
{
    /*装备升级属性类用于表示单级*/
    public class EquipmentUpgrade
    {
        //级数
        public int m_Lv;
        //生命值
        public int m_Hp;
        //攻击力
        public int m_Atk;
        //防御力
        public int m_Def;
        //花费金币
        public int m_Costcoins;
        //花费钻石
        public int m_Costcash ;
    }
}
