/*
 * Spawns two prefab copies at the world origin, rescheduling itself by name every timeToSplat
 * seconds.
 */
using UnityEngine;

public class splatControl_red : MonoBehaviour {

	public GameObject splatPrefab;
	public float timeToSplat = 0.4f;

	public void Main () {
	
	}
	
			public void makeSplat() {
				Instantiate(splatPrefab, Vector3.zero, Quaternion.identity);
				Instantiate(splatPrefab, Vector3.zero, Quaternion.identity);
				// At the default 0.4 seconds this adds five objects per second.
				Invoke("makeSplat", timeToSplat);
			}
			
			// Use this for initialization
			public void Start () {
				makeSplat();
			}
}
