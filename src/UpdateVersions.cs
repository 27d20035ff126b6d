/*
 * Sends a hotUpdate/checkClientUpdate request on Start and whenever A is pressed, reporting
 * client_ver "1.1", the current language and os "android". A response with isNeedUpdate 1 offers
 * an optional update, and 2 marks the update as mandatory. In both cases the url and info are
 * stored and a dialog is shown, but only while the current page is MAIN. Confirming opens the
 * stored url.
 */
using UnityEngine;
using System.Runtime.InteropServices;

using LitJson;

public class UpdateVersions : MonoBehaviour {
    bool m_bIsMust = false;

    [DllImport("__Internal")]
    public static extern void GoAppStore(string url);

    string m_strUrl = "https://apps.example/app/id0000000000";

    string m_strDesc = string.Empty;
	void Start () {
        IsNeedUpdate();
    }

	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.A)) {
            IsNeedUpdate();
        }
    }
	//是否更新
	void IsNeedUpdate() {
		JsonData body = new JsonData();
		body["cmd"] = "hotUpdate";
		body["method"] = "checkClientUpdate";
		body["client_ver"] = "1.1";
		body["lan"] = Init.instance.language;
		body["os"] = "android";
		
		Fentedor.GameNetwork.HttpHelper.GetInstance().HttpReq(body, updateversion);

	}

/// <summary>
	/// 处理版本更新逻辑
	/// </summary>
	void updateversion(string res) {
        
        JsonData jd = JsonMapper.ToObject(res);

		int ret = (int)jd["ret"];
		
		// A nonzero ret is ignored with no message.
		if(ret != 0) return;//不需更新
		
		int needUpdate = (int)jd["body"]["isNeedUpdate"];

		Debug.Log(needUpdate);

        // Values other than 1 and 2 change nothing.
        switch (needUpdate)
		{
		case 0:
			//不需更新
			break;
		case 1:
			m_strUrl = (string)jd["body"]["url"];
			m_strDesc = (string)jd["body"]["info"];
			ChooseUpdate();
			break;
		case 2:
			m_strUrl = (string)jd["body"]["url"];
			m_strDesc = (string)jd["body"]["info"];
			MustUpdate();
			break;
		}
	}
	
	private void ChooseUpdate()
	{
		// Off the main page no dialog appears, but the url and description are still stored.
		if (PageController.Cpage == PageController.MAIN)
		{
            DialogManager.Instance.ShowDialog(m_strDesc, UpdateToNewVersion, GiveUpUpdateVersion);
		}
	}
	
	private void MustUpdate()
	{
		m_bIsMust = true;
		if (PageController.Cpage == PageController.MAIN)
		{
            DialogManager.Instance.ShowDialog(m_strDesc, UpdateToNewVersion, GiveUpUpdateVersion);
		}
	}

	private void UpdateToNewVersion()
	{
		Debug.Log("更新到最新版本");
		Application.OpenURL(m_strUrl);
	}
	
	private void GiveUpUpdateVersion()
	{
		// For a mandatory update the dialog stays open, so the player can only choose to update.
		if (!m_bIsMust) 
		{
            DialogManager.Instance.Hide();
		}
	}
}
