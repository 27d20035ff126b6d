/*
 * Health handler for pooled enemies, extending vp_DamageHandler. Damage subtracts health and sends
 * Hit_Start to the enemy's scripts. On the killing blow it updates the level's remaining and kill
 * counts, schedules DieEffect after 3.5 s and schedules Die after a random delay. HeadDamage,
 * BodyDamage and HitOnArmor take a position and damage pair, record statistics and spawn effects.
 * DieEffect starts a two-second dissolve in Update, and OnDisable restores full health for the
 * next use from the pool.
 */
using UnityEngine;

public class EnemyDameHander : vp_DamageHandler 
{
    public GameObject headDamageEffect;
    public GameObject cameraEffect;
    public GameObject bodyDamageEffect;
    public GameObject HitArmorEffect;
    private Transform targetTransform;
    public EnemyDissolve dissolve;

    public AudioClip zombieSound;
    public SkinnedMeshRenderer render;
    public float timeDie;
    private GameObject shadow;
    bool die = false;

    public AudioClip zombieDieSound;

    public int monsterId;
    private bool isDead = false;

    public override void Damage(float damage)
    {
        if (!base.enabled)
        {
            return;
        }
        if (!vp_Utility.IsActive(base.gameObject))
        {
            return;
        }

        // Dead enemies ignore further damage, so the kill bookkeeping below runs only once per
        // life.
        if (m_CurrentHealth <= 0)
        {
            return;
        }
        // Mathf.Min caps healing from negative damage; e.g. health 10, MaxHealth 20 and damage -15
        // give 20, not 25.
        m_CurrentHealth = Mathf.Min(m_CurrentHealth - damage, MaxHealth);

        // Hit_Start is sent on every accepted hit, including the killing one, before the death
        // bookkeeping.
        base.gameObject.SendMessage("Hit_Start");
        if (m_CurrentHealth <= 0f)
        {
            //update remainNumber
            SmallLevelControl.Instance.ReduceRemainNumber(1);
            SmallLevelControl.Instance.levelStatisticsData.killNumber++;

            if (m_Audio != null)
            {
                // Matching pitch to timeScale makes the death sound follow slow motion.
                m_Audio.pitch = Time.timeScale;
                m_Audio.PlayOneShot(this.DeathSound);
            }

            // The dissolve starts at 3.5 s, while Die runs at a random time between MinDeathDelay
            // and MaxDeathDelay.
            vp_Timer.In(3.5f, new vp_Timer.Callback(DieEffect));
            vp_Timer.In(UnityEngine.Random.Range(this.MinDeathDelay, this.MaxDeathDelay), new vp_Timer.Callback(Die), null);

            return;
        }
    }

    /// <summary>
    /// Plays the die clip, removes bullet holes and hands the enemy back to EnemyPool, then spawns
    /// DeathEffect and each non-null DeathSpawnObjects entry at its position.
    /// </summary>
    public override void Die()
    {
        if (!base.enabled || !vp_Utility.IsActive(base.gameObject))
        {
            return;
        }
        this.audio.clip = null;
        this.audio.PlayOneShot(zombieDieSound);
        RemoveBulletHoles();

        YY_Utils.DeSpawn("EnemyPool", base.gameObject);

        if (DeathEffect != null)
        {
            Instantiate(DeathEffect, base.transform.position, base.transform.rotation);
        }

        foreach (GameObject obj in DeathSpawnObjects)
        {
            if (obj != null)
            {
                Instantiate(obj, base.transform.position, base.transform.rotation);
            }
        }
    }

    void DieEffect()
    {
        die = true;
        timeDie = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (die)
        {
            if (shadow)
            {
                shadow.SetActive(false);
            }
            // Real time keeps the dissolve at the same pace in slow motion; _DissolveSpeed rises
            // from 0 to 1 over two seconds (e.g. 0.5 one second after DieEffect), and then the
            // object is deactivated.
            float time = Time.realtimeSinceStartup;
            float dieTime = time - timeDie;

            if (dieTime > 2)
            {
                this.gameObject.SetActive(false);
            }
            else
            {
                this.render.materials[0].SetFloat("_DissolveSpeed", dieTime / 2);
            }
        }
    }

    public void HeadDamage(object[] obj)
    {
        if (m_CurrentHealth <= 0)
        {
            return;
        }

        // obj[0] must be the hit position and obj[1] the damage as a boxed float; any other
        // element type throws on the cast.
        Vector3 pos = (Vector3)obj[0];
        float damage = (float)obj[1];
        Damage(damage);
        // Health at or below zero right after this hit means the head shot made the kill, because
        // Damage ignores hits on an enemy that is already dead.
        if (m_CurrentHealth <= 0)
        {
            SmallLevelControl.Instance.levelStatisticsData.UpdateHeadDead(monsterId);
            UIControl.Instance.ShowUITips();
        }
        if (null != headDamageEffect)
        {
            GameObject obje = (GameObject)Instantiate(headDamageEffect, pos, Quaternion.identity);
            obje.transform.parent = this.transform;
        }

        float distance = Vector3.Distance(transform.position, PlayerManager.Instance.transform.position);
        // Camera blood appears only when this enemy is within 2 units of the player.
        if(cameraEffect != null && distance < 2)
        {
            SpawnBloodEffect();
        }
    }

    public void BodyDamage(object[] obj)
    {
        if (m_CurrentHealth <= 0)
        {
            return;
        }

        Vector3 pos = (Vector3)obj[0];
        float damage = (float)obj[1];
        Damage(damage);
        // isDead keeps the body-kill statistic from being counted twice; OnDisable clears it.
        if (m_CurrentHealth <= 0 && !isDead)
        {
            SmallLevelControl.Instance.levelStatisticsData.UpdateBodyDead(monsterId);
            isDead = true;
        }
        if (null != bodyDamageEffect)
        {
            GameObject obje = (GameObject)Instantiate(bodyDamageEffect, pos, Quaternion.identity);
            obje.transform.parent = this.transform;
        }
    }

    /// <summary>
    /// Armor hits only spawn an effect and leave health unchanged.
    /// </summary>
    public void HitOnArmor(object[] obj)
    {
        if (m_CurrentHealth <= 0)
        {
            return;
        }
        Vector3 pos = (Vector3)obj[0];

        if (null != HitArmorEffect)
        {
            GameObject obje = (GameObject)Instantiate(HitArmorEffect, pos, Quaternion.identity);
            obje.transform.parent = this.transform;
        }
    }

    public void SpawnBloodEffect()
    {
        // Three copies of cameraEffect are created at the world origin with no parent.
        Instantiate(cameraEffect, Vector3.zero, Quaternion.identity);
        Instantiate(cameraEffect, Vector3.zero, Quaternion.identity);
        Instantiate(cameraEffect, Vector3.zero, Quaternion.identity);
    }

    void OnEnter()
    {
        this.audio.clip = zombieDieSound;
        this.audio.Play(1);
    }

    void OnDisable()
    {
        // Resets for reuse by the pool: full health, alive, no leftover velocity, dissolve cleared.
        m_CurrentHealth = MaxHealth;
        die = isDead = false;
        // Velocity is zeroed only on a non-kinematic body.
        if (rigidbody != null && !rigidbody.isKinematic)
        {
            rigidbody.angularVelocity = Vector3.zero;
            rigidbody.velocity = Vector3.zero;
        }

        // Clearing the dissolve value makes the reused enemy appear solid again.
        render.materials[0].SetFloat("_DissolveSpeed", 0f);
    }
}
