/*
 * Plain data holder for one guild as GuildManager parses it. Which fields are filled depends on
 * the reply, and summary entries leave some at defaults.
 */
using System.Collections.Generic;


namespace Fentedor.Guild
{
    public class YYGuild
    {
        public int m_Gid;
        public string m_Name;
        public string m_Icon;
        public string m_Creator;
        public string m_Owner;
        public float m_Exp;
        public int m_Coins;
        public int m_Level;
        /// <summary>
        /// 会员人数
        /// </summary>
        public int m_Mnum;
        public long m_Reg;
        public string m_Desc;
        public int m_Applied;

        public string m_Notice;
        /// <summary>
        /// Starts as an empty list so OnGetGuildInfo can Add members directly.
        /// </summary>
        public List<YYMember> m_Members = new List<YYMember>();
    }
}
