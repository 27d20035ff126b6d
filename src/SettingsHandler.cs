/*
 * Runs the settings panel: shows the user id, loads and saves music, effect and sensitivity
 * settings through PlayerPrefs, logs out by resetting InitData and reloading the menu scene, and
 * renames the player through a setName server request. OnEnable decides whether a rename is free;
 * CreateNameResult applies the result and charges cash.
 */
using UnityEngine;
using LitJson;

public class SettingsHandler : AskBuyParent {
	
	public UIToggle music;
	public UIToggle musicEffect;
	public UISlider rate;//灵敏度的
	public static SettingsHandler instance;
	public UILabel userid;
	public UIInput nameInput;// the name which needed to change to

	public GameObject createNameTip;
	public GameObject changeName;//changeNameSingle

	private bool alreadyHaveName;


	void Awake()
	{
		instance = this;
	}

	public void InitUserId()
	{
		// Replaces the ? placeholder in the label's text, so later calls change nothing once it is
		// gone.
		userid.text = userid.text.Replace("?", InitData.instance.playerDatas.m_Uid + ""); 	
	}

	public void Reload()
	{
		Fentedor.GameNetwork.GameNetwork.GetInstanc().ClientLogout();
		Fentedor.GameNetwork.HttpParam.HTTP_UID = string.Empty;
		Destroy(InitData.instance.gameObject);
		// Destroy is deferred to the end of the frame, so CleanData still runs on the live
		// instance before the reference is cleared.
		InitData.instance.CleanData ();
		InitData.instance = null;
		Application.LoadLevel ("MainMenu3D"); 
	}

	public void SubmitNewName()
	{
		string text = nameInput.value;
		if(text == null || text == string.Empty)
		{
			CommonUtils.ShowTips (ErrorState.ROLE_NAME_EMPTY);
			return;
		}else{
			CreateName();
		}
	}
	
	void OnDisable()
	{

	}

	public void CreateName()
	{
		// Only a second or later rename costs 100 cash; with less, the inherited buy dialog opens
		// instead of sending a request.
		if (alreadyHaveName) {
				int cash = InitData.instance.playerDatas.cash;
				if (cash < 100) {
						ShowDialog ();
						return;
				}
		}
		JsonData wdcc = new JsonData ();
		wdcc ["cmd"] = new JsonData ("player");
		wdcc ["method"] = new JsonData ("setName");
		wdcc ["name"] = new JsonData (nameInput.value);

		Fentedor.GameNetwork.HttpHelper.GetInstance ().HttpReq (wdcc, CreateNameResult);
		WaitingTips.Show ();
	}

	public void CreateNameResult(string text)
	{
		if (text == null) 
		{
			CommonUtils.ShowTips(ErrorState.NETWORK_FAILED);
		} 
		else
		{
			JsonData jd = JsonMapper.ToObject(text);
			int ret = (int)jd["ret"];
			if(ret == 0)
			{
				InitData.instance.playerDatas.m_Name = nameInput.value;
				EventManager.SendEvent("Value_Update",false);
				createNameTip.SetActive(true);
				changeName.GetComponent<UILabel>().text = Language.getString("改名");
				EventManager.SendEvent("update_player", false);
				CommonUtils.ShowTips(Language.getString("改名成功"));
				if(alreadyHaveName)
				{
					// Cash is deducted locally only after the server accepts; the Value_Update
					// sent below then shows the new balance.
					InitData.instance.playerDatas.cash -= 100;
				}
				alreadyHaveName = true;
			}else{
					CommonUtils.ShowTips(ret);
			}

		}
		EventManager.SendEvent ("Value_Update", false);
		WaitingTips.Hide ();
	}

	void OnEnable()
	{
		string name = InitData.instance.playerDatas.m_Name;
		string uid = InitData.instance.playerDatas.m_Uid + "";
		// A name still equal to user_ plus the uid, e.g. user_123 for uid 123, means the first
		// rename is free.
		alreadyHaveName = (name != "user_" + uid);
		createNameTip.SetActive(alreadyHaveName);
		if(alreadyHaveName)
		{
			nameInput.defaultText = name;
		}
		if (alreadyHaveName) {
				changeName.GetComponent<UILabel> ().text = Language.getString ("改名");		
		} else {
				changeName.GetComponent<UILabel> ().text = Language.getString ("免费改名");		
		}
		SetSaveView ();
	}

	private void SetSaveView()
	{
		// Defaults of 0.5 and 1 apply when nothing was saved, so music and effects start on.
		float acutl2 = PlayerPrefs.GetFloat ("sensitive_parcent", 0.5f);
		int musicstate2 = PlayerPrefs.GetInt ("Music_Choosed", 1);
		int musicstateEffect2 = PlayerPrefs.GetInt ("Music_Effect_Choosed", 1);

		music.value = musicstate2 == 1;
		musicEffect.value = musicstateEffect2 == 1;
		rate.value = acutl2;
	}

	public void SaveConfig()
	{
		bool musicstate = music.value;
		bool musicstateEffect = musicEffect.value;
		float acutl = rate.value;

		PlayerPrefs.SetInt ("Music_Choosed", musicstate ? 1 : 0);
		PlayerPrefs.SetInt ("Music_Effect_Choosed", musicstateEffect ? 1 : 0);
		PlayerPrefs.SetFloat ("sensitive_parcent",acutl);
	}

}
