/*
 * Holds parsed CSV data in two shapes. A column item keeps a fixed-size value array plus a lookup
 * from each value's string form back to its position, and a row item pairs a value array with a
 * name-to-index map.
 */
using System.Collections.Generic;

namespace Fentedor.DataTool
{
    public class CSVColItem
    {
        public EBaseType type;
        public string Head;
        public CSVValue[] values;

        /// <summary>
        /// mapping KeyName->index
        /// </summary>
        public Dictionary<string, int> indexForValue = new Dictionary<string, int>();

        public CSVColItem(string head, EBaseType type, int itemCount)
        {
            Head = head;
            this.type = type;
            // SetValue needs indexes below itemCount. When two values share a StrValue the later
            // index wins, so "a" set at 0 and then at 2 maps to 2.
            values = new CSVValue[itemCount];
        }

        /// <summary>
        /// set a item value
        /// </summary>
        public void SetValue(int index, CSVValue value)
        {
            //值设定
            values[index] = value;
            //缓存下关键字与位置的映射关系
            indexForValue[value.StrValue] = index;
        }
    }

    public class CSVRowItem
    {
        public Dictionary<string, int> IndexForAttribName;
        public CSVValue[] Values;

        public CSVRowItem(CSVValue[] value, Dictionary<string, int> indexForAttribName)
        {
            // The map is kept by reference, so rows built with the same dictionary share it.
            IndexForAttribName = indexForAttribName;
            Values = value;
        }
    }
}
