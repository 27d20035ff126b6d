/*
 * Converts second-based Unix timestamps to dates and yyyymmdd integers, reads the current
 * timestamp, and wraps small UI helpers for tips and the energy-purchase panel.
 * StampToGarvedexDate builds on StampToDateTime, and that method's epoch depends on
 * Init.instance.language.
 */
using System;
using UnityEngine;

public class CommonUtils : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// For "zh-cn" the epoch is shifted into the local time zone; otherwise it stays an unconverted
    /// 1970-01-01.
    /// </summary>
    public static DateTime StampToDateTime(long time) {
        DateTime startTime;
        if(Init.instance.language == "zh-cn") {
            startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        }
        else {
            startTime = new DateTime(1970, 1, 1);
        }
        // One second is 10,000,000 ticks, so 86400 adds exactly one day.
        TimeSpan toNow = new TimeSpan(time * 10000000);
        return startTime.Add(toNow);
    }
    public static int StampToGarvedexDate(long time) {
        DateTime dt = StampToDateTime(time);
        // Packs the date as year*10000 + month*100 + day, so month 3, day 5 end the number in
        // 0305.
        return dt.Year * 10000 + dt.Month * 100 + dt.Day;
    }

    public static void ShowTips(int ret) {
        Tips.instance.ShowTips(ret);
    }

    public static void ShowTips(string text) {
        Tips.instance.ShowTips(text);
    }

    /// <summary>
    /// 获取服务器当前秒级时间戳
    /// </summary>
    public static long getCurrentTimeStamp()
    {
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        TimeSpan ts = DateTime.Now.Subtract(startTime);
        long ticks = ts.Ticks;
        // Dropping the last seven decimal digits of the tick count divides it by 10,000,000, which
        // truncates it to whole seconds.
        ticks = long.Parse(ticks.ToString().Substring(0, ticks.ToString().Length - 7));
        return ticks;
    }
    /// <summary>
    /// 显示提示结果面板
    /// </summary>
    /// <param name="isBattle">战斗中跟战斗外</param>
    public static GameObject ShowBuyEgyPanel(bool isBattle, Action<int> backAction, GameObject parent)
    {
        // Loads the prefab from Resources and instantiates it under parent. The close callback is
        // handed to the panel as HandleClose.
        GameObject go = (GameObject)Resources.Load("prefabs/Common/EgyPanelPrefab");
        GameObject go1 = NGUITools.AddChild(parent, go);
        EgyPanel ep = go1.GetComponent<EgyPanel>();
        ep.isBattle = isBattle;
        ep.HandleClose = backAction;
        return go1;
    }
}
