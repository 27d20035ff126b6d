/*
 * Drives a server picker. On Start it asks for the last login, shows the recommended server as
 * current, stores its id as the HTTP server id, and records the ids of servers this user has
 * logged into. ChangeServer fills two grids from InitData.instance.serverList the first time it
 * runs: used servers as disabled rows, and every opened server as a row wired to OnServerClick. It
 * then swaps the main panel for the list panel. Choosing a server or closing returns to the main
 * panel.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;


public class GetServerProperty : MonoBehaviour
{
	public UILabel icon;
	public UILabel area;
	public UILabel name;
}

public class PickServer : MonoBehaviour 
{
	public UILabel serverType;
	public UILabel ServerName;
	public GameObject retryBtn;
	public GameObject myserverGrid;
	public GameObject allserverGrid;
	public GameObject single_server;
	public GameObject serverlistPanel;
	public GameObject mainPanel;
		
	bool alreadySetServerList = false;
	/// <summary>
	/// Filled by UpdateInfo and cleared first on each successful reply, so a retry does not add
	/// duplicates.
	/// </summary>
	public List<int> usedServerList = new List<int>();
	// Use this for initialization
	void Start () {
		GetUserServerInfo ();
	}

	// Update is called once per frame
	void Update () {

	}
	

	public void GetUserServerInfo()
	{
		JsonData jd = new JsonData ();
		jd ["cmd"] = "uidManage";
		jd ["method"] = "getLastLogin";
		
		Fentedor.GameNetwork.HttpHelper.GetInstance().HttpReq(jd, UpdateInfo);
	}
	
	public void UpdateInfo (string text)
	{
		if (text == null) {
			ShowTips(ErrorState.NETWORK_FAILED);
			retryBtn.SetActive(true);
		} else {
			JsonData init_data = JsonMapper.ToObject (text);
			int errorcode = (int)init_data ["ret"];
			if (errorcode == 0) {
				usedServerList.Clear();
				retryBtn.SetActive(false);
				string serverName = Language.getString((string)init_data["body"]["recommend"]["name"]);
				// Later requests go to this server id until the player picks another in
				// OnServerClick.
				Fentedor.GameNetwork.HttpParam.HTTP_SERVERID  = (int)init_data["body"]["recommend"]["svrid"];
				int type = (int)init_data["body"]["recommend"]["type"];
				SetCurrentServerDisplay(type,serverName);
				
				JsonData loginList = init_data ["body"]["login_list"];
				for(int i = 0; i <loginList.Count;i++)
				{
					JsonData loginInfo =loginList[i];
					usedServerList.Add((int)loginInfo["svrid"]);
				}
			}
			else {
				ShowTips(errorcode);	
				retryBtn.SetActive(true);
			}
		}
		WaitingTips.Hide ();
	}
	
	void SetCurrentServerDisplay (int type,string name)
	{
		ServerName.text = Language.getString(name);
		// Type 1 is shown with the hot label in green; every other type is shown as recommended in
		// cyan.
		serverType.text = type == 1?MyText.Hot:MyText.Recom;
		serverType.color = type == 1?Color.green:Color.cyan;

	}


	public void ChangeServer()
	{
		// The grids are built once; later calls only reopen the panel, so servers added to
		// serverList afterwards get no row.
		if(!alreadySetServerList)
		{
			long time = CommonUtils.getCurrentTimeStamp();
			foreach(int ServerNum in usedServerList)
			{
				foreach(Server server in InitData.instance.serverList)
				{
					// A used id that matches several entries adds one row for each match; ids with
					// no match add nothing.
					if(server.svrid == ServerNum)
					{
						GameObject obj = NGUITools.AddChild(myserverGrid,single_server);
						GetServerProperty serProperty = obj.GetComponent<GetServerProperty>();
						string   serverTypeName = (server.type == 1)? "火爆":"推荐";
						serProperty.icon.text = Language.getString(serverTypeName);
						serProperty.icon.color = (server.type == 1)? Color.green:Color.cyan;
						serProperty.area.text = Language.getString(server.svrname);
						serProperty.name.text = Language.getString(server.name);
						obj.GetComponent<UIButton>().enabled = false;
					}
				}

			}
			foreach(Server server in InitData.instance.serverList)
			{
				// Only servers whose open time is already past the current timestamp get a
				// selectable row.
				if(time > server.opentime)
				{						
						GameObject obj = NGUITools.AddChild(allserverGrid,single_server);
						GetServerProperty serProperty = obj.GetComponent<GetServerProperty>();
						string   serverTypeName = (server.type == 1)? "火爆":"推荐";
						serProperty.icon.text = Language.getString(serverTypeName);
						serProperty.icon.color = (server.type == 1)? Color.green:Color.cyan;
						serProperty.area.text = Language.getString(server.svrname);
						serProperty.name.text = Language.getString(server.name);			
						
						EventDelegate changeServer = new EventDelegate(this,"OnServerClick");
						// The server object is bound as the delegate's first argument, so
						// OnServerClick receives this row's server.
						changeServer.parameters[0].obj = server;
						obj.GetComponent<UIButton>().onClick.Add(changeServer);
				}
				
			}
			alreadySetServerList = true;
		}
		mainPanel.SetActive(false);
		serverlistPanel.ActivateMenu(null,iTween.EaseType.punch);
	}

	void OnServerClick(Server server)
	{
		Fentedor.GameNetwork.HttpParam.HTTP_SERVERID = server.svrid;
		SetCurrentServerDisplay(server.type,server.name);
		serverlistPanel.SetActive(false);
		mainPanel.SetActive(true);
	}

	public void Close()
	{
		serverlistPanel.SetActive(false);
		mainPanel.SetActive(true);
	}

//	显示提示字符串的方法
	public void ShowTips(int errorcode)
	{
		Tips.instance.ShowTips (errorcode);
	}
}
