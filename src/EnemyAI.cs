/*
 * Base enemy brain that ZombieAI, YakuAI and TotalHorrorAI extend; each subclass's Update picks an
 * action every frame and then calls UpdateAnimation. Init copies an EnemyConfig into fields, the
 * NavMeshAgent and the EnemyDameHander. Action methods such as Move, Attack_Start and Hit_Start
 * only change m_State and agent speed, and UpdateAnimation turns m_State into Animator parameters.
 * Outgoing damage goes through SendDamage, and incoming hits arrive as Hit_Start messages sent by
 * EnemyDameHander. CheckAdrenalin scales animation and move speed while the level's adrenalin
 * slow-down is on.
 */
using UnityEngine;

[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(EnemyDameHander))]
public class EnemyAI : MonoBehaviour
{
    public enum AIState
    {
        eIdle,
        eMove,
        eHit_Start,
        eHit_End,
        eAttack_Start,
        eAttack_End,
        eDeath,
        eRevive_Start,
        eRevive_End
    }

    protected float m_IdleType;
    protected int m_MoveType;                           //≈‹∂Øµƒª¢ ΩœÓ
    protected float m_MoveSpeed;
    protected int m_AttackType;                         //π•ª˜µƒª¢ ΩœÓ  
    protected float m_AttackRange;                      //π•ª˜∑∂Œß
    protected float m_AttackRest;                       //π•ª˜º‰∏Ù
    protected float m_AttackValue;                      //π•ª˜¡¶
    protected float m_HealthValue;                      //…˙√¸ ˝÷µ
    protected GameObject m_AttackTarget;
    protected AIState m_State;
    protected Animator m_Animator;
    protected NavMeshAgent m_NavMeshAgent;
    protected EnemyDameHander m_DamageHandler;
    protected float m_Distance;
    /// <summary>
    /// Last time rate read from the level's prop config in SlowDown.
    /// </summary>
    protected float m_Rate;
    protected float m_DeathType;
    /// <summary>
    /// The m_cur fields are the live per-frame values; Init copies them from the config, and
    /// CheckAdrenalin or subclass form changes overwrite them, while m_MoveType, m_AttackType and
    /// m_MoveSpeed keep the configured originals.
    /// </summary>
    protected float m_curMoveType;
    protected float m_curAttackType;
    protected float m_curMoveSpeed;   

    protected AudioSource audio;
    protected bool deathAudioPlayed;
    public AudioClip clipAttack;
    public AudioClip clipDie;

    /// <summary>
    /// Init uses m_DamageHandler and m_NavMeshAgent, so it must run after this has cached them.
    /// </summary>
    void OnEnable()
    {
        m_Animator = GetComponent<Animator>();
        m_NavMeshAgent = GetComponent<NavMeshAgent>();
        m_DamageHandler = GetComponent<EnemyDameHander>();
        audio = GetComponent<AudioSource>();     
    }

    public virtual void Init(EnemyConfig config)
    {
        m_MoveType = config.MoveType;
        m_AttackType = config.AttackType;
        m_AttackRange = config.AttackRange;
        m_MoveSpeed = config.MoveSpeed;
        m_AttackRest = config.AttackRest;
        m_AttackValue = config.Damage;
        m_HealthValue = config.Hp;
        m_DamageHandler.MaxHealth = config.Hp;
        m_DamageHandler.m_CurrentHealth = config.Hp;
        m_DamageHandler.monsterId = config.Id;     
        // Stopping 0.1 short of the attack range halts the agent inside range; e.g. AttackRange 2
        // gives stoppingDistance 1.9, so CanAttack's strict d < 2 holds once it stops.
        m_NavMeshAgent.stoppingDistance = config.AttackRange - 0.1f;
        m_NavMeshAgent.speed = config.MoveSpeed;

        m_curMoveType = m_MoveType;
        m_curAttackType = m_AttackType;
        m_curMoveSpeed = m_MoveSpeed;
        // Cleared so a reused enemy plays its death clip again.
        deathAudioPlayed = false;
    }

    public virtual void SetTarget(GameObject target)
    {
        m_AttackTarget = target;
    }

    /// <summary>
    /// Any component with a Damage method on the target or its parents receives m_AttackValue; with
    /// no target neither damage nor sound happens.
    /// </summary>
    public virtual void SendDamage()
    {
        if (m_AttackTarget != null)
        {
            m_AttackTarget.SendMessageUpwards("Damage", m_AttackValue, SendMessageOptions.DontRequireReceiver);


            if (clipAttack != null)
            {
                YYAudioManager.Instance.PlayOneShot(clipAttack);
            }
        }
    }

