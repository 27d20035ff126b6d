/*
 * Handles raycast bullet hits on a zombie collider. A Zombie tag passes the bullet's damage to
 * EnemyDameHander as body damage. ZombieHead passes the damage times DamageMult as head damage.
 * ZombieHand deals no damage, but like the other two it turns off the bullet's hit particle. Hit
 * audio and the base handling run for every hit.
 */
using UnityEngine;

public class ZombieHitBody : AS_BulletHiter
{
    /// <summary>
    /// 后缀（1:上半身，2:下半身）
    /// </summary>
    public int Suffix;
    /// <summary>
    /// 伤害管理
    /// </summary>
    public EnemyDameHander damageManage;
    /// <summary>
    /// 伤害倍数
    /// </summary>
    public float DamageMult = 3;
    void Start()
    {
        if (damageManage == null)
        {
            // Falls back to the handler on RootObject when none was assigned.
            damageManage = RootObject.GetComponent<EnemyDameHander>();
        }
    }

    public override void OnHit(RaycastHit hit, AS_Bullet bullet)
    {
        if (damageManage)
        {
            Debug.Log("攻击物体:" + hit.transform.gameObject.tag);
            if (hit.transform.gameObject.tag == "Zombie")
            {
                // Damage calls take an object array of the bullet position followed by the damage
                // value.
                damageManage.BodyDamage(new object[] { bullet.transform.position, bullet.Damage });
            }
            else if (hit.transform.gameObject.tag == "ZombieHead")
            {
                // With the default multiplier of 3, a 20-damage bullet deals 60 to the head.
                float totalDamage = bullet.Damage * DamageMult;
                damageManage.HeadDamage(new object[] { bullet.transform.position, totalDamage });
            }

            if (hit.transform.gameObject.tag == "Zombie" || hit.transform.gameObject.tag == "ZombieHead" || hit.transform.gameObject.tag == "ZombieHand")
            {
                bullet.ParticleHit.SetActive(false);
            }
        }
        // Hit audio and the base hit handling run even when no damage handler was found.
        AddAudio(hit.point);
        
        base.OnHit(hit, bullet);
    }

    public void Damage(float damage)
    {
        Debug.Log("僵尸手雷受到伤害--");
        // Sends the damage value straight to the handler, with no tag check and no multiplier.
        damageManage.Damage(damage);
    }
}
