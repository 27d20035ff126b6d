/*
 * Shows a guild's details and a grid of fifteen office slots, and sends clicks on them to
 * GuildManager and PanelManager. UpdateGuild fills the labels and rebuilds the slots through
 * UpdateOffice. It unlocks the editing controls only when GuildManager's m_Title is 1. Each slot
 * carries an OfficeInfo whose member uid is 0 while the slot is free, and SetItemText, SetOffice
 * and CallbackFunc_ItemSelect all read or write that marker. OnEnable must run InitComponent
 * before any public method is called, because they all use the cached components.
 */
using UnityEngine;
using System.Collections.Generic;
using Fentedor.Guild;
using Fentedor.Utils;

public class GuildPanel:MonoBehaviour {
	/// <summary>
	/// SetOffice uses this as a Language.getString key, while ClearOffice writes it directly as
	/// label text.
	/// </summary>
	private const string EMPTY="Empty";
	#region how to show diffrent content in diffrent get request
	
	private UISprite m_FlagIcon;
	private UILabel m_GuildName;
	private UILabel m_OwnerName;
	private UILabel m_TotalMember;
	private UILabel m_CreateDate;
	private UILabel m_Notice;
	private GameObject m_Input;
	//chest
	private GameObject m_Chest;
	//operation
	private GameObject m_Flag_btn;
	private GameObject m_Away_btn;
	private GameObject m_Draft_btn;
	//office list
	private GameObject[] m_Item;
	//disband
	private GameObject m_Disband_btn;
	private int m_ItemIndex;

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
		// Keeps the server's notice so CallbackFunc_Select can skip submitting text that has not
		// changed.
		m_OldNotic=guild.m_Notice;
		UpdateOffice (guild.m_Members);
		int title = GuildManager.GetInstance ().m_Title;
		// Title 1 shows the flag and disband buttons, enables the notice input and allows slot
		// clicks; any other title hides or locks them.
		SetButtonVisible (title == 1 ? true : false);
	}
	//修改公会公告
	public void UpdateNotice(string notice){
		m_Notice.text = notice;
		m_OldNotic = notice;
	}
	//修改公会里的职位职位
	public void UpdateOffice(List<YYMember> MemberList){
		// Every slot is freed first, so only this list fills the slots; members are placed in list
		// order.
		ClearOffice ();
		for (int i = 0; i < MemberList.Count; i++) {
			SetItemText(MemberList[i]);
		}
	}
	
	public void SetOffice(YYMember member){
		// Acts on the checked toggle of NGUI group 2, taken to be a slot; with nothing checked,
		// nothing changes.
		GameObject activeGameObject = UIToggle.GetActiveToggle (2) != null ? UIToggle.GetActiveToggle (2).gameObject : null;
		if (activeGameObject == null) {
			return;
		}
		int _title=member.m_Title;
		if (_title == 1) {
			return;
		}
		// Title 0 empties the slot and shows the localized empty text; any other title fills the
		// slot without checking it against the slot's own m_Title.
		if (_title == 0) {
			activeGameObject.GetComponent<OfficeInfo> ().Clear ();
			activeGameObject.GetComponentInChildren<UILabel> ().color = new Color (255, 255, 255);
			activeGameObject.GetComponentInChildren<UILabel>().text = Language.getString(EMPTY);
		} else {
			activeGameObject.GetComponent<OfficeInfo> ().InitInfo (member);
			activeGameObject.GetComponentInChildren<UILabel> ().color = new Color (8f/255f, 225f/255f, 207f/255f);
			activeGameObject.GetComponentInChildren<UILabel> ().text = member.m_Name;
		}
	} 

	// Use this for initialization
	private void InitComponent(){
		m_FlagIcon = transform.FindChild ("GuildFlag/icon").GetComponent<UISprite> ();
		m_GuildName = transform.FindChild ("GuildInfo/GuildName/Label").GetComponent<UILabel> ();
		m_OwnerName = transform.FindChild ("GuildInfo/OwnerName/Label").GetComponent<UILabel> ();
		m_TotalMember = transform.FindChild ("GuildInfo/TotalMember/Label").GetComponent<UILabel> ();
		m_CreateDate = transform.FindChild ("GuildInfo/CreateDate/Label").GetComponent<UILabel> ();
		m_Notice = transform.FindChild ("GuildInfo/Notice/input/Label").GetComponent<UILabel> ();
		m_Input = transform.FindChild ("GuildInfo/Notice/input").gameObject;
		//chest
		m_Chest = transform.FindChild ("GuildChest/chest").gameObject;
		//operation
		m_Flag_btn = transform.FindChild ("Operate/flag").gameObject;
		m_Away_btn = transform.FindChild ("Operate/away").gameObject;
		m_Draft_btn = transform.FindChild ("Operate/draft").gameObject;
		m_Disband_btn=transform.FindChild("Operate/disband").gameObject;
		//office list
		m_Item=new GameObject[15];
		m_Item[0]=transform.FindChild("Official/position/item1").gameObject;
		m_Item[1]=transform.FindChild("Official/position/item2").gameObject;
		m_Item[2]=transform.FindChild("Official/position/item3").gameObject;
		m_Item[3]=transform.FindChild("Official/position/item4").gameObject;
		m_Item[4]=transform.FindChild("Official/position/item5").gameObject;
		m_Item[5]=transform.FindChild("Official/position/item6").gameObject;
		m_Item[6]=transform.FindChild("Official/position/item7").gameObject;
		m_Item[7]=transform.FindChild("Official/position/item8").gameObject;
		m_Item[8]=transform.FindChild("Official/position/item9").gameObject;
		m_Item[9]=transform.FindChild("Official/position/item10").gameObject;
		m_Item[10]=transform.FindChild("Official/position/item11").gameObject;
		m_Item[11]=transform.FindChild("Official/position/item12").gameObject;
		m_Item[12]=transform.FindChild("Official/position/item13").gameObject;
		m_Item[13]=transform.FindChild("Official/position/item14").gameObject;
		m_Item[14]=transform.FindChild("Official/position/item15").gameObject;

		for (int i = 0; i < m_Item.Length; i++) {
			// Handlers are assigned with =, so re-running this on each enable replaces them rather
			// than stacking them.
			UIEventListener.Get (m_Item [i]).onClick = CallbackFunc_ItemSelect;
		}
		//notice
		UIEventListener.Get (m_Input).onSelect = CallbackFunc_Select;
		//chest
		UIEventListener.Get (m_Chest).onClick = CallbackFunc;
		//flag
		UIEventListener.Get (m_Flag_btn).onClick = CallbackFunc;
		//disband
		UIEventListener.Get (m_Disband_btn).onClick = CallbackFunc;
		//away
		UIEventListener.Get (m_Away_btn).onClick = CallbackFunc;
	}

	#region CallbackFunc
	private void CallbackFunc_Select(GameObject go,bool statue){
		// NGUI passes false when the input loses focus, so the notice is submitted then.
		// m_OldNotic is not updated here; only UpdateGuild or UpdateNotice change it.
		if (!statue) {
			string curNoce = m_Notice.text;
			//与原来内容相同就不提交
			if(curNoce.Equals(m_OldNotic)){
				return;
			}
			GuildManager.GetInstance().SetNotice(curNoce);
		}
	}

	private void CallbackFunc(GameObject go){
		// Dispatch is by GameObject name, so the chest, flag, away and disband objects must keep
		// those names.
		if (go.name.Equals ("chest")) {
			PanelManager.GetInstance().ShowPanel("ChestPanel");
			GuildManager.GetInstance().GetGuildBoxInfo();
		} else if (go.name.Equals ("flag")) {
			GameObject panel=PanelManager.GetInstance().GetPanelByName("FlagPanel");
			if(panel!=null){
				PanelManager.GetInstance().ShowPanel("FlagPanel");
				panel.GetComponent<FlagPanel>().SetType(2);
			}
		} else if (go.name.Equals ("away")) {
			GuildManager.GetInstance().Quit();
		} else if (go.name.Equals ("disband")) {
			PanelManager.GetInstance().ShowPanel("DisbandPanel");
		}
	}
	//被点击了
	private bool m_IsReader;
	private void CallbackFunc_ItemSelect(GameObject go){
		// Only SetButtonVisible sets m_IsReader, so slot clicks are ignored until UpdateGuild has
		// run with title 1.
		if(!m_IsReader){
			return;
		}
		int uid = go.GetComponent<OfficeInfo> ().m_Member.m_Uid;
		int title = go.GetComponent<OfficeInfo> ().m_Title;
		// A uid of 0 means a free slot: the office picker opens, free members are requested, and
		// the slot's title is left in GuildManager.m_OfficeTitle for OfficePanel to read on
		// confirm. An occupied slot opens FirePanel instead, with its uid in m_FireId.
		if (uid == 0) {
			PanelManager.GetInstance().ShowPanel ("OfficePanel");
			GuildManager.GetInstance().GetFreeMembers();
			GuildManager.GetInstance().m_OfficeTitle=title;
		} else {
			PanelManager.GetInstance().ShowPanel("FirePanel");
			GuildManager.GetInstance().m_FireId=uid;
		}
	}
	#endregion
	//权限控制界面按钮的显示
	private void SetButtonVisible(bool v){
		if (m_Flag_btn == null || m_Disband_btn == null) {
			return;
		}
		m_Flag_btn.SetActive (v);
		m_Disband_btn.SetActive (v);
		m_Input.GetComponent<UIInput> ().enabled = v;
		m_IsReader=v;
	}

	private void ClearOffice(){
		for (int i = 0; i < m_Item.Length; i++) {
			m_Item[i].GetComponent<OfficeInfo>().Clear();
			m_Item[i].GetComponentInChildren<UILabel>().text=EMPTY;
		}
	}
	//设置信息
	private void SetItemText(YYMember member){
		//公会无职位人员设置
		if(member.m_Title==0||member.m_Title==1){
			return;
		}
		for (int i = 0; i < m_Item.Length; i++) {
			int title=m_Item[i].GetComponent<OfficeInfo>().m_Title;
			int uid=m_Item[i].GetComponent<OfficeInfo>().m_Member.m_Uid;
			// A slot takes the member only if its fixed m_Title matches and it is still free. With
			// two title-3 members, the first fills the lowest-index title-3 slot and the second
			// fills the next one; a member with no matching free slot is not shown.
			if(member.m_Title==title&&uid==0){
				m_Item[i].GetComponent<OfficeInfo>().InitInfo(member);
				m_Item[i].GetComponentInChildren<UILabel>().color=new Color(8f/255f,225f/255f,207f/255f);
				m_Item[i].GetComponentInChildren<UILabel>().text=member.m_Name;
				break;
			}
		}
	}
	private string m_OldNotic;
	#endregion
}
