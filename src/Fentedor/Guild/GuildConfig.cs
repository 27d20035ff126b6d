/*
 * Holds guild design data read from one JSON text resource: office titles by id, create costs by
 * type, and a member limit. GetInstance hands out one shared instance, and LoadGuildConfig must
 * run on it before the getters, because the dictionaries are only created while loading. The same
 * text is parsed twice, once for the "title" array and once for the "guild" object. Parse errors
 * are logged instead of thrown, so loading can finish with partial data.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;

namespace Fentedor.Guild
{
    /// <summary>
    /// 公会配置策划数据
    /// </summary>
    public class GuildConfig
    {
        /// <summary>
        /// 文件名
        /// </summary>
        private const string m_FileName = "guild_config";
        /// <summary>
        /// 职位信息
        /// </summary>
        private Dictionary<int, string> m_OfficeConfig;
        /// <summary>
        /// 创建消耗
        /// </summary>
        private Dictionary<string, int> m_CreateConsum;
        /// <summary>
        /// 最大成员数
        /// </summary>
        private int m_MaxMember;

        /// <summary>
        /// Shared instance, created lazily under m_Lock so concurrent first calls all receive the
        /// same object.
        /// </summary>
        private static GuildConfig m_Instance;

        public GuildConfig()
        {
        }

        private static object m_Lock = new object();

        public static GuildConfig GetInstance()
        {
            lock (m_Lock)
            {
                if (m_Instance == null)
                {
                    m_Instance = new GuildConfig();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// 加载配置文件
        /// </summary>
        public void LoadGuildConfig()
        {
            TextAsset asset = Resources.Load<TextAsset>(m_FileName);
            // An empty text stops loading here, leaving the dictionaries and the member limit as
            // they were before the call.
            if (string.IsNullOrEmpty(asset.text)) return;
            LoadOffice(asset.text);
            LoadGuild(asset.text);
        }

        /// <summary>
        /// 获取职位名字
        /// </summary>
        /// <param name="id">职位id</param>
        /// <returns>职位名字</returns>
        public string GetTitleName(int id)
        {
            string name = string.Empty;
            // An unknown id returns null, not the empty string set above, because TryGetValue
            // overwrites name with its default on failure.
            if (m_OfficeConfig.TryGetValue(id, out name))
            {
                return name;
            }
            return null;
        }

        /// <summary>
        /// 创建公会消耗
        /// </summary>
        /// <param name="key">消耗类型</param>
        /// <returns>消耗资源数量</returns>
        public int GetCreateConsum(string key)
        {
            int num = 0;
            if (m_CreateConsum.TryGetValue(key, out num))
            {
                return num;
            }
            // -1 marks a type absent from create_consum, which keeps it distinct from a configured
            // cost of 0.
            return -1;
        }

        /// <summary>
        /// 获取最大成员数
        /// </summary>
        /// <returns>最大成员数</returns>
        public int GetMaxMember()
        {
            return m_MaxMember;
        }

        /// <summary>
        /// 加载公会职位信息
        /// </summary>
        /// <param name="data">数据包</param>
        private void LoadOffice(string data)
        {
            try
            {
                // A fresh dictionary replaces any earlier one, so reloading drops old titles; if
                // parsing fails part way, the entries added before the failure stay.
                m_OfficeConfig = new Dictionary<int, string>();
                JsonData js = JsonMapper.ToObject(data);
                int id = 0;
                string name = string.Empty;
                for (int i = 0; i < js["title"].Count; i++)
                {
                    id = int.Parse(js["title"][i]["id"].ToString());
                    name = js["title"][i]["name"].ToString();
                    // Add throws on a repeated id; the catch below logs it and the rest of the
                    // array is skipped.
                    m_OfficeConfig.Add(id, name);
                }
            }
            catch (Exception ex)
            {
                DebugCustom.LogError(ex);
            }
        }

        /// <summary>
        /// 加载创建公会消耗和成员数
        /// </summary>
        /// <param name="data">数据包</param>
        private void LoadGuild(string data)
        {
            try
            {
                // Rebuilt on each load, like the office table; entries added before a parse error
                // are kept.
                m_CreateConsum = new Dictionary<string, int>();
                JsonData js = JsonMapper.ToObject(data);
                string type = string.Empty;
                int cost = 0;
                for (int i = 0; i < js["guild"]["create_consum"].Count; i++)
                {
                    type = js["guild"]["create_consum"][i]["type"].ToString();
                    cost = int.Parse(js["guild"]["create_consum"][i]["cost"].ToString());
                    m_CreateConsum.Add(type, cost);
                }
                // Read after the cost loop from the apply_limit key, so an error in any cost entry
                // leaves the limit unchanged.
                m_MaxMember = int.Parse(js["guild"]["apply_limit"].ToString());
            }
            catch (Exception ex)
            {
                DebugCustom.LogError(ex);
            }
        }
    }
}
