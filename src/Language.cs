/*
 * Loads a key=value translation table for the chosen language and looks up display text by its
 * Chinese source string, which serves as the key. Lookups return translations only after Init has
 * run, and Init ends by refreshing the strings cached in MyText.
 */
using UnityEngine;
using System.Collections.Generic;

public class Language
{
    public const string ENGLISH = "en";
    public const string PERSIAN = "fa";
    public const string ZHCN = "zh-cn";
    public const string CHINESE = "Chinese";
    public static bool hasInitialized = false;
    static string local;
    public static Dictionary<string, string> contents = new Dictionary<string, string>();
    public static void Init(string MyLanguage)
    {
        contents.Clear();
        local = MyLanguage;

        // zh-cn loads no table, because getString returns keys unchanged for it.
        if (MyLanguage == ZHCN)
        {
        }
        else
        {
            string res = InitData.GetOriginalConfigText("language_" + MyLanguage, ".txt");
            if (res != null)
            {
                // Only CRLF ends a line. A line with no '=' or with more than one is skipped, so a
                // value cannot contain '='.
                string[] strings = System.Text.RegularExpressions.Regex.Split(res, "\r\n");
                foreach (string str in strings)
                {
                    string[] strs = System.Text.RegularExpressions.Regex.Split(str, "=");
                    if (strs.Length != 2)
                    {
                        continue;
                    }
                    // A literal backslash-n in the file becomes a real newline in both key and
                    // value. The first occurrence of a key wins, and later ones are only logged.
                    string key = strs[0].Replace("\\n", "\n");
                    if (!contents.ContainsKey(key))
                    {
                        string value = strs[1].Replace("\\n", "\n");
                        contents.Add(key, value);
                    }
                    else
                    {
                        Debug.Log("重复了"+strs[0]);
                    }
                
                }
            }
        }
        hasInitialized = true;
        MyText.InitText();
    }
    public static string getString(string key)
    {
        
        // Missing translations and calls made before Init fall back to the key text.
        if (local == ZHCN)
        {
            return key;
        }
        if (hasInitialized&&contents.ContainsKey(key))
        {
            string result = contents[key];
            return result;
        }
        else
        {
            return key;
        }
    }
}
