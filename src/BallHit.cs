/*
 * A projectile that removes itself after RemoveTime seconds, or on touching a Player-tagged
 * collider. On that touch it sends Damage with its stored value up its target's hierarchy, and
 * ZombieAI sets target and value right after spawning it.
 */
using UnityEngine;

public class BallHit : MonoBehaviour 
{
    public float RemoveTime;
    private Transform m_Target;
    private float m_Damage;

    void Start()
    {
                       
    }

    private float dt;
    void Update()
    {
        // Time.deltaTime is scaled, so the lifetime stretches when Time.timeScale is lowered.
        dt += Time.deltaTime;
        if (dt > RemoveTime)
        {
            Destroy(gameObject);
        }
    }

    public void SetDamageValue(float value)
    {
        m_Damage = value;
    }

    public void SetTarget(Transform target)
    {
        m_Target = target;
    }

    public void RemoveSelft()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter(Collider other)
    {
        //∂‘ÕÊº“…À∫¶
        if (other.collider.tag == "Player" && m_Target != null)
        {            
            m_Target.SendMessageUpwards("Damage", m_Damage, SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
        }       
    }
}
