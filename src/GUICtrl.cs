/*
 * Locks the cursor at start and releases it on Escape. Draws a button that reloads scene 0, plus a
 * centered crosshair.
 */
using UnityEngine;

public class GUICtrl : MonoBehaviour {
	public Texture sightTexture;
	public float sightSize = 1f;

	void Start() {
		Screen.lockCursor = true; //鼠标指针锁定并隐藏
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) { //按ESC键显示鼠标指针
			Screen.lockCursor = false; 
		}
	}
	
	void OnGUI() {
		if (GUI.Button(new Rect(0,0,100,30), "Restart")){ //重启游戏
			Application.LoadLevel(0); 
		} 
		// Example: a 64-pixel-wide texture at sightSize 1 on a 1920-wide screen is drawn from x
		// 928.
		GUI.DrawTexture(new Rect(Screen.width/2 - sightTexture.width * sightSize/2, 
								 Screen.height/2 - sightTexture.height * sightSize/2, 
								 sightTexture.width * sightSize, 
								 sightTexture.height * sightSize), 
						sightTexture, ScaleMode.ScaleToFit); //显示瞄准星
	}
}
