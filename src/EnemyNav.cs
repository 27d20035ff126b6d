/*
 * Moves an enemy toward a target transform with a NavMeshAgent and tells EnemyAnimationControl the
 * distance to drive its animations. ResetToInit sets speed and health and disables the agent.
 * BeginNavigation enables the agent again and starts a coroutine that re-targets every frame until
 * the agent is within attackDistance or the enemy has no health left. Update restarts navigation
 * whenever the straight-line distance exceeds attackDistance.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(NavMeshAgent))]
public class EnemyNav : MonoBehaviour
{
    private Transform targetTransform;
    private NavMeshAgent agent;
    private EnemyDameHander damageHander;
    private bool navigationIsBegin = false;
    public float attackDistance = 0;
    bool enemyIsStop = false;
    EnemyAnimationControl enmeyAnimationControl;
    public GameObject objPlayer;

    void Awake()
    {
        objPlayer = GameObject.FindGameObjectWithTag("Player");
        damageHander = GetComponent<EnemyDameHander>();
        agent = GetComponent<NavMeshAgent>();
        enmeyAnimationControl = GetComponent<EnemyAnimationControl>();
    }

    public void ResetToInit(float health, float damage, float movespeed)
    {
        this.navigationIsBegin = false;
        this.agent.speed = movespeed;
        this.damageHander.MaxHealth = health;
        this.damageHander.m_CurrentHealth = health;
        if (null != agent)
        {
            // The agent stays disabled until BeginNavigation enables it.
            this.agent.enabled = false;
        }
    }

    //敌人开始寻找自己的目标，并一直保持移动和Update这个动作知道敌人靠近目标足够近
    public void BeginNavigation(Transform target)
    {
        targetTransform = target;
        this.agent.enabled = true;
        this.agent.SetDestination(targetTransform.position);
        this.navigationIsBegin = true;
        StartCoroutine(EnemyControl());
    }

    IEnumerator EnemyControl()
    {
        while (this.navigationIsBegin)
        {
            yield return null;
            // The check runs after the yield, so it reads the agent one frame after SetDestination
            // was called.
            if (this.agent.remainingDistance < this.attackDistance 
                || damageHander.m_CurrentHealth <= 0)
            {
                this.agent.Stop();
                this.navigationIsBegin = false;
                if (Guider.Type != Guider.BattleType.CHALLENGE)
                {
                    // A distance of 0 tells the animator the enemy has arrived, except in
                    // challenge battles.
                    enmeyAnimationControl.SetAttackDistance(0f);
                }
            }
            else
            {
                this.agent.SetDestination(targetTransform.position);

                // Within 3 units the enemy turns to face the player object in challenge battles,
                // or its target otherwise.
                if (Guider.Type == Guider.BattleType.CHALLENGE)
                {
                    if (this.agent.remainingDistance < 3)
                    {
                        this.transform.LookAt(objPlayer.transform.position);
                    }
                }
                else
                {
                    if (this.agent.remainingDistance < 3)
                    {
                        this.transform.LookAt(targetTransform.position);
                    }
                }
            }
        }
    }

    void Update()
    {
        if (targetTransform == null){ return; }
        
        // Straight-line distance, unlike the agent's path distance used in the coroutine.
        float dis = Vector3.Distance(transform.position,targetTransform.position);
        
        if (dis > attackDistance)
        {
            enmeyAnimationControl.SetAttackDistance(dis);
            BeginNavigation(targetTransform);
        }
    }
}
