/*
 * Destroys its own GameObject once the particle system stops playing.
 */
using UnityEngine;

public class PVPBlood : MonoBehaviour 
{
	public ParticleSystem ps;

	void OnEnable()
	{

	}

	void Update () 
	{
		if(ps.isStopped)
		{
			Destroy(gameObject);
		}
	}
}
