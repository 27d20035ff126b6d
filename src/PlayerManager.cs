/*
 * Abstract base for player managers: Awake stores the instance in the static Instance, so the last
 * one to wake is the one other code reaches, and each virtual getter returns null or 0 unless a
 * subclass overrides it.
 */
using UnityEngine;
public abstract class PlayerManager : MonoBehaviour {
    public static PlayerManager Instance;
    public Camera mainCamera;
    /// <summary>
    /// Subclasses overriding Awake must call base.Awake, as both shown ones do, or Instance stays
    /// unset.
    /// </summary>
    public virtual void Awake() {
        Instance = this;
    }

    public virtual vp_FPWeaponHandler GetWeaponHandler() {
        return null;
    }

    public virtual vp_SimpleInventory GetSimpleInventory() {
        return null;
    }

    public virtual vp_PlayerDamageHandler GetPlayerDamageHandler() {
        return null;
    }

    public virtual vp_FPCamera GetPlayerCamera() {
        return null;
    }

    public virtual FPSController getFpsControll() {
        return null;
    }

    public virtual float GetHeroBlood() {
        return 0;
    }

    public Camera getMainCamera() {
        return mainCamera;
    }

	public virtual GunHanddle GetGunHanddle(){
		return null;
	}
}
