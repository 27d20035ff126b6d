/*
 * Turns package pages with a horizontal swipe. The first drag event of a touch picks a direction
 * by comparing against distance, and the press event applies it and clears the flags.
 */
using UnityEngine;

using Fentedor.Charater;

// 分页切换类
public class TurnPage : MonoBehaviour {

	private bool _isTouch;
	private bool _isRight;
	private bool _isLeft;
	private bool _isOnDrag;

	public float distance;

	private int _packageLevel = 1;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	private void OnDrag(Vector2 delta) {
		if (!_isTouch) {
			// A drag to the left beyond distance calls SelectPackage(1), and a drag to the right
			// calls SelectPackage(-1).
			if (delta.x < -distance) {
                _isRight = true;
                _isOnDrag = true;
            } else if (delta.x > distance) {
				_isLeft = true;
                _isOnDrag = true;
			}
			// Set even when the drag is shorter than distance, so the rest of that touch's drag
			// events are ignored.
			this._isTouch = true;
		}
	}

	// 释放弹起
	void OnPress () {
		if (_isLeft) { // LEFT
			YYCharacterModel.GetInstance().uiPanel.SelectPackage(-1);
		}
		
		if (_isRight) { // RIGHT
			YYCharacterModel.GetInstance().uiPanel.SelectPackage(1);
		}

		_isTouch = false;
		_isLeft = false;
		_isRight = false;
	}
	
	void OnClick () {
		if (_isOnDrag) {
            _isOnDrag = false;
        }
	}
}
