/*
 * Lists guild members as MemberItem prefabs under a grid and keeps the last list, so one member's
 * title can change without a new request. Each update destroys the old rows, creates one row per
 * member, then repositions the grid and resets the scroll.
 */
using UnityEngine;
using System.Collections.Generic;
using Fentedor.Guild;

public class MemberPanel : MonoBehaviour 
{
	private GameObject m_Grid;
	private UIScrollView m_ScrollView;
	private List<YYMember> _cacheMembers;

	// Use this for initialization
	void OnEnable () {
		InitComponent ();
	}
	
	public void UpdateMembers(List<YYMember> memberList){
		// An empty list returns before clearing, so the old rows and the cache stay as they were.
		if (memberList.Count == 0) {
			return;
		}
		
		_cacheMembers = memberList;

		Clear ();
		
		for (int i = 0; i < memberList.Count; i++) {
			GameObject item;
			item=NGUITools.AddChild(m_Grid,(GameObject)Resources.Load("MemberItem"));
			item.GetComponent<MemberItem>().InitItem(memberList[i]);
		}
		
		UpdateScroll ();
	}

	private void UpdateScroll(){
		m_Grid.GetComponent<UITable> ().repositionNow = true;
		m_Grid.GetComponent<UIGrid> ().repositionNow = true;
		m_ScrollView.ResetPosition ();
	}

	public void SetOffice(YYMember member){
		// Needs UpdateMembers to have cached a nonempty list first. The member is matched by uid
		// and the whole list is then rebuilt.
		foreach(YYMember _member in _cacheMembers){
			if(_member.m_Uid == member.m_Uid){
				_member.m_Title = member.m_Title;
				break;
			}
		}

		UpdateMembers (_cacheMembers);
	}

	private void InitComponent(){
		m_Grid=transform.FindChild ("Scrollviwe/Grid").gameObject;
		m_ScrollView = transform.FindChild ("Scrollviwe").GetComponent<UIScrollView> ();
	}
	
	private void Clear(){
		if (m_Grid == null) {
			return;
		}
		for (int i = 0; i < m_Grid.transform.childCount; i++) {
			Destroy (m_Grid.transform.GetChild (i).gameObject);
		}
		
		UpdateScroll ();
	}
}
