/*
 * When a collider tagged PVPBullet enters, runs the parent PVPPlayer's death and blood effects and
 * plays a sound; Start also hands that player the child BloodPoint transform.
 */
using UnityEngine;

public class BulletEnter : MonoBehaviour 
{
	AudioSource deathClip;

	Transform bulletPoint;

	PVPPlayer instance;

	#region Unity_Function

	// Use this for initialization
	void Awake () 
	{
		deathClip = GetComponent<AudioSource>();
		bulletPoint = transform.Find("BloodPoint");
	}

	void Start()
	{
		instance = GetComponentInParent<PVPPlayer>();
		
		instance.bulletPoint = bulletPoint;
	}

	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "PVPBullet")
		{
			GetComponentInParent<PVPPlayer>().PlayDeath();

			instance.ShowBlood();

			deathClip.Play();
		}
	}
	
	#endregion
}
