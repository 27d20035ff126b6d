/*
 * Converts between second-based timestamps and DateTime, counting from 1970-01-01 as passed
 * through the current time zone's local conversion.
 */
using System;

namespace Fentedor.Utils
{
    public class TimeHelper
    {
        //方法：把时间戳的Long值转化为时间 
        /// <summary>  
        /// 使用Net提供的方法  
        /// </summary>  
        /// <param name="timeStamp"></param>  
        /// <returns></returns>  
        public static DateTime GetTime(String timeStamp)
        {
            DateTime dtStart = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));

            // Appending seven zeros multiplies seconds by 10^7, the number of 100-nanosecond ticks
            // per second, e.g. "60" becomes 600000000 ticks, one minute; a non-numeric string
            // makes long.Parse throw.
            long lTime = long.Parse(timeStamp + "0000000");
            TimeSpan toNow = new TimeSpan(lTime);
            return dtStart.Add(toNow);
        }

        /// <summary>  
        /// 根据时间戳获取详细时间 
        /// </summary>  
        /// <param name="timeStamp"></param>  
        /// <returns></returns>  
        public static String ConverTimeStampToString(long timeStamp)
        {
            return GetTime(timeStamp.ToString()).ToString("yyyy/MM/dd");
        }

        /// <summary>  
        /// 时间转为时间戳(seconds)
        /// </summary>  
        /// <param name="time"></param>  
        /// <returns></returns>  
        public static int ConvertDateTimeInt(DateTime time)
        {
            DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
            // Whole seconds since the same start; the cast to int drops any fraction.
            return (int)(time - startTime).TotalSeconds;
        }  

    }
}
