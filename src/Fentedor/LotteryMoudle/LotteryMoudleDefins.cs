/*
 * Gathers the lottery module's fixed settings: the config resource names for panel and item data,
 * the module namespace and display name, a UGUI switch set to false and the data read tool.
 * GetMoudleAndClassName joins the display name and a type's full name with a colon.
 */
using UnityEngine;

namespace Fentedor.LotteryMoudle{
	public class LotteryMoudleDefins {

		public const string LOTTERY_PANEL_JSON_PATH = "lottery_panel_config";
		public const string LOTTERY_ITEM_JSON_PATH = "lottery_group_config";
		public const string LOTTERY_MOUDLE_NAMESPACE = "Fentedor.LotteryMoudle";
		public const string LOTTERY_MOUDLE_NAME = "连抽宝箱系统模块";
		public const bool LOTTERY_USE_UGUI = false;
		public const EDataReadTool DATA_READ_TOOL = EDataReadTool.KJD_Json;

		/// <summary>
		/// Prefixes the module name, for example "&lt;module
		/// name&gt;:Fentedor.LotteryMoudle.LotteryCommand".
		/// </summary>
		public static string GetMoudleAndClassName(System.Type type)
		{
			return LOTTERY_MOUDLE_NAME + ":" + type.FullName;
		}

	}
}
