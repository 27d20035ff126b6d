/*
 * Fires one shot for its fighter: plays the sound, spawns a light bullet for show, and applies
 * damage straight to the opponent while the 0.1 s muzzle flash is on. A hit therefore does not
 * depend on the bullet colliding.
 */
using UnityEngine;
using System.Collections;

public class PvPGun : MonoBehaviour {
	public PVPPlayer opponent;
	[HideInInspector]
	public GameObject flash;
	AudioSource sound;
	public float damage;

	PVPPlayer player;

	void Start () {
		sound = gameObject.GetComponent<AudioSource>();
	}
	
	void Update () {
		
	}

	public void Shoot(){
		sound.Play();
		// The owning PVPPlayer is looked up on the first shot and cached. Start must already have
		// run so that sound is set.
		if(player == null)
			player = GetComponentInParent<PVPPlayer>();
        player.ReleaseLightBullet();
        StartCoroutine(ShowFlash());
	}
	
	IEnumerator ShowFlash(){
		flash.SetActive(true);
		opponent.SufferDamage(damage);
		yield return new WaitForSeconds(0.1f);
		flash.SetActive(false);
	}
}
