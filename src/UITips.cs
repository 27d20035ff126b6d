/*
 * Lets a tip object remove itself by destroying its own GameObject.
 */
using UnityEngine;

public class UITips : MonoBehaviour {
	
	public void RemoveSelft() {
		Destroy(transform.gameObject);
	}


}
