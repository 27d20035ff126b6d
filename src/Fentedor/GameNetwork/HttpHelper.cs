/*
 * Singleton MonoBehaviour that posts JSON API requests and hands the raw response text to a
 * callback. HttpReq joins one or more JSON objects into a JSON array, encrypts it with Encryptor
 * type 2 and m_Key, and starts RequstData. RequstData posts the result as the req form field,
 * alongside the HttpParam session values and the current language. After a successful reply the
 * callback runs first. Then showRedPoint scans the same reply for task progress and a power value,
 * and copies them into shared player state.
 */
using System.Collections;
using System.Net.Sockets;
using System.Collections.Generic;
using System;
using LitJson;
using System.Security.Cryptography;
using UnityEngine;

namespace Fentedor.GameNetwork
{
    /// <summary>
    /// Static session values copied into every request form. They are read at send time, so changes
    /// apply to the next request.
    /// </summary>
    internal class HttpParam
    {
        public static string HTTP_VER = "2.0";
        public static int HTTP_PFNO = 1000;
        public static string HTTP_UID = string.Empty;
        public static string HTTP_OPENID = string.Empty;
        public static string HTTP_OPENKEY = string.Empty;
        public static string HTTP_GD = string.Empty;
        public static int HTTP_SERVERID;
    }

    public class HttpHelper : MonoBehaviour
    {
        private const string Test_URL = "http://203.0.113.10/htdocs/api.php";
        private const string FORMAL_URL = "http://api-server.example/api.php";

        private static HttpHelper m_Instance;
        private static object m_Lock = new object();
        public static bool isTest = false;
        private string m_Url = Test_URL;


        public static HttpHelper GetInstance()
        {
            lock (m_Lock)
            {
                if (m_Instance == null)
                {
                    GameObject go = new GameObject("HttpHelper");
                    m_Instance = go.AddComponent<HttpHelper>();

                    DontDestroyOnLoad(go);
                    // The endpoint is chosen once, when the singleton is first created, so later
                    // changes to InitData.instance.isTest have no effect.
                    if (InitData.instance.isTest)
                    {
                        m_Instance.m_Url = Test_URL;
                    }
                    else
                    {
                        m_Instance.m_Url = FORMAL_URL;
                    }
                    // The setting GAME_SERVER_URL points the game at the server it runs against.
                    string url = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
                    // An empty or unset variable leaves the test or formal choice in place.
                    if (!string.IsNullOrEmpty(url))
                    {
                        m_Instance.m_Url = url;
                    }
                }

                return m_Instance;
            }
        }

        #region HTTP请求接口


        public void HttpReq(JsonData data, Action<string> action)
        {
            List<JsonData> list = new List<JsonData>();
            list.Add(data);
            HttpReq(list, action);
        }

        public void HttpReq(List<JsonData> list, Action<string> action)
        {
            string req = string.Empty;
            // Example: the objects {"a":1} and {"b":2} become [{"a":1},{"b":2}] before encryption,
            // and an empty list sends [].
            for (int i = 0; i < list.Count; i++)
            {
                JsonData data = list[i];
                if (i == 0)
                {
                    req += data.ToJson();
                }
                else
                {
                    req += "," + data.ToJson();
                }
            }

            req = req.Insert(0, "[");
            req += "]";
            // Type 2 packs the key with the data, so the receiver can XOR the text back without
            // being given the key separately.
            req = Encryptor.Encrypt(req, Encryptor.m_Key, 2);

            StartCoroutine(RequstData(req, action));
        }

        IEnumerator RequstData(string req, Action<string> action)
        {
            WWWForm form = new WWWForm();

            form.AddField("ver", HttpParam.HTTP_VER);
            form.AddField("uid", HttpParam.HTTP_UID);
            form.AddField("openid", HttpParam.HTTP_OPENID);
            form.AddField("openkey", HttpParam.HTTP_OPENKEY);
            form.AddField("gd_session", HttpParam.HTTP_GD);
            form.AddField("svrid", HttpParam.HTTP_SERVERID);
            form.AddField("pfno", HttpParam.HTTP_PFNO);
            form.AddField("lan", Init.instance.language);

            form.AddField("req", req);

            WWW www = new WWW(m_Url, form);

            // Suspends the coroutine until the WWW request completes.
            yield return www;

            if (string.IsNullOrEmpty(www.error))
            {
                if (action != null)
                {
                    // The callback receives the raw text before it is parsed here, so it runs even
                    // if the parsing below throws.
                    action(www.text);
                }

                // JsonMapper.ToObject throws on text that is not JSON, which ends the coroutine
                // before showRedPoint.
                JsonData data = JsonMapper.ToObject(www.text);

                // dispose
                www.Dispose();

                showRedPoint(data);
            }
            else
            {
                if (action != null)
                {
                    // Callers treat null as failure, and both GameNetwork and PropManager check
                    // for it.
                    action(null);
                }
                Debug.LogError("[HttpHelper]：请求数据出错！");
                CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
            }
        }
        #endregion

        //解析协议信息，显示红点
        void showRedPoint(JsonData data)
        {
            if (data.Keys.Contains("achieve"))
            {
                //成就请求返回带新任务信息,这是所有http返回信息
                JsonData outStr = data["achieve"];
                string jsonStr = outStr.ToJson();
                Debug.Log("HTTPHELPER：" + jsonStr);
                //成就里面分为每日任务和成就
                JsonData m = outStr["daily"];
                JsonData n = outStr["achieve"];
                List<PlayerData.TaskInfo> resultDaily = JsonTools.String2Obj<List<PlayerData.TaskInfo>>(JsonMapper.ToJson(m));
                List<PlayerData.TaskInfo> resultAch = JsonTools.String2Obj<List<PlayerData.TaskInfo>>(JsonMapper.ToJson(n));
                //每日任务数据解析
                foreach (var i in resultDaily)
                {
                    // A task counts as ready when its progress has reached its target and its
                    // reward has not been taken. One ready task is enough, so the loop stops at
                    // the first.
                    if (i.cfg_num <= i.num && !i.got)
                    {
                        BaseGameBg.RedPointShow = true;
                        break;
                    }
                }
                //成就数据解析
                foreach (var j in resultAch)
                {
                    if (j.cfg_num <= j.num && !j.got)
                    {
                        BaseGameBg.RedPointShow = true;
                        break;
                    }
                }
            }

            //增加刷新体力 
            if (data.Keys.Contains("body") && data["body"] != null && data["body"].IsObject)
            {
                var d = data["body"];
                if (d.Keys.Contains("power") && InitData.instance && InitData.instance.playerDatas != null)
                {
                    // Power is applied only when it is present as an integer, and update_player
                    // tells listeners to refresh.
                    if (d["power"].IsInt)
                    {
                        InitData.instance.playerDatas.power = (int)d["power"];
                        EventManager.SendEvent("update_player", false);
                    }
                }
            }

        }

    }
}
