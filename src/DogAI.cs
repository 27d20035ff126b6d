/*
 * Drives a dog enemy each frame on top of EnemyAI: it dies, attacks or chases its target, then
 * refreshes its animation. A timer spaces attacks by m_AttackRest, and the first hit switches the
 * dog to a faster run at twice its base speed.
 */
using UnityEngine;

public class DogAI : EnemyAI
{
    /// <summary>
    /// 加速跑
    /// </summary>
	private float m_Speed;

	float dt;
	void Start ()
    {
		// Starting far above any rest time lets the first attack begin as soon as the target is in
		// range.
		dt = 9999;
	}

	// Update is called once per frame
	void Update () {
        this.CheckAdrenalin();

        if (IsDeath())
        {
            Death();
        }
        else if(CanAttack())
        {
			dt += Time.deltaTime;
			// dt only grows while in attack range and Attack_End sets it back to 0, so after an
			// attack ends the next one waits for m_AttackRest seconds of in-range time.
			if(dt > m_AttackRest)
			{
				this.Attack_Start();
			}
        }
        else
        {
            Move();
        }

        this.UpdateAnimation();
	}

	public override void Init(EnemyConfig config)
	{
		base.Init(config);
		m_Speed = m_MoveSpeed;
	}

    public override void Move()
    {
        // While the hit state is active the agent is held still and the state is left unchanged.
        if (m_State == AIState.eHit_Start)
        {
            m_NavMeshAgent.speed = 0f;
            return;
        }
        
        m_State = AIState.eMove;

        if (m_AttackTarget != null)
        {
            m_NavMeshAgent.speed = m_Speed;
            m_NavMeshAgent.SetDestination(m_AttackTarget.transform.position);
        }

        m_DeathType = 0f;
    }

    public override void Attack_Start()
    {
        base.Attack_Start();

        m_DeathType = 1f;
    }

    public override void Attack_End()
    {
        base.Attack_End();
        
		dt = 0;
    }

    public override void Hit_Start()
    {
        base.Hit_Start();
        OnHit();
    }

    public override void Hit_End()
    {
        base.Hit_End();
        m_Animator.SetBool("IsHit", false);
    }

    private void OnHit()
    {
        // Move type 3 marks that the boost has already been applied, so later hits leave the speed
        // at double and do not double it again.
        if (m_curMoveType == 3f)
            return;

        if (m_NavMeshAgent == null)
            return;

        m_curMoveType = 3f;
        m_Speed = m_MoveSpeed * 2f;
        m_curAttackType = 3f;
    }
}
