/*
 * An enemy on EnemyAI's move and attack loop that changes form on its first hit. ChangeForm
 * switches it to move type 2, attack type 2 and 1.5 times base speed, and Callback_Drawsort ends
 * the revive state with idle and death type 2.
 */
using UnityEngine;

public class YakuAI : EnemyAI
{
    //–Œ Ω «∑Ò∏ƒ±‰
    private bool IsDrawsort; 
    
    /// <summary>
    /// The first child particle system found, played by SpawnEffect.
    /// </summary>
    private ParticleSystem m_Blood_ps;
    void Start()
    {
        m_Blood_ps = transform.GetComponentInChildren<ParticleSystem>();      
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
                if (m_State != AIState.eHit_Start && m_State != AIState.eRevive_Start)
                {
                    Move();
                }
            }         
        }
        
        UpdateAnimation();
    }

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

        //◊™¥Ô ±£¨≤ª–Ë“™ÀÀ ‰œ£“÷
        if (!IsDrawsort)
        {
            ChangeForm();
            IsDrawsort = true;
        }        
    }

    public override void Hit_End()
    {
        base.Hit_End();
    }

    /// <summary>
    /// ”√”⁄Í¿∑„Ω´√¸
    /// </summary>
    public void Callback_Drawsort()
    {        
        // The state and animator are set here directly rather than waiting for the next
        // UpdateAnimation call.
        m_IdleType = 2;
        m_DeathType = 2;
        m_State = AIState.eRevive_End;
        m_Animator.SetBool("IsRevive", false);
        m_Animator.SetFloat("IdleType", m_IdleType);
    }

    public void SpawnEffect()
    {
        if (m_Blood_ps != null)
        {
            m_Blood_ps.Play();
        }
    }

    //À¢–¬–‘≤Œ ˝
    private void ChangeForm()
    {
        m_curMoveType = 2;
        // E.g. base speed 2 becomes 3 in m_curMoveSpeed, which Move applies to the agent.
        m_curMoveSpeed = m_MoveSpeed * 1.5f;
        m_curAttackType = 2;
        m_State = AIState.eRevive_Start;
        m_Animator.SetBool("IsRevive",true);
    }
}
