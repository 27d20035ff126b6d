// Stand-in for UFPS's vp_SimpleInventory (the game's copy, with the per-gun ammo calls it added):
// the ammo of each gun the hero carries, by the gun object's name: the rounds loaded in the clip, the
// clip size, the total left and the reserve outside the clip. The "current weapon" is the gun the
// weapon handler beside it wields. A gun without ammo set up is not counted (it never runs dry).
using System.Collections.Generic;
using UnityEngine;

[StandIn]
public class vp_SimpleInventory : MonoBehaviour
{
    class Ammo
    {
        public int loaded, clip, total, reserve;
    }

    readonly Dictionary<string, Ammo> ammo = new Dictionary<string, Ammo>();

    Ammo Item(string weaponName)
    {
        Ammo a;
        if (!ammo.TryGetValue(weaponName, out a)) ammo[weaponName] = a = new Ammo();
        return a;
    }

    Ammo Current()
    {
        vp_FPWeaponHandler handler = GetComponent<vp_FPWeaponHandler>();
        vp_FPWeapon weapon = handler != null ? handler.CurrentWeapon : null;
        Ammo a;
        return weapon != null && ammo.TryGetValue(weapon.gameObject.name, out a) ? a : null;
    }

    /// <summary>True for a gun with ammo set up and for any gun the hero carries.</summary>
    public bool HaveItem(string weaponName)
    {
        if (ammo.ContainsKey(weaponName)) return true;
        vp_FPWeaponHandler handler = GetComponent<vp_FPWeaponHandler>();
        return handler != null && handler.getWeaponList().Exists(w => w != null && w.gameObject.name == weaponName);
    }

    /// <summary>Rounds loaded in the gun's clip, and its clip size.</summary>
    public void SetWeaponTypeAmmo(string weaponName, int loaded, int clipSize)
    {
        Ammo a = Item(weaponName);
        a.loaded = loaded;
        a.clip = clipSize;
    }

    /// <summary>All the rounds the gun has, loaded ones included.</summary>
    public void SetTotalAmmoClips(int total, string weaponName)
    {
        Item(weaponName).total = total;
    }

    /// <summary>The rounds outside the clip.</summary>
    public void SetRemainAmmoCount(int reserve, string weaponName)
    {
        Item(weaponName).reserve = reserve;
    }

    public int CurrentWeaponTotalAmmo
    {
        get { Ammo a = Current(); return a != null ? a.total : 0; }
        set { Ammo a = Current(); if (a != null) a.total = value; }
    }

    public int CurrentWeaponRemainAmmo
    {
        get { Ammo a = Current(); return a != null ? a.reserve : 0; }
        set { Ammo a = Current(); if (a != null) a.reserve = value; }
    }

    public int GetCurrentWeaponMaxAmmo()
    {
        Ammo a = Current();
        return a != null ? a.clip : 0;
    }

    public int GetCurrentWeaponLoadedAmmo()
    {
        Ammo a = Current();
        return a != null ? a.loaded : 0;
    }

    /// <summary>Takes one round from the gun's clip; false when the clip is empty.</summary>
    public bool TryUseAmmo(string weaponName)
    {
        Ammo a;
        if (!ammo.TryGetValue(weaponName, out a)) return true;
        if (a.loaded <= 0) return false;
        a.loaded--;
        a.total = Mathf.Max(0, a.total - 1);
        return true;
    }

    public bool CanReload(string weaponName)
    {
        Ammo a;
        return ammo.TryGetValue(weaponName, out a) && a.loaded < a.clip && a.reserve > 0;
    }

    /// <summary>Fills the gun's clip from its reserve, as far as the reserve goes.</summary>
    public void Refill(string weaponName)
    {
        Ammo a;
        if (!ammo.TryGetValue(weaponName, out a)) return;
        int moved = Mathf.Min(a.clip - a.loaded, a.reserve);
        if (moved <= 0) return;
        a.loaded += moved;
        a.reserve -= moved;
    }
}
