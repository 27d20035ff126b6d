/*
 * Keeps at most one light in lights active and plays its paired entry in tweens when the choice
 * changes. A static instance set in Awake lets other code switch it.
 */
using UnityEngine;

public class LightManager : MonoBehaviour {
    public const int MAINLINE = 0;
    public const int CHALLENGELINE = 1;
    public const int SNIPINGLINE = 2;
    public GameObject[] lights;
    public static LightManager instance;
    public TweenScale[] tweens;
    int current = 0;
	// Use this for initialization
	void Start () {

    }

    void Awake() {
        instance = this;
    }

	// Update is called once per frame
	void Update () {
	    
	}

    public void ShowLight(int which) {
        for (int a = 0; a < lights.Length; a++) {
            if (a == which) {
                lights[a].SetActive(true);
                // Tweens run only on a change. From current 0, ShowLight(2) plays light 2 forward
                // and light 0 in reverse, while calling ShowLight(2) again plays none.
                if (a != current) {
                    tweens[a].PlayForward();
                }
            }else {
                lights[a].SetActive(false);
                if (a == current) {
                    tweens[a].PlayReverse();
                }
            }
        }
        current = which;
    }

    public Transform getCurrentLight() {
        return lights[current].transform;
    }
}
