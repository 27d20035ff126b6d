// Stand-in for UFPS's vp_Timer: calls a method after a delay of game time. The timers run on one
// hidden object kept across level loads; a timer whose target object has been destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

public class vp_Timer : MonoBehaviour
{
    public delegate void Callback();

    class Pending
    {
        public float due;
        public Callback callback;
    }

    static vp_Timer runner;
    readonly List<Pending> pending = new List<Pending>();

    /// <summary>
    /// Calls callback once, delay seconds of game time from now (a delay of 0 calls it on the next
    /// frame). The last argument is a handle to cancel the timer by; callers pass null.
    /// </summary>
    public static void In(float delay, Callback callback, object timerHandle = null)
    {
        if (callback == null) return;
        Runner().pending.Add(new Pending { due = Time.time + delay, callback = callback });
    }

    static vp_Timer Runner()
    {
        if (runner == null)
        {
            var go = new GameObject("vp_Timer") { hideFlags = HideFlags.HideInHierarchy };
            DontDestroyOnLoad(go);
            runner = go.AddComponent<vp_Timer>();
        }
        return runner;
    }

    void Update()
    {
        foreach (Pending p in pending.ToArray())
        {
            if (p.due > Time.time) continue;
            pending.Remove(p);
            UnityEngine.Object target = p.callback.Target as UnityEngine.Object;
            if (!ReferenceEquals(target, null) && target == null) continue;
            try { p.callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
