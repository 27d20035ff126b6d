/*
 * On Awake, logs every component on the scene object named "Sprite" as an error. Click logs a
 * message.
 */
using UnityEngine;

public class Test1 : MonoBehaviour {


	void Awake() {
		GameObject go = GameObject.Find("Sprite");

		Component[] com = go.GetComponents<Component>();

		foreach(Component com1 in com) {
			Debug.LogError(com1);
		}
	}

	public void Click() {
		Debug.Log("点击");
	}
}
