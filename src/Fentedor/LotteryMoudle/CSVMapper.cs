/*
 * Turns CSV text into a list of objects. The text is parsed into a CSVTable, then each row becomes
 * a new T whose public fields named like a column header receive that column's string value.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Fentedor.LotteryMoudle
{
	public class CSVMapper
	{
		private static CSVTable LoadTable(string text)
		{
			return new CSVTable(text);
		}

		/// <summary>
		/// 按表头名称把每一行的值写入同名字段
		/// </summary>
		private static List<T> CSVTableToList<T>(CSVTable table)
		{
			List<T> result = new List<T>();
			List<FieldInfo> fields = new List<FieldInfo>(typeof(T).GetFields());

			for (int row = 0; row < table.rowItems.Length; row++)
			{
				CSVRowItem rowItem = table.rowItems[row];
				T item = Activator.CreateInstance<T>();
				for (int col = 0; col < table.colItems.Length; col++)
				{
					string head = table.heads[col];
					// Headers with no matching field are skipped and null cells leave the field at
					// its default; SetValue assigns the raw string, so a matching non-string field
					// would make it throw.
					FieldInfo field = fields.Find(f => f.Name == head);
					if (field != null && rowItem.Values[col].StrValue != null)
					{
						field.SetValue(item, rowItem.Values[col].StrValue);
					}
				}
				result.Add(item);
			}
			return result;
		}

		public static List<T> ToObject<T>(string text)
		{
			return CSVTableToList<T>(LoadTable(text));
		}
	}
}
