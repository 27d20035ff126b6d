/*
 * Moves a bullet in a straight line along the forward direction it had at Start: 16 units/s for
 * light bullets and 2 for others. It is destroyed after 3 s or on touching an object tagged
 * PVPPlayer. AddSpeed multiplies the speed, so a kill bullet goes from 2 to 8 after AddSpeed(4).
 */
using UnityEngine;

public class PvpBullet : MonoBehaviour {
	Vector3 speed;
    public bool LightBullet = false;

	void Start () {
		Destroy(gameObject, 3);
        if (LightBullet)
            speed = transform.forward * 16;
        else
		    speed = transform.forward * 2;
	}

	void Update () {
		transform.position += speed * Time.deltaTime;
	}
	
	void OnTriggerEnter(Collider col){
		if(col.tag == "PVPPlayer"){
			Destroy(gameObject);
		}
	}
	
	public void AddSpeed(float times){
		speed *= times;
	}
}
