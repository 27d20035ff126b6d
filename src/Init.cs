/*
 * Entry component of the scene. Awake publishes the static instance, sets up Language and clears
 * EventManager. Start checks the Huawei, China and Android SDK flags in that order and initializes
 * the first one set, skipping Huawei or Android init if it already succeeded, or opens the menu
 * directly. EnableMenu, also called from SDK login and init callbacks, shows the main menu and
 * hides the loading objects.
 */
using IAP;
using UnityEngine;


public class Init : MonoBehaviour
{
	private void Awake()
	{
		Init.instance = this;
		Language.Init(this.language);
		EventManager.Clear();
	}
	
	private void Start()
	{
		if (this.isHuaweiSdk)
		{
			if (!HuaweiSdk.hasInit)
			{
				HuaweiSdk.Instance.InitSdk();
			}
			else
			{
				this.EnableMenu();
			}
		}
		else if (this.isHWChinaSDK)
		{
			ChinaSdk.Instance.InitSdk();
		}
		else if (this.isAndroidSdk)
		{
			if (!AndroidSdk.hasInit)
			{
				AndroidSdk.instance.InitSdk();
			}
			else
			{
				this.EnableMenu();
			}
		}
		else
		{
			this.EnableMenu();
		}
	}
	
	public void Hide()
	{
		this.loadthings.SetActive(false);
	}
	
	private void Update()
	{
		this.loadanim.Rotate(this.rot);
	}
	
	public void EnableMenu()
	{
		this.MainMenu.SetActive(true);
		this.Hide();
	}
	
	public static Init instance;
	
	public Transform loadanim;
	
	private Vector3 rot = new Vector3(0f, 0f, -10f);
	
	public GameObject MainMenu;
	
	public GameObject loadthings;
	
	public bool isHuaweiSdk;
	
	public bool isAndroidSdk;
	
	[SerializeField]
	private bool isHWChinaSDK;
	
	public string language;
}
