/*
 * Adds a Dictionary lookup that returns the value type's default when the key is absent.
 */
using System.Collections.Generic;

public static class DictionaryExtension
{
	/// <summary>
	/// 取值，键不存在时返回默认值
	/// </summary>
	public static Tvalue TryGet<Tkey, Tvalue>(this Dictionary<Tkey, Tvalue> dict, Tkey key)
	{
		Tvalue value;
		dict.TryGetValue(key, out value);
		return value;
	}
}
