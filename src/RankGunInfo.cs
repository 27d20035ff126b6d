/*
 * Holds a ranked gun's id, level and jie, set from code, and ToGun builds a new PlayerData.Gun
 * from them.
 */
using UnityEngine;

public class RankGunInfo : MonoBehaviour {
 
    [HideInInspector]
    public int id;

    [HideInInspector]
   public int level;

    [HideInInspector]
   public int jie;

    public PlayerData.Gun ToGun()
    {
        return new PlayerData.Gun
        {
            id = id,
            lv = level,
            jie = jie
        };
    }
}
