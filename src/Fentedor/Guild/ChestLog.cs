using System.Collections.Generic;

namespace Fentedor.Guild
{
    /// <summary>
    /// One entry in the chest-opening log: who opened the chest, what items it held, and when.
    /// </summary>
    public class ChestLog
    {
        /// <summary>
        /// 玩家uid
        /// </summary>
        public int m_Uid;
        /// <summary>
        /// 玩家姓名
        /// </summary>
        public string m_Name;
        /// <summary>
        /// 道具列表
        /// </summary>
        public List<Goods> m_Goods;
        /// <summary>
        /// 开启时间
        /// </summary>
        public long m_Time;
    }

    /// <summary>
    /// 道具
    /// </summary>
    public class Goods
    {
        /// <summary>
        /// 装备id
        /// </summary>
        public int m_Id;
        /// <summary>
        /// 数量
        /// </summary>
        public int m_Count;
    }
}
