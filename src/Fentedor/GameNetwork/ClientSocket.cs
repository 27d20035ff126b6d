/*
 * Singleton chat socket built on BaseGameSocket. Outgoing JSON is wrapped in a TXT_NORMAL Package
 * and sent. The connect and receive callbacks push JSON onto a first-in first-out queue, which
 * GameNetwork drains one item per frame through ReadData. A successful connect queues a synthetic
 * connect_succ message, and that message is what triggers the login.
 */
using System.Net.Sockets;
using LitJson;
using System.Collections.Generic;
using UnityEngine;

namespace Fentedor.GameNetwork
{
    public class ClientSocket : BaseGameSocket
    {
        private static ClientSocket m_Instance;
        /// <summary>
        /// The same lock guards both singleton creation and the receive queue.
        /// </summary>
        private static object m_Lock = new object();
        private List<JsonData> m_ReciveData = new List<JsonData>();

        public static ClientSocket GetInstance()
        {
            lock (m_Lock)
            {
                if (m_Instance == null)
                {
                    m_Instance = new ClientSocket();
                }
                return m_Instance;
            }
        }

        //发送消息接口
        public void SendData(JsonData data)
        {
            Package pack = new Package(Package.PackageType.TXT_NORMAL, data);
            this.Send(pack.m_data);
        }

        // 读取数据
        public bool ReadData(out JsonData data)
        {
            lock (m_Lock)
            {
                // On an empty queue, data is a fresh JsonData that is not an object, so callers
                // can test IsObject as well as the return value.
                data = new  JsonData ();
                if (m_ReciveData.Count == 0)
                {
                    return false;
                }

                data = m_ReciveData[0];
                m_ReciveData.RemoveAt(0);
            }
            return true;
        }

        // 写数据
        public void WriteData(JsonData data)
        {
            lock (m_Lock)
            {
                m_ReciveData.Add(data);
            }
        }

        //重新连接
        public void ReConnect()
        {
            TryConnect();
        }

        // 网络连接回调
        protected override void OnConnect()
        {
            ClientMsg succCmd = new ClientMsg();
            succCmd.m_ClientMsg["cmd"] = "connect_succ";
            WriteData(succCmd.m_ClientMsg);
        }

        // 收到通讯消息回调
        protected override void OnPack(byte[] data)
        {
            LitJson.JsonData obj = Package.UnPackage(data);
            // Packets that Package.UnPackage could not parse arrive as null and are dropped here.
            if (obj != null)
            {
                WriteData(obj);
            }
        }

        // 通讯错误消息回调
        protected override void OnError(string msg)
        {
            DebugCustom.LogError("[ClientSocket]" + msg);
        }
    }
}
