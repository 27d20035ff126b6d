/*
 * Slides a widget into place each time it is enabled. On the first enable, Move records the
 * resting position, jumps to the offset that SetEnd gives, and tweens back over 0.35 seconds.
 * OnEnable also runs Move again after executeTime. OnDisable moves the object back to the offset
 * and clears the widget's anchors.
 */
using UnityEngine;

public abstract class BaseMove : MonoBehaviour {
	public int range;
	private UIWidget widget;
	public float executeTime;

	protected abstract void SetEnd(ref Vector3 num);
	Vector3 endPos = Vector3.zero;
	bool hasEndPos = false;

	void Awake(){
		widget = GetComponent<UIWidget>();
	}

	public void OnEnable(){
		Invoke("Move",executeTime);
		Move();
	}

	void Move(){
		// A new start is taken only on the first call or when the object is already at rest. After
		// OnDisable the object sits at the offset, so Move only tweens it back.
		if(!hasEndPos || transform.localPosition == endPos){
			hasEndPos = true;
			endPos = transform.localPosition;
			var endTmp = endPos;
			SetEnd(ref endTmp);
			transform.localPosition = endTmp;
		}
		TweenPosition.Begin(gameObject,0.35f,endPos);
	}

	void OnDisable(){
		var endTmp = transform.localPosition;
		SetEnd(ref endTmp);
		transform.localPosition = endTmp;
		if(widget){
			widget.SetAnchor(null, 0, 0, 0, 0);
		}
	}
	
}
