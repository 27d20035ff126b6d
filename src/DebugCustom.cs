/*
 * Wraps Unity's Debug logging so that each level can be switched off through a public static flag.
 * Calls with a null message are dropped rather than logged.
 */
using UnityEngine;
using System;

public  class  DebugCustom
{
    /// <summary>
    /// The flags are read on every call, so changing one at runtime takes effect for the next log.
    /// </summary>
    public static bool EnableLog = true;
    public static bool EnableLogWarn = true;
    public static bool EnableLogError = true;
    
    public  static void Log(object message)  
    {
        // The one-argument overloads pass a null context to the two-argument ones.
        Log(message, null);
    }

    public static void Log(object message, UnityEngine.Object context)
    {
        if (EnableLog && message != null)
        {
            Debug.Log(message, context);
        }
    }		

    public  static void LogError(object message)
    {
        LogError(message, null);
    }

    public static void LogError(object message, UnityEngine.Object context)
    {
        if (EnableLogError && message != null)
        {
            Debug.LogError(message, context);
        }
    }

    public  static void LogWarning(object message)
    {
        LogWarning(message, null);
    }

	public static void LogWarning(object message, UnityEngine.Object context)
	{
        if (EnableLogWarn && message != null)
        {
            Debug.LogWarning(message, context);
        }
	}	
}
