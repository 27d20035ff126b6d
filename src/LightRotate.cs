using UnityEngine;

public class LightRotate : MonoBehaviour {
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        // Turns 60 degrees per second regardless of frame rate.
        transform.Rotate(Vector3.forward, 60.0f * Time.deltaTime);
	}
}
