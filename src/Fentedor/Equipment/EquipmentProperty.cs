using Fentedor.Equipment;

namespace Fentedor.Equipment
{
    public class EquipmentProperty
    {
        //编号
        public int m_Id;
		//名称 
		public string m_Name;
		//图标 
		public string m_Icon;
		//装备类型
		public int m_TypeId;
        //初始稀有度（星级）
        public int m_Star;
        //阶级（皮肤）（非必填）
        public int m_Con;
        //生命（必填）
        public int m_Hp;
        //生命加成（非必填）
        public float m_HpAdd;
        //战斗力(非必填)
        public int m_Atk;
        //攻击力加成（非必填）
        public float m_AtkAdd;
        //防御力（必填）
        public int m_Def;
        //防御力加成（非必填）
        public float m_DefAdd;
		//进阶系数
		public float m_proc;
		//出售获得金币
		public int m_sellcoins;
	}

}
