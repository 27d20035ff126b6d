/*
 * Player manager for the normal mode: Awake registers it as PlayerManager.Instance through the
 * base class and caches the damage handler, weapon handler and inventory found on its own
 * GameObject, which the overridden getters then return; the camera comes from the public field.
 */
using UnityEngine;
public class NormalPlayerManager : PlayerManager {
    private vp_FPWeaponHandler weapenHander;
    private vp_SimpleInventory inventory;
    private vp_PlayerDamageHandler playerDamageHander;
    public vp_FPCamera playerCamera;
    public override void Awake() {
        base.Awake();
        playerDamageHander = this.GetComponent<vp_PlayerDamageHandler>();
        weapenHander = this.GetComponent<vp_FPWeaponHandler>();
        inventory = this.GetComponent<vp_SimpleInventory>();
    }
    public override vp_FPWeaponHandler GetWeaponHandler() {
        return this.weapenHander;
    }
    public override vp_SimpleInventory GetSimpleInventory() {
        return this.inventory;
    }
    public override vp_PlayerDamageHandler GetPlayerDamageHandler() {
        return this.playerDamageHander;
    }
    public override vp_FPCamera GetPlayerCamera() {
        return this.playerCamera;
    }
    /// <summary>
    /// Reads health straight from the cached damage handler, so that component must be on the same
    /// GameObject.
    /// </summary>
    public override float GetHeroBlood() {
        return this.playerDamageHander.m_CurrentHealth;
    }
}
