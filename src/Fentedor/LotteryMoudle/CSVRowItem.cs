/*
 * Holds one parsed CSV row: its cell values plus a map from attribute name to index.
 */
using System.Collections.Generic;

namespace Fentedor.LotteryMoudle
{
	public class CSVRowItem
	{
		public Dictionary<string, int> IndexForAttribName;
		public CSVValue[] Values;

		public CSVRowItem(CSVValue[] values, Dictionary<string, int> indexForAttribName)
		{
			IndexForAttribName = indexForAttribName;
			Values = values;
		}
	}
}
