// Stand-in for UFPS's vp_Utility: the helper the game calls to ask whether an object is active.
using UnityEngine;

public static class vp_Utility
{
    /// <summary>True when the object exists and is active in the scene (itself and its parents).</summary>
    public static bool IsActive(GameObject obj)
    {
        return obj != null && obj.activeInHierarchy;
    }
}
