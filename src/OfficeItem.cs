using UnityEngine;
using Fentedor.Guild;
public class OfficeItem : MonoBehaviour {
	//name
	private UILabel m_Name;
	//store uid
	private int m_Uid;
	private void OnEnable(){
		InitComponent ();
	}
	//init member
	public void InitItem(YYMember member){
		// The uid is kept so OfficePanel can read it back from the selected toggle.
		m_Uid = member.m_Uid;
		m_Name.text = member.m_Name;
	}
	//back the uid for tools
	public int GetUid(){
		return m_Uid;
	}
	//init component
	private void InitComponent(){
		// Bound in OnEnable, so InitItem must run after the item has been activated;
		// NGUITools.AddChild instantiates it active.
		m_Name = transform.FindChild ("name").GetComponent<UILabel> ();
	}
}
