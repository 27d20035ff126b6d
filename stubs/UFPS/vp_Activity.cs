// Stand-in for UFPS's player activities (the type of vp_FPPlayerEventHandler's Attack, Zoom and
// Reload): something the hero is doing or not. Starting or stopping one tells the objects that
// registered with the event handler.
public class vp_Activity
{
    readonly string name;
    readonly vp_FPPlayerEventHandler owner;

    public vp_Activity(string name, vp_FPPlayerEventHandler owner)
    {
        this.name = name;
        this.owner = owner;
    }

    public bool Active { get; private set; }

    /// <summary>
    /// False when the activity is already going; otherwise starts it when start is true (false only
    /// asks) and returns true.
    /// </summary>
    public bool TryStart(bool start = true)
    {
        if (Active) return false;
        if (start)
        {
            Active = true;
            owner.Announce("OnStart_" + name);
        }
        return true;
    }

    /// <summary>False when the activity is not going; otherwise stops it when stop is true.</summary>
    public bool TryStop(bool stop = true)
    {
        if (!Active) return false;
        if (stop)
        {
            Active = false;
            owner.Announce("OnStop_" + name);
        }
        return true;
    }
}
