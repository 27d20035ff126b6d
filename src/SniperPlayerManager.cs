/*
 * Player manager for the sniper mode: registers through base Awake, caches this GameObject's
 * GunHanddle and returns it and the public FPSController from the overridden getters.
 */
using UnityEngine;

public class SniperPlayerManager : PlayerManager {
    public FPSController fpsInputControll;
	private GunHanddle m_GunHanddle;
    public override void Awake()
    {
        base.Awake();
		m_GunHanddle = GetComponent<GunHanddle>();
    }

    public override FPSController getFpsControll() {
        return fpsInputControll;
    }

	public override GunHanddle GetGunHanddle() {
		return m_GunHanddle;
	}
}
