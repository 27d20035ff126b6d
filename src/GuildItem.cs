/*
 * One row of the guild list. OnEnable finds its labels and buttons, and InitItem fills them from a
 * YYGuild and keeps its icon and notice for GuildListPanel to show. The apply button sends the
 * stored guild id to GuildManager.Apply.
 */
using UnityEngine;
using Fentedor.Guild;

public class GuildItem : MonoBehaviour {

    private UILabel m_Name;
    private UILabel m_Captain;
    private UILabel m_Members;
    private GameObject m_Mark;
    private GameObject m_Apply_btn;
    private int m_MaxMembers;
    private int m_curMembers;
    private int m_Gid;

    [HideInInspector]
    public string guildNotice;

    [HideInInspector]
    public string guildIcon;

    void OnEnable() {
        InitComponent();
    }

    void Update() {

    }

    /// <summary>
    /// Expects OnEnable to have run already, so that the labels are set.
    /// </summary>
    public void InitItem(YYGuild guild) {

        m_Gid = guild.m_Gid;
        m_Name.text = guild.m_Name;
        m_Captain.text = guild.m_Owner;
        m_MaxMembers = GuildConfig.GetInstance().GetMaxMember();
        m_curMembers = guild.m_Mnum;
        // Shows current over maximum members. For example, 12 members with a maximum of 30 gives
        // "12/30"; the maximum comes from GuildConfig, not from the guild.
        m_Members.text = m_curMembers + "/" + m_MaxMembers;

        IsApplied(guild.m_Applied == 1 ? true : false);

        guildIcon = guild.m_Icon;
        guildNotice = guild.m_Notice;

    }

    public void IsApplied(bool visible) {
        // Returns without doing anything if the widgets have not been found yet.
        if (m_Mark == null || m_Apply_btn == null) {
            return;
        }
        if (visible) {
            m_Mark.SetActive(true);
            m_Apply_btn.SetActive(false);
        }
        else {
            m_Mark.SetActive(false);
            m_Apply_btn.SetActive(true);
        }
    }

    private void InitComponent() {
        m_Name = transform.FindChild("info/name").GetComponent<UILabel>();
        m_Captain = transform.FindChild("info/captain").GetComponent<UILabel>();
        m_Members = transform.FindChild("info/members").GetComponent<UILabel>();
        m_Apply_btn = transform.FindChild("apply").gameObject;
        m_Mark = transform.FindChild("mark").gameObject;

        UIEventListener.Get(m_Apply_btn).onClick = CallbackFunc;
    }

    private void CallbackFunc(GameObject go) {
        GuildManager.GetInstance().Apply(m_Gid);
    }
}
