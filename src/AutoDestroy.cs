/*
 * Plays every child particle system on start, then destroys its GameObject once all of them have
 * stopped.
 */
using UnityEngine;

/// <summary>
/// p.Play 在update调用的话将会无限制播放特效，所以应该在start里调用
/// </summary>
public class AutoDestroy : MonoBehaviour
{
    ParticleSystem[] p;
	void Awake () {
	}

    void Start()
    {

        p = GetComponentsInChildren<ParticleSystem>();
        foreach (ParticleSystem particle in p)
        {
            particle.Play();
        }
    }
  
	void Update () {
        foreach (ParticleSystem particle in p)
        {
            // Any running system delays destruction; with no particle systems the object goes on
            // the first Update.
            if (!particle.isStopped)
                return;
        }

        Destroy(gameObject);
	}
}
