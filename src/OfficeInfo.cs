/*
 * Marks one office slot: m_Title is the slot's office, and m_Member holds a field-by-field copy of
 * its occupant. Clear resets uid to 0, which marks the slot free.
 */
using UnityEngine;
using Fentedor.Guild;

public class OfficeInfo : MonoBehaviour {

	public int m_Title=0;

	public YYMember m_Member=new YYMember();
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void InitInfo(YYMember member){
		m_Member.m_Uid = member.m_Uid;
		m_Member.m_Name = member.m_Name;
		m_Member.m_Title = member.m_Title;
		m_Member.m_LastLogin = member.m_LastLogin;
	}

	public void Clear(){
		m_Member.m_Uid = 0;
		m_Member.m_Name = string.Empty;
		m_Member.m_Title = 0;
		m_Member.m_LastLogin = 0;
	}
}
