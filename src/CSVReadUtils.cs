/*
 * Loads a CSV file from the Resources "CSV/" folder as a TextAsset and maps its text into a
 * List<T> with CSVMapper. A missing asset logs an error and returns null.
 */
using Fentedor.LotteryMoudle;
using System.Collections.Generic;
using UnityEngine;

public class CSVReadUtils
{
    public const string PATH = "CSV/";//资源目录/Resouces/CSV/xxx.csv

    public static List<T> getObjectByCSVReader<T>(string name)
    {
        TextAsset _config = Resources.Load<TextAsset>(PATH + name);
        List<T> t = null;
        if (_config != null)
        {
            t = CSVMapper.ToObject<T>(_config.text);
            return t;
        }
        else
        {
            Debug.LogError(LotteryMoudleDefins.GetMoudleAndClassName(typeof(JsonReadUtils)) + " Resources.Load解析路径：" + name + "数据错误");
            return t;
        }

    }

}
