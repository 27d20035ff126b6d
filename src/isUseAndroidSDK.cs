using UnityEngine;

public class isUseAndroidSDK : MonoBehaviour {

	public bool isUseAndroidSdk = false;

	public static isUseAndroidSDK instance = null;

	public GameObject g;
	void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	void Start () {
		// The SDK is initialised only once; without it the object g is shown instead.
		if (isUseAndroidSdk) 
		{
			if (!AndroidSdk.hasInit)
			{
				AndroidSdk.instance.InitSdk();
			}

		}
		else
		{
			g.SetActive(true);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
