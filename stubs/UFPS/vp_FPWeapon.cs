// Stand-in for UFPS's vp_FPWeapon (the game's copy, with weaponShooter, weaponReloader and
// m_ZoomType added): one gun under the hero's camera. Soft forces sway it away from its rest
// position, spread over some frames, and it springs back.
using System.Collections.Generic;
using UnityEngine;

[StandIn]
public class vp_FPWeapon : MonoBehaviour
{
    // 1: the gun zooms through a scope (sniper rifles); 0: plain zoom
    public int m_ZoomType;

    const float SpringBack = 0.1f;

    Vector3 restPosition;
    Vector3 swayOffset;
    readonly List<Vector3> softForces = new List<Vector3>();

    public vp_FPWeaponShooter weaponShooter { get { return GetComponent<vp_FPWeaponShooter>(); } }
    public vp_FPWeaponReloader weaponReloader { get { return GetComponent<vp_FPWeaponReloader>(); } }

    void Awake()
    {
        restPosition = transform.localPosition;
    }

    /// <summary>Pushes the gun by force, spread evenly over the given number of frames.</summary>
    public void AddSoftForce(Vector3 force, int frames)
    {
        frames = Mathf.Max(1, frames);
        Vector3 share = force / frames;
        for (int i = 0; i < frames; i++)
        {
            if (i < softForces.Count) softForces[i] += share;
            else softForces.Add(share);
        }
    }

    void LateUpdate()
    {
        if (softForces.Count > 0)
        {
            swayOffset += softForces[0];
            softForces.RemoveAt(0);
        }
        swayOffset = Vector3.Lerp(swayOffset, Vector3.zero, SpringBack);
        transform.localPosition = restPosition + swayOffset;
    }
}
