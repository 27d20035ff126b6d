// Stand-in for UFPS's vp_FPWeaponHandler (the game's copy, with Instance, SetStartWeapon,
// getWeaponList and weaponRejectIsCreate): the hero's guns are the vp_FPWeapon objects under the
// hero, in the order they sit there, and a weapon id is a place in that list counted from 1 (the
// game's gun id); 0 means no gun. Wielding a gun turns it on and the others off.
using System.Collections.Generic;
using UnityEngine;

[StandIn]
public class vp_FPWeaponHandler : MonoBehaviour
{
    public static vp_FPWeaponHandler Instance;

    // set when the wielded gun's last shot (a thrown grenade) has left it; cleared on each gun change
    public bool weaponRejectIsCreate;

    List<vp_FPWeapon> weapons;
    int currentWeaponId;
    vp_FPPlayerEventHandler events;

    void Awake()
    {
        Instance = this;
        // the activities the guns follow live on the hero beside this handler
        events = GetComponent<vp_FPPlayerEventHandler>();
    }

    public int CurrentWeaponID { get { return currentWeaponId; } }

    public vp_FPWeapon CurrentWeapon
    {
        get
        {
            List<vp_FPWeapon> list = getWeaponList();
            return currentWeaponId >= 1 && currentWeaponId <= list.Count ? list[currentWeaponId - 1] : null;
        }
    }

    public List<vp_FPWeapon> getWeaponList()
    {
        if (weapons == null)
            weapons = new List<vp_FPWeapon>(GetComponentsInChildren<vp_FPWeapon>(true));
        return weapons;
    }

    /// <summary>
    /// Wields the gun with this id (a reload under way is dropped). The id is kept even when the hero
    /// carries no gun at that place; CurrentWeapon is then null.
    /// </summary>
    public void SetStartWeapon(int weaponId)
    {
        if (events != null) events.Reload.TryStop(true);
        currentWeaponId = weaponId;
        weaponRejectIsCreate = false;
        List<vp_FPWeapon> list = getWeaponList();
        for (int i = 0; i < list.Count; i++)
            if (list[i] != null) list[i].gameObject.SetActive(i + 1 == weaponId);
    }
}
