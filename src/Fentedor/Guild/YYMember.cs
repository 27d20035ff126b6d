/*
 * Data holder for one guild member or join applicant.
 */
namespace Fentedor.Guild
{
    public class YYMember
    {
        public int m_Uid;
        public string m_Name;
        public int m_Title;
        public long m_LastLogin;
        public int m_OnLine;

    }
}
