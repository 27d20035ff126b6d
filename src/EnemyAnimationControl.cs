/*
 * FSM-driven animator control for enemies that use a vp_DamageHandler. Each frame it compares the
 * handler's current health with the last value it saw, sets a one-frame IsHited flag when health
 * drops, and sets IsDeath with a random death type once health reaches zero. ResetToInit revives
 * it and starts a walk, run or crawl animation, and EnemyNav feeds it the distance to its target.
 */
using UnityEngine;
using System.Collections;

public class EnemyAnimationControl : FSM
{
    private const string zomeWalk = "BeginToWalk";
    private const string zomeRun = "BeginToRun";
    private const string zomeCrawl = "BeginToCrawl";
    private Animator enemyAnimator;
    private vp_DamageHandler damageHander;

    public enum EnemyState{
        None,
        Idel,
        Walk,
        Run,
        Attake,
        Wound,
        Death,
    }
    
	public EnemyState currentState = EnemyState.None;
    public bool isDeath = false;
   
    private float health;

    public void ResetToInit(int moveType)
    {
        isDeath = false;
        if (null != damageHander)
        {
            // Taking the current health as the baseline keeps a reset from being read as a hit.
            health = damageHander.m_CurrentHealth;
        }

        string SetValueName = string.Empty;
        float time = 0.25f;

        // moveType 1 picks crawl with no delay; 3 picks run, and 2 or any other value picks walk,
        // each after a 0.25 s vp_Timer delay.
        switch (moveType)
        {
            case 1:
                SetValueName = zomeCrawl;
                time = 0;
                break;
            case 2:
                SetValueName = zomeWalk;
                break;
            case 3:
                SetValueName = zomeRun;
                break;
            default:
                SetValueName = zomeWalk;
                break;
        }

        vp_Timer.In(time, () =>
         {

             this.enemyAnimator.SetBool(SetValueName, true);
         });
    }

    protected override void Initialize()
    {
        this.enemyAnimator = this.GetComponent<Animator>();
        this.damageHander = this.GetComponent<vp_DamageHandler>();
        this.health = this.damageHander.m_CurrentHealth;
        var p = GameObject.FindGameObjectWithTag("Player");

        if (!p)
        {
            print("Player doesn't exist.. Please add one with Tag named 'Player'");
        }
        else
            playerTransform = p.transform;
    }

    public void SetAttackDistance(float distance)
    {
        this.enemyAnimator.SetFloat("Distance", distance);
    }

    protected override void FSMUpdate()
    {
        // Reacts to health changes read from the damage handler; isDeath ensures death is handled
        // only once. The damage handler (EnemyDameHander) counts the kill off the remaining number.
        if (!isDeath && this.damageHander.m_CurrentHealth <= 0)
        {
            this.isDeath = true;
            this.enemyAnimator.SetBool("IsDeath", true);
            // Random.Range with int arguments excludes the upper bound, so deathType is 1 or 2.
            var deathType = UnityEngine.Random.Range(1,3);
            this.enemyAnimator.SetFloat("deathType", deathType);
        }
        else if (!isDeath && this.health > this.damageHander.m_CurrentHealth)
        {
            this.enemyAnimator.SetBool("IsHited", true);
            StartCoroutine(SetAnimationBack());
            // Moving the baseline to the new health means only a further decrease triggers the
            // next hit.
            this.health = this.damageHander.m_CurrentHealth;
        }
    }

    /// <summary>
    /// Waits one frame before clearing, so IsHited stays on for a single frame as a pulse.
    /// </summary>
    System.Collections.IEnumerator SetAnimationBack()
    {
        yield return null;
        this.enemyAnimator.SetBool("IsHited", false);
    }
}
