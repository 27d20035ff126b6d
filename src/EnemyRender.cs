/*
 * Detects whether the main camera still draws this enemy. The render callback stamps the time, and
 * every sixth frame Update checks whether that stamp moved since the last check. If it did not,
 * Update logs the enemy's x/y offset from the player.
 */
using UnityEngine;

public class EnemyRender : MonoBehaviour {
	public bool isRendering;

	private float lastTime;
	private float curTime;

	public GameObject player;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
	}
	
	// Update is called once per frame
	void Update () {
		//只有在主摄像机渲染的时候才会计算，否则时间戳不会变化
		if(Time.frameCount % 6 == 0 && curTime != 0){
			//判断时间戳和上次是否变化，如果没变则判为没被渲染
			isRendering = curTime != lastTime;
			// Keeps this check's stamp so the next check, six frames later, can compare against
			// it.
			lastTime = curTime;
			if(!isRendering){
				Vector3 dis = (transform.position - player.transform.position);
				Vector2 Look = new Vector2(dis.x, dis.y);
				Debug.Log("僵尸->" + gameObject.name + "--没有渲染------Look:" + Look);
			}
		}
	}

	void OnWillRenderObject(){
		Debug.Log(Camera.current.name + "," + Camera.main.name);
		// The match is by name, so another camera sharing the main camera's name also refreshes
		// the stamp.
		if(Camera.current.name == Camera.main.name){
			curTime = Time.time;
		}
	}
}
