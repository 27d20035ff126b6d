// Stand-in for the sniper kit's GunHanddle (the game's copy, with GetGuns, InitGun, SwitchGunById and
// GetCurGunID): the sniper hero's guns (the Guns objects); the one at GunIndex is held and on, the
// others off.
using System.Collections.Generic;
using UnityEngine;

[StandIn]
public class GunHanddle : MonoBehaviour
{
    public GameObject[] Guns = new GameObject[0];
    public int GunIndex;

    // the id last asked for, kept when no gun has it
    int curGunId = -1;

    public Gun CurrentGun
    {
        get { return GunIndex >= 0 && GunIndex < Guns.Length && Guns[GunIndex] != null ? Guns[GunIndex].GetComponent<Gun>() : null; }
    }

    public List<Gun> GetGuns()
    {
        var list = new List<Gun>();
        foreach (GameObject g in Guns)
        {
            Gun gun = g != null ? g.GetComponent<Gun>() : null;
            if (gun != null) list.Add(gun);
        }
        return list;
    }

    /// <summary>Sets up the gun with this id from the game's gun config (its clip, reload time and its bullet's damage).</summary>
    public void InitGun(int gunId, GunConfig config)
    {
        foreach (Gun gun in GetGuns())
        {
            if (gun.GunID != gunId) continue;
            gun.Clip = config.ammoCount;
            gun.ReloadTime = config.reloadTime;
            AS_Bullet bullet = gun.Bullets != null ? gun.Bullets.GetComponent<AS_Bullet>() : null;
            if (bullet != null) bullet.Damage = config.attackDamage;
        }
    }

    public void SwitchGunById(int gunId)
    {
        curGunId = gunId;
        for (int i = 0; i < Guns.Length; i++)
        {
            Gun gun = Guns[i] != null ? Guns[i].GetComponent<Gun>() : null;
            if (gun == null) continue;
            if (gun.GunID == gunId) GunIndex = i;
        }
        for (int i = 0; i < Guns.Length; i++)
            if (Guns[i] != null) Guns[i].SetActive(i == GunIndex);
    }

    public int GetCurGunID()
    {
        Gun gun = CurrentGun;
        return gun != null ? gun.GunID : curGunId;
    }
}
