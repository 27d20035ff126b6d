/*
 * Keeps each guide's step and end flag in a dictionary keyed by guide name. The dictionary is
 * loaded from the server once at construction and sent back whole whenever a setter changes
 * something. The constructor makes this the static instance and sends the request. Until the reply
 * arrives the dictionary is empty, so every query reports no guides, and SvrbackAction fires after
 * the reply whether or not it succeeded.
 */
using UnityEngine;
using Assets.UIPart.Scripts.Guider.Interfaces;
using Fentedor.GameNetwork;
using LitJson;
using System.Collections.Generic;

public class DataItem
{
    /// <summary>
    /// A new entry has step -1 and end 0, and end becomes 1 once the guide is finished.
    /// </summary>
    public int step = -1;
    public int end = 0;
}

public class GuiderData
{
    public Dictionary<string, DataItem> dataDic;

    public static GuiderData instance;

    //获取数据的回掉
    public UnityEngine.Events.UnityAction SvrbackAction;

    public GuiderData(UnityEngine.Events.UnityAction action)
    {
        SvrbackAction = action;

        Init();
    }
    void Init()
    {
        instance = this;
        dataDic = new Dictionary<string, DataItem>();

        GetGuideInfo();
    }

    void GetGuideInfo()
    {
        WaitingTips.Show(string.Empty);
        JsonData jd = new JsonData();
        jd["cmd"] = "newguide";
        jd["method"] = "getNewGuide";
        HttpHelper.GetInstance().HttpReq(jd, HandlerGetInfo);
    }

    void HandlerGetInfo(string obj)
    {
        WaitingTips.Hide();
        JsonData jd = JsonMapper.ToObject(obj);
        if ((int)jd["ret"] == 0 && jd["body"] != null )
        {
            string body = JsonMapper.ToJson(jd["body"]);
            // An empty body or an empty JSON array leaves the empty dictionary in place instead of
            // being mapped.
            if(body.Length > 0 && body !="[]")
            {
                dataDic = JsonMapper.ToObject<Dictionary<string, DataItem>>(body);
            }
        }
        if (SvrbackAction != null )
        {
            // Cleared after the call so that it runs only for this first reply.
            SvrbackAction();
            SvrbackAction = null;
        }
    }

    void SaveGuideInfo()
    {
        JsonData jd = new JsonData();
        // The whole dictionary is sent as a JSON string inside data, with "[]" when it is empty,
        // the same form the load treats as no data. The reply is ignored.
        string body = dataDic.Count>0 ? JsonMapper.ToJson(dataDic):"[]";
        jd["cmd"] = "newguide";
        jd["method"] = "setNewGuide";
        jd["data"] = body;
        HttpHelper.GetInstance().HttpReq(jd, null);
    }

    /// <summary>
    /// 设置指引步骤序号
    /// </summary>
    public void SetGuide(string guideName, int step, bool isEnd = false)
    {
        // Sends only when something changed. With an entry of step 2 and end 0, SetGuide(name, 2)
        // sends nothing, while SetGuide(name, 3, true) sends once. Passing isEnd false sets a
        // finished guide back to end 0.
        bool isUpadte = false;

        DataItem item;
        if (dataDic.ContainsKey(guideName)) { item = dataDic[guideName]; }
        else
        {
            item = new DataItem();
            dataDic[guideName] = item;
            isUpadte = true;
        }

        if(item.step != step)
        {
            isUpadte = true;
            item.step = step;
        }
        int endInt = isEnd ? 1 : 0;
        if(item.end != endInt)
        {
            isUpadte = true;
            item.end = endInt;
        }

        if(isUpadte)
        {
            SaveGuideInfo();
        }
    }

    public void SetEnd(string guideName)
    {
        // An unknown name is left alone rather than added.
        if (IsExist(guideName) && dataDic[guideName].end != 1)
        {
            dataDic[guideName].end = 1;
            SaveGuideInfo();
        }
    }
    /// <summary>
    /// 指引是否存在
    /// </summary>
    public bool IsExist(string guideName)
    {
        bool isExist = dataDic.ContainsKey(guideName);
        DebugCustom.Log("IsExist..." + guideName + "..eresult.." + isExist);
        return isExist;
    }
    /// <summary>
    /// 指引是否结束
    /// </summary>
    public bool IsEnd(string guideName)
    {
        if(IsExist(guideName))
        {
            return (dataDic[guideName].end == 1);
        }
        return false;
    }
    /// <summary>
    /// 获取步骤序号
    /// </summary>
    public int GetStep(string guideName)
    {
        if(IsExist(guideName))
        {
            return dataDic[guideName].step;
        }
        // An unknown guide gives 0 here, not the -1 that a new DataItem starts with.
        return 0;
    }
    /// <summary>
    /// 获取数据
    /// </summary>
    public DataItem GetDataItem(string guideName)
    {
        if (IsExist(guideName))
        {
            // Returns the stored object itself, so edits to it reach the server only with the next
            // save.
            return dataDic[guideName];
        }
        return null;
    }
    /// <summary>
    /// 清理
    /// </summary>
    /// <param name="guideName">不传则全部清理</param>
    public void Clean(string guideName = null)
    {
        // Changes local state only, while ForTestClean also sends the result.
        if(guideName == null)
        {
            dataDic.Clear();
        }
        else
        {
            if(dataDic.ContainsKey(guideName))
            {
                dataDic.Remove(guideName);
            }
        }
    }
    /// <summary>
    /// 测试用
    /// </summary>
    public void ForTestClean(string guideName = null)
    {
        Clean(guideName);
        SaveGuideInfo();
    }

}
