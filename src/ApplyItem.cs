/*
 * A list row for one guild join application. OnEnable finds the row's labels and buttons under
 * fixed child paths and sends clicks from both buttons to one handler. That handler tells the
 * buttons apart by object name and sends an accept or a reject for the stored uid through
 * GuildManager. InitItem fills the row and shows the buttons only when the cached guild title is
 * Owner, so OnEnable must have run before it.
 */
using UnityEngine;
using Fentedor.Guild;

public class ApplyItem : MonoBehaviour {

    private UILabel m_Name;
    private UILabel m_Atk;
    private UILabel m_Rank;
    private GameObject m_Accept_btn;
    private GameObject m_Reject_btn;

    private int m_Uid;

	// Use this for initialization
	void OnEnable () {
        InitComponent();
	
	}

    public void InitItem(YYMember member) {
        m_Uid = member.m_Uid;
        m_Name.text = member.m_Name;
        m_Atk.text = "100";
        m_Rank.text = "10";

        // m_Title starts at 0 (Member) and is set only by GuildManager.OnGetGuildInfo. Until guild
        // info has loaded, both buttons stay hidden.
        int title = GuildManager.GetInstance().m_Title;
        SetButtonVisible((title == (int)GuildManager.GUILD_TITLES.Owner) ? true : false);
    }

    private void InitComponent() {
        m_Name = transform.FindChild("info/name").GetComponent<UILabel>();
        m_Atk = transform.FindChild("info/atk").GetComponent<UILabel>();
        m_Rank = transform.FindChild("info/rank").GetComponent<UILabel>();

        m_Accept_btn = transform.FindChild("accept").gameObject;
        m_Reject_btn = transform.FindChild("reject").gameObject;

        // Plain assignment replaces any earlier handler, so enabling the row again does not stack
        // callbacks.
        UIEventListener.Get(m_Accept_btn).onClick = CallbackFunc;
        UIEventListener.Get(m_Reject_btn).onClick = CallbackFunc;
    }

    private void CallbackFunc(GameObject go) {
        // The names tested here must match the child names used in InitComponent.
        if (go.name.Equals("accept")) {
            GuildManager.GetInstance().AcceptApply(m_Uid);
        } else if (go.name.Equals("reject")) {
            GuildManager.GetInstance().RejectApply(m_Uid);
        }
    }

    private void SetButtonVisible(bool v) {
        if (m_Accept_btn == null || m_Reject_btn == null) {
            return;
        }
        m_Accept_btn.SetActive(v);
        m_Reject_btn.SetActive(v);
    }
}
