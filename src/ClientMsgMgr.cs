/*
 * Routes server-sent clientMsg packets by their body.op value. An opJoinGuild op records the new
 * guild id in the player's InitData and also in GameNetwork, so later chat logins send it.
 */
using System.Net.Sockets;
using LitJson;
using UnityEngine;
using Fentedor.GameNetwork;

public class ClientMsgMgr
{
    private const string OP_JOIN_GUILD = "opJoinGuild";
    private static ClientMsgMgr m_Instance;
    private static object m_Lock = new object();

    public static ClientMsgMgr GetInstance()
    {
        lock(m_Lock)
        {
            if (m_Instance == null)
            {
                m_Instance = new ClientMsgMgr();
            }
            return m_Instance;
        }
    }

    public ClientMsgMgr()
    {

    }

    public void HandleClientMsg(LitJson.JsonData msg)
    {
        // Expects msg.body.op to exist. Any op other than opJoinGuild falls to default and is
        // ignored.
        string op_cmd = msg["body"]["op"].ToString();
        switch(op_cmd)
        {
            case OP_JOIN_GUILD:
                int gid = (int)msg["body"]["gid"];
                InitData.instance.JoinGuild(gid);
                // Keeps GameNetwork's guild in step, so the next ClientLogin sends this gid.
                GameNetwork.GetInstanc().UpdateUserGuild(gid);
                break;
            default:
                break;
        }
    }
}
