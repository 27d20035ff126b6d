// Stand-in for the sniper kit's FPSInputControllerMobile (the game's copy, with Instance and
// GetGunHandle): the sniper hero's touch input, which hands out the hero's gun handle.
using UnityEngine;

[StandIn]
public class FPSInputControllerMobile : MonoBehaviour
{
    public static FPSInputControllerMobile Instance;

    void Awake()
    {
        Instance = this;
    }

    public GunHanddle GetGunHandle()
    {
        GunHanddle handle = GetComponentInParent<GunHanddle>();
        if (handle == null) handle = GetComponentInChildren<GunHanddle>();
        return handle;
    }
}
