/*
 * Spawns four copies of a prefab at the world origin, then schedules itself again after
 * timeToSplat seconds, so spawning repeats from Start onward.
 */
using UnityEngine;

public class splatControl_mud : MonoBehaviour {

	public GameObject splatPrefab;
	public float timeToSplat = 0.4f;

	public void Main () {
	
	}
	
			public void makeSplat() {
				Instantiate(splatPrefab, Vector3.zero, Quaternion.identity);
				Instantiate(splatPrefab, Vector3.zero, Quaternion.identity);
				Instantiate(splatPrefab, Vector3.zero, Quaternion.identity);
				Instantiate(splatPrefab, Vector3.zero, Quaternion.identity);
				// Invoke finds the method by its name string; at the default 0.4 seconds this
				// gives 2.5 batches, ten objects, per second.
				Invoke("makeSplat", timeToSplat);
			}
			
			// Use this for initialization
			public void Start () {
				makeSplat();
			}
}