    /// <summary>
    /// Only the parameters for the current state are written; flags set by earlier states stay
    /// until a state that clears them, e.g. eMove clears IsHit and IsAttack but eHit_Start leaves
    /// IsMove as it was.
    /// </summary>
    public virtual void UpdateAnimation()
    {
        if (m_Animator == null) { return; }

        switch (m_State)
        {
            case AIState.eIdle:
                {
                    m_Animator.SetFloat("IdleType", m_IdleType);
                }
                break;
            case AIState.eMove:
                {
                    m_Animator.SetBool("IsHit", false);
                    m_Animator.SetBool("IsAttack", false);
                    m_Animator.SetBool("IsMove", true);
                    m_Animator.SetFloat("MoveType", m_curMoveType);
                }
                break;
            case AIState.eAttack_Start:
                {
                    m_Animator.SetBool("IsHit",false);
                    m_Animator.SetBool("IsMove", false);
                    m_Animator.SetBool("IsAttack",true);
                    m_Animator.SetFloat("AttackType", m_curAttackType);
                }
                break;
            case AIState.eAttack_End:
                {
                    m_Animator.SetBool("IsAttack", false);
                }
                break;
            case AIState.eHit_Start:
                {
                    m_Animator.SetBool("IsHit", true);
                }
                break;
            case AIState.eHit_End:
                {
                    m_Animator.SetBool("IsHit", false);
                }
                break;
            // Move, attack and hit flags are cleared first so IsDeath is the only one of them left
            // set.
            case AIState.eDeath:
                {
                    m_Animator.SetBool("IsMove", false);
                    m_Animator.SetBool("IsAttack", false);
                    m_Animator.SetBool("IsHit", false);

                    m_Animator.SetBool("IsDeath",true);
                    m_Animator.SetFloat("DeathType", m_DeathType);
                }
                break;
            case AIState.eRevive_Start:
                {
                    m_Animator.SetBool("IsMove", false);
                    m_Animator.SetBool("IsAttack", false);
                    m_Animator.SetBool("IsHit", false);
                    m_Animator.SetBool("IsRevive", true);
                }
                break;
            case AIState.eRevive_End:
                {
                    m_Animator.SetBool("IsRevive", false);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Re-targets the agent at the target's current position on every call and restores
    /// m_curMoveSpeed, undoing the zero speed set by Hit_Start or Death.
    /// </summary>
    public virtual void Move()
    {
        if(m_AttackTarget != null)
        {
            m_NavMeshAgent.speed = m_curMoveSpeed;
            m_NavMeshAgent.SetDestination(m_AttackTarget.transform.position);
            m_State = AIState.eMove;
        }
    }

    public virtual void Attack_Start()
    {
        if (m_AttackTarget != null)
        {
            // Faces the target before attacking; the state still changes when there is no target.
            transform.LookAt(m_AttackTarget.transform);
        }
       
        m_State = AIState.eAttack_Start;
    }

    public virtual void Attack_End()
    {
        m_State = AIState.eAttack_End;
    }

    public virtual void Hit_Start()
    {
        // Zero speed halts the agent until the next Move call.
        m_NavMeshAgent.speed = 0f;
        m_State = AIState.eHit_Start;
    }

    public virtual void Hit_End()
    {
        m_State = AIState.eHit_End;
    }

    public virtual void Death()
    {
        m_NavMeshAgent.speed = 0f;
        m_State = AIState.eDeath;

        // Death runs every frame while health is zero, so this flag limits the clip to one play.
        if(!deathAudioPlayed)
        {
            deathAudioPlayed = true;
            if (clipDie != null)
            {
                audio.PlayOneShot(clipDie);
            }
        }    
    }

    /// <summary>
    /// πÛŒÔ «∑Ò‘⁄π•ª˜∑∂Œßƒ⁄
    /// </summary>
    protected bool CanAttack()
    {
        if(m_AttackTarget == null) return  false;

        // Straight-line distance, not path distance; because the comparison is strict, a target
        // exactly at m_AttackRange counts as out of range.
        float d = Vector3.Distance(transform.position, m_AttackTarget.transform.position);
        return d < m_AttackRange;
    }


    //πÛŒÔ «∑Ò“—æ≠À¿Õˆ
    protected bool IsDeath()
    {     
        // Health is read from the damage handler, so death follows hits applied there.
        return m_DamageHandler.m_CurrentHealth <= 0.0f;
    }

    /// <summary>
    /// ºÏ≤‚ ±º‰≥–ˆ
    /// </summary>
    protected void CheckAdrenalin()
    {     
        // Runs every frame, so speeds are rescaled while adrenalin is on and reset as soon as it
        // is off.
        if(IsUseAdrenalin())
        {
            SlowDown();
        }
        else
        {
            Resume();
        }     
    }

    private bool IsUseAdrenalin()
    {
        if (SmallLevelControl.Instance != null)
        {
            return SmallLevelControl.Instance.m_UseAdrenalin;
        }

        return false;
    }

    private void SlowDown()
    {
        // The rate comes from the prop config entry keyed 103; e.g. timeRate 0.5 halves animation
        // speed and turns move speed 4 into 2. A rate of zero or below leaves the speeds as they
        // were.
        m_Rate = SmallLevelControl.Instance.GetPropConfig()[103].timeRate;
        if (m_Rate > 0)
        {
            m_Animator.speed = m_Rate;
            m_curMoveSpeed = m_MoveSpeed * m_Rate;
        }
    }

    /// <summary>
    /// Overwrites m_curMoveSpeed with the base speed on every frame that adrenalin is off,
    /// replacing any value a subclass set.
    /// </summary>
    private void Resume()
    {
        m_Animator.speed = 1f;
        m_curMoveSpeed = m_MoveSpeed;
    }
}
