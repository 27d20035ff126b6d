/*
 * Hides its own object on any left mouse press while it is active.
 */
using UnityEngine;

public class BaseTips : MonoBehaviour {

	 void Update () {
		if (Input.GetMouseButtonDown (0)) { // detect mouse down
			gameObject.SetActive(false);
		}
	}

}
