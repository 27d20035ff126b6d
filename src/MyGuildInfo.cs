/*
 * Shows the player's own guild and switches its controls by the player's title. When
 * GuildManager's m_Title is 1, UpdateGuild unlocks the flag, disband, apply-list and notice
 * controls and requests join records; box info is requested for any title. UpdateChestDot and
 * UpdateApplyDot drive the red dots separately. CallbackFunc routes clicks by GameObject name, and
 * leaving the guild goes through a confirmation panel whose accept action is Quit.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Fentedor.Guild;
using Fentedor.Utils;

public class MyGuildInfo:MonoBehaviour {
	private const string EMPTY="Empty";
	//only one record
	private UISprite m_FlagIcon;
	private UILabel m_GuildName;
	private UILabel m_OwnerName;
	private UILabel m_TotalMember;
	private UILabel m_CreateDate;
	private UILabel m_GuildID;
	private UILabel m_Notice;
	//权限按钮
	private GameObject m_Flag;
	//chest
	private GameObject m_Chest;
	//operation
	private GameObject m_Away_btn;
	private GameObject m_Disband_btn;
	//list Grid
	private GameObject m_ApplyList_btn;
	private GameObject m_Input;

	//office list
	private GameObject[] m_Item;

	private string m_OldNotic;
	private void OnEnable(){
		InitComponent ();
	}
	
	//修改公会信息
	public void UpdateGuild(YYGuild guild){
		m_FlagIcon.spriteName = guild.m_Icon;
		m_GuildName.text = guild.m_Name;
		m_OwnerName.text = guild.m_Owner;
		m_TotalMember.text = guild.m_Mnum.ToString ();
		m_CreateDate.text = Fentedor.Utils.TimeHelper.ConverTimeStampToString(guild.m_Reg);
		m_Notice.text = guild.m_Notice;
		// Kept so that CallbackFunc_Select submits the notice only when the edited text differs.
		m_OldNotic=guild.m_Notice;
		m_GuildID.text = guild.m_Gid.ToString ();
		int title = GuildManager.GetInstance ().m_Title;
		bool isMaster = title == 1;
		//set button visible
		SetButtonVisible(isMaster);
		if(isMaster){
			GuildManager.GetInstance().GetJoinRec();
		}
		GuildManager.GetInstance().GetGuildBoxInfo();
	}
	
	public void UpdateNotice(string notice){
		m_Notice.text = notice;
		m_OldNotic=notice;
	}
	
	public void UpdateChestDot(int got){
		// The chest dot shows when got is 0 and hides for any other value.
		bool visible = got == 0;
		transform.FindChild("Operate/chest/dotred").gameObject.SetActive(visible);
	}
	
	public void UpdateApplyDot(List<YYMember> applyList){
		// The apply dot shows when the list has at least one entry.
		bool visible =applyList.Count>0;
		transform.FindChild("Operate/applyList/dotred").gameObject.SetActive(visible);
	}
	
	// Use this for initialization
	private void InitComponent () {
		m_FlagIcon = transform.FindChild ("spFlag/icon").GetComponent<UISprite> ();
		m_GuildName = transform.FindChild ("info/GuildName/Label").GetComponent<UILabel> ();
		m_OwnerName = transform.FindChild ("info/OwnerName/Label").GetComponent<UILabel> ();
		m_TotalMember = transform.FindChild ("info/TotalMember/Label").GetComponent<UILabel> ();
		m_CreateDate = transform.FindChild ("info/CreateDate/Label").GetComponent<UILabel> ();
		m_GuildID = transform.FindChild ("info/GuildID/Label").GetComponent<UILabel> ();
		m_Notice = transform.FindChild ("info/Notice/input/Label").GetComponent<UILabel> ();
		m_Flag = transform.FindChild ("spFlag").gameObject;
		m_Input = transform.FindChild ("info/Notice/input").gameObject;
		//chest
		m_Chest = transform.FindChild ("Operate/chest").gameObject;
		//operation
		m_Away_btn = transform.FindChild ("Operate/away").gameObject;
		m_Disband_btn=transform.FindChild("Operate/disband").gameObject;
		//list item
		m_ApplyList_btn = transform.FindChild ("Operate/applyList").gameObject;
		
		
		//notice
		UIEventListener.Get (m_Input).onSelect = CallbackFunc_Select;
		//flag
		UIEventListener.Get (m_Flag).onClick = CallbackFunc;
	}
	
	#region CallbackFunc
	private void CallbackFunc_Select(GameObject go,bool statue){
		// False arrives when the input loses focus; m_OldNotic is not changed here.
		if (!statue) {
			string curNoce = m_Notice.text;
			//与原来内容相同就不提交
			if(curNoce.Equals(m_OldNotic)){
				return;
			}
			GuildManager.GetInstance().SetNotice(curNoce);
		}
	}
	public void CallbackFunc(GameObject go){
		print ("CallBackFunc........" +go.name);
		if (go.name.Equals ("chest")) {
			PanelManager.GetInstance().ShowPanel("ChestPanel");
			GuildManager.GetInstance().GetGuildBoxInfo();
		} else if (go.name.Equals ("spFlag")) {
			GameObject panel=PanelManager.GetInstance().GetPanelByName("FlagPanel");
			if(panel!=null){
				PanelManager.GetInstance().ShowPanel("FlagPanel");
				panel.GetComponent<FlagPanel>().SetType(2);
				// Passes the sprite shown now to FlagPanel.SelectFlag.
				panel.GetComponent<FlagPanel>().SelectFlag(m_FlagIcon.spriteName);
			}
		} else if (go.name.Equals ("away")) {
			ShowConfirm(go);
		} else if (go.name.Equals ("disband")) {
			PanelManager.GetInstance().ShowPanel("DisbandPanel");
		} else if(go.name.Equals("applyList")){
			// The toggle's new state picks the list. Checked hides MemberPanel, shows ApplyPanel
			// and requests join records; unchecked returns to the members and requests them again.
			// The button label switches between two localized keys to match.
			bool value=go.GetComponent<UIToggle>().value;
			if(value){
				PanelManager.GetInstance().HidePanel("MemberPanel");
				PanelManager.GetInstance().ShowPanel("ApplyPanel");
				GuildManager.GetInstance().GetJoinRec();
				go.transform.FindChild("Label").GetComponent<UILabel>().text=Language.getString("退出列表");
			}else{
				PanelManager.GetInstance().HidePanel("ApplyPanel");
				PanelManager.GetInstance().ShowPanel("MemberPanel");
				GuildManager.GetInstance().GetMembers();
				go.transform.FindChild("Label").GetComponent<UILabel>().text=Language.getString("申请列表");
			}
		}
	}

	private void Quit(){
		GuildManager.GetInstance().Quit ();
	}

	private void ShowConfirm(GameObject go){
		PanelManager.GetInstance().ShowPanel ("GuildOperComfirmPanel");
		GameObject panel = PanelManager.GetInstance().GetPanelByName ("GuildOperComfirmPanel");
		GuildOperComfirmPanel m_ComfirbPanel = panel.GetComponent<GuildOperComfirmPanel> ();
		// Quit runs only through the confirmation panel's callback, not directly from the click.
		m_ComfirbPanel.Show (Language.getString("确定退出战盟？"), Quit, null);
	}
	#endregion
	//依据title显示权限按钮
	private void SetButtonVisible(bool v){
		if (m_Flag == null || m_Disband_btn == null) {
			return;
		}
		// Disabling the collider stops flag clicks for titles other than 1 while the sprite stays
		// visible; the away button is shown exactly when disband is hidden.
		m_Flag.GetComponent<BoxCollider> ().enabled = v;
		m_Disband_btn.SetActive (v);
		m_Away_btn.SetActive (!v);
		m_ApplyList_btn.SetActive (v);
		m_Input.GetComponent<UIInput> ().enabled = v;
	}

}
