using UnityEngine;
using System.Collections;

public class GameStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
        StartCoroutine(ShowGameTips());
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Intro scene that stays for 2 seconds and then loads MainMenu3D.
    /// </summary>
    IEnumerator ShowGameTips()
    {
        yield return new WaitForSeconds(2);
        Application.LoadLevel("MainMenu3D");
    }
}
