/*
 * Controls the main menu's top bar and shared popups. Start opens the game panel and gives every
 * child button, inactive ones included, a tap sound and click scale if it lacks them; OnEnable
 * applies the saved music settings to the Splash(Clone) object. Update handles the Escape key and
 * dismisses the energy tip on touch, while the other methods route dialogs, purchase pages, the
 * energy panel and new-user guide steps to DialogManager, PageController, CommonUtils and
 * NewUserManager.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 测试按钮所有点击事件的脚本,仅在游戏内使用设置按钮
/// </summary>

public class TestClick : MonoBehaviour
{
	public GameObject settingsBtn;//设置,充值的按钮
	public enum TopBtnType
	{
		Close = 0,
		Settings = 1
	};

	public GameObject egytips;

	private AndroidJavaObject jo;

	public GameObject gamePanel;

	public static TestClick instance;

	public GameObject CloseBtn;

	public GameObject RankBtn;

	public GameObject RankPanel;//排行榜面板

	public GameObject newUserUI;

	public AudioClip tapSound;//点击音效

	public GameObject egyPanelPrefab;  //购买体力面板

	[HideInInspector]
	public GameObject egyPanel;//实际显示的购买体力面板

	private List<GameObject> specialobj = new List<GameObject>();

	public void Awake()
	{
		instance = this;		
	}

	// Use this for initialization
	void Start () {

		//默认为显示登录游戏界面
		OnStartGamePressed ();

		UIButton[] btns = this.transform.GetComponentsInChildren<UIButton> (true);
		foreach (UIButton btn in btns) {
			if(btn.GetComponent<UIPlaySound>() == null)
			{
				UIPlaySound btnsound = btn.gameObject.AddComponent<UIPlaySound>();
				btnsound.audioClip = tapSound;
			}
			if(btn.GetComponent<UIButtonScale>() == null)
			{
				UIButtonScale btnScale =  btn.gameObject.AddComponent<UIButtonScale>();
			}
		}
	}
	
	void OnEnable()
	{
	    // Reads the same PlayerPrefs keys SettingsHandler.SaveConfig writes; a stored 0 disables
	    // the music source and every UIPlaySound under Splash(Clone), while any other value, or no
	    // value, enables them.
	    if (GameObject.Find("Splash(Clone)").transform.GetComponent<AudioSource> () != null) {
						GameObject.Find("Splash(Clone)").transform.GetComponent<AudioSource> ().enabled = PlayerPrefs.GetInt ("Music_Choosed", 1) == 0 ? false : true;	
				}
		UIPlaySound[] uiplaysoundlsit = GameObject.Find ("Splash(Clone)").transform.GetComponentsInChildren<UIPlaySound> (true);
		foreach(UIPlaySound uiplaysound in uiplaysoundlsit)
		{
			uiplaysound.enabled = PlayerPrefs.GetInt("Music_Effect_Choosed",1) == 0 ? false : true;
		}
	}
	
	public void ForceGuideBack(string text)
	{
		// The girl is placed at CloseBtn's forceguide child, and UserGuider.UP is passed as the
		// indicator.
		Transform girlPos2 = CloseBtn.transform.Find ("forceguide");
		ShowNewUserStepV2(CloseBtn,text,girlPos2,UserGuider.UP,false,false);
	}

	public void SetTopBtnType(TopBtnType type)
	{
		// Settings shows the settings and rank buttons and hides CloseBtn; Close does the reverse.
		CloseBtn.SetActive(type != TopBtnType.Settings);
		settingsBtn.SetActive (type == TopBtnType.Settings);
		RankBtn.SetActive (type == TopBtnType.Settings);
	}

	public void AddSpecialObj(GameObject go)
	{
	}
	
	public void AddSpecialObj(List<GameObject> list)
	{
	}
	
	public void RemoveSpecialobj(GameObject go)
	{
	}
	
	public void RemoveSpecialobj(List<GameObject> list)
	{
	}
	
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape)) 
		{
			// CloseBtn is hidden only under the Settings type, so Escape there offers the exit ad;
			// elsewhere it closes the current page unless a new-user guide flag is set.
			if(!this.CloseBtn.activeSelf)
			{
					if(HuaweiSdk.hasInit)
					{
						HuaweiSdk.ShowExitAd();
					}
			}else{
				if(BaseGameBg.isNewUser || WeaponCategory.isNewUser || ChooseRound.isNewUser 
				   || UpgradeContainer.newusermode || ChooseRound.newUserMode)//newUser时不响应返回按键
				{
					return;
				}
				PageController.instance.ClosePage();
			}
		}
		if (egytips.activeInHierarchy) 
		{
			// Any new first touch, anywhere on screen, hides the energy tip.
			if (Input.touchCount > 0) 
			{
				if (Input.GetTouch (0).phase == TouchPhase.Began) 
				{
					egytips.SetActive (false);
				}
			}
		}
	}

	public void SetAllSpecial(bool ifshow)
	{
	}

	public void ShowDialog(string mainText, DialogManager.Method okevent, DialogManager.Method cancelevent)
	{
		DialogManager.Instance.ShowDialog(mainText, okevent, cancelevent);
	}
	
	public void HideDialog()
	{
		DialogManager.Instance.Hide();
	}

	public void UnlockAllButtons()
	{
	}

	//点击买体力按钮
	public void OnBuyEgy()
	{
		// New-user guide flags block the energy purchase; unlike Escape, the upgrade and round
		// new-user modes are not checked here.
		if (BaseGameBg.isNewUser || WeaponCategory.isNewUser
		    || ChooseRound.isNewUser )//newUser时不响应
		{
			return;
		}
		PlayerData playerData = InitData.instance.playerDatas;
		Energy maxEgy = InitData.instance.energy_config;
		// Energy at or above the configured top shows a full tip instead of the buy panel.
		if (playerData.egy >= maxEgy.top)
		{
			//显示体力已近达到上限
			Tips.instance.ShowTips(MyText.energyfull);
			return;
		}
		ShowBuyEgyPanel ( );
	}

	/// <summary>
	/// 显示购买体力面板
	/// </summary>
	/// <param name="isBattle">If set to <c>true</c> is battle.</param>
	/// <param name="backAction">Back action.</param>
	public void ShowBuyEgyPanel(bool isBattle = false, System.Action<int> backAction = null)
	{
		// The panel is created once and reused, so isBattle and backAction only take effect on the
		// first call.
		if(egyPanel == null)
		{
			egyPanel = CommonUtils.ShowBuyEgyPanel(	isBattle, backAction, this.gameObject);
		}

		egyPanel.SetActive(true);
	}
	
	public void CloseBuyEgyPanel()
	{
		if (egyPanel != null) egyPanel.SetActive(false);
	}

	public void SetUserGuider(Transform tr,int num,string text)
	{
	}
	
	public void HideUserguider()
	{
	}
	
	public void ShowDialogBuyCash()
	{
		// OK hides the dialog and opens the cash purchase page; cancel only hides it.
		ShowDialog(MyText.askbuycash, () => {
			GotoBuyCash();},() => HideDialog());
	}
	
	public void ShowDialogBuyCoin()
	{
		ShowDialog(MyText.askbuycoins, () => {GotoBuyCoins();},() => HideDialog());
	}
	
	virtual protected void GotoBuyCash()
	{
		HideDialog();
		OnDiamondAddPressed();
	}
	
	virtual protected void GotoBuyCoins()
	{
		HideDialog();
		OnGoldAddPressed ();
	}

	public void OnGoldAddPressed()
	{
		PageController.instance.PurchaseGold ();
	}

	public void OnDiamondAddPressed()
	{
		PageController.instance.PurchaseDia ();
	}

	public void OnEgyTipsPressed()
	{
		egytips.ActivateMenu(null, iTween.EaseType.punch);
	}



	public void ShowNewUserStep(int num,string text,int indicator)
	{
	}
	
	public void ShowNewUserStepV2(GameObject btn,string text,Transform girl_pos,int indicator ,bool girl_left = true, bool hideGirl = false)
	{
		// Activating first lets NewUserManager's Awake run, setting its instance and mask size,
		// before SetStep.
		if(!newUserUI.activeSelf)
		{
			newUserUI.SetActive(true);
		}
		newUserUI.GetComponent<NewUserManager>().SetStep(btn,text,girl_pos,indicator,girl_left,hideGirl);
	}
	
	public void GoToGameDirectly()
	{
		gamePanel.SetActive(true);
	}
	
	public void OnStartGamePressed()
	{
		GoToGameDirectly ();
	}
	
	public void ShowNewUser()
	{
		newUserUI.SetActive(true);
	}
	
	public void HideNewUser()
	{
		newUserUI.SetActive(false);
	}

}
