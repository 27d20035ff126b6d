/*
 * Places the guide label on a transform and shows the indicator whose index equals num while
 * hiding the rest, then snaps once more to the target in the first LateUpdate after SetPosition;
 * an out-of-range num hides all indicators.
 */
using UnityEngine;

public class UserGuider : MonoBehaviour{
	
	public UILabel show_text;
	public GameObject[] indicators;
	public static UserGuider instance;
	
	public const int RIGHT = 0;
	public const int DOWN = 1;
	public const int UP = 2;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void Awake()
	{
		instance = this;
	}
	
	//设置step数 和 文字
	public void SetPosition(Transform pos,int num,string text)
	{
		transform.position = pos.position;
		show_text.text = text;
		SetIndicator(num);
		mAnchored = false;
		target = pos;
	}
	bool mAnchored = false;
	Transform target;
	void LateUpdate()
	{
		if(target != null && !mAnchored)
		{
			transform.position = target.position;
			mAnchored = true;
		}
	}
	void SetIndicator(int num)
	{
		for(int i = 0;i<indicators.Length;i++)
		{
			indicators[i].SetActive(i == num);
		}
	}
}
