/*
 * Holds the equipment tables parsed from one JSON text: type names, per-item properties and
 * per-level upgrade rows, each keyed by its integer id or level. GetInstance hands out one shared
 * object, ParserEquipmentConfig fills its three dictionaries, and the getters then look entries up
 * by key. Lookups made before parsing, or for unknown keys, return null, -1 or 0 depending on the
 * getter, rather than throwing. MAX_LEVEL is a static value set as a side effect of parsing the
 * upgrade table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Fentedor.Equipment;

namespace Fentedor.Equipment
{
    /// <summary>
    /// 装备配置类
    /// </summary>
    public class EquipmentConfig 
    {
        /// <summary>
        /// Created lazily by GetInstance, which is the only code here that sets it.
        /// </summary>
        private static EquipmentConfig m_Instance;
        /// <summary>
        /// Keyed by type id; each parse replaces the whole table rather than merging into it.
        /// </summary>
        public Dictionary<int, EquipmentType> m_EqType = new Dictionary<int, EquipmentType>();
        /// <summary>
        /// Keyed by equipment id; GetEquipmentProperty hands out copies of these entries, not the
        /// stored objects.
        /// </summary>
        public Dictionary<int, EquipmentProperty> m_EqProperty = new Dictionary<int, EquipmentProperty>();
        /// <summary>
        /// Keyed by upgrade level, as given in the JSON lv field.
        /// </summary>
        public Dictionary<int, EquipmentUpgrade> m_EqUpgrade = new Dictionary<int, EquipmentUpgrade>();

        /// <summary>
        /// Count of rows in the last parsed upgrade array, so rows for levels 1 to 20 make it 20;
        /// it stays 0 until a text with an upgrade key is parsed.
        /// </summary>
        public static int MAX_LEVEL = 0 ;

        private static object m_Lock = new object();

        public static EquipmentConfig GetInstance()
        {
            lock (m_Lock)
            {
                if (m_Instance == null)
                {
                    m_Instance = new EquipmentConfig();
                }
            }
            return m_Instance;
        }

        /// <summary>
        /// 解析服务器数据
        /// </summary>
        public void ParserEquipmentConfig(string txt)
        {
            // A null text leaves all three tables as they were.
            if (txt != null)
            {
                try
                {
                    // If the text is not valid JSON, this throws before any table is replaced, so
                    // the previous data survives and the error is only logged.
                    LitJson.JsonData jd = LitJson.JsonMapper.ToObject(txt);
                    // Each helper returns a new dictionary, which is empty when its key is absent,
                    // so a text without typename clears the type table.
                    m_EqType = GetType(jd);
                    m_EqProperty = GetProperty(jd);
                    m_EqUpgrade = GetUpgrade(jd);
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                }
            }
        }

        /// <summary>
        /// 获取装备类型
        /// </summary>
        public EquipmentType GetEquipmentType(int id)
        {
            EquipmentType t = new EquipmentType();
            // Returns the stored instance itself, so a caller that edits it changes the shared
            // table.
            if (m_EqType.TryGetValue(id, out t))
            {
                return t;
            }
            return null;
        }
        /// <summary>
        /// 获取装备信息
        /// </summary>
        public EquipmentProperty GetEquipmentProperty(int id)
        {
            EquipmentProperty prop = new EquipmentProperty();
            // Unlike the other getters, this returns a fresh copy filled by SetEquipmentProperty,
            // so callers may modify it without affecting m_EqProperty.
            if (m_EqProperty.ContainsKey(id))
            {
                EquipmentProperty p = new EquipmentProperty();
                m_EqProperty.TryGetValue(id, out p);

                SetEquipmentProperty(p, prop);
                return prop;
            }
            return null;
        }

        /// <summary>
        /// Copies all fourteen fields from the stored entry; a field added to EquipmentProperty
        /// must also be added here, or copies will carry its default value.
        /// </summary>
        private void SetEquipmentProperty(EquipmentProperty fromItem, EquipmentProperty toItem)
        {
            toItem.m_Id = fromItem.m_Id;
            toItem.m_Atk = fromItem.m_Atk;
            toItem.m_AtkAdd = fromItem.m_AtkAdd;
            toItem.m_Con = fromItem.m_Con;
            toItem.m_Def = fromItem.m_Def;
            toItem.m_DefAdd = fromItem.m_DefAdd;
            toItem.m_Hp = fromItem.m_Hp;
            toItem.m_HpAdd = fromItem.m_HpAdd;
            toItem.m_Icon = fromItem.m_Icon;
            toItem.m_Name = fromItem.m_Name;
            toItem.m_Star = fromItem.m_Star;
            toItem.m_proc = fromItem.m_proc;
            toItem.m_TypeId = fromItem.m_TypeId;
            toItem.m_sellcoins = fromItem.m_sellcoins;
        }

        /// <summary>
        /// 获取强化信息
        /// </summary>
        public EquipmentUpgrade GetEquipmentUpgrade(int lv)
        {
            EquipmentUpgrade upgrade = new EquipmentUpgrade();
            if (m_EqUpgrade.TryGetValue(lv, out upgrade))
            {
                return upgrade;
            }
            return null;
        }

        /// <summary>
        /// 获取升级花费
        /// </summary>
        /// <param name="lv"></param>
        /// <returns></returns>
        public int GetUpgradeCost(int lv)
        {
            EquipmentUpgrade upgrade = new EquipmentUpgrade();
            // -1 marks a level with no upgrade row, such as a level missing from the upgrade
            // table; callers must not treat it as a price.
            if (m_EqUpgrade.TryGetValue(lv, out upgrade))
            {
                return upgrade.m_Costcoins;
            }
            return -1;
        }
        /// <summary>
        /// 获取出售花费
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetSellCoins(int id)
        {
            // An unknown id yields 0 rather than an error, which a caller cannot tell apart from
            // an item that sells for nothing.
            int sellCoins = 0;
            EquipmentProperty ep = new EquipmentProperty();
            if (m_EqProperty.TryGetValue(id, out ep))
            {
                sellCoins = ep.m_sellcoins;
            }
            return sellCoins;
        }
        /// <summary>
        /// 获取装备类型数据
        /// </summary>
        private Dictionary<int, EquipmentType> GetType(LitJson.JsonData jd)
        {
            Dictionary<int, EquipmentType> dic = new Dictionary<int, EquipmentType>();

            // The cast works because LitJson's JsonData implements IDictionary for JSON objects; a
            // missing key yields an empty table instead of an exception from the indexer.
            if (((IDictionary)jd).Contains("typename"))
            {
                try
                {
                    // Each row must carry typeId and name; the name is passed through
                    // Language.getString before it is stored.
                    for (int i = 0; i < jd["typename"].Count; i++)
                    {
                        EquipmentType item = new EquipmentType();
                        item.m_TypeId = (int)jd["typename"][i]["typeId"];
                        item.m_Name = Language.getString( jd["typename"][i]["name"].ToString());

                        // A duplicate typeId makes Add throw; the catch then ends the loop,
                        // keeping only the rows read before the duplicate.
                        dic.Add(item.m_TypeId, item);
                    }
                }
                catch (Exception)
                {
                    Debug.LogError("[EquipmentConfig]:GetType数据出错！");
                }
            }
            return dic;
        }

        /// <summary>
        /// 获取装备属性数据
        /// </summary>
        private Dictionary<int, EquipmentProperty> GetProperty(LitJson.JsonData jd)
        {
            Dictionary<int, EquipmentProperty> dic = new Dictionary<int, EquipmentProperty>();
            // Same shape as GetType: a missing key gives an empty table, and any bad row ends the
            // loop with the earlier rows kept.
            if (((IDictionary)jd).Contains("equip"))
            {
                try
                {
                    for (int i = 0; i < jd["equip"].Count; i++)
                    {
                        EquipmentProperty item = new EquipmentProperty();
                        // Integer fields use LitJson's explicit int conversion, which throws if
                        // the JSON value is not an int.
                        item.m_Id = (int)jd["equip"][i]["id"];
                        item.m_Name = Language.getString( jd["equip"][i]["name"].ToString());
                        item.m_Icon = jd["equip"][i]["icon"].ToString();
                        item.m_TypeId = (int)jd["equip"][i]["type"];
                        item.m_Star = (int)jd["equip"][i]["star"];
                        item.m_Con = (int)jd["equip"][i]["con"];
                        item.m_Hp = (int)jd["equip"][i]["hp"];
                        // The add and proc fields are parsed from their text form, so both integer
                        // and fractional JSON numbers are accepted.
                        item.m_HpAdd = float.Parse(jd["equip"][i]["hpadd"].ToString());
                        item.m_Atk = (int)jd["equip"][i]["atk"];
                        item.m_AtkAdd = float.Parse(jd["equip"][i]["atkadd"].ToString());
                        item.m_Def = (int)jd["equip"][i]["def"];
                        item.m_DefAdd = float.Parse(jd["equip"][i]["defadd"].ToString());
                        item.m_proc = float.Parse(jd["equip"][i]["proc"].ToString());
                        item.m_sellcoins = (int)jd["equip"][i]["sellcoins"];

                        dic.Add(item.m_Id, item);
                    }
                }
                catch (Exception)
                {
                    Debug.LogError("[EquipmentConfig]:GetProperty数据出错！");
                }
            }
            return dic;
        }


        /// <summary>
        /// 获取强化配置
        /// </summary>
        private Dictionary<int, EquipmentUpgrade> GetUpgrade(LitJson.JsonData jd)
        {
            Dictionary<int, EquipmentUpgrade> dic = new Dictionary<int, EquipmentUpgrade>();
            if (((IDictionary)jd).Contains("upgrade"))
            {
                try
                {
                    for (int i = 0; i < jd["upgrade"].Count; i++)
                    {
                        EquipmentUpgrade item = new EquipmentUpgrade();
                        item.m_Lv = (int)jd["upgrade"][i]["lv"];
                        item.m_Hp = (int)jd["upgrade"][i]["hp"];
                        item.m_Atk = (int)jd["upgrade"][i]["atk"];
                        item.m_Def = (int)jd["upgrade"][i]["def"];
                        item.m_Costcoins = (int)jd["upgrade"][i]["costcoins"];
                        item.m_Costcash = (int)jd["upgrade"][i]["costcash"];

                        dic.Add(item.m_Lv, item);
                    }
                }
                catch (Exception)
                {
                    Debug.LogError("[EquipmentConfig]:GetUpgrade数据出错！");
                }
                // Set from the array length after the loop, even if a row failed and the table
                // holds fewer entries.
                MAX_LEVEL = jd["upgrade"].Count;
            }           
            return dic;
        }
    }
}
