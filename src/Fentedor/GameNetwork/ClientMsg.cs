/*
 * Builds the common JSON envelope for chat-server messages: empty openid and openkey, version 1,
 * type 0, the player's uid as a string, cmd clientMsg and a body carrying the player's name.
 * Callers overwrite cmd and add body fields before sending.
 */
using System.Net.Sockets;
using LitJson;
using UnityEngine;

namespace Fentedor.GameNetwork
{
    public class ClientMsg
    {
        public LitJson.JsonData m_ClientMsg; 

        public ClientMsg()
        {
            m_ClientMsg = new JsonData();
            m_ClientMsg["openid"] = string.Empty;
            m_ClientMsg["openkey"] = string.Empty;
            m_ClientMsg["ver"] = 1;
            m_ClientMsg["type"] = 0;
            m_ClientMsg["uid"] = InitData.instance.playerDatas.m_Uid.ToString();
            m_ClientMsg["cmd"] = "clientMsg";
            m_ClientMsg["body"] = new JsonData();
            m_ClientMsg["body"]["name"] = InitData.instance.playerDatas.m_Name;
        }
    }
}
