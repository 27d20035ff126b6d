/*
 * An enemy that moves, attacks and dies through EnemyAI. Once per Init, when a hit leaves it at or
 * below 65% of max health, it enters a revive phase that switches it to attack type 3.
 */
using UnityEngine;

public class TotalHorrorAI : EnemyAI
{
    //π÷ŒÔÃÿ ‚t
    private bool m_IsRevive;

    void Start()
    {

    }
    /// <summary>
    /// Starting very large lets the first attack begin as soon as the target is in range;
    /// Attack_End resets it to 0 to start the rest interval.
    /// </summary>
    float dt = 99999;
    void Update()
    {
        CheckAdrenalin();

        if(IsDeath())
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
                // Movement waits while a hit or revive is playing, until Hit_End or Revive_End
                // changes the state.
                if(m_State != AIState.eHit_Start && m_State != AIState.eRevive_Start)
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
        m_curAttackType = 1;
        m_IsRevive = true;     
    }

    //π•ª˜ø™ º
    public override void Attack_Start()
    {
        base.Attack_Start();
    }

    //π•ª˜Ω· ¯
    public override void Attack_End()
    {
        base.Attack_End();
        dt = 0;
    }

    //ºÏ≤‚ «∑Ò ‹µΩπ•ª˜
    public override void Hit_Start()
    {
        base.Hit_Start();
        // E.g. MaxHealth 100 and health 60 after the hit give 0.6, which starts the revive.
        if (m_DamageHandler.m_CurrentHealth / m_DamageHandler.MaxHealth <= 0.65f)
        {
            Revive_Start();
        }                     
    }

    public override void Hit_End()
    {
        base.Hit_End();
    }

    /// <summary>
    /// ∏¥ªÓø™ ºΩ€…´
    /// </summary>
    public void Revive_Start()
    {
        // m_IsRevive is set true only in Init, so the revive happens once per Init.
        if (m_IsRevive)
        {
            m_IsRevive = false;
            m_curAttackType = 3;
            m_State = AIState.eRevive_Start;
            m_Animator.SetBool("IsRevive",true);
        }      
    }

    /// <summary>
    /// ∏¥ªÓΩ· ¯Ω€…´
    /// </summary>
    public void Revive_End()
    {
        m_State = AIState.eRevive_End;
        m_Animator.SetBool("IsRevive", false);
    }
}
