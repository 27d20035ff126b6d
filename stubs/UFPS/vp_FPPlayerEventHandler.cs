// Stand-in for UFPS's vp_FPPlayerEventHandler (the game's copy, with a static Instance): the hero's
// activities (Attack, Zoom, Reload) that the controls start and stop and the weapons follow.
// Register(target) lets an object hear about them: a method named OnStart_<activity> or
// OnStop_<activity> on it, if it has one, is called when that activity starts or stops.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[StandIn]
public class vp_FPPlayerEventHandler : MonoBehaviour
{
    public static vp_FPPlayerEventHandler Instance;

    readonly vp_Activity attack, zoom, reload;
    readonly List<object> listeners = new List<object>();

    public vp_FPPlayerEventHandler()
    {
        attack = new vp_Activity("Attack", this);
        zoom = new vp_Activity("Zoom", this);
        reload = new vp_Activity("Reload", this);
    }

    public vp_Activity Attack { get { return attack; } }
    public vp_Activity Zoom { get { return zoom; } }
    public vp_Activity Reload { get { return reload; } }

    void Awake()
    {
        Instance = this;
    }

    public void Register(object target)
    {
        if (target != null && !listeners.Contains(target)) listeners.Add(target);
    }

    internal void Announce(string method)
    {
        foreach (object target in listeners.ToArray())
        {
            if (target is Object o && o == null) { listeners.Remove(target); continue; }
            MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new System.Type[0], null);
            if (m != null) m.Invoke(target, null);
        }
    }
}
