using UnityEngine;

/// <summary>
/// Sniper tutorial hint: it exists only for the sniper battle at point 0, and after 5 seconds it
/// hands over to the zoom tip.
/// </summary>
public class AutoHide : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Invoke("Hide" ,5f);
	}

    // Update is called once per frame
    private void Update() {


    }

    private void Awake() {

        // Destroyed in Awake, so in any other battle Start never runs and Hide is never scheduled.
        if(Guider.Type != Guider.BattleType.SNIPER || Guider.point != 0) {
            Destroy(gameObject);
        }

    }
    private void Hide() {
        Teach.instance.ShowTeach(0);
        Destroy(gameObject);
    }

}
