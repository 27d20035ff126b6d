/*
 * Holds received chat messages in memory as a lazily created singleton. AddMsg decodes each
 * incoming message into a name-and-text line and files it by command into the world or team list,
 * and into the rolling list for every command. ChatLogic reads the world and team lists by index,
 * so nothing is removed from them, while ChatRolling consumes the rolling list from the front.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using LitJson;
using System;

//聊天管理
public class ChatMrg {  
    private static ChatMrg m_Instance = null;
    private List<string> m_WorldMsg = new List<string>();
    private List<string> m_TeamMsg = new List<string>();
    private List<string> m_RollMsg = new List<string>();
    public enum MsgType{
        eWorldMsg = 0,
        eRollMsg  = 1,
        eTeamMsg  = 2,
    }
    public ChatMrg() {}
    private static object m_Lock = new object();

    public static ChatMrg GetInstance() {
        // Creation happens under a lock, so concurrent first calls share one instance.
        lock (m_Lock) {
            if (m_Instance == null) {
                m_Instance = new ChatMrg();
            }
            return m_Instance;
        }
    }
    public void AddMsg(string cmd, JsonData data) {
        // Name and msg arrive as Base64-encoded UTF-8, and msg is further URI-unescaped. Invalid
        // Base64 throws before anything is stored.
        string name = Encoding.UTF8.GetString(System.Convert.FromBase64String(data["body"]["name"].ToString()));
		string msg = System.Uri.UnescapeDataString(Encoding.UTF8.GetString(System.Convert.FromBase64String(data["body"]["msg"].ToString())));
        string info = name + "：" + msg;
        DebugCustom.Log("服务器传过来的数据为:" + info);
        switch(cmd) {
            case "broadcast":
                m_WorldMsg.Add(info);
                break;
            case "guildMsg":
                m_TeamMsg.Add(info); 
                break;
            default:
                break;
        }
        // Messages with an unknown command still reach the rolling list.
        m_RollMsg.Add(info);
    }

    /// <summary>
    /// Returns the live internal list, not a copy, so callers see later additions. An unrecognised
    /// type gives a new empty list.
    /// </summary>
    public List<string> GetMsg(MsgType type) {
        List<string> l = new List<string>();
        switch (type) {
            case MsgType.eWorldMsg:
                l = m_WorldMsg;
                break;
            case MsgType.eTeamMsg:
                l = m_TeamMsg;
                break;
            case MsgType.eRollMsg:
                l = m_RollMsg;
                break;
        }
        return l;
    }
    /// <summary>
    /// Works as a queue: returns and removes the oldest rolling message, or an empty string when
    /// none is left.
    /// </summary>
    public string GetRollingMsg() {
        string msg = string.Empty;
        if (m_RollMsg.Count > 0) {
            msg = m_RollMsg[0];
            m_RollMsg.RemoveAt(0);
        }        
        return msg;
    }
    /// <summary>
    /// Returns an empty string when index is at or past the end, which ChatLogic treats as no new
    /// message.
    /// </summary>
    public string GetWorldMsg(int index) {
        string msg = string.Empty;
        if (index < m_WorldMsg.Count) {
            msg = m_WorldMsg[index];           
        }
        return msg;
    }
    public string GetTeamMsg(int index) {
        string msg = string.Empty;
        if (index < m_TeamMsg.Count) {
            msg = m_TeamMsg[index];
        }
        return msg;
    }
}
