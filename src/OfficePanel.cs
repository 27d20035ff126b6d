/*
 * Lets the player pick a free member for an office. UpdateOffice rebuilds the grid with one
 * OfficeItem per member, and confirm sends the checked item's uid with GuildManager.m_OfficeTitle
 * to SetTitle.
 */
using UnityEngine;
using System.Collections.Generic;
using Fentedor.Guild;
public class OfficePanel : MonoBehaviour {
	private GameObject m_Confirm_btn;
	private GameObject m_Close_btn;
	private GameObject m_Grid;
	private int m_Title;
	// Use this for initialization
	void OnEnable () {
		InitComponent();
	}

	public void UpdateOffice(List<YYMember> MemberList){
		Clear ();
		for (int i = 0; i < MemberList.Count; i++) {
			GameObject item;
			item=NGUITools.AddChild(m_Grid,(GameObject)Resources.Load("OfficeItem"));
			item.GetComponent<OfficeItem>().InitItem(MemberList[i]);
		}
		m_Grid.GetComponent<UIGrid> ().repositionNow = true;
	}
	
	public void SetTitle(int title){
		m_Title = title;
	}

	private void InitComponent(){
		m_Confirm_btn=transform.FindChild ("buttom/confirm").gameObject;
		m_Close_btn=transform.FindChild ("top/close").gameObject;
		m_Grid = transform.FindChild ("center/Scroll View/Grid").gameObject;
		UIEventListener.Get (m_Confirm_btn).onClick = CallbackFunc;
		UIEventListener.Get (m_Close_btn).onClick = CallbackFunc;

	}

	private void CallbackFunc(GameObject go){
		if (go.name.Equals ("confirm")) {
			// Toggle group 4 holds the OfficeItem rows; with none checked, confirm does nothing
			// and the panel stays open. The title comes from GuildManager, not from m_Title.
			if(UIToggle.GetActiveToggle(4)!=null){
				int uid =UIToggle.GetActiveToggle(4).GetComponent<OfficeItem>().GetUid();
				int title = GuildManager.GetInstance().m_OfficeTitle;
				GuildManager.GetInstance().SetTitle(uid,title);
				gameObject.SetActive(false);
			}
		} else if (go.name.Equals ("close")) {
			gameObject.SetActive(false);
		}
	}
	//clear grid
	private void Clear(){
		if (m_Grid == null) {
			return;
		}
		// Destroy takes effect at the end of the frame, so childCount stays the same during the
		// loop.
		for (int i = 0; i < m_Grid.transform.childCount; i++) {
			Destroy (m_Grid.transform.GetChild (i).gameObject);
		}
		m_Grid.GetComponent<UIGrid> ().repositionNow = true;
	}
}
