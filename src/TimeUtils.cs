using System;
using UnityEngine;

public class TimeUtils
{
	public TimeUtils ()
	{
	}

    /// <summary>
    /// Convert a Data to the distance time.It indicates that how many seconds 
    /// this Data is away from the begin time(1970-1-1 0a:0:0)
    /// </summary>
    public static long ConvertDataTime2Long(DateTime dt)
    {
        // The epoch is shifted to local time, so timestamps are local-time seconds, not UTC.
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        TimeSpan toNow = dt.Subtract(dtStart);
        long timeStamp = toNow.Ticks;
        // Drops the last seven digits of the tick count, i.e. truncates 10,000,000 ticks per
        // second to whole seconds; 25,000,000 ticks gives 2. A span under one second leaves an
        // empty string and the parse fails.
        timeStamp = long.Parse(timeStamp.ToString().Substring(0, timeStamp.ToString().Length - 7));
        return timeStamp;
    }

    /// <summary>
    /// A reverse of ConvertDataTime2Long
    /// </summary>
    public static DateTime ConvertLong2DateTime(long d)
    {
        DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
        // Appends seven zeros, multiplying seconds by 10,000,000 to get ticks; 2 becomes
        // 20,000,000. Negative input also works this way.
        long lTime = long.Parse(d + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);
        DateTime ret = dtStart.Add(toNow);
        return ret;
    }

    /// <summary>
    /// Compares calendar dates in local time, matching the local epoch used above.
    /// </summary>
    public static bool IsToday(long d)
    {
        DateTime lastDate = ConvertLong2DateTime(d);
        DateTime today = DateTime.Now;
        return (lastDate.Year == today.Year && lastDate.Month == today.Month && lastDate.Day == today.Day);
    }
}
