/*
 * Holds registered guides in two maps: one per view name keyed by GName, and one flat map keyed by
 * GName. RunAll starts every guide of a view and RunAllNext advances each one. Both then drop the
 * guides whose IsEnd is true from both maps and report whether any remain. CheckStage hands
 * stage-based registration to GuiderChecker.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.UIPart.Scripts.Guider.Interfaces;

public class GuiderManager : MonoBehaviour
{
    public Dictionary<string, Dictionary<string, IGuider>> GuiderDic;
    public Dictionary<string, IGuider> AllGuiders;
    GuiderChecker _checker;
    public static GuiderManager instance;
    public GuiderManager()
    {
        Init();
    }

    void Init()
    {
        instance = this;
        _checker = new GuiderChecker();
        GuiderDic = new Dictionary<string, Dictionary<string, IGuider>>();
        AllGuiders = new Dictionary<string, IGuider>();
    }
    /// <summary>
    /// 注册引导
    /// </summary>
    /// <param name="viewName">界面名称</param>
    /// <param name="guider">引导</param>
    public void Register(string viewName, IGuider guider)
    {
        DebugCustom.Log("RegisterName..." + viewName + "---" + guider.GName);
        Dictionary<string, IGuider> vGuider;
        if (!GuiderDic.ContainsKey(viewName))
        {
            vGuider = new Dictionary<string, IGuider>();
            GuiderDic[viewName] = vGuider;
        }
        else
        {
            vGuider = GuiderDic[viewName];
        }
        // A guide with the same GName replaces the old one in this view and in AllGuiders. If the
        // same GName is registered under two views, the flat map keeps only the later guide.
        vGuider[guider.GName] = guider;

        AllGuiders[guider.GName] = guider;
    }


    public void Clean()
    {
        GuiderDic.Clear();
        AllGuiders.Clear();
    }

    public IGuider DelGuider(string guideName)
    {
        IGuider guider = null;
        if(AllGuiders.ContainsKey(guideName))
        {
            AllGuiders.TryGetValue(guideName, out guider);
            
            AllGuiders.Remove(guideName);
        }

        // Removes the name from every view even when AllGuiders had no entry, and returns null in
        // that case.
        foreach(var pair in GuiderDic)
        {
            if(pair.Value.ContainsKey(guideName))
            {
                pair.Value.Remove(guideName);
            }
        }
        return guider;
    }

    public bool HasCacheGuide(string viewName)
    {
        bool isCache = false;
        Dictionary<string, IGuider> gs;
        GuiderDic.TryGetValue(viewName, out gs);
        if (gs != null && gs.Count > 0)
        {
            isCache = true;
        }
        return isCache;
    }
    public Dictionary<string, IGuider> GetAllGuiders(string viewName)
    {
        Dictionary<string, IGuider> gs;
        GuiderDic.TryGetValue(viewName, out gs);
        // Returns the live per-view map, or null when the view has no guides, never an empty map.
        if (gs != null && gs.Count > 0)
        {
            return gs;
        }
        return null;
    }

    public IGuider GetGuider(string guideName)
    {
        IGuider guider = null;
        if(AllGuiders.ContainsKey(guideName))
        {
            AllGuiders.TryGetValue(guideName, out guider);
        }
        return guider;
    }

    /// <summary>
    /// 开启所有指引
    /// </summary>
    public bool RunAll(string viewName)
    {
        // Stays false when the view has no guides. Otherwise it is true while at least one guide
        // is unfinished.
        bool isCache = false;
        Dictionary<string, IGuider> gs;
        GuiderDic.TryGetValue(viewName, out gs);
        if (gs != null && gs.Count > 0)
        {
            List<string> finishList = new List<string>();
            foreach (var pair in gs)
            {
                // Finished guides are collected and deleted after the loop, because removing
                // entries from gs while enumerating it would throw.
                pair.Value.Start();

                if(pair.Value.IsEnd)
                {
                    finishList.Add(pair.Value.GName);
                }
            }
            // Settled from all guides, so dictionary order does not decide the result.
            isCache = finishList.Count < gs.Count;
            foreach(var gName in finishList)
            {
                DelGuider(gName);
            }
        }
        return isCache;
    }
    /// <summary>
    /// 点击发生后，来指引
    /// </summary>
	public bool RunAllNext(string viewName)
    {
        bool isCache = false;
        Dictionary<string, IGuider> gs;
        GuiderDic.TryGetValue(viewName, out gs);
        if (gs != null && gs.Count > 0)
        {
            List<string> finishList = new List<string>();
            foreach (var pair in gs)
            {
                pair.Value.DoNext();

                if (pair.Value.IsEnd)
                {
                    finishList.Add(pair.Value.GName);
                }
            }
            // Same rule as RunAll: three guides with one finished returns true and leaves two
            // registered.
            isCache = finishList.Count < gs.Count;
            foreach (var gName in finishList)
            {
                DelGuider(gName);
            }
        }
        return isCache;
    }

    public void CheckStage()
    {
        // The bool that GuiderChecker.CheckStage returns is discarded here.
        _checker.CheckStage();
    }
}
