/// <summary>
/// 角色属性类
/// </summary>
namespace Fentedor.Charater
{
    /// <summary>
    /// Plain holder for a character's identity, display and combat stats, all settable properties
    /// with no validation.
    /// </summary>
    public class YYCharaterInfo
    {
        public int m_id { get; set; }
        public string m_name { get; set; }
        public int m_type { get; set; }
        public int m_sex { get; set; }
        public string m_avatar { get; set; }

        public int m_hp { get; set; }
        public int m_def { get; set; }
        public int m_atk { get; set; }

        /// <summary>
        /// Builds a new instance and copies all eight properties one by one, so changing a stat on
        /// the clone leaves the source untouched; the two strings are shared references, which is
        /// harmless because strings are immutable.
        /// </summary>
        public YYCharaterInfo Clone()
        {
            YYCharaterInfo item = new YYCharaterInfo();
            item.m_id =this.m_id ;
            item.m_name =this.m_name ;
            item.m_type =this.m_type ;
            item.m_sex =this.m_sex ;
            item.m_avatar =this.m_avatar ;

            item.m_hp =this.m_hp ;
            item.m_def =this.m_def ;
            item.m_atk =this.m_atk ;

            return item;
        }
        
    }
}
