/*
 * Plays the attached TweenPosition forward to the position the object has at Start, and rewinds it
 * on disable. Each later enable sets goHead, and the next Update replays the tween once.
 */
using UnityEngine;

public class TweenManager : MonoBehaviour {

	TweenPosition tp;
    bool goHead;

    /// <summary>
    /// Keeps the first OnEnable, which runs before Start, from queueing a second play on top of the
    /// one Start begins.
    /// </summary>
    bool firstTime=true;
    void Awake(){
        tp=GetComponent<TweenPosition>();
    }

	void OnEnable () {
        if (!firstTime)
        {
            goHead = true;
        }
	}
	
	void Start () {
        tp.to = gameObject.transform.localPosition;
        tp.PlayForward();
        firstTime = false;
	}


    void OnDisable()
    {
        tp.ResetToBeginning();
       
    }

    void Update()
    {
        if (goHead) {
            goHead = false;
            tp.PlayForward();
        }
    }
}
