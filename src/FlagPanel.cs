/*
 * Lets the player pick a flag from toggle group 5 and sends its id to the place that m_Type
 * selects. Type 1 sends it to CreatePanel's SetFlag, and type 2 passes it to GuildManager.SetIcon.
 * SetType may run before Start, so Start only turns an unset 0 into 1.
 */
using UnityEngine;

/// <summary>
/// 战盟头像列表
/// </summary>
public class FlagPanel : MonoBehaviour {

    private GameObject m_Confirm_btn;
    private GameObject m_Close_btn;
    private int m_Type;


    void Start() {
        InitComponent();
        DebugCustom.Log("Start00....》》》》》》》》》》》》》》》》》》》》》" + m_Type);
        if (m_Type == 0)
        {
            m_Type = 1;
        }
        DebugCustom.Log("Start11....》》》》》》》》》》》》》》》》》》》》》" + m_Type);
    }

    public void SetType(int type) {
        m_Type = type;

        DebugCustom.Log("SetType》》》》》》》》》》》》》》》》》》》》》》》》" + m_Type);
    }

    private void InitComponent() {
        m_Confirm_btn = transform.FindChild("buttom/confirm").gameObject;
        m_Close_btn = transform.FindChild("top/close").gameObject;

        UIEventListener.Get(m_Confirm_btn).onClick = CallbackFunc;

        UIEventListener.Get(m_Close_btn).onClick = CallbackFunc;
    }

    private void CallbackFunc(GameObject go) {




        if (go.name.Equals("confirm")) {

            // This is null when no toggle in group 5 is on; the panel still closes without
            // changing anything.
            var toggle = UIToggle.GetActiveToggle(5);

            if (toggle != null) {
                int id = toggle.gameObject.GetComponent<FlagItem>().GetFlagId();
                ChangeFlag(id);
                
            }

            gameObject.SetActive(false);
        }
        else if (go.name.Equals("close")) {

            gameObject.SetActive(false);
        }
    }

    private void ChangeFlag(int id) {
        if (m_Type == 1) {
            // SendMessageUpwards calls SetFlag on the panel object and its parents, and
            // DontRequireReceiver keeps the call silent if none of them has that method.
            PanelManager.GetInstance().GetPanelByName("CreatePanel").SendMessageUpwards("SetFlag", id, SendMessageOptions.DontRequireReceiver);
        } else if (m_Type == 2) {
            Fentedor.Guild.GuildManager.GetInstance().SetIcon(id);
        }
    }


    public void SelectFlag(string spriteName) {

        int _flagID = int.Parse(spriteName);
        UIToggle[] arrTabBtns = transform.FindChild("center/Scroll View/Grid").GetComponentsInChildren<UIToggle>();
        
        if (arrTabBtns != null)
        {
            // Ids count from 1 while the array counts from 0. Sprite "3" selects index 2, and "0"
            // is clamped to index 0. int.Parse throws on a name that is not a number.
            int _index = Mathf.Max(_flagID - 1, 0);
            arrTabBtns[_index].value = true;
        }
    }

}
