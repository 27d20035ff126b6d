/*
 * Persistent MonoBehaviour that drives the chat connection. Init stores channel, guild and name
 * and asks the HTTP API for the gateway address. OnGetServerInfo then connects ClientSocket, or
 * retries after 10 seconds. Each frame, Update sends a ping once more than 60 seconds have passed
 * while connected. Handle_cmd then takes at most one queued message and dispatches it:
 * connect_succ triggers the login, broadcast and guildMsg go to ChatMrg, and clientMsg goes to
 * ClientMsgMgr.
 */
using System.Net.Sockets;
using LitJson;
using UnityEngine;

namespace Fentedor.GameNetwork
{
	public class GameNetwork : MonoBehaviour {

		//心跳间隔为60秒
		private float m_HeartBeatTime = 60.0f;
		private float m_ReConnectTime = 10.0f; 
		/// <summary>
		/// Created lazily by GetInstanc and cleared by ClientLogout.
		/// </summary>
		private static GameNetwork m_Instanc;
		private static object m_Lock = new object();
		private float m_IntervalTime = 0;
        private float m_IntervalTime2 = 0;
		//当前频道号
		private int m_Chnl = 1;
        //公会ID
        private int m_Guild; 
        //得到地址
        private bool m_GetAddr; 
        //自己名字
        private string m_UserName = string.Empty; 

        public int Channel
        {
            get
            {
                return m_Chnl;
            }
        }

        public int Guild
        {
            get
            {
                return m_Guild;
            }
        }

        public string UserName
        {
            get
            {
                return m_UserName;
            }

        }

        void Update()
        {
            m_IntervalTime += Time.deltaTime;
            // The timer resets only when a ping is sent. After time spent disconnected, the first
            // frame that is connected again pings at once.
            if (ClientSocket.GetInstance().IsConnected && m_IntervalTime > m_HeartBeatTime)
            {
                HeartBeat();
                m_IntervalTime = 0.0f;
            }

            Handle_cmd();     
        }

        void Handle_cmd()
        { 
            LitJson.JsonData recvObj;
            // The bool result is ignored. An empty queue yields a non-object JsonData, which the
            // IsObject check skips.
            ClientSocket.GetInstance().ReadData(out recvObj);
            if (recvObj.IsObject)
            {
                string cmd = recvObj["cmd"].ToString();
                switch (cmd)
                {
                    case "connect_succ":
                        ClientLogin();
                        break;
                    // These replies are accepted and discarded, so they do not reach the
                    // undefined-protocol error.
                    case "loginReply":
                        break;
                    case "talk":
                        break;
                    case "broadcastReply":
                        break;
                    case "broadcast":
                        ChatMrg.GetInstance().AddMsg(cmd,recvObj);
                        break;
                    case "guildMsg":
                        ChatMrg.GetInstance().AddMsg(cmd,recvObj);
                        break;
                    case "clientMsg":
                        ClientMsgMgr.GetInstance().HandleClientMsg(recvObj);
                        break;
                    default:
                        DebugCustom.LogError("[GameNetwork]:Undefind protocol!");
                        break;
                }
            }
        } 

        public static GameNetwork GetInstanc()
		{
			lock (m_Lock)
			{
                if (m_Instanc == null)
                {
                    // Creates its own GameObject and keeps it across scene loads, so the
                    // connection survives scene changes.
                    GameObject go = new GameObject("GameNetwork");
                    m_Instanc = go.AddComponent<GameNetwork>();

                    DontDestroyOnLoad(go);
                }

                return m_Instanc;
			}
		}

        public void OnGetServerInfo(string text)
        {
            if (text == null)
            {
                // A null text means the HTTP request failed. Invoke looks the method up by name,
                // so renaming GetServerInfo would break this retry.
                Invoke("GetServerInfo", 10);
                return;
            }
            JsonData json = JsonMapper.ToObject(text);
            int ret = (int)json["ret"];
            if (ret == 0)
            {
                string addr = (string)json["body"]["addr"];
                int port = (int)json["body"]["port"];
                m_GetAddr = true;

                ClientSocket.GetInstance().Connect(addr, port);
            }
            else
            {
                Invoke("GetServerInfo", 10);
            }
        }

        // 请求得到网关服务器地址和端口
	    public void GetServerInfo()
	    {
            JsonData data = new JsonData();
            data["cmd"] = "chat";
            data["method"] = "getServerInfo";
            HttpHelper.GetInstance().HttpReq(data, OnGetServerInfo);
	    }

        //guild:公会ID
        public void Init(int chnl, int guild, string name)
        {
            m_Chnl = chnl;
            m_Guild = guild;
            m_UserName = name;
            GetServerInfo();
        }

        public void UpdateUserGuild(int guild)
        {
            m_Guild = guild;
        }

        // 登陆chat server
        public void ClientLogin()
        {
            //标志用户进入聊天区
            ClientMsg cmd = new ClientMsg();
            cmd.m_ClientMsg["cmd"] = "login";
			cmd.m_ClientMsg["body"]["chnl"] = m_Chnl;
            // Sends the channel and guild held at this moment, and UpdateUserGuild changes what
            // later logins send.
            cmd.m_ClientMsg["body"]["gid"] = m_Guild;
			
            ClientSocket.GetInstance().SendData(cmd.m_ClientMsg);
        }

        // 登出chat server
        public void ClientLogout()
        {
            ClientMsg cmd = new ClientMsg();
            cmd.m_ClientMsg["cmd"] = "logout";
            ClientSocket.GetInstance().SendData(cmd.m_ClientMsg);
            // Tears down the singleton. The next GetInstanc builds a new object with the default
            // channel and guild until Init runs again.
            Destroy(m_Instanc.gameObject);
            m_Instanc = null;
         }

        // 心跳
        public  void  HeartBeat()
        {  
            ClientMsg cmd = new ClientMsg();
			cmd.m_ClientMsg["cmd"] = "ping";
		    ClientSocket.GetInstance().SendData(cmd.m_ClientMsg);
        }

        // 断线重连
        public void ReConnect()
        {
            ClientSocket.GetInstance().ReConnect();
        }
    }    
}
