// Stand-in for UFPS's vp_DamageHandler (the game's copy): health that damage lowers; at zero the
// death sound plays and, after a random delay between MinDeathDelay and MaxDeathDelay, Die spawns
// the death effect and objects and switches the object off.
using UnityEngine;

[StandIn]
public class vp_DamageHandler : MonoBehaviour
{
    public float MaxHealth = 1f;
    public float m_CurrentHealth = 1f;

    public GameObject DeathEffect;
    public GameObject[] DeathSpawnObjects = new GameObject[0];
    public float MinDeathDelay;
    public float MaxDeathDelay;
    public AudioClip DeathSound;

    protected AudioSource m_Audio;

    protected virtual void Awake()
    {
        m_Audio = GetComponent<AudioSource>();
    }

    public virtual void Damage(float damage)
    {
        if (!enabled || !vp_Utility.IsActive(gameObject)) return;
        if (m_CurrentHealth <= 0f) return;

        m_CurrentHealth -= damage;
        if (m_CurrentHealth <= 0f)
        {
            if (m_Audio != null && DeathSound != null)
                m_Audio.PlayOneShot(DeathSound);
            vp_Timer.In(Random.Range(MinDeathDelay, MaxDeathDelay), new vp_Timer.Callback(Die));
        }
    }

    public virtual void Die()
    {
        if (!enabled || !vp_Utility.IsActive(gameObject)) return;

        RemoveBulletHoles();
        if (DeathEffect != null)
            Instantiate(DeathEffect, transform.position, transform.rotation);
        if (DeathSpawnObjects != null)
            foreach (GameObject obj in DeathSpawnObjects)
                if (obj != null)
                    Instantiate(obj, transform.position, transform.rotation);
        gameObject.SetActive(false);
    }

    /// <summary>Removes the bullet-hole decals that shots left stuck to this object.</summary>
    public void RemoveBulletHoles()
    {
        foreach (Transform t in GetComponentsInChildren<Transform>(true))
            if (t != transform && t.name.StartsWith("BulletHole"))
                Destroy(t.gameObject);
    }
}
