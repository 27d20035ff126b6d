/*
 * Collects a name, a notice and a flag for a new guild and sends them to GuildManager.Create.
 * Start finds the widgets, shows the cash cost from GuildConfig and wires the buttons. Both flag
 * controls open FlagPanel in type 1, and FlagPanel later calls SetFlag here to change the icon.
 * CreateGuild checks cash, then the name, then the notice, and stops at the first check that
 * fails.
 */
using UnityEngine;
using Fentedor.Guild;

public class CreatePanel : MonoBehaviour {

    private GameObject m_Close_btn;
    private GameObject m_Change_btn;
    private GameObject m_Create_btn;
    private GameObject m_Flag_btn;
    private UISprite m_Icon;
    private UILabel m_Name;
    private UILabel m_Notice;
    private UILabel m_Cost;

    void Start() {
        InitComponent();
    }

    void Update() {

    }

    public void SetFlag(int id) {
        // The icon's sprite name is the flag id as text, and CreateGuild copies that sprite name
        // into the guild.
        m_Icon.spriteName = id.ToString();
    }

    private void InitComponent() {
        m_Close_btn = transform.FindChild("top/button").gameObject;
        m_Change_btn = transform.FindChild("left/button").gameObject;
        m_Flag_btn = transform.FindChild("left/bgBottom").gameObject;
        m_Create_btn = transform.FindChild("buttom/button").gameObject;
        m_Icon = transform.FindChild("left/flag/icon").GetComponent<UISprite>();
        m_Name = transform.FindChild("center/name/input/Label").GetComponent<UILabel>();
        m_Notice = transform.FindChild("center/notice/input/Label").GetComponent<UILabel>();
        m_Cost = transform.FindChild("buttom/cost/Label").GetComponent<UILabel>();

        // The cost shown here and the check in CreateGuild both read the same "cash" entry.
        m_Cost.text = GuildConfig.GetInstance().GetCreateConsum("cash").ToString();
        UIEventListener.Get(m_Close_btn).onClick = Close;

        UIEventListener.Get(m_Change_btn).onClick = ChangeFlag;

        UIEventListener.Get(m_Flag_btn).onClick = ChangeFlag;

        UIEventListener.Get(m_Create_btn).onClick = CreateGuild;
    }

    private void Close(GameObject go) {
        CloseWindows();
    }

    private void ChangeFlag(GameObject go) {
        GameObject flag = PanelManager.GetInstance().GetPanelByName("FlagPanel");
        if (flag != null) {
            PanelManager.GetInstance().ShowPanel("FlagPanel");
            // Type 1 makes the flag panel send the chosen id back to this panel's SetFlag.
            flag.GetComponent<FlagPanel>().SetType(1);
        }
    }

    private void CreateGuild(GameObject go) {
        int cash = InitData.instance.GetCurrentCash();
        int cashreq = GuildConfig.GetInstance().GetCreateConsum("cash");

        // For example, 50 cash against a cost of 100 opens the buy-cash dialog and returns before
        // the name and notice are checked.
        if (cash < cashreq) {
            TestClick.instance.ShowDialogBuyCash();
            return;
        }

        if (string.IsNullOrEmpty(m_Name.text)) {
            string str = Language.getString("请输入战盟名称!");
            Tips.instance.ShowTips(str);
            return;
        }
        if (string.IsNullOrEmpty(m_Notice.text)) {
            string str = Language.getString("请输入公告!");
            Tips.instance.ShowTips(str);
            return;
        }

        YYGuild _guild = new YYGuild();
        _guild.m_Name = m_Name.text;
        _guild.m_Icon = m_Icon.spriteName;
        _guild.m_Notice = m_Notice.text;

        GuildManager.GetInstance().Create(_guild);

    }

    public void CloseWindows() {
        // Clearing both labels means the next opening starts with empty inputs.
        m_Name.text = string.Empty;
        m_Notice.text = string.Empty;
        gameObject.SetActive(false);
    }

}
