using UnityEngine;
using Fentedor.Guild;

/// <summary>
/// Drives the guild screen: which panels and menu buttons are visible depends on whether the player
/// belongs to a guild.
/// </summary>
public class PanelManager : MonoBehaviour
{
	public GameObject[] m_Menu;
	public GameObject[] m_Panel;
	private static PanelManager m_Instance = null;
	void Start ()
	{
		m_Instance = this;
	}

	void OnEnable(){
		// Runs before Start on first activation; set here so the first Show's replies find the panels.
		m_Instance = this;
		Show ();
		// Assigns onClick rather than adding to it, so re-enabling the object does not stack
		// handlers.
		InitComponent();
	}
	
	public static PanelManager GetInstance()
	{
		return m_Instance;
	}
	
	public void Show(){
		//判断是否加入公会
		int guildId = InitData.instance.playerDatas.m_Gid;
		// A guild id of 0 means the player has no guild; only then is the guild list shown and the
		// menu hidden.
		if (0 == guildId) {
			//没有加入,先显示公会列表
			HidePanel();
			ShowPanel("GuildListPanel");
			SetMenuVisible(false);
			//获取公会列表
			Fentedor.Guild.GuildManager.GetInstance().GetGuildList();
		}else{
			//有加入,显示成员列表
			HidePanel();
			ShowPanel("MemberPanel");
			ShowPanel("MyGuildInfo");
			SetMenuVisible(true);
			//获取公会信息
			Fentedor.Guild.GuildManager.GetInstance().GetGuildInfo();
		}
	}
	
	/// <summary>
	/// Index is 1-based; 0 or anything past the array length gives null.
	/// </summary>
	public GameObject GetPanelByIndex(int index){
		if(index < 1 || m_Panel.Length < index){
			return null;
		}
		return m_Panel[index - 1];
	}
	
	public GameObject GetPanelByName(string name){
		for(int i =0;i<m_Panel.Length;i++){
			if(name.Equals(m_Panel[i].name)){
				return m_Panel[i];
			}
		}
		return null;
	}
	
	public void ShowPanel(string name){
		// Only the first panel with a matching name is shown; an unknown name does nothing.
		for(int i =0;i<m_Panel.Length;i++){                                                          
			if(m_Panel[i].name.Equals(name)){
				Debug.Log("ShowPanel............."+name);
				m_Panel[i].SetActive(true);
				break;
			}
		}
	}
	
	public void HidePanel(string name){
		for(int i =0;i<m_Panel.Length;i++){                                                          
			if(m_Panel[i].name.Equals(name)){
				m_Panel[i].SetActive(false);
				break;
			}
		}
	}
	
	public void HidePanel(){
		for(int i =0;i<m_Panel.Length;i++){
			m_Panel[i].SetActive(false);
		}
	}

	public void SetMenuVisible(bool v){
		for(int i = 0 ; i<m_Menu.Length;i++){
			m_Menu[i].SetActive(v);
		}
	}
	
	void InitComponent(){
		for(int i = 0 ; i<m_Menu.Length;i++){
			UIEventListener.Get ( m_Menu [i]).onClick = CallbackFunc;
		}
	}
	
	/// <summary>
	/// Dispatch depends on the menu GameObject names; renaming a button in the scene silently
	/// disables its branch.
	/// </summary>
	void CallbackFunc(GameObject go){//gameObject
		if(go.name.Equals("Guild")){
			HidePanel();
			ShowPanel("GuildPanel");
			//获取公会信息
			Fentedor.Guild.GuildManager.GetInstance().GetGuildInfo();
		}else if(go.name.Equals("Member")){
			HidePanel();
			ShowPanel("MemberPanel");
			//获取公会信息
			Fentedor.Guild.GuildManager.GetInstance().GetGuildInfo();
		}else if(go.name.Equals("ApplyList")){
			HidePanel();
			ShowPanel("ApplyPanel");
			Fentedor.Guild.GuildManager.GetInstance().GetJoinRec();
		}
	}


}
