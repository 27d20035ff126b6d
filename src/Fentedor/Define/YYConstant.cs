/*
 * Holds shared equipment limits and the resource and save-file paths used by the equipment
 * screens.
 */
using UnityEngine;

using Fentedor.Equipment;
using Fentedor.Charater;

namespace Fentedor.Define
{
    public class YYConstant
    {
        public const int MAX_EQUIPMENT_NUM = 6;
        public const int MAX_PACKAGE_LEVEL = 5;
    }

    public class YYFilePath
    {
        public static string CHARACTER_CONFIG = "Equipment/config/character_config";
        public static string EQUIPMENT_CONFIG = "Equipment/config/equips_config";

        /// <summary>
        /// These are static fields rather than constants, so the paths are built from
        /// Application.persistentDataPath when the class is first used.
        /// </summary>
        public static string CHARACTER_DATA = Application.persistentDataPath + "/CharacterData.json";
        public static string EQUIPMENT_DATA = Application.persistentDataPath + "/EquipmentData.json";

        /// <summary>
        /// These are Resources-relative paths, which PackagePanel passes to Resources.Load.
        /// </summary>
        public static string ITEM_PREFAB = "Equipment/prefab/item";
        public static string ITEM_SALE_PREFAB = "Equipment/prefab/itemSale";

    }
}
