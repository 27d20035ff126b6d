// Stand-in for UFPS's vp_FPWeaponReloader: while the hero's Reload activity is on, the active gun
// takes ReloadDuration seconds to refill its clip from the reserve in the inventory, then the
// activity stops. A gun that cannot reload (full clip, empty reserve) stops it at once.
using UnityEngine;

[StandIn]
public class vp_FPWeaponReloader : MonoBehaviour
{
    public float ReloadDuration = 1f;

    float doneAt = -1f;

    void Update()
    {
        vp_FPPlayerEventHandler events = GetComponentInParent<vp_FPPlayerEventHandler>() ?? vp_FPPlayerEventHandler.Instance;
        if (events == null || !events.Reload.Active)
        {
            doneAt = -1f;
            return;
        }
        vp_SimpleInventory inventory = GetComponentInParent<vp_SimpleInventory>();
        if (doneAt < 0f)
        {
            if (inventory == null || !inventory.CanReload(gameObject.name))
            {
                events.Reload.TryStop(true);
                return;
            }
            doneAt = Time.time + ReloadDuration;
        }
        else if (Time.time >= doneAt)
        {
            doneAt = -1f;
            inventory.Refill(gameObject.name);
            events.Reload.TryStop(true);
        }
    }
}
