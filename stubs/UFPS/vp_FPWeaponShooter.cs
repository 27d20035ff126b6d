// Stand-in for UFPS's vp_FPWeaponShooter (the game's copy, with SetMaxSpread and setBullectDamage):
// while the hero's Attack activity is on, the active gun shoots every ProjectileFiringRate seconds (a
// new press may shoot after the shorter ProjectileTapFiringRate), one round of its clip a shot; an
// empty clip starts a reload instead. A shot is a ray from the camera within the spread: a zombie
// head takes the crit damage (HeadDamage), a zombie body the attack damage (BodyDamage), anything
// else is sent Damage. Each shot tells the weapon handler that its projectile has left the gun.
using UnityEngine;

[StandIn]
public class vp_FPWeaponShooter : MonoBehaviour
{
    public float ProjectileFiringRate = 0.3f;
    public float ProjectileTapFiringRate = 0.1f;
    public float Range = 100f;

    float maxSpread;
    float bodyDamage = 1f;
    float headDamage = 1f;
    float lastShot = -1000f;
    float nextShot;
    bool wasAttacking;

    /// <summary>
    /// The widest the shots stray from the view, in degrees: the gun's "sta" (1-2 for the sniper
    /// rifles, 4-10 for pistols and machine guns, 12-14 for the shotgun and the flamethrower).
    /// </summary>
    public void SetMaxSpread(int spread)
    {
        maxSpread = Mathf.Max(0f, spread);
    }

    /// <summary>Damage of a body hit and of a head hit (the crit).</summary>
    public void setBullectDamage(float damage, float critDamage)
    {
        bodyDamage = damage;
        headDamage = critDamage;
    }

    void Update()
    {
        vp_FPPlayerEventHandler events = GetComponentInParent<vp_FPPlayerEventHandler>() ?? vp_FPPlayerEventHandler.Instance;
        bool attacking = events != null && events.Attack.Active;
        if (attacking && !wasAttacking)
            nextShot = lastShot + ProjectileTapFiringRate;
        wasAttacking = attacking;
        if (!attacking || events.Reload.Active || Time.time < nextShot) return;

        vp_SimpleInventory inventory = GetComponentInParent<vp_SimpleInventory>();
        if (inventory != null && !inventory.TryUseAmmo(gameObject.name))
        {
            events.Reload.TryStart(true);
            return;
        }
        Fire();
        lastShot = Time.time;
        nextShot = lastShot + ProjectileFiringRate;
    }

    void Fire()
    {
        vp_FPCamera cam = GetComponentInParent<vp_FPCamera>();
        Transform aim = cam != null ? cam.transform : (Camera.main != null ? Camera.main.transform : transform);
        Quaternion spread = Quaternion.Euler(Random.Range(-maxSpread, maxSpread), Random.Range(-maxSpread, maxSpread), 0f);
        Ray ray = new Ray(aim.position, aim.rotation * spread * Vector3.forward);

        vp_FPWeaponHandler handler = GetComponentInParent<vp_FPWeaponHandler>();
        if (handler != null) handler.weaponRejectIsCreate = true;

        RaycastHit hit;
        if (!Physics.Raycast(ray, out hit, Range) || hit.collider == null) return;
        GameObject target = hit.collider.gameObject;
        if (target.CompareTag("ZombieHead"))
            target.SendMessageUpwards("HeadDamage", new object[] { hit.point, headDamage }, SendMessageOptions.DontRequireReceiver);
        else if (target.CompareTag("Zombie"))
            target.SendMessageUpwards("BodyDamage", new object[] { hit.point, bodyDamage }, SendMessageOptions.DontRequireReceiver);
        else
            target.SendMessageUpwards("Damage", bodyDamage, SendMessageOptions.DontRequireReceiver);
    }
}
