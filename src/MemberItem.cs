/*
 * Shows one guild member as a row: name, title, and status, which is either online or the time
 * since last login. If the viewer's own guild title is 1, it also sets up appoint, fire and kick
 * buttons that send requests through GuildManager. OnEnable caches the label references, so
 * InitItem depends on them being set first. Button index i stands for title i+2.
 */
using UnityEngine;
using Fentedor.Guild;

public class MemberItem : MonoBehaviour{
	
	UILabel m_Name;
	UILabel m_Title;
	UILabel m_Rank;
	UILabel m_Status;
	int m_Uid;
	int m_Utitle;

	void OnEnable(){
		InitComponent();
	}

	void Update () {
	
	}

	public void InitItem(YYMember member) {
		m_Uid = member.m_Uid;
		m_Utitle = member.m_Title;
		m_Name.text = member.m_Name;
		m_Title.text = GuildConfig.GetInstance().GetTitleName( member.m_Title );

		string status = Language.getString("在线");
		// The status is kept only for the viewer's own row or for a member whose online flag is 1.
		status = ( member.m_Uid == InitData.instance.playerDatas.m_Uid || member.m_OnLine == 1 ) ? status : null;
		if( status == null ) {
			long dt = CommonUtils.getCurrentTimeStamp() - member.m_LastLogin;
			long sdt = 24 * 60 *60;
			long day = dt / sdt;
			// Integer division runs before the float conversion, so the hour count is whole; 1800
			// seconds gives 0, which is then raised to 1.
			float hour = dt / 3600;
			hour = Mathf.Max( 1, hour );
			// The day count is preferred once at least 86400 seconds have passed; for example,
			// 90000 seconds shows 1 day.
			if( day > 0 ) {
				status = day + Language.getString("天前");
			} else {
				status = hour + Language.getString("小时前");
			}
		}
		m_Status.text = status;
		m_Rank.text = "1";

		int title = GuildManager.GetInstance().m_Title;
		bool isBoss = (title == 1);

		bool isSelf = ( member.m_Uid == InitData.instance.playerDatas.m_Uid );
		transform.GetComponent<UIPlayTween>().enabled = isBoss && (!isSelf);
		if( isBoss ) {
			int count = transform.FindChild("tween/buttons").childCount;
			for( int i=0;i<count;i++ ) {
				GameObject fireGo = transform.FindChild("tween/buttons/button"+i+"/buttonFire").gameObject;
				GameObject appointGo = transform.FindChild("tween/buttons/button"+i+"/buttonAppoint").gameObject;

				// Title 0 shows appoint; a title equal to i+2 shows fire; any other title leaves
				// both buttons unchanged.
				if( m_Utitle == 0 ) {
					fireGo.SetActive( false );
					appointGo.SetActive( true );
				} else if( m_Utitle == (i + 2) ) {
					fireGo.SetActive( true );
					appointGo.SetActive( false );				
				} 

				UIEventListener.Get( fireGo ).onClick = HandlerFireClick;
				UIEventListener.Get( appointGo ).onClick = HandlerAppointClick;

			}

			GameObject btnKick = transform.FindChild("tween/buttonKick").gameObject;
			UIEventListener.Get( btnKick ).onClick = ShowConfirm;
		}
	}

	void ShowConfirm(GameObject go) {
		PanelManager.GetInstance().ShowPanel("GuildOperComfirmPanel");
		GameObject panelGo = PanelManager.GetInstance().GetPanelByName("GuildOperComfirmPanel");
		GuildOperComfirmPanel comPanel = panelGo.GetComponent<GuildOperComfirmPanel>();
		// The kick request is sent only through this dialog's confirm callback.
		comPanel.Show(Language.getString("确定移除队员" + m_Name.text + "?"), HandlerKickClick,null );
	}

	void HandlerKickClick() {
		GuildManager.GetInstance().Kick( m_Uid );
	}

	void HandlerAppointClick(GameObject go) {
		int tKind = 0;
		string k = go.transform.parent.name;
		// The last character of the parent's name is read as the button index, so "button1"
		// becomes title 3.
		string s = k.Substring(k.Length-1);
		tKind = int.Parse(s);
		tKind+=2;
		Debug.Log("HandlerAppointClick."+s+"..targetTitle."+tKind);
		GuildManager.GetInstance().SetTitle( m_Uid, tKind );
	}

	void HandlerFireClick(GameObject go) {
		int t = 0;
		GuildManager.GetInstance().SetTitle( m_Uid, t );
	}

	void InitComponent() {
		m_Name = transform.FindChild("info/name").GetComponent<UILabel>();
		m_Title = transform.FindChild("info/title").GetComponent<UILabel>();
		m_Rank = transform.FindChild("info/rank").GetComponent<UILabel>();
		m_Status = transform.FindChild("info/status").GetComponent<UILabel>();
	}
	
	void CallbackFunc(GameObject go) {
		GuildManager.GetInstance().Kick( m_Uid );
	}
	
}
