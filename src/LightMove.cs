/*
 * Repeatedly replays a position tween at a fixed interval. Move(true) starts a coroutine that
 * waits one second, then restarts the tween every moveTime seconds while moveflag holds.
 * Move(false) clears moveflag, so the loop ends after its current wait and resets both flags.
 */
using UnityEngine;
using System.Collections;

public class LightMove : MonoBehaviour {
    public TweenPosition tp;
    public static LightMove instance;
    bool isMoving = false;

    bool status = false;
    public float moveTime = 1.5f;
    bool moveflag = true;
	
    void OnEnable() {
    }

	// Update is called once per frame
	void Update () {
	
	}

    void StartMove() {
        // Prevents a second loop from starting while one is running.
        if (isMoving == false) {
            StartCoroutine(MoveFunc());
        }
    }

    public void Pause() {
        isMoving = false;
        moveflag = true;
    }

    void StopMove() {
        if (isMoving == true) {
            moveflag = false;
        }
    }

    IEnumerator MoveFunc() {
        yield return new WaitForSeconds(1);
        
        while (moveflag) {
            tp.ResetToBeginning();
            tp.gameObject.SetActive(true);
            isMoving = true;
            tp.PlayForward();
            yield return new WaitForSeconds(moveTime);
        }

        moveflag = true;
        isMoving = false;
    }

    public void Move(bool flag) {
        if (flag) {
            StartMove();
        } else {
            StopMove();
        }
    }

    public void HideSelf() {
        tp.gameObject.SetActive(false);
    }

}
