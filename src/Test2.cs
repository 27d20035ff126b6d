/*
 * Logs its Awake, OnEnable and Start calls, and also prints 100 numbered lines each time it is
 * enabled.
 */
using UnityEngine;

public class Test2 : MonoBehaviour {

    void Awake() {
        Debug.Log("Test2----Awake");
    }

    void OnEnable() {
        Debug.Log("Test2----Enable");

        for (int i = 0; i < 100;i++ )
        {
            Debug.Log(i+"===");
        }
    }

	// Use this for initialization
	void Start () {
        Debug.Log("Test2----Start");
	}
	
	
}
