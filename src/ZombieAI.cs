/*
 * An enemy on EnemyAI's loop with two attack effects. SpawnAtkEffect launches a BallHit projectile
 * that carries the target and damage value. SpawnExplosion plays a child particle system, kills
 * this enemy and damages the target directly.
 */
using UnityEngine;

public class ZombieAI : EnemyAI 
{
    //πÓª˜–ßπ˚µ„ÃÿŒ¿
    public GameObject m_AttackEffectObject;
    //–ßπ˚µ„ÃÿŒ¿…˙≥…Œª÷√
    public Transform m_EffectSpawnPosition;
    //π•ª˜º‰∏Ù
    private float m_Interval;

    void Start()
    {

    }

    /// <summary>
    /// Very large at start so the first attack begins as soon as the target is in range.
    /// </summary>
    float dt = 99999;
    void Update()
    {
        CheckAdrenalin();

        if (IsDeath())
        {
            Death();
        }
        else
        {
            if(CanAttack())
            {
                dt += Time.deltaTime;
                if(dt > m_AttackRest)
                {
                    Attack_Start();
                }
            }
            else
            {
                // Only the hit state holds back movement here.
                if (m_State != AIState.eHit_Start)
                {
                    Move();
                }
            }
            
        }
       
        UpdateAnimation();
    }

    //≥ı ºªØ
    public override void Init(EnemyConfig config)
    {
        base.Init(config);
    }

    public override void Attack_Start()
    {
        base.Attack_Start();
    }

    public override void Attack_End()
    {
        base.Attack_End();
        dt = 0;
    }

    public override void Hit_Start()
    {
        base.Hit_Start();
    }

    public override void Hit_End()
    {
        base.Hit_End();
    }

    public void SpawnAtkEffect()
    {
        if (m_AttackEffectObject == null)
        {
            Debug.LogError("[ZombieAI]:AttackEffectObject is null!");
            return;
        }

        if (m_EffectSpawnPosition == null)
        {
            Debug.LogError("[ZombieAI]:m_EffectSpawnPosition is null!");
            return;
        }

        //µ˜”√…˙≥…Œ¿µÿµ„
        GameObject effect = Instantiate(m_AttackEffectObject, m_EffectSpawnPosition.position, Quaternion.identity) as GameObject;
        if (effect != null)
        {
            // Target and damage must be set before the ball reaches the player, since BallHit
            // ignores hits when it has no target; the prefab needs BallHit and a Rigidbody.
            effect.GetComponent<BallHit>().SetTarget(m_AttackTarget.transform);
            effect.GetComponent<BallHit>().SetDamageValue(m_AttackValue);
            // A fixed 400 force along the spawn point's forward axis launches the ball, so heavier
            // bodies fly slower.
            effect.rigidbody.AddForce(m_EffectSpawnPosition.forward * 400f);
        }
    }
    
    public void SpawnExplosion()
    {
        if (m_AttackEffectObject == null)
        {
            Debug.LogError("[ZombieAI]:AttackEffectObject is null!");
            return;
        }

        if (m_EffectSpawnPosition == null)
        {
            Debug.LogError("[ZombieAI]:m_EffectSpawnPosition is null!");
            return;
        }
        //µ˜”√…˙≥…Œ¿µÿµ„
        ParticleSystem ps = this.GetComponentInChildren<ParticleSystem>();
        // The explosion acts only if a child particle system exists; otherwise only the blood
        // effect spawns.
        if(ps != null)
        {
            ps.Play();
            // MaxHealth + 1 takes any positive health below zero, so Damage counts this enemy as
            // killed.
            m_DamageHandler.Damage(m_DamageHandler.MaxHealth + 1);
            m_AttackTarget.SendMessageUpwards("Damage", m_AttackValue, SendMessageOptions.DontRequireReceiver);
            m_EffectSpawnPosition.gameObject.SetActive(false);
        }
        if (m_DamageHandler != null)
        {
            // Camera blood spawns whatever the distance, unlike HeadDamage, which limits it to 2
            // units.
            m_DamageHandler.SpawnBloodEffect();
        }
    }
}
