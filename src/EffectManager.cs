/*
 * Singleton that spawns effect prefabs in the 3D world: a purchase effect at a fixed transform, a
 * highlight at the world point under a UI element, and a coin effect near the screen centre.
 */
using UnityEngine;

public class EffectManager : MonoBehaviour {
    public GameObject buyeffect;

    public GameObject SureRound;
    
    public static EffectManager instance;

    public Camera worldcamera;
    private Camera uicamera;
    public Transform buypos;
    public GameObject getCoins;


    void Awake()
    {
        instance = this;
    }
	// Use this for initialization
	void Start () {
	  
	}
	
	// Update is called once per frame
	void Update () {
	   
	}

    public void ShowBuyEffect()
    {
        Instantiate(buyeffect, buypos.position, buypos.rotation);
    }

    public void ShowChooseRoundEffect(Transform pos)
    {
        if (uicamera == null)
        {
            // The UI camera is looked up from the layer of the first element passed and reused
            // after that.
            uicamera = NGUITools.FindCameraForLayer(pos.gameObject.layer);
        }
        Vector3 temp = uicamera.WorldToScreenPoint(pos.position);
        // Places the point 10 units in front of the world camera.
        temp.z = 10f;
        Vector3 worldPos = worldcamera.ScreenToWorldPoint(temp);

        Instantiate(SureRound, worldPos, Quaternion.Euler(new Vector3(0f, -180f, -180f)));
    }

    public void ShowGetCoins()
    {
        // 100 pixels below the screen centre, 5 units in front of the world camera.
        Vector3 temp = new Vector3(Screen.width / 2, Screen.height / 2 - 100, 5f);
        Vector3 worldPos = worldcamera.ScreenToWorldPoint(temp);
        Instantiate(getCoins, worldPos, Quaternion.Euler(Vector3.zero));
    }
}
