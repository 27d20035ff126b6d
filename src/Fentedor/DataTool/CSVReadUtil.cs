/*
 * Loads CSV text from Resources under the CSV/ folder and passes it, together with BEGIN_INDEX, to
 * CSVMapper. The result is either a list of objects filled through properties or through fields,
 * or a table.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace Fentedor.DataTool
{
    public class CSVReadUtil
    {
        public const string PATH = "CSV/";
        public const int BEGIN_INDEX = 1; //数据定义

        /// <summary>
        /// 目前对象解析只支持unity中的工具类型CSVData
        /// </summary>
        public static List<T> getObjectByCSVReader<T>(string name, bool isByProperty = true)
        {
            // The timing covers both loading and parsing, and it is logged even when the load
            // fails.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            TextAsset textAsset = Resources.Load<TextAsset>(PATH + name);
            // A missing asset leaves result null after the error is logged, so callers get null
            // rather than an empty list.
            List<T> result = null;
            if (null != textAsset)
            {
                if (isByProperty)
                {
                    result = CSVMapper.ToObjectByProperty<T>(textAsset.text, BEGIN_INDEX);
                }
                else
                {
                    result = CSVMapper.ToObjectByField<T>(textAsset.text, BEGIN_INDEX);
                }
            }
            else
            {
                Debug.LogError(" Resources.Load解析路径：" + name + "数据错误");
            }

            sw.Stop();
            Debug.Log("CSV name->" + name + ",load time:" + sw.ElapsedMilliseconds + " 毫秒");
            return result;
        }

        public static CSVTable getCSVTable(string name)
        {
            // name is appended to PATH without a file extension, as Resources.Load expects.
            TextAsset textAsset = Resources.Load<TextAsset>(PATH + name);
            return CSVMapper.getTable(textAsset.text, BEGIN_INDEX);
        }
    }
}
