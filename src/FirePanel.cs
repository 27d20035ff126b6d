/*
 * Confirmation dialog that sets a member's title to 0 through GuildManager's shared m_FireId.
 * Confirm calls SetTitle when the id is nonzero, cancel or close reset the id to 0, and every
 * click hides the dialog.
 */
using UnityEngine;
using Fentedor.Guild;
using UnityEngine.Events;

public class FirePanel : MonoBehaviour {
    private GameObject m_Confirm_btn;
    private GameObject m_Cancel_btn;
    private GameObject m_Close_btn;


    void OnEnable() {
        InitComponent();
    }

    private void InitComponent() {
        m_Confirm_btn = transform.FindChild("buttom/confirm").gameObject;
        m_Cancel_btn = transform.FindChild("buttom/cancel").gameObject;
        m_Close_btn = transform.FindChild("top/close").gameObject;

        UIEventListener.Get(m_Confirm_btn).onClick = CallbackFunc;

        UIEventListener.Get(m_Cancel_btn).onClick = CallbackFunc;

        UIEventListener.Get(m_Close_btn).onClick = CallbackFunc;
    }

    private void CallbackFunc(GameObject go) {
        if (go.name.Equals("confirm")) {
            // Zero stands for no member selected, so confirming with it only closes the dialog.
            if (GuildManager.GetInstance().m_FireId != 0) {
                GuildManager.GetInstance().SetTitle(GuildManager.GetInstance().m_FireId, 0);
            }
        } else if (go.name.Equals("cancel") || go.name.Equals("close")) {
            GuildManager.GetInstance().m_FireId = 0;
        }
        gameObject.SetActive(false);
    }
}
