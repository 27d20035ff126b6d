using UnityEngine;
using Fentedor.Guild;
using Fentedor.Utils;

/// <summary>
/// Shows the guild chest claim log and toggles the claim button by whether today's chest was
/// already taken.
/// </summary>
public class ChestPanel : MonoBehaviour {

    private GameObject m_GetChest_btn;
    private GameObject m_Close_btn;
    private UILabel m_Hint1;
    private UILabel m_Hint2;
    private UITextList m_TextList;

    void Awake() {
        InitComponent();
    }

    /// <summary>
    /// Components are resolved in Awake, when the panel is first shown.
    /// </summary>
    public void UpdateInfo(System.Collections.Generic.List<ChestLog> logs) {
        this.Clear();

        string msg = string.Empty;
        string name_bg = string.Empty;
        string goodname = string.Empty;
        int quantity = 0;
        string thandle = string.Empty;

        for (int i = 0; i < logs.Count; i++)
        {
            name_bg = logs[i].m_Name;
            thandle = TimeHelper.ConverTimeStampToString(logs[i].m_Time);
            // Each goods entry gets its own line, so a log with three goods yields three lines
            // sharing one name and time.
            for (int j = 0; j < logs[i].m_Goods.Count; j++)
            {
                goodname = GoodsItemUtils.GetItemNameById(logs[i].m_Goods[j].m_Id);
                quantity = logs[i].m_Goods[j].m_Count;
                msg = name_bg + ":" + Language.getString("领取") + goodname + "x" + quantity + "!" +"("+ thandle+")";
                m_TextList.Add(msg);
            }
        }

        // Zero means not yet claimed today: show the first hint and the claim button; any other
        // value hides the button.
        if (GuildManager.GetInstance().m_HaveGetTody == 0)
        {
            m_Hint1.gameObject.SetActive(true);
            m_Hint2.gameObject.SetActive(false);
            m_GetChest_btn.SetActive(true);
        }
        else
        {
            m_Hint1.gameObject.SetActive(false);
            m_Hint2.gameObject.SetActive(true);
            m_GetChest_btn.SetActive(false);
        }
    }

    private void InitComponent() {
        m_GetChest_btn = transform.FindChild("center/getchest").gameObject;
        m_Close_btn = transform.FindChild("top/close").gameObject;
        m_Hint1 = transform.FindChild("center/chest/hint1").GetComponent<UILabel>();
        m_Hint2 = transform.FindChild("center/chest/hint2").GetComponent<UILabel>();
        m_TextList = transform.FindChild("left/msgbox").GetComponent<UITextList>();

        UIEventListener.Get(m_GetChest_btn).onClick = CallbackFunc;

        UIEventListener.Get(m_Close_btn).onClick = CallbackFunc;
    }

    /// <summary>
    /// Buttons are told apart by GameObject name, so renaming "getchest" or "close" in the prefab
    /// breaks the handler.
    /// </summary>
    private void CallbackFunc(GameObject go) {


        if (go.name.Equals("getchest")) {

            // The panel only sends the request here; the log and button state change only when
            // UpdateInfo is called again.
            GuildManager.GetInstance().GetGUildBox();

        }
        else if (go.name.Equals("close")) {
            // Clearing the log on close keeps old lines from stacking with the next UpdateInfo.
            Clear();
            gameObject.SetActive(false);
        }
    }

    private void Clear() {
        if (m_TextList == null) {
            return;
        }

        m_TextList.Clear();
    }
}
