/*
 * Reads JSON into typed objects from Unity resources, disk files or strings, and writes objects
 * back as JSON text with LitJson. Each reader returns default(T) when its source is missing or
 * empty.
 */
using UnityEngine;
using System.IO;
using LitJson;

public class JsonTools
{
    /// <summary>
    /// 读取文件，并把json解析后返回
    /// </summary>	
    public static T readData<T>(string filePath)
    {
        // Resources.Load takes a path under a Resources folder without the file extension; an
        // asset that is not a TextAsset also gives null here.
        TextAsset asset = Resources.Load(filePath) as TextAsset;
        T result = default(T);
        if (asset != null&&asset.text.Length > 0)
        {
            result = JsonMapper.ToObject<T>(asset.text);
        }
        return result;
    }
    
    public static T readFile<T>(string filePath)
    {
        T result = default(T);
        FileInfo file = new FileInfo(filePath);
        if (file.Exists)
        {
            StreamReader reader = new StreamReader(filePath);
            string json = reader.ReadToEnd();
            reader.Close();
            if (json.Length > 0)
            {
                result = JsonMapper.ToObject<T>(json);
            }
        }
        return result;
    }

    public static T String2Obj<T>(string text)
    {
        T result = default(T);
        if (text != null && text.Length > 0)
        {
            result = JsonMapper.ToObject<T>(text);
        }
        return result;
    }

    public static void saveData<T>(string filePath, T data)
    {

        FileInfo file = new FileInfo(filePath);
        // CreateText creates the file or overwrites an existing one, and WriteLine adds a line
        // break after the JSON.
        StreamWriter writer = file.CreateText();

        string json = JsonMapper.ToJson(data);

        writer.WriteLine(json);
        writer.Close();
        writer.Dispose();


        
    }
    /// <summary>
    /// 把Json对象转换成文本
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public static string Obj2String<T>(T data)
    {
        string json = JsonMapper.ToJson(data);

        return json;

    }

}
